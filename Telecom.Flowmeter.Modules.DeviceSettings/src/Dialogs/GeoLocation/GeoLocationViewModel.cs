/*
 * Tab view model that shows and changes the device's GPS lock and passes map-region writes to a
 * scripting helper hosted in an embedded browser. Activation runs on a background task: it creates
 * both commands and reads the lock register once, then keeps that register for later reads.
 * Deactivation asks for a password in a dialog and writes it, zero-padded, to a password register.
 * It then re-reads the lock register and reports the result. Activation sets a command bit in the
 * GPS use register and re-reads the lock. Bit 31 of the lock register sets GpsIsDisabled, and both
 * Can properties are computed from it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeoLocation
{
    internal class GeoLocationViewModel : ActiveAwareDecorator
    {
        /// <summary>
        /// Bit 15 mask that is OR-ed into the current GPS use register value to request activation;
        /// the value's other bits are kept.
        /// </summary>
        private const ushort COMMAND_GPS_ACTIVATE = 0x8000;

        private IDialogService _dialogService;

        private DelegateCommand _GPSDeactivateCommand;
        public DelegateCommand GPSActivateCommand { get => _GPSActivateCommand; set => SetProperty(ref _GPSActivateCommand, value); }
        public DelegateCommand GPSDeactivateCommand { get => _GPSDeactivateCommand; set => SetProperty(ref _GPSDeactivateCommand, value); }

        private DelegateCommand _GPSActivateCommand;
        private Visibility _WriteVisible = Visibility.Collapsed;

        /// <summary>
        /// Stays null until the lock register has been read successfully; true means bit 31 of that
        /// register is set. A change raises notifications for both Can properties, because they are
        /// computed from this value.
        /// </summary>
        private bool? _gpsIsDisabled;
        public bool? GpsIsDisabled 
        { 
            get => _gpsIsDisabled; 
            set 
            {
                if (SetProperty(ref _gpsIsDisabled, value))
                {
                    RaisePropertyChanged(nameof(CanGPSDeactivate));
                    RaisePropertyChanged(nameof(CanGPSActivate));
                }
            } 
        }
        /// <summary>
        /// True only when there is a connection, the login is service or developer, and the lock
        /// state is known to be true; a null state gives false.
        /// </summary>
        public bool CanGPSActivate
        {
            get
            {
                if (ModbusService.IsConnected)
                {
                    if(ModbusService.AuthService.IsService || ModbusService.AuthService.IsDeveloper)
                    {
                        return GpsIsDisabled is bool val ? val : false;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Has no role check, unlike activation: any connected user may deactivate once the lock
        /// state is known to be false.
        /// </summary>
        public bool CanGPSDeactivate 
        { 
            get 
            {
                if (ModbusService.IsConnected)
                {
                    return GpsIsDisabled is bool val ? !val : false; 
                }
                
                return false;
            }
        }
        
        /// <summary>
        /// Filled by Init and reused by GPSActivateExecute and ReadGPSDeactivatedAsync; the latter
        /// returns early while it is still null.
        /// </summary>
        private RegisterModel _gpsOffLicenseR;

        public Visibility WriteVisible { get => _WriteVisible; set => SetProperty(ref _WriteVisible, value); }

        public GeoLocationViewModel(IModbus modbusService, IDialogService dialogService, INotificationService notificationService, NLog.ILogger logger) : base(modbusService, notificationService, logger)
        {
            _dialogService = dialogService;
        }

        /// <summary>
        /// Reports success without touching the device; the GPS state is read in Init, and region
        /// writes go through WriteExecute instead.
        /// </summary>
        public override Task<bool> GetDataFromDevice()
        {
            return Task.FromResult(true);
        }

        public override Task<bool> PutDataToDevice()
        {
            return Task.FromResult(true);
        }
        /// <summary>
        /// Makes the write area visible for developers, then reads the lock register. Returns false
        /// only when an exception is thrown; a Read that returns false leaves GpsIsDisabled
        /// unchanged and still returns true.
        /// </summary>
        private bool Init()
        {
            if (ModbusService.AuthService.IsDeveloper)
            {
                WriteVisible = Visibility.Visible;
            }
                
            try
            {
                _gpsOffLicenseR = ModbusService.GetRegisterByCode(RegisterCodeEnum.GPSOffLicense);
                // читаем состояние блокировки GPS
                if (_gpsOffLicenseR.Read())
                {
                    // Shifting right by 31 keeps only the top bit: 0x80000000 gives 1 (true) and
                    // 0x7FFFFFFF gives 0 (false).
                    GpsIsDisabled = Convert.ToBoolean(ModbusConverter.Convert<uint>(_gpsOffLicenseR.Value) >> 31);
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return false;
            }
        }

        /// <summary>
        /// The dialog callback is async and returns silently on a non-OK result, an empty password,
        /// or a missing password register, so nothing is written in those cases.
        /// </summary>
        private void GPSDeactivateExecute()
        {
            //запросить пароль
            _dialogService.ShowDialog("GPSDeactivateView", null, async dialogResult =>
            {
                if (dialogResult.Result != ButtonResult.OK)
                {
                    return;
                }

                var password = dialogResult.Parameters.GetValue<string>("password");

                if (string.IsNullOrEmpty(password))
                {
                    return;
                }

                //Запись пароля в регистр
                var writeR = ModbusService.GetRegisterByCode(RegisterCodeEnum.PasswordGPS_OFF);

                if (writeR == null)
                {
                    return;
                }

                var val = ModbusConverter.Encoding.GetBytes(password);
                // Two bytes per register point, so a 4-point register takes 8 bytes.
                int count = writeR.NumberOfPoint * 2;

                // Zero-pads the encoded password to the register size; for example, a 5-byte
                // password in an 8-byte register gets 3 zero bytes. The password must not be
                // longer than that size, because the padding length would be negative.
                val = val.Concat(new byte[count - val.Length]).ToArray();

                // Only a successful write leads to re-reading the lock register, so the state and
                // message shown come from the device.
                if((await ((IWriteRegistersFacade)ModbusService).WriteRegisterAsync(writeR, val, true)).IsSuccess)
                {
                    await ReadGPSDeactivatedAsync();
                }
                else
                {
                    NotificationService.ShowError(Properties.Resources.ErrorDeactivation, true);
                }
            });
        }
        // отправка команды - активировать
        private async void GPSActivateExecute()
        {
            // Any failed read or write throws into the shared catch, which logs the error and
            // shows one activation error message.
            try
            {
                var gpsUseR = this.ModbusService.GetRegisterByCode(RegisterCodeEnum.GPS_USE);

                if (gpsUseR == null)
                {
                    NotificationService.ShowError(Properties.Resources.GPSRegisterNotFound, true);
                    return;
                }

                // Reads the GPS use register fresh, so the activation bit is OR-ed into its
                // current device value and not into a stale cached one.
                var response = await ((IReadRegistersFacade)ModbusService).ReadHoldingRegisterAsync(gpsUseR);

                if (!response.IsSuccess)
                {
                    throw new Exception();
                }

                // For example, a current value of 0x0003 is written back as 0x8003.
                var writeResponse = await ((IWriteRegistersFacade)ModbusService).WriteRegisterAsync(gpsUseR, ModbusConverter.Convert((ushort)(ModbusConverter.Convert<ushort>(gpsUseR.Value) | COMMAND_GPS_ACTIVATE)), true);

                if (!writeResponse.IsSuccess)
                {
                    throw new Exception();
                }

                // Blocking read of the lock register after the command. The success message
                // appears only when the lock has cleared; if it is still set, no message is shown.
                if (((IReadRegistersFacade)ModbusService).ReadHoldingRegister(_gpsOffLicenseR).IsSuccess)
                {
                    GpsIsDisabled = Convert.ToBoolean(ModbusConverter.Convert<uint>(_gpsOffLicenseR.Value) >> 31);

                    if (GpsIsDisabled is bool val)
                    {
                        if (!val)
                        {
                            NotificationService.ShowSuccess(Properties.Resources.GPSActivated, true);
                        }
                    }
                }
                else
                {
                    throw new Exception();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);

                NotificationService.ShowError(Properties.Resources.ErrorActivatingGPS, true);
            }
        }

        /// <summary>
        /// Re-reads the lock register after a password write and reports the outcome as success,
        /// warning or error; the caught exception is not logged.
        /// </summary>
        private async Task ReadGPSDeactivatedAsync()
        {
            try
            {
                if (_gpsOffLicenseR == null)
                {
                    return;
                }

                var response = await ((IReadRegistersFacade)ModbusService).ReadHoldingRegisterAsync(_gpsOffLicenseR);
                if (!response.IsSuccess)
                {
                    throw new Exception();
                }
                var valU = ModbusConverter.Convert<uint>(_gpsOffLicenseR.Value);
                GpsIsDisabled = Convert.ToBoolean(valU >> 31);

                if (GpsIsDisabled is bool val && val)
                {
                    // Takes the top byte (bits 24–31) and masks off 0x80, the lock flag itself,
                    // leaving bits 24–30. For example, 0x85000000 gives 5, which goes into the
                    // GPSDeactivated message; 0x80000000 gives 0, which selects the indefinite
                    // message.
                    uint min = (valU >> 24) & ~0x80u;
                    if (min > 0)
                    {
                        NotificationService.ShowSuccess(string.Format(Properties.Resources.GPSDeactivated, min), true);
                    }
                    else
                    {
                        NotificationService.ShowSuccess(Properties.Resources.GPSDeactivatedIndefinitely, true);
                    }
                }
                else
                {
                    // The lock bit is still clear after a password was written, so this is
                    // reported as a warning rather than an error.
                    NotificationService.ShowWarning(Properties.Resources.GPSNotDeactivated, true);
                }
            }
            catch
            {
                NotificationService.ShowError(Properties.Resources.ErrorDeactivation2, true);
            }
        }

        private ObjectForScriptingHelper _scriptingHelper;
        /// <summary>
        /// Binds a new helper to the browser and exposes it to page scripts through
        /// ObjectForScripting. Navigate in Activated and WriteExecute have no effect until this has
        /// run.
        /// </summary>
        public void LoadWebBrowser(WebBrowser browser)
        {
            if (browser == null)
            {
                throw new ArgumentNullException();
            }

            _scriptingHelper = new ObjectForScriptingHelper(browser, ModbusService, NotificationService, Logger);
            _scriptingHelper.ChangedRegionEvent += ScriptingHelper_ChangedRegionEvent;

            browser.ObjectForScripting = _scriptingHelper;
        }

        /// <summary>
        /// A region change reported by the page enables writing; Deactivated turns it off again.
        /// </summary>
        private void ScriptingHelper_ChangedRegionEvent(object sender, System.EventArgs e)
        {
            IsEnabled = true;
            WriteCommand.RaiseCanExecuteChanged();
        }
        protected override void WriteExecute()
        {
            _scriptingHelper?.WriteExecute();
        }

        /// <summary>
        /// Commands are recreated on every activation. Task.Run keeps Init's blocking register read
        /// and Navigate off the calling thread.
        /// </summary>
        protected override async Task Activated()
        {
            await Task.Run(() =>
            {
                GPSDeactivateCommand = new DelegateCommand(GPSDeactivateExecute);
                GPSActivateCommand = new DelegateCommand(GPSActivateExecute);
                Init();

                if (_scriptingHelper != null)
                {
                    _scriptingHelper.Navigate();
                }
            });
        }

        /// <summary>
        /// Null commands leave bound controls with nothing to execute until the next activation;
        /// IsEnabled stays false until the page reports a new region change.
        /// </summary>
        protected override async Task Deactivated()
        {
            await Task.Run(() =>
            {
                GPSDeactivateCommand = null;
                GPSActivateCommand = null;
                IsEnabled = false;
            });
        }

        /// <summary>
        /// Unsubscribes before disposing the helper, so events it raises afterwards no longer reach
        /// this view model.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            _dialogService = null;
            if(_scriptingHelper != null)
            {
                _scriptingHelper.ChangedRegionEvent -= ScriptingHelper_ChangedRegionEvent;
                _scriptingHelper.Dispose();
            }
            _scriptingHelper = null;
        }
    }
}
