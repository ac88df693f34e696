/*
 * Exposes six device registers as bindable properties for a calculator view, each wrapped in a
 * WrapperRegister, and reads or writes them as one set. The constructor gets the notification,
 * Modbus and diagnostic-device services from the service locator and subscribes to work-mode
 * changes. It then calls Init, which looks up each register by code. ReadCommand and WriteCommand
 * run the delegates passed in by the caller, not this class's own ReadExecute and WriteExecute, so
 * the owner decides what a command does. Writing is refused while the device is in Operating mode,
 * and IsEnabledWriteButton follows that same condition.
 */
using CommonServiceLocator;
using Prism.Commands;
using Prism.Mvvm;
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.OilCalculator.Properties;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.OilCalculator.ViewModels
{
    internal class StandardCalculatorViewModel : BindableBase, ICalculator
    {
        /// <summary>
        /// Starts true. Only Init sets it to false, when any register lookup fails, and nothing
        /// shown sets it back to true.
        /// </summary>
        private bool _IsEnabled = true;
        private DelegateCommand _ReadCommand;
        private DelegateCommand _WriteCommand;
        private WrapperRegister _PhiPvW;
        private WrapperRegister _WmpW;
        private WrapperRegister _PhiKsW;
        private WrapperRegister _PvW;
        private WrapperRegister _TempCaseW;
        private WrapperRegister _OilProductCaseW;
        /// <summary>
        /// True whenever the device is not in Operating mode. It is set in the constructor and
        /// refreshed on each WorkModeChanged event.
        /// </summary>
        private bool _IsEnabledWriteButton;

        private IModbus _modbusService;
        private INotificationService _notificationService = null;
        private IDiagnosticDeviceService _modeService;


        public StandardCalculatorViewModel(Action readExecute, Action writeExecute)
        {
            ReadCommand = new DelegateCommand(readExecute);
            WriteCommand = new DelegateCommand(writeExecute);

            _notificationService = ServiceLocator.Current.GetInstance<INotificationService>();
            _modbusService = ServiceLocator.Current.GetInstance<IModbus>();
            _modeService = ServiceLocator.Current.GetInstance<IDiagnosticDeviceService>();

            _modeService.WorkModeChanged += _modeService_WorkModeChanged;
            // The initial value is stored in the field directly, so no PropertyChanged is raised
            // while the object is being built.
            _IsEnabledWriteButton = _modeService.DeviceWorkMode != OperationModeEnum.Operating;

            Init();
        }

        private void _modeService_WorkModeChanged(object sender, Services.DiagnosticDevice.EventModels.WorkModeEventArgs e)
        {
            // The new mode is read from the service, not from the event arguments. Going through
            // the property raises PropertyChanged, so a bound button updates.
            IsEnabledWriteButton = _modeService.DeviceWorkMode != OperationModeEnum.Operating;
        }

        /// <summary>
        /// Each register is wrapped even when its lookup fails, and IsInit reports whether it was
        /// found. The checks carry on after a failure, so each missing register gets its own
        /// warning. For example, if Wmp and Pv are both missing, two warnings are shown and
        /// IsEnabled ends up false.
        /// </summary>
        private void Init()
        {
            PhiPvW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.PhiPv));
            if (!PhiPvW.IsInit)
            {
                IsEnabled = false;
                _notificationService.ShowWarning(string.Format("Регистр fram.mp1.phi_pv не найден, code:{0}.", RegisterCodeEnum.PhiPv), true);
            }
            WmpW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.Wmp));
            if (!WmpW.IsInit)
            {
                IsEnabled = false;
                _notificationService.ShowWarning("Регистр fram.mp1.wmp не найден.", true);
            }
            PhiKsW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.PhiKs));
            if (!PhiKsW.IsInit)
            {
                IsEnabled = false;
                _notificationService.ShowWarning("Регистр fram.mp1.phi_ks не найден.", true);
            }
            PvW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.Pv));
            if (!PvW.IsInit)
            {
                IsEnabled = false;
                _notificationService.ShowWarning("Регистр fram.mp1.pv не найден.", true);
            }
            TempCaseW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.TempCase));
            if (!TempCaseW.IsInit)
            {
                IsEnabled = false;
                _notificationService.ShowWarning("Регистр fram.mp1.temp_case не найден.", true);
            }
            OilProductCaseW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.OilProductCase));
            if (!OilProductCaseW.IsInit)
            {
                IsEnabled = false;
                _notificationService.ShowWarning("Регистр fram.mp1.oil_product_case не найден.", true);
            }
        }

        public DelegateCommand ReadCommand
        {
            get
            {
                return _ReadCommand;
            }
            private set
            {
                SetProperty(ref _ReadCommand, value);
            }
        }

        public DelegateCommand WriteCommand
        {
            get
            {
                return _WriteCommand;
            }
            private set
            {
                SetProperty(ref _WriteCommand, value);
            }
        }

        public WrapperRegister OilProductCaseW
        {
            get { return _OilProductCaseW; }
            set { SetProperty(ref _OilProductCaseW, value); }
        }

        public WrapperRegister TempCaseW
        {
            get { return _TempCaseW; }
            set { SetProperty(ref _TempCaseW, value); }
        }

        public WrapperRegister PvW
        {
            get { return _PvW; }
            set { SetProperty(ref _PvW, value); }
        }

        public WrapperRegister PhiKsW
        {
            get { return _PhiKsW; }
            set { SetProperty(ref _PhiKsW, value); }
        }

        public WrapperRegister WmpW
        {
            get { return _WmpW; }
            set { SetProperty(ref _WmpW, value); }
        }

        public WrapperRegister PhiPvW
        {
            get { return _PhiPvW; }
            set { SetProperty(ref _PhiPvW, value); }
        }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { SetProperty(ref _IsEnabled, value); }
        }

        public bool IsEnabledWriteButton
        {
            get { return _IsEnabledWriteButton; }
            set { SetProperty(ref _IsEnabledWriteButton, value); }
        }

        /// <summary>
        /// The mode check throws instead of returning quietly, so the caller must handle the
        /// refusal and its resource message. The writes then run in a fixed order.
        /// </summary>
        public void WriteExecute()
        {
            if(_modeService.DeviceWorkMode == OperationModeEnum.Operating)
            {
                throw new InvalidOperationException(Resources.MessageChangeDeviceMode);
            }

            // If a write fails, the exception stops the sequence. For example, a failure on PhiKsW
            // leaves PhiPvW and WmpW already written, while PvW, TempCaseW and OilProductCaseW are
            // not written.
            WriteExecute(PhiPvW);
            WriteExecute(WmpW);
            WriteExecute(PhiKsW);
            WriteExecute(PvW);
            WriteExecute(TempCaseW);
            WriteExecute(OilProductCaseW);
        }

        /// <summary>
        /// Each Write returns a Promise. Its IsSuccess flag decides whether the stored
        /// InnerException is thrown to the public WriteExecute caller.
        /// </summary>
        private void WriteExecute(WrapperRegister registerW)
        {
            Promise promise = registerW.Write();
            if (!promise.IsSuccess)
            {
                throw promise.InnerException;
            }
        }

        /// <summary>
        /// Reads run in the same order as writes. Unlike WriteExecute, there is no mode check and
        /// no success check on the result here.
        /// </summary>
        public void ReadExecute()
        {
            PhiPvW.Read();
            WmpW.Read();
            PhiKsW.Read();
            PvW.Read();
            TempCaseW.Read();
            OilProductCaseW.Read();
        }

    }
}
