/*
 * Runs a liquid ultrasonic calibration session. Construction records the device mode, switches to
 * Maintenance if needed, calls Pause on the Modbus service and hides the operation panel, and
 * Dispose reverses each step. The object returned by Pause is handed to every child view model and
 * path model. A sound-speed calculator child supplies SpeedSound, and a device-setting child
 * raises the event that starts calibration. Calibration builds one PathCrossModel per path length
 * and runs them at the shot delay until the calibration time ends or the user cancels, and
 * AcceptCommand then asks each model to accept its calibration.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Telecom.Flowmeter.Common.Events;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Units;
using Telecom.Flowmeter.Services.Notification;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using NLog;
using Telecom.Flowmeter.Modules.Calibration.Models.LiquidUltraSonic;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using ModbusRegisters = Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum;
using CommonServiceLocator;


namespace Telecom.Flowmeter.Modules.Calibration.ViewModels.LiquidUltraSonic
{

    internal class CalibrationViewModel : BindableBase, IDisposable
    {
        #region Fields

        private BusyIndicatorProgress _busyIndicator;
        private INotificationService NotificationService { get; set; }
        private IBusyIndicatorService BusyIndicatorService { get; set; }
        private NLog.ILogger Logger { get; set; }
        private IUnitsService UnitsService { get; set; }
        private IModbus ModbusService { get; set; }
        private IEventAggregator EventAggregatorService { get; set; }

        private DeviceSettingViewModel _DeviceSetting;
        private ISettingsService _settingService;
        private SoundSpeedCalculatorViewModel _CalculatorSpeedSound;
        /// <summary>
        /// Object returned by ModbusService.Pause; the same instance goes to the children, to each
        /// PathCrossModel and back to Resume in Dispose, and it is set to null afterwards.
        /// </summary>
        private object _blockingObject;
        private double _SpeedSound;
        private bool _ShowResult;
        private bool _IsBusy;
        private ObservableCollection<PathCrossModel> _PathCrossItems;
        private DelegateCommand _AcceptCommand;
        private IDiagnosticDeviceService _DiagnosticDeviceService;
        /// <summary>
        /// Mode read at construction; Dispose writes it back only when it was not Maintenance.
        /// </summary>
        private OperationModeEnum CurrentDeviceMode;
        #endregion

        #region Constructors

        /// <summary>
        /// Инициализация класса
        /// </summary>
        /// <param name="eventAggregatorService"></param>
        /// <param name="modbusService"></param>
        /// <param name="settingService"></param>
        public CalibrationViewModel(INotificationService notificationService, IModbus modbusService, IEventAggregator eventAggregatorService, ISettingsService settingService,
            IUnitsService unitsService, NLog.ILogger logger, IBusyIndicatorService busyIndicatorService)
        {
            NotificationService = notificationService;
            BusyIndicatorService = busyIndicatorService;
            Logger = logger;
            UnitsService = unitsService;
            ModbusService = modbusService;
            EventAggregatorService = eventAggregatorService;
            _DiagnosticDeviceService = ServiceLocator.Current.GetInstance<IDiagnosticDeviceService>();
            // The mode must be read before ChangeMode runs so that Dispose can restore the earlier
            // mode.
            CurrentDeviceMode = _DiagnosticDeviceService.DeviceWorkMode;
            if (CurrentDeviceMode != OperationModeEnum.Maintenance)
                ChangeMode(OperationModeEnum.Maintenance);
            // ChangeMode writes its coil before Pause is called.
            _blockingObject = ModbusService.Pause();
            _settingService = settingService;
            EventAggregatorService.GetEvent<OperationPanelVisibilityEvent>().Publish(false);
            // Init passes _settingService and _blockingObject to the children, so both must be
            // assigned before this call.
            Init();
        }

        #endregion

        #region Init

        /// <summary>
        /// Инициализация полей
        /// </summary>
        private void Init()
        {
            CalculatorSpeedSound = new SoundSpeedCalculatorViewModel(ModbusService, UnitsService, NotificationService, _settingService, _blockingObject);
            DeviceSetting = new DeviceSettingViewModel(ModbusService, BusyIndicatorService, Logger, _blockingObject);
            DeviceSetting.StartCalibrationEventHandler += DeviceSetting_StartCalibration;
            DeviceSetting.HasSavedChanged += DeviceSetting_HasSavedChanged;
            // The calculator already raised SpeedSoundChanged in its own constructor, before this
            // handler is attached, so its current value is copied here.
            SpeedSound = CalculatorSpeedSound.CalculateSpeedSound;
            CalculatorSpeedSound.SpeedSoundChanged += CalculatorSpeedSound_SpeedSoundChanged;
            AcceptCommand = new DelegateCommand(AcceptExecute);
        }

        //Сохранить результаты калибровки
        private async void AcceptExecute()
        {
            IsBusy = true;
            try
            {
                await Task.Run(() =>
                {
                    // TrueForAll stops at the first false result, so models after a failing one
                    // are not asked to accept.
                    if (PathCrossItems.ToList().TrueForAll(e => e.AcceptCalibration()))
                        NotificationService.ShowSuccess(Properties.Resources.CalculatedTimeSavedSuccessfully, true);
                    else
                        NotificationService.ShowError(Properties.Resources.CalculatedNotRecorded, false);
                });
            }
            finally
            {
                IsBusy = false;
            }
        }


        private void DeviceSetting_HasSavedChanged(object sender, bool e)
        {
            // Any saved device setting hides the result view until the next calibration.
            ShowResult = false;
        }

        #endregion

        #region Методы 

        /// <summary>
        /// Запуск калибровки
        /// </summary>
        private async void DeviceSetting_StartCalibration(object sender, System.EventArgs e)
        {
            try
            {
                // Each run replaces the collection, which discards the previous run's models.
                PathCrossItems = new ObservableCollection<PathCrossModel>();

                var measurePoint = ModbusService.DeviceProperties.MeasuringPoints.First();

                // Each model is built with the expected time for the current SpeedSound. Models
                // keep that speed until the next calibration.
                PathCrossItems.AddRange(DeviceSetting.PathLengthItems.Select(jl => new PathCrossModel(ModbusService,
                    jl.Path,
                    jl.GetT(SpeedSound),
                    SpeedSound,
                    _blockingObject)));

                double time = DeviceSetting.GetTimeCalibration();
                var beginTime = DateTime.Now;
                // The calibration time is in milliseconds. For example, 60000 puts endTime one
                // minute after beginTime.
                var endTime = beginTime.AddMilliseconds(time);

                var calibrationCancelToken = new CancellationTokenSource();
                var timer = UpdateIndicator(); 
                // The progress range is in ticks, and the timer sets Value to the current ticks,
                // so the bar fills from beginTime to endTime. Cancel in the indicator cancels the
                // loop's token.
                _busyIndicator = BusyIndicatorService.Show(new BusyIndicatorProgress(beginTime.Ticks, endTime.Ticks)
                {
                    Title = Properties.Resources.CalibrationDevice,
                    ShowProgress = true,
                    CancelCallback = () => calibrationCancelToken.Cancel()
                });
                timer.Start();

                // ContinueWith runs whether the loop succeeds, faults or is cancelled. Because the
                // continuation does not read t's exception, the await does not rethrow calibration
                // errors, and the catch blocks below only see errors raised during setup.
                await CalibrationProcess(endTime, calibrationCancelToken.Token)
                    .ContinueWith(t =>
                     {
                         BusyIndicatorService.Hide();
                         timer.Stop();

                         if (t.IsCanceled || t.IsFaulted)
                             return;
                         
                         // The result view is shown only when the loop ended by reaching endTime.
                         ShowResult = true;
                     });
            }
            catch (NullReferenceException ex)
            {
                Logger.Error(ex);
                // Null references are shown to the user as well as logged, while other exceptions
                // are only logged.
                NotificationService.ShowError(ex, true);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }


        /// <summary>
        /// Калибровка
        /// </summary>
        /// <param name="endTime">Расчётное время конца</param>
        private async Task CalibrationProcess(DateTime endTime, CancellationToken token)
        {
            // A TimeSpan that sets the period of one pass over all paths.
            var delayCalibration = DeviceSetting.GetShotDelay();

            while (!token.IsCancellationRequested)
            {
                var beginCalculateTime = DateTime.Now;

                foreach (var pc in PathCrossItems)
                {
                    pc.CalibrationProcess();
                }

                // The wait is the delay minus the pass duration. With a 500 ms delay and a 120 ms
                // pass, the loop waits 380 ms, and a pass longer than the delay gets no wait.
                var offset = delayCalibration - DateTime.Now.Subtract(beginCalculateTime);
                if (offset.TotalMilliseconds > 0)
                {
                    // If the token is cancelled during this wait, TaskCanceledException ends the
                    // task as cancelled.
                    await Task.Delay(offset, token);
                }

                // The end check comes after the wait, so at least one pass runs even when endTime
                // has already passed.
                if (DateTime.Now >= endTime)
                    break;
            }

            // If cancellation arrives after the last check, this throws, so SetResult only runs
            // when time ran out.
            token.ThrowIfCancellationRequested();

            if (!token.IsCancellationRequested)
            {
                foreach (var pc in PathCrossItems)
                {
                    pc.SetResult();
                }
            }
        }


        /// <summary>
        /// Обновленеи состояния окна ожидания
        /// </summary>
        private DispatcherTimer UpdateIndicator()
        {
           // Ticks every 200 ms at background priority on DispatcherExtension.Dispatcher. The
           // timer is created before _busyIndicator is assigned, which is why the callback checks
           // it for null.
           return new DispatcherTimer(TimeSpan.FromMilliseconds(200), DispatcherPriority.Background, (s, e) =>
            {
                if(_busyIndicator != null)
                    _busyIndicator.Value = DateTime.Now.Ticks ;
            }, DispatcherExtension.Dispatcher);
        }

        /// <summary>
        /// Изменились значения расчета скорости звука
        /// </summary>
        private void CalculatorSpeedSound_SpeedSoundChanged(object sender, double e)
        {
            SpeedSound = e;
            // Results from the old speed are hidden, but existing models keep their old speed
            // until calibration is run again.
            ShowResult = false;
        }



        #endregion


        #region Служебные      
        private void ChangeMode(OperationModeEnum WorkingMode)
        {
            // Writes the mode to the SystemMode register and then publishes ChangeDeviceModeEvent
            // so that listeners refresh.
            var register = ModbusService.GetRegisterByCode(ModbusRegisters.SystemMode);
            ModbusService.WriteCoils(register, WorkingMode, true);
            EventAggregatorService.GetEvent<ChangeDeviceModeEvent>().Publish();
        }



        #endregion

        #region Property
        public DelegateCommand AcceptCommand
        {
            get => _AcceptCommand;
            set => SetProperty(ref _AcceptCommand, value);
        }

        public bool IsBusy
        {
            get => _IsBusy;
            set => SetProperty(ref _IsBusy, value);
        }

        public double SpeedSound
        {
            get => _SpeedSound;
            set => SetProperty(ref _SpeedSound, value);
        }


        public SoundSpeedCalculatorViewModel CalculatorSpeedSound
        {
            get => _CalculatorSpeedSound;
            set => SetProperty(ref _CalculatorSpeedSound, value);
        }


        public DeviceSettingViewModel DeviceSetting
        {
            get => _DeviceSetting;
            set => SetProperty(ref _DeviceSetting, value);
        }


        public bool ShowResult
        {
            get { return _ShowResult; }
            set { SetProperty(ref _ShowResult, value); }
        }


        public ObservableCollection<PathCrossModel> PathCrossItems
        {
            get => _PathCrossItems;
            set => SetProperty(ref _PathCrossItems, value);
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Unsubscribes before disposing the children. The calculator's Dispose stops its
        /// temperature polling. Resume runs before the mode is restored, and the panel is shown
        /// again last.
        /// </summary>
        public void Dispose()
        {
            DeviceSetting.StartCalibrationEventHandler -= DeviceSetting_StartCalibration;
            DeviceSetting.HasSavedChanged -= DeviceSetting_HasSavedChanged;
            CalculatorSpeedSound.SpeedSoundChanged -= CalculatorSpeedSound_SpeedSoundChanged;
            CalculatorSpeedSound.Dispose();
            DeviceSetting.Dispose();
            ModbusService.Resume(_blockingObject);
            if (CurrentDeviceMode != OperationModeEnum.Maintenance)
                ChangeMode(CurrentDeviceMode);
            _blockingObject = null;
            EventAggregatorService.GetEvent<OperationPanelVisibilityEvent>().Publish(true);
        }

        #endregion
    }
}
