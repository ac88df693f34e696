/*
 * Runs the Coriolis liquid meter calibration: creating the view model pauses Modbus polling, and
 * the start command collects nine polling processes for the first measuring point. Each process
 * pairs a measured register with its average-limit and dispersion-limit registers. A background
 * task begins every process and then requests them in a loop until the user-chosen time in seconds
 * has passed or the run is cancelled. On time it ends each process and publishes their results as
 * a collection on the dispatcher; on cancel it disposes them and closes the progress indicator.
 * Dispose cancels an active run and resumes Modbus polling.
 */
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.Calibration.Infrastructure;
using Telecom.Flowmeter.Modules.Calibration.Models.LiquidCoriolis;
using Telecom.Flowmeter.Modules.Calibration.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.DiagnosticDevice;

namespace Telecom.Flowmeter.Modules.Calibration.ViewModels.LiquidCoriolis
{
    internal class CalibrationViewModel : BindableBase, IDisposable
    {
        #region Fields

        private IModbus _modbusService;
        private IBusyIndicatorService _busyIndicatorService;
        private ILogger _logger;
        private IDiagnosticDeviceService _DiagnosticDeviceService;

        #endregion

        #region Initialization

        public CalibrationViewModel(
            IModbus modbusService,
            IBusyIndicatorService busyIndicatorService, 
            INotificationService notificationService, 
            ILogger logger)
        {
            _notificationService = notificationService;
            _modbusService = modbusService;
            _logger = logger;
            _busyIndicatorService = busyIndicatorService;
            Init();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Инициализация свойств
        /// </summary>
        private void Init()
        {
            StartCalibrationCommand = new DelegateCommand(StartCalibrationExecute);
            // The calibration time in seconds is held in a range-checked wrapper;
            // StartCalibrationExecute refuses to start while its value is invalid.
            CalibrationTimeW = new WrapperNumber<ushort>(CALIBRATION_TIME_DEFAULT, MIN_CALIBRATION_TIME, MAX_CALIBRATION_TIME);

            // Polling stays paused for the life of the view model; the handle is passed to every
            // request and released in Dispose.
            _blockingObject = _modbusService.Pause();
        }

        private void StartCalibrationExecute()
        {
            if (CalibrationTimeW.IsValid == false)
                return;
            var startTime = DateTime.Now;
            // The end time is the start plus the chosen seconds; with the default of 90 the run
            // ends 90 s after pressing start, and the indicator spans those ticks.
            var endTime = DateTime.Now.AddSeconds(CalibrationTimeW.Value);
            var registers = GetRegistersRequest();
            // An empty list means a register lookup failed and the error was already shown, so no
            // run is started.
            if (registers.Count() is 0)
                return;

            _busyIndicator = _busyIndicatorService.Show(new BusyIndicatorProgress(startTime.Ticks, endTime.Ticks)
            {
                CanCancel = true,
                ShowProgress = true,
                CancelCallback = () => _tokenSource.Cancel()
            });
            // Clearing the previous results means an unfinished run leaves no stale values on
            // screen.
            CalibrationResult = null;
            _busyIndicatorChanged = new DispatcherTimer(TimeSpan.FromMilliseconds(200), DispatcherPriority.Background, BusyIndicatorUpdate, DispatcherExtension.Dispatcher);
            _tokenSource = new CancellationTokenSource();
            CalibrationExecuted(endTime, registers.ToArray(), _tokenSource.Token);

        }

        private IEnumerable<IPollingProcess> GetRegistersRequest()
        {
            try
            {
                // The nine processes are polled and reported in this order; the result collection
                // keeps the same order.
                return new List<IPollingProcess>()
                {
                    GetRegister( RegisterCodeEnum.FlowRateMass,  RegisterCodeEnum.FlowRateMassAverLim,  RegisterCodeEnum.FlowRateMassDispLim ),
                     GetRegister ( RegisterCodeEnum.Density,  RegisterCodeEnum.DensityAverLim,  RegisterCodeEnum.DensityDispLim ),
                 GetRegister(RegisterCodeEnum.Temperature,  RegisterCodeEnum.TemperatureAverLim,  RegisterCodeEnum.TemperatureDispLim),
                  GetRegister(RegisterCodeEnum.PhaseDifference,  RegisterCodeEnum.PhaseDifferenceAverLim,  RegisterCodeEnum.PhaseDifferenceDispLim),
                   GetRegister(RegisterCodeEnum.ResonantFrequency,  RegisterCodeEnum.ResonantFrequencyAverLim,  RegisterCodeEnum.ResonantFrequencyDispLim),
                    GetRegister(RegisterCodeEnum.DetectCoilVoltage2,  RegisterCodeEnum.DetectCoilVoltage2AverLim,  RegisterCodeEnum.DetectCoilVoltage2DispLim),
                     GetRegister(RegisterCodeEnum.DriveCoilCurrent,  RegisterCodeEnum.DriveCoilCurrentAverLim,  RegisterCodeEnum.DriveCoilCurrentDispLim),
                      GetRegister(RegisterCodeEnum.DetectCoilVoltage1,  RegisterCodeEnum.DetectCoilVoltage1AverLim,  RegisterCodeEnum.DetectCoilVoltage1DispLim),
                       GetRegister(RegisterCodeEnum.Quality,  RegisterCodeEnum.QualityAverLim,  RegisterCodeEnum.QualityDispLim),

                };
            }
            catch (Exception ex)
            {
                _notificationService.ShowError(ex);
                // Any single missing register aborts the whole list, so a run never starts with
                // only some of the quantities.
                return Enumerable.Empty<IPollingProcess>();
            }
        }

        private IPollingProcess GetRegister(RegisterCodeEnum registerCode, RegisterCodeEnum codeAverLim, RegisterCodeEnum codeDispLim)
        {
            // All registers are looked up on the first measuring point only, and First throws if
            // the device lists none.
            var measuringPoint = _modbusService.DeviceProperties.MeasuringPoints.First();
            var register = _modbusService.GetRegisterByCode(registerCode, measuringPoint);
            var register_AverLim = _modbusService.GetRegisterByCode(codeAverLim, measuringPoint);
            var register_DispLim = _modbusService.GetRegisterByCode(codeDispLim, measuringPoint);
            // The three lookups are checked in order, so the exception names the first code that
            // returned null.
            if (register == null)
                throw new Exception($"Регистор с кодом {registerCode} не найден, или нет прав на чтение регистра.");
            if (register_AverLim == null)
                throw new Exception($"Регистор с кодом {codeAverLim} не найден, или нет прав на чтение регистра.");
            if (register_DispLim == null)
                throw new Exception($"Регистор с кодом {codeDispLim} не найден, или нет прав на чтение регистра.");
            return new PollingProcess(register, register_AverLim, register_DispLim, _logger);
        }

        private void BusyIndicatorUpdate(object sender, System.EventArgs e) => _busyIndicator.Value = DateTimeOffset.Now.Ticks;

        private void CalibrationExecuted(DateTime endTime, IPollingProcess[] registers, CancellationToken token)
        {
            Task.Run(async () =>
            {
                try
                {
                    // Every process is begun before the first request so that all quantities start
                    // collecting together.
                    foreach (var item in registers)
                        item.Begin();
                    while (!token.IsCancellationRequested)
                    {
                        // The end time is checked at the top of each round, so a run can overshoot
                        // by at most one round of requests and the 10 ms pause.
                        if (DateTime.Now >= endTime)
                        {
                            CalibrationSuccess(registers);
                            return;
                        }
                        foreach (var item in registers)
                            await item.RequestAsync(_blockingObject);
                        await Task.Delay(10);
                    }
                }
                catch (Exception ex)
                {
                    // A polling failure is logged, the busy indicator is closed and the error is shown.
                    _logger.Error(ex);
                    // A polling failure is logged, the busy indicator is closed and the error is
                    // shown. CalibrationCancel is used here to close the indicator.
                    CalibrationCancel();
                    DispatcherExtension.Dispatcher.Invoke(() => _notificationService.ShowError(ex));
                }

            }, token).ContinueWith(t =>
                {
                    // The continuation also runs after success or failure, but only a cancelled
                    // run disposes the processes and closes the indicator here. It also runs if
                    // the token was cancelled before the task started.
                    if (token.IsCancellationRequested)
                    {
                        foreach (var item in registers)
                            item.Dispose();
                        CalibrationCancel();
                    }
                });
        }

        private void CalibrationCancel()
        {
            // Invoke runs the UI work on the dispatcher synchronously, so this method can be
            // called from the background task.
            DispatcherExtension.Dispatcher.Invoke(() =>
            {
                _busyIndicatorChanged?.Stop();
                _busyIndicatorService?.Hide();
            });
        }

        private void CalibrationSuccess(IPollingProcess[] registers)
        {
            // Each process is ended on the background thread before its result is read.
            foreach (var item in registers)
                item.End();
            DispatcherExtension.Dispatcher.Invoke(() =>
            {
                _busyIndicatorChanged.Stop();
                _busyIndicatorService.Hide();
                // Results are read after End and wrapped in a new collection, replacing the null
                // set at start so the view shows the finished run.
                CalibrationResult = new ObservableCollection<CalibrationResultModel>(registers.Select(e => e.Result));
            });
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            // The token source is cancelled and disposed only while a run can still be active; an
            // already cancelled source is left as is.
            if (_tokenSource != null && !_tokenSource.IsCancellationRequested)
            {
                _tokenSource.Cancel();
                _tokenSource.Dispose();
                _tokenSource = null;
            }
            // Releases the handle taken in Init so normal Modbus polling resumes.
            _modbusService.Resume(_blockingObject);
            _busyIndicatorService = null;
            _CalibrationTimeW = null;
            _busyIndicatorChanged?.Stop();
            _busyIndicatorChanged = null;
            _busyIndicator = null;
            _modbusService = null;
            _blockingObject = null;
            _logger = null;
        }

        #endregion

        #region Properties

        private ObservableCollection<CalibrationResultModel> _CalibrationResult;
        public ObservableCollection<CalibrationResultModel> CalibrationResult
        {
            get { return _CalibrationResult; }
            private set { SetProperty(ref _CalibrationResult, value); }
        }

        private WrapperNumber<ushort> _CalibrationTimeW;
        public WrapperNumber<ushort> CalibrationTimeW
        {
            get { return _CalibrationTimeW; }
            set { SetProperty(ref _CalibrationTimeW, value); }
        }
        /// <summary>
        /// Default, minimum and maximum calibration time in seconds; they become the wrapper's
        /// starting value and allowed range.
        /// </summary>
        private const ushort CALIBRATION_TIME_DEFAULT = 90;
        private const ushort MIN_CALIBRATION_TIME = 30;
        private const ushort MAX_CALIBRATION_TIME = 180;


        private CancellationTokenSource _tokenSource;
        private BusyIndicatorProgress _busyIndicator;
        private DispatcherTimer _busyIndicatorChanged;
        private INotificationService _notificationService;
        private object _blockingObject;
        private DelegateCommand _StartCalibrationCommand;
        public DelegateCommand StartCalibrationCommand
        {
            get => _StartCalibrationCommand;
            set => SetProperty(ref _StartCalibrationCommand, value);
        }
        #endregion
    }
}
