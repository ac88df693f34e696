/*
 * Lets the user pick which oil-product calculator the device uses and edit its settings. On
 * construction it reads the calculator-choice register and maps the stored code to one of three
 * list entries. Each change of SelectedCalculatorType swaps CalculatorViewModel for a new
 * standard, simplified or empty calculator. The child view models receive this class's ReadExecute
 * and WriteExecute, so their buttons route back here, and these forward to whichever calculator is
 * current. Writing saves the child's registers first and the choice register after them, and
 * reports the outcome through the base-class notification service.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Prism.Commands;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Unity;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.OilCalculator.ViewModels;
using Telecom.Flowmeter.Modules.OilCalculator.Views;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Common.Models;

namespace Telecom.Flowmeter.Modules.OilCalculator.ViewModels
{
    internal class OilCalculatorViewModel : UnloadableViewModel
    {
        #region HACK: Properties

        private ObservableCollection<ItemDescriptor<ushort>> _CalculatorTypes;
        private RegisterModel _calculatorChoice;
        private bool _IsEnabled = true;
        private ushort _SelectedCalculatorType;
        private ICalculator _CalculatorViewModel;

        public ICalculator CalculatorViewModel
        {
            get { return _CalculatorViewModel; }
            set { SetProperty(ref _CalculatorViewModel, value); }
        }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { SetProperty(ref _IsEnabled, value); }
        }

        public ushort SelectedCalculatorType
        {
            get { return _SelectedCalculatorType; }
            set
            {
                SetProperty(ref _SelectedCalculatorType, value);
                // Runs on every assignment, even when the value is unchanged, so each set builds a
                // fresh calculator view model and drops the previous one with its state.
                OnSelectedCalculatorType();
            }
        }

        private void OnSelectedCalculatorType()
        {
            switch (SelectedCalculatorType)
            {
                case 1:
                    CalculatorViewModel = new StandardCalculatorViewModel(ReadExecute, WriteExecute);
                    break;

                case 2:
                    CalculatorViewModel = new SimplifiedCalculatorViewModel(ReadExecute, WriteExecute);
                    break;

                // Code 0 and any code other than 1 or 2 land here, and the empty calculator gets
                // no read action.
                default:
                    CalculatorViewModel = new EmptyCalculatorViewModel(WriteExecute);
                    break;
            }
        }

        public ObservableCollection<ItemDescriptor<ushort>> CalculatorTypes
        {
            get { return _CalculatorTypes; }
            set { SetProperty(ref _CalculatorTypes, value); }
        }

        #endregion HACK: Properties

        #region HACK: Constructors

        public OilCalculatorViewModel(IUnityContainer container) : base(container, "Калькулятор нефтепродуктов")
        {
            Init();
        }

        private void Init()
        {
            // The item values are the codes stored in the calculator-choice register, and 0x00
            // selects the empty calculator.
            CalculatorTypes = new ObservableCollection<ItemDescriptor<ushort>>()
            {
                new ItemDescriptor<ushort>("Не используется",0x00),
                new ItemDescriptor<ushort>("Стандартный калькулятор",0x01),
                new ItemDescriptor<ushort>("Упрощённый калькулятор",0x02),
            };

            _calculatorChoice = ModbusService.GetRegisterByCode(RegisterCodeEnum.CalculatorChoice);
            if (_calculatorChoice == null)
            {
                NotificationService.ShowWarning($"Не найден регистр выбора калькулятора нефтепродуктов, code:{RegisterCodeEnum.CalculatorChoice}.");
                // With no register, the first entry (0x00) is selected so that an empty calculator
                // exists, and IsEnabled is cleared.
                SelectedCalculatorType = CalculatorTypes.First().Value;
                IsEnabled = false;
            }
            else
            {
                _calculatorChoice.Read();
                ushort type = _calculatorChoice.Value.Convert<ushort>();
                // If the device holds a code outside 0 to 2, nothing is selected here, so
                // SelectedCalculatorType stays 0 and Init creates no CalculatorViewModel.
                ItemDescriptor<ushort> itD = CalculatorTypes.FirstOrDefault(e => e.Value == type);
                if (itD != null)
                {
                    SelectedCalculatorType = itD.Value;
                }
            }
        }

        #endregion HACK: Constructors

        #region HACK: Methods

        private void ReadExecute()
        {
            CalculatorViewModel.ReadExecute();
        }

        private void WriteExecute()
        {
            // The child's registers are written before the choice register. A child failure throws
            // and skips the choice write, and every exception ends in an error notification
            // instead of leaving the method.
            try
            {
                CalculatorViewModel.WriteExecute();
                Telecom.Flowmeter.Services.Modbus.Promises.Promise res = ModbusService.WriteRegister(_calculatorChoice, SelectedCalculatorType.Convert());
                if (res.IsSuccess == false)
                {
                    throw res.InnerException;
                }
                NotificationService.ShowSuccess("Успешно сохранено.");
            }
            catch (Exception e)
            {
                NotificationService.ShowError(e);
            }
        }

        #endregion HACK: Methods
    }
}
