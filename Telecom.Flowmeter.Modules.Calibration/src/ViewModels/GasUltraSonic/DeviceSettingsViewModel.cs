/*
 * Backs the settings screen for gas ultrasonic calibration. On construction it reads the shot
 * period and row average registers, keeps them as backups and shows them, and Dispose writes those
 * backups back to the device. Saving writes the changed registers and each path length item, then
 * shows a timed progress wait. After that it polls the performance register until it reaches
 * WaitForPerformance, which sets HasSaved and enables StartCalibrationCommand. Any edit to a
 * setting clears HasSaved. A background loop reads the instrument reading list register every five
 * seconds until cancelToken is cancelled.
 */
namespace Telecom.Flowmeter.Modules.Calibration.ViewModels.GasUltraSonic
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Threading;

    using Design.BusyIndicators;

    using EventArgs;

    using Models.GasUltraSonic;

    using Prism.Commands;

    using Common.Extensions;
    using Common.Validations;

    using Services.Modbus;
    using Services.Modbus.Extensions;
    using Services.Notification;

    using BusinessAccess.Enums;
    using BusinessAccess.Models;

    using Prism.Events;

    using Unity;

    using Properties;

    using Prism.Mvvm;

    internal class DeviceSettingsViewModel : BindableBase, INotifyRules, IDisposable
    {
        /// <summary>
        /// Raised with SaveToDeviceRun once the register writes succeed, and with
        /// SaveToDeviceCancel when the user cancels the timed wait.
        /// </summary>
        public event EventHandler<SaveToDeviceEventArgs> SaveToDeviceEventHandler;

        public event EventHandler StartCalibrationEventHandler;

        /// <summary>
        /// Raised on every set of HasSaved with the new value, even when the value did not change.
        /// </summary>
        public event EventHandler<bool> HasSavedChanged;

        #region Members

        private bool _IsValid;

        private bool _HasSaved;

        private IModbus _modbusService;

        private INotificationService _notificationService;

        private IBusyIndicatorService _busyIndicatorService;

        private IEventAggregator _eventAggregator;

        private ushort _ShotPeriod;

        /// <summary>
        /// Device value read in Init and written back in Dispose. It stays null when the register
        /// is missing or Init failed before reading it.
        /// </summary>
        private ushort? _backupShotPeriod;

        private ushort? _backupRowAverage;

        /// <summary>
        /// Performance threshold that PreparationForCalibration waits for. The default of 100
        /// matches the 0–100 range of the progress indicator there.
        /// </summary>
        ushort _WaitForPerformance = 100;

        private ushort _RowAverage;

        /// <summary>
        /// Performance register of the first measuring point, captured in Init.
        /// PreparationForCalibration does nothing but hide the indicator while this is null.
        /// </summary>
        RegisterModel _performance;

        private BusyIndicatorProgress _busyIndicator;

        private NLog.ILogger _logger;

        /// <summary>
        /// Recreated on each save. It is cancelled either by the indicator's cancel callback or by
        /// reaching the performance threshold, and it ends both the timed delay and the polling
        /// loop.
        /// </summary>
        private CancellationTokenSource _preparationForCalibrationToken;

        private DateTimeOffset _startTime;

        private DateTimeOffset _endTime;

        private DispatcherTimer _indicatorTime;

        ObservableCollection<PathLengthModel> _PathLengthItemsModel;

        /// <summary>
        /// Supplied by the caller and passed to each register read and write made here and to each
        /// PathLengthModel.
        /// </summary>
        object _blockingObject;

        /// <summary>
        /// Stops CommunicationContinue. Dispose cancels and disposes it.
        /// </summary>
        public CancellationTokenSource cancelToken;

        /// <summary>
        /// Static, so it is shared by every instance. It is set true only around the call that
        /// starts PreparationForCalibration and reset right after that call returns at its first
        /// await.
        /// </summary>
        private static bool isPaused;

        #endregion

        #region Constructors

        public DeviceSettingsViewModel(IUnityContainer container, object blockingObject)
        {
            this._notificationService = container.Resolve<INotificationService>();
            this._logger = container.Resolve<NLog.ILogger>();
            this._modbusService = container.Resolve<IModbus>();
            this._eventAggregator = container.Resolve<IEventAggregator>();
            this._busyIndicatorService = container.Resolve<IBusyIndicatorService>();
            this._blockingObject = blockingObject;

            this._PathLengthItemsModel = new ObservableCollection<PathLengthModel>();

            // Saving is enabled only when the first measuring point reports one or more paths.
            this.SaveToDeviceCommand = new DelegateCommand(this.SaveToDeviceExecute, () => this._modbusService.DeviceProperties.MeasuringPoints[0].NumberPath > 0);

            this.StartCalibrationCommand = new DelegateCommand(this.StartCalibrationExecute, () => HasSaved);

            this.cancelToken = new CancellationTokenSource();

            // Init must run after both commands exist, because setting ShotPeriod and RowAverage
            // calls ClearHasSaved, which raises CanExecuteChanged on StartCalibrationCommand.
            Init();
            // Not awaited, so the loop's cancellation exception stays inside the returned task.
            Task.Run(() => CommunicationContinue(cancelToken.Token));
        }

        #endregion

        #region Properties
        public DelegateCommand StartCalibrationCommand { get; private set; }
        public DelegateCommand SaveToDeviceCommand { get; private set; }

        /// <summary>
        /// Период выстрела
        /// </summary>
        public ushort ShotPeriod
        {
            get => this._ShotPeriod;
            set
            {
                this.SetProperty(ref this._ShotPeriod, value);
                // Any edit voids the last save, so calibration cannot start until a new save
                // reaches the performance threshold.
                ClearHasSaved();
            }
        }

        /// <summary>
        /// Проверять производительность после
        /// </summary>
        public ushort WaitForPerformance
        {
            get => _WaitForPerformance;
            set 
            { 
                SetProperty(ref _WaitForPerformance, value);
                ClearHasSaved();
            }
        }
        /// <summary>
        /// Средней путь
        /// </summary>
        public ushort RowAverage
        {
            get => this._RowAverage;
            set
            {
                this.SetProperty(ref this._RowAverage, value);
                ClearHasSaved();
            }

        }

        /// <summary>
        /// Длина пути
        /// </summary>
        public ObservableCollection<PathLengthModel> PathLengthItemsModel
        {
            get => this._PathLengthItemsModel;
            set
            {
                this.SetProperty(ref this._PathLengthItemsModel, value);
                // Replacing the collection clears HasSaved, but the RowLenght handlers from Init
                // are attached only to the items that were present at that time.
                ClearHasSaved();
            }
        }

        private void ClearHasSaved()
        {
            HasSaved = false;
            this.StartCalibrationCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Unloads each path item, then restores each backed-up register only when both the
        /// register and the converted backup are non-null, then stops the background loop. An
        /// exception is logged and skips the remaining steps.
        /// </summary>
        public void Dispose()
        {
            try
            {
                var shotPeriod = this._modbusService.GetRegisterByCode(RegisterCodeEnum.ShotPeriod);
                var numberMeasurementsPerSecond = this._modbusService.GetRegisterByCode(RegisterCodeEnum.RowAverage);
                var _backupShotPeriodValue = _backupShotPeriod.Convert();
                var _backupRowAverageValue = _backupRowAverage.Convert();
                foreach (var item in PathLengthItemsModel)
                    item.OnUnload();

                if (shotPeriod != null && _backupShotPeriodValue != null)
                    this._modbusService.WriteRegister(shotPeriod, _backupShotPeriodValue, true, this._blockingObject);

                if (numberMeasurementsPerSecond != null && _backupRowAverageValue != null)
                    this._modbusService.WriteRegister(numberMeasurementsPerSecond, _backupRowAverageValue, true, this._blockingObject);

                cancelToken.Cancel();
                cancelToken.Dispose();
            }
            catch (Exception e)
            {
                this._logger.Error(e, string.Format(Resources.ErrorUnloadingControl, nameof(DeviceSettingsViewModel)));
            }
        }

        public void Init()
        {
            // First() runs outside the try, so an empty measuring point list throws out of the
            // constructor.
            var measurePoint = this._modbusService.DeviceProperties.MeasuringPoints.First();

            if (this.PathLengthItemsModel.Count == 0)
            {
                foreach (var path in measurePoint.Paths)
                {
                    this.PathLengthItemsModel.Add(new PathLengthModel(path, this._modbusService, _logger, this._blockingObject));
                }
            }

            // Each call to Init attaches another handler to each item, so a RowLenght change
            // clears HasSaved.
            foreach (var item in PathLengthItemsModel)
            {
                item.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(item.RowLenght))
                        ClearHasSaved();
                };
            }

            try
            {
                var shotPeriod = this._modbusService.GetRegisterByCode(RegisterCodeEnum.ShotPeriod);
                var rowAverage = this._modbusService.GetRegisterByCode(RegisterCodeEnum.RowAverage);
                this._performance = _modbusService.GetRegisterByCode(RegisterCodeEnum.Performance, _modbusService.DeviceProperties.MeasuringPoints.First().Code);

                foreach (var item in PathLengthItemsModel)
                {
                    item.OnLoad();
                }

                if (shotPeriod != null)
                {
                    // The device value becomes both the backup and the shown value. Setting
                    // ShotPeriod here also clears HasSaved.
                    this._backupShotPeriod = shotPeriod.Value.Convert<ushort>();
                    this.ShotPeriod = _backupShotPeriod.Value;
                }
                if (rowAverage != null)
                {
                    this._backupRowAverage = rowAverage.Value.Convert<ushort>();
                    this.RowAverage = _backupRowAverage.Value;
                }
            }
            catch (Exception ex)
            {
                this._logger.Error(ex, string.Format(Resources.ErrorLoadingControl, nameof(DeviceSettingsViewModel)));
            }
        }

        /// <summary>
        /// Команда сохранения на устройсво
        /// </summary>
        private async void SaveToDeviceExecute()
        {
            // The command's CanExecute does not check IsValid, so the check happens here. IsValid
            // is false until someone sets it.
            if (!this.IsValid)
                return;

            // The whole save runs on the thread pool. Any exception, including a failed write,
            // ends up as an auto-hiding error notification.
            await Task.Run(async () =>
            {
                try
                {
                    this._preparationForCalibrationToken = new System.Threading.CancellationTokenSource();
                    var shotPeriodRegister =
                        this._modbusService.GetRegisterByCode(RegisterCodeEnum.ShotPeriod);
                    var registerRowAverage =
                        this._modbusService.GetRegisterByCode(RegisterCodeEnum.RowAverage);
                    var performance =
                        this._modbusService.GetRegisterByCode(RegisterCodeEnum.Performance,
                            this._modbusService.DeviceProperties.MeasuringPoints.First().Code);

                    // Converted to register format so they can be compared with the current
                    // register values. A register is written only when its value differs.
                    var shotPeriodSaveValue = ModbusConverter.Convert(this.ShotPeriod);
                    var rowAverageValue = ModbusConverter.Convert(this.RowAverage);
                    foreach (var item in this.PathLengthItemsModel)
                    {
                        item.SaveToDeviceExecute();
                    }

                    if (!ModbusConverter.Compare(shotPeriodRegister.Value, shotPeriodSaveValue))
                    {
                        var promise = await this._modbusService.WriteRegisterAsync(shotPeriodRegister, shotPeriodSaveValue, true, this._blockingObject);

                        // A failed write is thrown to the catch below. That catch reports the
                        // error with autoHide set.
                        if (!promise.IsSuccess)
                            throw promise.InnerException;
                    }

                    if (!ModbusConverter.Compare(registerRowAverage.Value, rowAverageValue))
                    {
                        var promise = await this._modbusService.WriteRegisterAsync(registerRowAverage, rowAverageValue, true, this._blockingObject);

                        if (!promise.IsSuccess)
                            throw promise.InnerException;
                    }

                    this.SaveToDeviceEventHandler?.Invoke(this, SaveToDeviceEventArgs.SaveToDeviceRun);

                    this._busyIndicatorService.Show(new BusyIndicatorWait()
                    {
                        Title = Resources.WaitingPossibilitySpilling,
                    });

                    await this._modbusService.ReadHoldingRegisterAsync(performance, this._blockingObject);

                    var pathLength = this._modbusService.DeviceProperties.MeasuringPoints.FirstOrDefault().NumberPath;

                    // The result is in milliseconds, computed in int arithmetic. For example,
                    // ShotPeriod 50, RowAverage 8 and 4 paths give 50*(8+2)*2*4 = 4000 ms.
                    var duration = this.ShotPeriod * (this.RowAverage + 2) * 2 * pathLength;
                    this._startTime = DateTimeOffset.Now;
                    this._endTime = _startTime.AddMilliseconds(duration);

                    // This constructor overload starts the timer at once. Every 200 ms
                    // BusyIndicatorRefresh moves the progress value along the tick range set
                    // below.
                    this._indicatorTime = new DispatcherTimer(TimeSpan.FromMilliseconds(200), DispatcherPriority.Background, BusyIndicatorRefresh, DispatcherExtension.Dispatcher);
                    // The range runs from the start ticks to the end ticks, so setting Value to
                    // the current ticks shows the elapsed share of the wait.
                    this._busyIndicator = this._busyIndicatorService.Show(new BusyIndicatorProgress(this._startTime.Ticks, this._endTime.Ticks)
                    {
                        Title = Resources.WaitingPossibilitySpilling,
                        CancelCallback = () =>
                        {
                            _indicatorTime?.Stop();
                            // Cancelling makes the delay below finish as Canceled, which takes the
                            // hide branch.
                            this._preparationForCalibrationToken.Cancel();
                            this.SaveToDeviceEventHandler?.Invoke(this, SaveToDeviceEventArgs.SaveToDeviceCancel);
                        },
                        ShowProgress = true
                    });

                    // The continuation runs whatever the outcome. A completed delay starts the
                    // performance wait, and a cancelled one only hides the indicator.
                    await Task.Delay(duration, _preparationForCalibrationToken.Token).ContinueWith(t =>
                    {
                        _indicatorTime.Stop();
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            isPaused = true;
                            PreparationForCalibration();
                        }
                        else
                        {
                            _busyIndicatorService.Hide();
                        }

                        isPaused = false;

                    });


                }
                catch (Exception ex)
                {
                    this._notificationService.ShowError(ex, autoHide: true);
                }
            });
        }

        /// <summary>
        /// Runs on the dispatcher for each timer tick. Once the time passes the end ticks, the
        /// value runs past the indicator's maximum.
        /// </summary>
        private void BusyIndicatorRefresh(object sender, EventArgs e)
        {
            _busyIndicator.Value = DateTimeOffset.Now.Ticks;
        }

        /// <summary>
        /// Reuses the progress indicator, rescaled to 0–100. It reads performance every 200 ms
        /// until the value reaches WaitForPerformance, which cancels the token and sets HasSaved,
        /// or until the user cancels. For example, with a threshold of 100 and readings of 40, 85
        /// and 100, the third read enables calibration. The finally block hides the indicator on
        /// every exit, including the early return.
        /// </summary>
        private async void PreparationForCalibration()
        {
            await Task.Run(async () =>
            {
                try
                {
                    if (_performance == null)
                        return;

                    _busyIndicator.Minimum = 0;
                    _busyIndicator.Maximum = 100;
                    _busyIndicator.Value = 0;
                    _busyIndicator.Title = string.Format(Resources.WaitPerformance, WaitForPerformance);
                    while (!_preparationForCalibrationToken.IsCancellationRequested)
                    {
                        await _modbusService.ReadHoldingRegisterAsync(_performance, _blockingObject);

                        var performanceValue = _performance.Value.Convert<ushort>();
                        if (performanceValue >= WaitForPerformance)
                        {
                            this._preparationForCalibrationToken.Cancel();
                            this.HasSaved = true;
                        }
                        _busyIndicator.Value = performanceValue;

                        Thread.Sleep(200);
                    }

                }
                finally
                {
                    _busyIndicatorService.Hide();

                }
            });
        }

        /// <summary>
        /// Начать калибровку
        /// </summary>
        private void StartCalibrationExecute()
        {
            // Only raises the event, so the actual calibration is up to its listeners.
            this.StartCalibrationEventHandler?.Invoke(this, EventArgs.Empty);
        }

        public bool HasSaved
        {
            get => this._HasSaved;
            set
            {
                // The setter raises CanExecuteChanged and HasSavedChanged even when SetProperty
                // finds the value unchanged.
                this.SetProperty(ref this._HasSaved, value);
                this.StartCalibrationCommand.RaiseCanExecuteChanged();
                this.HasSavedChanged?.Invoke(this, this._HasSaved);
            }
        }

        /// <summary>
        /// Reads the register only for the exchange and discards the result. Cancellation throws
        /// OperationCanceledException and ends the task, but the 5-second delay ignores the token,
        /// so a cancel can take up to that long to be noticed.
        /// </summary>
        public async Task CommunicationContinue(CancellationToken token)
        {
            var currentLevelRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.InstrumentReadingList);

            while (true)
            {
                if(token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }
                // While paused the loop checks again at once, with no delay.
                if (isPaused)
                    continue;

                var _ = await _modbusService.ReadHoldingRegisterAsync(currentLevelRegister, _blockingObject);
                await Task.Delay(5000);
            }
        }

        /// <summary>
        /// Set from outside. It refreshes SaveToDeviceCommand and can only turn HasSaved from true
        /// to false: HasSaved stays true only if this value and every path item are valid.
        /// </summary>
        public bool IsValid
        {
            get => this._IsValid;
            set
            {
                this.SetProperty(ref this._IsValid, value);
                this.SaveToDeviceCommand.RaiseCanExecuteChanged();
                this.HasSaved = this.HasSaved && this._IsValid && this.PathLengthItemsModel.All(e => e.IsValid);
            }
        }
        #endregion

        #region INotifyRules
        public System.Collections.Generic.Dictionary<string, bool> Rules { get; set; }

        /// <summary>
        /// Subscribing or unsubscribing throws NotSupportedException, so listeners learn of changes
        /// to IsValid only through PropertyChanged raised by SetProperty.
        /// </summary>
        public event System.EventHandler IsValidChanged
        {
            add
            {
                throw new System.NotSupportedException();
            }
            remove
            {
                throw new System.NotSupportedException();
            }
        }
        #endregion// INotifyRules

    }

}
