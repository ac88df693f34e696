/*
 * Edits the reduced-density setting as a single choice built from two device registers, the
 * calculator choice and the product. Reading maps them to one list value: a calculator code of
 * zero shows the noProduct entry, and any other code shows the product code. Writing goes the
 * other way, storing 0 in the calculator register for noProduct, or storing 1 there plus the
 * product code. Both registers are looked up once in the constructor and used by both commands,
 * which report results through the injected notification service.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using Prism.Commands;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.OilCalculator.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Notification;
using Unity;

namespace Telecom.Flowmeter.Modules.OilCalculator.ViewModels
{
    internal class ReducedDensityViewModel : UnloadableViewModel
    {
        #region HACK: Properties

        private ObservableCollection<ItemDescriptor<ushort>> _Environ;
        private DelegateCommand _ReadCommand;
        private ushort _SelectedEnviron;
        private DelegateCommand _WriteCommand;
        private INotificationService _notification = null;

        /// <summary> Расчёт приведённой плотности </summary>
        public DelegateCommand ReadCommand
        {
            get { return _ReadCommand; }
            private set { SetProperty(ref _ReadCommand, value); }
        }

        /// <summary> Расчёт приведённой плотности</summary>
        public DelegateCommand WriteCommand
        {
            get { return _WriteCommand; }
            private set { SetProperty(ref _WriteCommand, value); }
        }

        public ObservableCollection<ItemDescriptor<ushort>> Environ
        {
            get { return _Environ; }
            set { SetProperty(ref _Environ, value); }
        }

        public ushort SelectedEnviron
        {
            get { return _SelectedEnviron; }
            set { SetProperty(ref _SelectedEnviron, value); }
        }

        private RegisterModel regCalculator, regProduct;
        private IModbus _modbus;
        /// <summary>
        /// Marks the "not selected" entry and is kept apart from the product codes 0x00 and 0x01,
        /// so it is never written to the product register.
        /// </summary>
        private const ushort noProduct = 0x03;
        #endregion HACK: Properties

        #region HACK: Constructors

        public ReducedDensityViewModel(IUnityContainer container, IModbus modbusService, INotificationService notification) : base(container, "Приведенная плотность")
        {
            ReadCommand = new DelegateCommand(readExecute);
            WriteCommand = new DelegateCommand(writeExecute);
            _modbus = modbusService;
            _notification = notification;
            regProduct = _modbus.GetRegisterByCode(RegisterCodeEnum.Product);
            // Both registers must be resolved before Init, because Init runs readExecute against
            // them.
            regCalculator = _modbus.GetRegisterByCode(RegisterCodeEnum.CalculatorChoice);
            Init();
        }

        private void Init()
        {
            Environ = new ObservableCollection<ItemDescriptor<ushort>>()
            {
                new ItemDescriptor<ushort>(Resources.NoSelected,noProduct),
                new ItemDescriptor<ushort>(Resources.FuelOil,0x00),
                new ItemDescriptor<ushort>(Resources.Oil,0x01),
            };
            // The initial read fills SelectedEnviron from the device, so the view opens showing
            // either the stored setting or an error notification.
            readExecute();
        }

        #endregion HACK: Constructors

        #region HACK: Methods

        /// <summary> Расчёт приведённой плотности</summary>
        private async void writeExecute()
        {
            string res = "";
            if (SelectedEnviron == noProduct)
            {
                // Choosing noProduct only switches the calculator off, and the product register
                // keeps its last value.
                var calc = await _modbus.WriteRegisterAsync(regCalculator, Convert.ToUInt16(0x00));
                res = calc.IsSuccess ? Resources.WriteSuccess : calc.InnerException.Message;
            }
            else
            {                
                var calc = await _modbus.WriteRegisterAsync(regCalculator, Convert.ToUInt16(0x01));
                var Result = calc;                
                // The product write is attempted even when the calculator write failed, because
                // that result is checked only afterwards.
                var prod = await _modbus.WriteRegisterAsync(regProduct, SelectedEnviron);
                // When a write fails, the calculator error takes precedence. For example, if only
                // the product write failed, its exception message is the one shown.
                res = (Result.IsSuccess && prod.IsSuccess) ? Resources.WriteSuccess : (Result.IsSuccess ? prod : Result).InnerException.Message;
            }
            if (res == Resources.WriteSuccess)
            {
                _notification.ShowInfo(res);
            }
            else
            {
                _notification.ShowError(res);
            }
        }

        /// <summary> Расчёт приведённой плотности </summary>
        public void readExecute()
        {
            var calcRead = _modbus.ReadHoldingRegister(regCalculator);
            var productRead = _modbus.ReadHoldingRegister(regProduct);
            if (calcRead.IsSuccess && productRead.IsSuccess)
            {

                ushort calc = ((ushort)calcRead.Result.Value.Convert(typeof(ushort)));
                ushort prod = ((ushort)productRead.Result.Value.Convert(typeof(ushort)));

                // For example, calculator 0 with product 1 gives noProduct, while calculator 1
                // with product 1 gives 0x01, the third list entry.
                SelectedEnviron =  calc==0x00 ? noProduct : prod;
            }
            else
            {
                // If either read fails, SelectedEnviron keeps its previous value.
                _notification.ShowError(Resources.ReadError);
            }
        }

        #endregion HACK: Methods
    }
}
