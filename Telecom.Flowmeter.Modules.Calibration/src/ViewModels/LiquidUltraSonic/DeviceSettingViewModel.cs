/*
 * Lets an operator write ultrasonic path lengths, shot period and row averaging to the device,
 * wait out an estimated calibration interval, and only then start calibration. Init wraps the
 * registers in WrapperRegister objects and subscribes to their value changes. Any edited value
 * clears HasSaved, which gates StartCalibrationCommand. SaveToDeviceExecute writes the registers,
 * shows a progress indicator driven by a dispatcher timer, and sets HasSaved only if the wait
 * finishes uncancelled.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Common.Utilities;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Design.Extensions;
using Telecom.Flowmeter.Modules.Calibration.Models.LiquidUltraSonic;
using Telecom.Flowmeter.Modules.Calibration.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Units.Units;
using NLog;
using Telecom.Flowmeter.Modules.Calibration.Models.Common;
using System.ComponentModel;
using Telecom.Flowmeter.Services.Modbus.Promises;
using System.Windows.Threading;
using Telecom.Flowmeter.Services.Units;
using Telecom.Flowmeter.Services.Settings;
using System.Timers;
using static Telecom.Flowmeter.Modules.Calibration.Models.Common.Enums;

namespace Telecom.Flowmeter.Modules.Calibration.ViewModels.LiquidUltraSonic
{
    internal class DeviceSettingViewModel : BindableBase, IDisposable
    {
        private readonly IModbus _modbusService;
        private readonly IBusyIndicatorService _busyIndicatorService;
        private readonly ILogger _logger;
        public event EventHandler StartCalibrationEventHandler;
        private ObservableCollection<PathLengthModel> _PathLengthItems;
        /// <summary>
        /// Passed through to every register read and write, so all device I/O here uses the same
        /// object supplied by the caller.
        /// </summary>
        private object _blockingObject;
        private BusyIndicatorProgress _busyIndicator;
        /// <summary>
        /// Kept so Dispose can tell whether the handlers have been attached yet.
        /// </summary>
        private Task _initTask;
        /// <summary>
        /// Carries the new HasSaved value, raised on every assignment of that property.
        /// </summary>
        public event EventHandler<bool> HasSavedChanged;

        public DeviceSettingViewModel(IModbus modbusService, IBusyIndicatorService busyIndicatorService, ILogger logger, object blockingObject)
        {
            _modbusService = modbusService;
            _busyIndicatorService = busyIndicatorService;
            _logger = logger;
            _blockingObject = blockingObject;

            PathLengthItems = new ObservableCollection<PathLengthModel>();

            SaveToDeviceCommand = new DelegateCommand(SaveToDeviceExecute);
            // The predicate is re-evaluated only when RaiseCanExecuteChanged is called, which is
            // why each HasSaved change raises it.
            StartCalibrationCommand = new DelegateCommand(StartCalibrationExecute, () => HasSaved);

            Init();
        }

        /// <summary>
        /// Runs the setup on a thread pool thread, so ShotPeriodW and RowAverageW stay null until
        /// the task completes, and callers must handle that.
        /// </summary>
        private async void Init()
        {
            _initTask = Task.Run(() =>
           {
               // First requires at least one measuring point; only the first point's paths get
               // editors.
               var paths = _modbusService.DeviceProperties.MeasuringPoints.First().Paths;
               foreach (var path in paths)
               {
                   PathLengthItems.Add(new PathLengthModel(path, _modbusService, _logger, _blockingObject));
               }
               foreach (var item in PathLengthItems)
               {
                   // Subscribed after all items are added, so the handler covers exactly the items
                   // present at this point.
                   item.LenghtW.PropertyChanged += WrapperRegister_PropertyChanged;
               }
               ShotPeriodW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.ShotPeriod));
               RowAverageW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.RowAverage));
               ShotPeriodW.PropertyChanged += WrapperRegister_PropertyChanged;
               RowAverageW.PropertyChanged += WrapperRegister_PropertyChanged;
           });
            await _initTask;
        }
        /// <summary>
        /// Only a Value change invalidates a save; other property notifications such as validity
        /// are ignored.
        /// </summary>
        private void WrapperRegister_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(WrapperRegister.Value))
            {
                ClearHasSaved();
            }
        }

        private void StartCalibrationExecute()
        {
            StartCalibrationEventHandler?.Invoke(this, System.EventArgs.Empty);
        }

        private async void SaveToDeviceExecute()
        {
            // Returns without feedback while Init is still running or while any field fails
            // validation, so nothing partial is written.
            if (ShotPeriodW == null || RowAverageW == null ||
                !ShotPeriodW.IsValid ||
                !RowAverageW.IsValid ||
                !PathLengthItems.All(e => e.LenghtW.IsValid))
            {
                return;
            }

            await Task.Run(async () =>
            {
                // Cancelled only by the busy indicator's cancel button; cancelling skips setting
                // HasSaved.
                System.Threading.CancellationTokenSource saveToDeviceToken = new CancellationTokenSource();
                try
                {
                    // Read after the writes, using the first measuring point's code to select the
                    // register.
                    var performanceR = _modbusService.GetRegisterByCode(RegisterCodeEnum.Performance, _modbusService.DeviceProperties.MeasuringPoints.First().Code);

                    foreach (var pathLength in PathLengthItems)
                    {
                        // Each path model writes its own length before the shot period and row
                        // average registers are written.
                        pathLength.SaveToDeviceExecute();
                    }
               
                    await ShotPeriodW.WriteAsync(_blockingObject);
                    await RowAverageW.WriteAsync(_blockingObject);
                    await _modbusService.ReadHoldingRegisterAsync(performanceR, _blockingObject);

                    var num = _modbusService.DeviceProperties.MeasuringPoints.First().NumberPath;
                    var shotDelay = Convert.ToDouble(ShotPeriodW.Value);
                    var rowAv = Convert.ToDouble(RowAverageW.Value);
                    // Estimated wait in milliseconds; with shot period 50, row average 8 and 4
                    // paths, 50 × (8 + 2) × 2 × 4 = 4000 ms.
                    var calibrationTime = shotDelay * (rowAv + 2) * 2 * num;

                    var start = DateTime.Now;
                    var end = start.AddMilliseconds(calibrationTime);

                    var timer = UpdateIndicator();

                    // Progress range is expressed in DateTime ticks, so the timer can advance it
                    // by writing the current ticks.
                    _busyIndicator = _busyIndicatorService.Show(new BusyIndicatorProgress(start.Ticks, end.Ticks)
                    {
                        Title = Resources.WaitingStartPouring,
                        CancelCallback = () => { saveToDeviceToken.Cancel(); },
                        ShowProgress = true
                    });

                    timer.Start();
                    // ContinueWith observes cancellation rather than throwing, so the indicator is
                    // hidden and the timer stopped on both the completed and the cancelled path.
                    await Task.Delay((int)calibrationTime, saveToDeviceToken.Token).ContinueWith(t =>
                     {
                         timer?.Stop();
                         _busyIndicatorService.Hide();

                         // A cancelled or faulted delay leaves HasSaved unchanged, so calibration
                         // stays blocked until a full wait completes.
                         if (t.IsCanceled || t.IsFaulted)
                         {
                             return;
                         }
                         HasSaved = true;

                     });
                }
                catch (TaskCanceledException) { }
                catch (Exception ex)
                {
                    _logger.Error(ex);
                }
            });
        }

        private void ClearHasSaved()
        {
            HasSaved = false;
            StartCalibrationCommand.RaiseCanExecuteChanged();
        }

        private bool _HasSaved;
        /// <summary>
        /// Если параметры сохранены в устройство
        /// </summary>
        public bool HasSaved
        {
            get
            {
                return _HasSaved;
            }
            set
            {
                // The notifications below run even when the value does not change.
                SetProperty(ref _HasSaved, value);
                StartCalibrationCommand.RaiseCanExecuteChanged();
                HasSavedChanged?.Invoke(this, HasSaved);
            }
        }


        public ObservableCollection<PathLengthModel> PathLengthItems
        {
            get { return _PathLengthItems; }
            set { SetProperty(ref _PathLengthItems, value); }
        }

        static bool isPaused = false;
        /// <summary>
        /// Every 200 ms on the shared dispatcher, moves the indicator to the current time, so
        /// progress tracks wall-clock time between start and end.
        /// </summary>
        private DispatcherTimer UpdateIndicator()
        {
            var timer = new DispatcherTimer(TimeSpan.FromMilliseconds(200), DispatcherPriority.Background, (s, e) =>
            {
                if (_busyIndicator != null)
                {
                    _busyIndicator.Value = DateTime.Now.Ticks;
                }
            }, DispatcherExtension.Dispatcher);
            return timer;
        }

        private WrapperRegister _ShotPeriodW;
        public WrapperRegister ShotPeriodW
        {
            get { return _ShotPeriodW; }
            set { SetProperty(ref _ShotPeriodW, value); }
        }


        private WrapperRegister _RowAverageW;
        public WrapperRegister RowAverageW
        {
            get { return _RowAverageW; }
            set { SetProperty(ref _RowAverageW, value); }
        }

        /// <summary>
        /// Length of one shot cycle across all paths: shot period 50 with 4 paths gives 50 × 2 × 4
        /// = 400 ms.
        /// </summary>
        public TimeSpan GetShotDelay()
        {
            var shotDelay = Convert.ToDouble(ShotPeriodW.Value);
            var num = _modbusService.DeviceProperties.MeasuringPoints.FirstOrDefault().NumberPath;

            var time = shotDelay * 2 * num;
            return TimeSpan.FromMilliseconds(time);
        }
        /// <summary>
        /// Returns milliseconds without the +2 term used in SaveToDeviceExecute: shot period 50,
        /// row average 8 and 4 paths give 3200.
        /// </summary>
        public double GetTimeCalibration()
        {
            var num = _modbusService.DeviceProperties.MeasuringPoints.FirstOrDefault().NumberPath;


            var shotDelay = Convert.ToDouble(ShotPeriodW.Value);
            var rowAv = Convert.ToDouble(RowAverageW.Value);
            return shotDelay * rowAv * 2 * num;
        }

        private DelegateCommand _StartCalibrationCommand;
        public DelegateCommand StartCalibrationCommand
        {
            get { return _StartCalibrationCommand; }
            set { SetProperty(ref _StartCalibrationCommand, value); }
        }


        private DelegateCommand _SaveToDeviceCommand;
        public DelegateCommand SaveToDeviceCommand
        {
            get { return _SaveToDeviceCommand; }
            set { SetProperty(ref _SaveToDeviceCommand, value); }
        }

        #region Dispose

        /// <summary>
        /// Only detaches the handlers subscribed in Init; if Init is still running, detaching
        /// waits until it has finished.
        /// </summary>
        public void Dispose()
        {
            if (_initTask != null && !_initTask.IsCompleted)
            {
                // Re-enters Dispose once Init finishes, which then takes the detaching path below;
                // the call returns before that happens.
                _initTask.ContinueWith(t => Dispose());
                return;
            }
            foreach (var item in PathLengthItems)
            {
                item.LenghtW.PropertyChanged -= WrapperRegister_PropertyChanged;
            }
            // Guarded because these stay null if Init stopped before assigning them.
            if (ShotPeriodW != null)
                ShotPeriodW.PropertyChanged -= WrapperRegister_PropertyChanged;
            if (RowAverageW != null)
                RowAverageW.PropertyChanged -= WrapperRegister_PropertyChanged;
        }

        #endregion
    }
}
