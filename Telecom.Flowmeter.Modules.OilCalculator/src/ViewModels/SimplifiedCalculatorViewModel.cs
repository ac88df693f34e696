/*
 * Edits two oil-product registers for the simplified calculator and implements the ICalculator
 * calls that its parent forwards. Services come from the global service locator, and each register
 * is wrapped so the view can bind to it and read or write it. Its commands run actions supplied by
 * the parent, and those actions call back into ReadExecute and WriteExecute here.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Notification;
using CommonServiceLocator;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Modules.OilCalculator.ViewModels
{
    public class SimplifiedCalculatorViewModel : BindableBase, ICalculator
    {
        #region HACK: Properties

        private DelegateCommand _ReadCommand;

        public DelegateCommand ReadCommand
        {
            get { return _ReadCommand; }
            private set { SetProperty(ref _ReadCommand, value); }
        }

        private DelegateCommand _WriteCommand;

        public DelegateCommand WriteCommand
        {
            get { return _WriteCommand; }
            private set { SetProperty(ref _WriteCommand, value); }
        }

        private INotificationService _notificationService;

        private WrapperRegister _OilProductCaseW;

        public WrapperRegister OilProductCaseW
        {
            get { return _OilProductCaseW; }
            set { SetProperty(ref _OilProductCaseW, value); }
        }

        private WrapperRegister _OilProductUserRoW;

        public WrapperRegister OilProductUserRoW
        {
            get { return _OilProductUserRoW; }
            set { SetProperty(ref _OilProductUserRoW, value); }
        }

        private bool _IsEnabled = true;

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { SetProperty(ref _IsEnabled, value); }
        }

        private IModbus _modbusService;

        #endregion HACK: Properties

        #region HACK: Constructors

        public SimplifiedCalculatorViewModel(Action readExecute, Action writeExecute)
        {
            // The commands invoke the parent's actions, and this class's methods run only when the
            // parent calls them.
            ReadCommand = new DelegateCommand(readExecute);

            WriteCommand = new DelegateCommand(writeExecute);
            _notificationService = ServiceLocator.Current.GetInstance<INotificationService>();
            _modbusService = ServiceLocator.Current.GetInstance<IModbus>();
            Init();
        }

        private void Init()
        {
            // Registers are looked up before the checks below, and OilProductCaseW is built from
            // the WaterUserRo code.
            OilProductCaseW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.WaterUserRo));
            OilProductUserRoW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.OilProductUserRo));

            // Both checks run independently, so two missing registers yield two warnings, and
            // either one alone disables the view.
            if (OilProductCaseW.IsInit == false)
            {
                IsEnabled = false;
                _notificationService.ShowWarning($"Регистр fram.mp1.water_user_ro не найден, code:{RegisterCodeEnum.WaterUserRo}.");
            }

            if (OilProductUserRoW.IsInit == false)
            {
                IsEnabled = false;
                _notificationService.ShowWarning($"Регистр fram.mp1.oil_product_user_ro не найден, code:{RegisterCodeEnum.OilProductUserRo}.");
            }
        }

        #endregion HACK: Constructors

        #region HACK: Methods

        public void WriteExecute()
        {
            // Writes in order. If the first register fails, its exception stops the second write
            // and propagates to the caller, which in this module is the parent's WriteExecute with
            // its catch.
            WriteExecute(OilProductCaseW);
            WriteExecute(OilProductUserRoW);
        }

        private void WriteExecute(WrapperRegister registerW)
        {
            Promise res = registerW.Write();
            if (res.IsSuccess == false)
            {
                // Rethrows the Promise's InnerException so that a failure surfaces as an exception
                // rather than as a returned status.
                throw res.InnerException;
            }
        }

        public void ReadExecute()
        {
            // Both reads run in sequence, and no result is returned to the caller.
            OilProductCaseW.Read();
            OilProductUserRoW.Read();
        }

        #endregion HACK: Methods
    }
}
