/*
 * Runs the ultrasonic gas meter calibration screen: on creation it switches the device into
 * calibration mode if needed, pauses Modbus polling and builds the settings, speed-of-sound
 * calculator and result child view models, all sharing the pause handle. A start request from the
 * settings view computes a run length from the shot period, averaging count and path count. It
 * then starts a timed background loop that drives every path model and a progress indicator. When
 * the timer expires, the loop is stopped and results are computed from the calculated speed of
 * sound. Dispose stops any run, resumes polling, restores the original device mode and disposes
 * the children.
 */
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Threading;
using Prism.Commands;
using Unity;
using System.Windows;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Modules.Calibration.Properties;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Common.Events;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Common.Extensions;
using CommonServiceLocator;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic;
using Telecom.Flowmeter.Modules.Calibration.EventArgs;

namespace Telecom.Flowmeter.Modules.Calibration.ViewModels.GasUltraSonic
{
    internal class CalibrationViewModel : BindableBase, IDisposable
    {
        #region Properties

        /// <summary>
        /// Holds one PathCrossingModel per path-length item; it is shown only after a completed
        /// run.
        /// </summary>
        private CalibrationResultViewModel _CalibrationResult;
        public CalibrationResultViewModel CalibrationResult
        {
            get { return _CalibrationResult; }
            set { SetProperty(ref _CalibrationResult, value); }
        }

        private SoundSpeedCalculatorViewModel _CalculatorSpeedSound;
        public SoundSpeedCalculatorViewModel CalculatorSpeedSound
        {
            get { return _CalculatorSpeedSound; }
            set { SetProperty(ref _CalculatorSpeedSound, value); }
        }

        private IModbus ModbusService { get; set; }

        private IBusyIndicatorService BusyIndicatorService { get; set; }

        private IEventAggregator EventAggregatorService { get; set; }

        private INotificationService NotificationService { get; set; }

        private DeviceSettingsViewModel _DeviceSettings;
        public DeviceSettingsViewModel DeviceSettings
        {
            get { return _DeviceSettings; }
            set { SetProperty(ref _DeviceSettings, value); }
        }

        /// <summary>
        /// Run length in milliseconds, set on each start and used both for the stop timer and for
        /// the progress range.
        /// </summary>
        private int _calibrationTime;
        private DateTimeOffset _startTime;
        private DateTimeOffset _endTime;

        private BusyIndicatorProgress _busyIndicator;
        private CancellationTokenSource _calibrationCancelToken;

        private ISettingsService _SettingsService;
        public ISettingsService SettingsService
        {
            get => _SettingsService;
            private set => SetProperty(ref _SettingsService, value);
        }

        #endregion

        #region Fields

        private DispatcherTimer _indicatorTime;

        /// <summary>
        /// Handle returned by ModbusService.Pause; children and path models receive it, and Dispose
        /// hands it back to Resume.
        /// </summary>
        private object _blockingObject;

        /// <summary>
        /// Background polling loop of the current run; StopCalibration and Dispose wait on it after
        /// cancelling so no path model is still being polled.
        /// </summary>
        private Task _calibrationProcessTask;

        #endregion

        #region Constructors

        public CalibrationViewModel(IUnityContainer container, ISettingsService settingsService, IModbus modbusService, INotificationService notificationService, IBusyIndicatorService busyIndicatorService, IEventAggregator eventAggregatorService)
        {
            ModbusService = modbusService;
            SettingsService = settingsService;
            NotificationService = notificationService;
            BusyIndicatorService = busyIndicatorService;
            EventAggregatorService = eventAggregatorService;
            // The device mode is captured before Init may switch it, so Dispose can write the
            // previous mode back.
            _DiagnosticDeviceService = ServiceLocator.Current.GetInstance<IDiagnosticDeviceService>();
            CurrentDeviceMode = _DiagnosticDeviceService.DeviceWorkMode;
            Init(container);
        }

        #endregion

        #region Methods

        private void Init(IUnityContainer container)
        {
            // Without a valid metrology assembly nothing is built, so the child view models stay
            // null and Dispose skips them.
            if (SettingsService.MetrologyAssembly is null || SettingsService.MetrologyAssembly.IsValid == false)
                return;
            // The mode register is written only when the device is not already in calibration,
            // which avoids a redundant write and a ChangeDeviceModeEvent.
            if (CurrentDeviceMode != OperationModeEnum.Calibration)
                ChangeMode(OperationModeEnum.Calibration);
            // Polling stays paused from here until Dispose, so calibration reads and writes are
            // not interleaved with background polling.
            _blockingObject = ModbusService.Pause();
            CalculatorSpeedSound = new SoundSpeedCalculatorViewModel(container, _blockingObject);
            DeviceSettings = new DeviceSettingsViewModel(container, _blockingObject);
            CalibrationResult = new CalibrationResultViewModel(container, AcceptCalibration);

            DeviceSettings.HasSavedChanged += DeviceSettings_HasSavedChanged;
            DeviceSettings.StartCalibrationEventHandler += DeviceSettings_StartEventHandler;
            DeviceSettings.SaveToDeviceEventHandler += DeviceSettings_SaveToDeviceEventHandler;
            CalculatorSpeedSound.SpeedSoundChanged += CalculatorSpeedSound_SpeedSoundChanged;

            // Each path model is built independently, so one failing item shows an error and is
            // left out while the others are still added.
            foreach (var item in DeviceSettings.PathLengthItemsModel)
                try
                {
                    var model = new PathCrossingModel(ModbusService, item, _blockingObject);
                    CalibrationResult.Results.Add(model);
                }
                catch (Exception ex) { NotificationService.ShowError(ex); }

        }

        private void DeviceSettings_SaveToDeviceEventHandler(object sender, SaveToDeviceEventArgs e)
        {
            // The handler blocks until every path model has finished saving or cancelling, one
            // after another in Results order.
            Task.Run(async () =>
            {
                try
                {
                    if (e == SaveToDeviceEventArgs.SaveToDeviceRun)
                        foreach (var item in CalibrationResult.Results)
                            await item.SaveToDevice();
                    else if (e == SaveToDeviceEventArgs.SaveToDeviceCancel)
                        foreach (var item in CalibrationResult.Results)
                            await item.SaveToDeviceCancel();
                }
                catch (Exception ex) { throw ex; }
            }).GetAwaiter().GetResult();

        }

        private void CalculatorSpeedSound_SpeedSoundChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Reads the device type register; any failure in reading or converting it is
                // ignored so the result refresh below still runs.
                var status = (ushort)ModbusService.GetRegisterByCode(RegisterCodeEnum.DeviceType, (string)null)
                    .Value
                    .Convert1(typeof(ushort));
                // Only this device type value causes the settings to be reloaded after the speed
                // of sound changes.
                if (status == 1200)
                    DeviceSettings.Init();
            }
            catch
            { }
            // Visible results are recomputed with the new speed of sound; hidden results wait for
            // the next completed run.
            if (CalibrationResult.IsVisible == Visibility.Visible)
                SetResult();
        }

        private void DeviceSettings_HasSavedChanged(object sender, bool e)
        {
            // Any change in the saved state of the settings hides the current results until
            // another run finishes.
            if (CalibrationResult.IsVisible != Visibility.Collapsed)
                CalibrationResult.IsVisible = Visibility.Collapsed;
        }

        private void DeviceSettings_StartEventHandler(object sender, System.EventArgs e)
        {
            var numberPath = ModbusService.DeviceProperties.MeasuringPoints.FirstOrDefault().NumberPath;
            // The run length is in milliseconds. Example: ShotPeriod 50, RowAverage 10, two passes
            // and 4 paths give 50*10*2*4 = 4000 ms.
            _calibrationTime = DeviceSettings.ShotPeriod * DeviceSettings.RowAverage * 2 * numberPath;
            _startTime = DateTimeOffset.Now;
            _endTime = _startTime.AddMilliseconds(_calibrationTime);
            foreach (var item in CalibrationResult.Results)
                item.StartCalibration();
            StartCalibration();
        }

        private async void AcceptCalibration()
        {
            BusyIndicatorService.Show(new BusyIndicatorWait());
            try
            {
                await Task.Run(() =>
                {
                    var acceptResult = true;
                    // Uses &= rather than All so that AcceptCalibration is called on every item
                    // even after one fails; the success message needs all to return true, and an
                    // empty list counts as success.
                    CalibrationResult.Results.ToList().ForEach(e => acceptResult &= e.AcceptCalibration());
                    if (acceptResult)
                        NotificationService.ShowSuccess(Resources.CalculatedTimeSavedSuccessfully);
                    else
                        NotificationService.ShowError(Resources.CalculatedNotRecorded, false);
                });
            }
            catch (Exception ex)
            {
                NotificationService.ShowError(ex);
            }
            finally { BusyIndicatorService.Hide(); }
        }

        private void StartCalibration()
        {
            // A new token source is made for each run; the cancel button, the stop timer and the
            // polling loop all read it.
            _calibrationCancelToken = new CancellationTokenSource();
            // The continuation runs whether the delay finishes or is cancelled. StopCalibration
            // tells the two cases apart by checking whether the token was already cancelled.
            Task.Delay(_calibrationTime, _calibrationCancelToken.Token).ContinueWith((t) =>
                  StopCalibration());

            _busyIndicator = BusyIndicatorService.Show(new BusyIndicatorProgress(_startTime.Ticks, _endTime.Ticks)
            {
                Title = Resources.CalibrationDevice,
                ShowProgress = true,
                CancelCallback = () => _calibrationCancelToken.Cancel(),
            });
            CalibrationProcess();
            // This DispatcherTimer constructor starts the timer at once, moving the progress bar
            // to the current time every 200 ms on the dispatcher.
            _indicatorTime = new DispatcherTimer(TimeSpan.FromMilliseconds(200), DispatcherPriority.Background, BusyIndicatorRefresh, DispatcherExtension.Dispatcher);
        }

        private void BusyIndicatorRefresh(object sender, System.EventArgs e) => _busyIndicator.Value = DateTimeOffset.Now.Ticks;

        private void StopCalibration()
        {
            // The timer and indicator are closed in both cases. A user cancel returns here without
            // results, because the token was already cancelled before the delay ended.
            _indicatorTime.Stop();
            BusyIndicatorService.Hide();
            if (_calibrationCancelToken.IsCancellationRequested)
                return;
            // On normal expiry the token is cancelled to end the polling loop, and its task is
            // awaited before results are computed from the final data.
            _calibrationCancelToken.Cancel();
            _calibrationProcessTask?.Wait();
            CalibrationResult.IsVisible = Visibility.Visible;
            SetResult();
        }

        private void SetResult()
        {
            // Every path model computes its result from the calculator's current speed of sound.
            foreach (var item in CalibrationResult.Results)
                item.CalculateResult(CalculatorSpeedSound.CalculatedSpeedSound);
        }

        private async void CalibrationProcess()
        {
            await (_calibrationProcessTask = Task.Run(() =>
                 {
                     var numberPath = ModbusService.DeviceProperties.MeasuringPoints.FirstOrDefault().NumberPath;
                     // One loop pass is ShotPeriod*2*numberPath ms, so with the figures above each
                     // pass is 400 ms and a 4000 ms run gives about ten passes.
                     var period = TimeSpan.FromMilliseconds(DeviceSettings.ShotPeriod * 2 * numberPath);
                     var time = DateTime.Now;
                     while (!_calibrationCancelToken.IsCancellationRequested)
                     {
                         time = DateTime.Now;
                         foreach (var item in CalibrationResult.Results)
                             item.CalibrationProcess();
                         // Only the remainder of the period is slept. Example: a pass that took
                         // 150 ms of a 400 ms period sleeps 250 ms, and a pass that overran sleeps
                         // not at all.
                         var writeTime = period - DateTime.Now.Subtract(time);
                         if (writeTime.TotalMilliseconds > 0)
                             Thread.Sleep(writeTime);
                     }
                 }));
        }


        #endregion

        #region Change Mode Work Device

        private IDiagnosticDeviceService _DiagnosticDeviceService;
        private OperationModeEnum CurrentDeviceMode;

        private void ChangeMode(OperationModeEnum WorkingMode)
        {
            // The new mode is written to the SystemMode coil register, and other listeners are
            // notified through the event aggregator.
            var model = ModbusService.GetRegisterByCode(RegisterCodeEnum.SystemMode, (string)null);
            ModbusService.WriteCoils(model, WorkingMode);
            EventAggregatorService.GetEvent<ChangeDeviceModeEvent>().Publish();
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            // An active run is cancelled and its loop awaited before the children it uses are
            // disposed.
            if (_calibrationCancelToken != null && !_calibrationCancelToken.IsCancellationRequested)
                _calibrationCancelToken.Cancel();
            _calibrationProcessTask?.Wait();
            // A null calculator means Init returned early, so nothing was paused, switched or
            // created and there is nothing to undo.
            if (CalculatorSpeedSound == null)
                return;
            ModbusService.Resume(_blockingObject);
            //Return Device work Mode
            if (OperationModeEnum.Calibration != CurrentDeviceMode)
                ChangeMode(CurrentDeviceMode);

            CalculatorSpeedSound.Dispose();
            CalibrationResult.Dispose();
            DeviceSettings.Dispose();
            DeviceSettings.StartCalibrationEventHandler -= DeviceSettings_StartEventHandler;
            _blockingObject = null;
        }

        #endregion
    }
}
