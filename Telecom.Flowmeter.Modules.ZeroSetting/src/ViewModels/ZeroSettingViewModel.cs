/*
 * Drives a zero-point calibration of the flowmeter over Modbus and then writes the resulting zero
 * to the device. On creation it looks up the zero-value, force-write and minimum-threshold
 * registers and pauses the Modbus service. It keeps the returned blocking object for later reads
 * and writes until Dispose resumes the service. Starting a calibration first zeroes the user zero
 * value and lowers the threshold, then polls a mass flow rate process on a background task until
 * the chosen time ends or the user cancels. When every result passes, the average can be written
 * directly; otherwise only the force-write dialog is offered, and Dispose puts the saved threshold
 * back.
 */
using Prism.Commands;
using Prism.Ioc;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.ZeroSetting.Infrastructure;
using Telecom.Flowmeter.Modules.ZeroSetting.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Unity;

namespace Telecom.Flowmeter.Modules.ZeroSetting.ViewModels
{
    internal class ZeroSettingViewModel : UnloadableViewModel
    {
        /// <summary>
        /// Calibration length in seconds; the wrapper limits user input to 30 to 300 and starts at
        /// 90.
        /// </summary>
        private const ushort CALIBRATION_TIME_DEFAULT = 90;
        private const ushort MIN_CALIBRATION_TIME = 30;
        private const ushort MAX_CALIBRATION_TIME = 300;

        private bool _CanWrite;
        private bool _CanForceWrite;
        private CancellationTokenSource _tokenSource;
        /// <summary>
        /// Token returned by ModbusService.Pause in Init; it is passed to the reads and writes made
        /// while the service is paused and given back to Resume in Dispose.
        /// </summary>
        private object _blockingObject;
        private DelegateCommand _StartCalibrationCommand;
        private DelegateCommand _WriteToDeviceCommand;
        private DelegateCommand _RepeatCalibrationCommand;
        private DelegateCommand _ForceWriteToDeviceCommand;
        private WrapperNumber<ushort> _CalibrationTimeW;
        private WrapperRegister _zeroSettingUserValue;
        private WrapperRegister _zeroSettingForceWrite;
        private RegisterModel _thresholdMinR;
        private RegisterModel _zeroSettingUserValueR;
        /// <summary>
        /// Set by PrepareCalibration and never cleared, so the zero and threshold are changed only
        /// on the first start and restored only in Dispose.
        /// </summary>
        private bool _isPrepareCalibration;
        private BusyIndicatorProgress _busyIndicator;
        private DispatcherTimer _busyIndicatorChanged;

        public ZeroSettingViewModel(IUnityContainer container, IDialogService dialogService) : base(container)
        {
            _dialogService = dialogService;

            // Init runs in the constructor, so the Modbus service is paused for the whole lifetime
            // of the view model.
            Init();
        }

        private void PrepareCalibration()
        {
            if (_isPrepareCalibration)
            {
                return;
            }

            if (_zeroSettingUserValueR != null)
            {
                // Zero is converted to the register's own system type before the raw write.
                var data = ModbusConverter.Convert(0, _zeroSettingUserValueR.RegisterSystemType);
                _zeroSettingUserValueR.Write(data, true, _blockingObject);
            }

            if (_thresholdMinR != null)
            {
                // The current raw value is saved before it is overwritten so PostCalibration can
                // restore it; for the run, the threshold is set to its own minimum.
                _backupThresholdMin = _thresholdMinR.Value;
                _thresholdMinR.Write(_thresholdMinR.MinValue, true, _blockingObject);
            }

            _isPrepareCalibration = true;
        }

        private void PostCalibration()
        {
            if (!_isPrepareCalibration)
            {
                return;
            }

            // Only the threshold is restored; the user zero value stays at zero unless a write to
            // the device replaces it. Dispose calls this after Resume, and the write is made with
            // a null blocking object.
            if (_thresholdMinR != null && _backupThresholdMin != null)
            {
                _thresholdMinR.Write(_backupThresholdMin, true, null);
            }
        }

        private void Init()
        {
            // The wrappers serve writes and validity checks; the raw register models fetched below
            // for the same user-value code are used for the preparation write.
            _zeroSettingUserValue = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.ZeroSettingUserValue));
            _zeroSettingForceWrite = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.ZeroSettingForceWrite));

            StartCalibrationCommand = new DelegateCommand(StartCalibrationExecute, CanStartCalibration);
            RepeatCalibrationCommand = new DelegateCommand(RepeatCalibrationExecute);
            WriteToDeviceCommand = new DelegateCommand(WriteToDeviceExecute);
            ForceWriteToDeviceCommand = new DelegateCommand(ForceWriteToDeviceExecute);
            CalibrationTimeW = new WrapperNumber<ushort>(CALIBRATION_TIME_DEFAULT, MIN_CALIBRATION_TIME, MAX_CALIBRATION_TIME);
            _zeroSettingUserValueR = ModbusService.GetRegisterByCode(RegisterCodeEnum.ZeroSettingUserValue);
            _thresholdMinR = ModbusService.GetRegisterByCode(RegisterCodeEnum.ZeroSettingThresholdMin);

            if (_zeroSettingUserValueR == null)
            {
                NotificationService.ShowWarning(@"Не найден регистр fram.mp1.Q_0_user_value.", true);
            }

            if (_thresholdMinR == null)
            {
                NotificationService.ShowWarning(@"Не найден регистр fram.mp1.Q_0_min_threshold.", true);
            }

            if (!_zeroSettingForceWrite.IsValid)
            {
                NotificationService.ShowError(@"Регистр для принудительной записи недоступен, или нет прав доступа.", true);
            }

            if (!_zeroSettingUserValue.IsValid)
            {
                NotificationService.ShowError(@"Регистр для записи значения нуля недоступен, или нет прав доступа.", true);
            }

            // Pause is called last, after all the lookups; the reads and writes made afterwards
            // pass this object.
            _blockingObject = ModbusService.Pause();
        }

        private bool CanStartCalibration()
        {
            // The single & evaluates both null checks before the validity checks; since the
            // command is built with this predicate, Start is disabled when either wrapper is
            // invalid.
            return (_zeroSettingUserValue != null & _zeroSettingForceWrite != null)
                && (_zeroSettingUserValue.IsValid && _zeroSettingForceWrite.IsValid);
        }

        private void ForceWriteToDeviceExecute()
        {
            var parameters = new DialogParameters();
            // First needs CalibrationResult to hold at least one item, which exists only after a
            // completed calibration; with one polling process it is the only result.
            var targetModel = CalibrationResult.First();
            parameters.Add(Const.AVG_MASS_FLOW_RATE, (float)targetModel.Avg);

            // The name must match the one registered in ZeroSettingModule. On OK the force-write
            // register is set to 1 and written before the edited value, so the device gets the
            // flag first.
            _dialogService.ShowDialog("ForceWriteView", parameters, async (dialogResult) =>
            {
                if (dialogResult.Result != ButtonResult.OK)
                {
                    return;
                }

                var massFlowRateValue = dialogResult.Parameters.GetValue<float>(Const.AVG_MASS_FLOW_RATE);
                _zeroSettingForceWrite.Value = 1;
                await _zeroSettingForceWrite.WriteAsync(_blockingObject);
                await WriteToDevice(massFlowRateValue);
            });
        }

        private async void WriteToDeviceExecute()
        {
            // Only Yes writes; the value written is the average of the first calibration result.
            if (MessageBox.Show("Записать значение нуля?", "Запись", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            await WriteToDevice();
        }

        private async Task WriteToDevice()
        {
            var targetModel = CalibrationResult.First();
            await WriteToDevice((float)targetModel.Avg);
        }

        private async Task WriteToDevice(float value)
        {
            _zeroSettingUserValue.Value = value;
            // On failure the promise carries the exception that is shown to the user.
            var promise = await _zeroSettingUserValue.WriteAsync(_blockingObject);

            if (promise.IsSuccess)
            {
                NotificationService.ShowSuccess("Сохранено успешно", true);
            }
            else
            {
                NotificationService.ShowError(promise.InnerException, true);
            }
        }

        private void RepeatCalibrationExecute()
        {
            if (MessageBox.Show("Начать проливку?", "Повтор", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            // Repeat goes through the same start path; PrepareCalibration returns at once on a
            // repeat, so the saved threshold stays the original one rather than the lowered
            // minimum.
            StartCalibrationExecute();
        }

        private void StartCalibrationExecute()
        {
            if (!CalibrationTimeW.IsValid)
            {
                return;
            }

            PrepareCalibration();

            var beginTime = DateTime.Now;
            // Example: with the default 90 s, a start at time T ends polling at T + 90 s; the busy
            // indicator's progress runs from the begin ticks to these end ticks.
            var endTime = DateTime.Now.AddSeconds(CalibrationTimeW.Value);
            var registers = GetRegistersRequest();

            // An empty list means a register lookup failed and an error was already shown; the
            // preparation has still been applied and is undone only in Dispose.
            if (registers.Count() == 0)
            {
                return;
            }

            // The cancel callback reads _tokenSource when it is pressed, so it cancels the source
            // created a few lines below.
            _busyIndicator = BusyIndicatorService.Show(new BusyIndicatorProgress(beginTime.Ticks, endTime.Ticks)
            {
                CanCancel = true,
                ShowProgress = true,
                CancelCallback = () => { _tokenSource.Cancel(); }
            });

            CanWrite = false;
            CanForceWrite = false;
            // Clearing the flags and results hides the previous run's outcome while the new run is
            // in progress.
            CalibrationResult = null;
            // This DispatcherTimer constructor starts the timer at once; every 200 ms it advances
            // the busy indicator's value on the UI thread.
            _busyIndicatorChanged = new DispatcherTimer(TimeSpan.FromMilliseconds(200), DispatcherPriority.Background, BusyIndicatorUpdate, DispatcherExtension.Dispatcher);

            _tokenSource = new CancellationTokenSource();
            var token = _tokenSource.Token;

            CalibrationExecuted(endTime, registers.ToArray(), token);
        }

        public override void Dispose()
        {
            // Cancelling lets the background task's continuation dispose the polling processes and
            // hide the indicator.
            _tokenSource?.Cancel();
            _busyIndicatorChanged?.Stop();
            // Resume is called before PostCalibration, so the threshold is restored after the
            // pause is released.
            ModbusService.Resume(_blockingObject);
            PostCalibration();
            base.Dispose();
        }

        private void CalibrationExecuted(DateTime endTime, IPollingProcess[] registers, CancellationToken token)
        {
            // The token is also given to Task.Run, so a cancel before the task starts skips the
            // body and only the continuation runs.
            Task.Run(async () =>
            {
                try
                {
                    foreach (var register in registers)
                    {
                        // Begin is called on each process before polling; End or Dispose closes it
                        // after the loop.
                        register.Begin();
                    }

                    // Each pass reads every process in order and then waits 10 ms; the end time is
                    // checked before the reads, so the last pass can finish slightly after the end
                    // time.
                    while (!token.IsCancellationRequested)
                    {
                        if (DateTime.Now >= endTime)
                        {
                            // Returning without cancellation makes the continuation do nothing, so
                            // CalibrationSuccess does the cleanup.
                            CalibrationSuccess(registers);
                            return;
                        }

                        foreach (var register in registers)
                        {
                            await register.RequestAsync(_blockingObject);
                        }

                        await Task.Delay(10);
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged, then the registers are disposed and the busy indicator is
                    // hidden unless a cancellation already does it.
                    Logger.Error(ex);

                    if (!token.IsCancellationRequested)
                    {
                        foreach (var register in registers)
                        {
                            register.Dispose();
                        }

                        CalibrationCancel();
                    }
                }
            }, token).ContinueWith(t =>
            {
                // Registers are disposed here only on cancellation; on success they were ended in
                // CalibrationSuccess.
                if (token.IsCancellationRequested)
                {
                    foreach (var register in registers)
                    {
                        register.Dispose();
                    }

                    CalibrationCancel();
                }
            });
        }

        private void CalibrationCancel()
        {
            // Invoke runs synchronously on the UI thread, which owns the timer and indicator,
            // because this is called from the background task.
            DispatcherExtension.Dispatcher.Invoke(() => 
            {
                _busyIndicatorChanged.Stop();
                BusyIndicatorService.Hide();
            });
        }

        private void CalibrationSuccess(IPollingProcess[] registers)
        {
            foreach (var register in registers)
            {
                // End runs on the background thread; the UI work below then reads each process's
                // Result.
                register.End();
            }

            DispatcherExtension.Dispatcher.Invoke(async () =>
            {
                _busyIndicatorChanged.Stop();
                BusyIndicatorService.Hide();

                CalibrationResult = new List<CalibrationResultModel>(registers.Select(e => e.Result));
                // Example: if the single process reports Result false, CanWrite is false and
                // CanForceWrite true, so only the forced write is offered.
                CanWrite = CalibrationResult.All(e => e.Result);
                CanForceWrite = !CanWrite;

                // Only a fully passed run asks for the write here; otherwise the user must use the
                // force-write command.
                if (CanWrite)
                {
                    if (MessageBox.Show("Проливка прошла успешно. Записать значение нуля в прибор?", "Запись", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
                    {
                        return;
                    }

                    await WriteToDevice();
                }
            });
        }

        private void BusyIndicatorUpdate(object sender, EventArgs e)
        {
            // DateTimeOffset.Now.Ticks counts local time, as do the DateTime.Now ticks used for
            // the bounds, so the value moves from the begin tick to the end tick during the run.
            _busyIndicator.Value = DateTimeOffset.Now.Ticks;
        }

        private IEnumerable<IPollingProcess> GetRegistersRequest()
        {
            try
            {

                // Only the mass flow rate is polled, together with its FlowRateMassAverLim and
                // FlowRateMassDispLim registers.
                var registers = new List<IPollingProcess>()
                {
                    GetRegister(RegisterCodeEnum.FlowRateMass, RegisterCodeEnum.FlowRateMassAverLim, RegisterCodeEnum.FlowRateMassDispLim),
                };

                return registers;
            }
            catch (Exception ex)
            {
                // A failed lookup is shown to the user and returns an empty sequence, which makes
                // StartCalibrationExecute stop before the busy indicator appears.
                NotificationService.ShowError(ex, true);
                return Enumerable.Empty<IPollingProcess>();
            }
        }

        private IPollingProcess GetRegister(RegisterCodeEnum registerCode, RegisterCodeEnum codeAverLim, RegisterCodeEnum codeDispLim)
        {
            // Registers come from the first measuring point only; First throws if there is none,
            // and GetRegistersRequest catches that exception too.
            var measuringPoint = ModbusService.DeviceProperties.MeasuringPoints.First();
            var register = ModbusService.GetRegisterByCode(registerCode, measuringPoint);
            var averLim = ModbusService.GetRegisterByCode(codeAverLim, measuringPoint);
            var dispLim = ModbusService.GetRegisterByCode(codeDispLim, measuringPoint);

            if (register == null)
            {
                throw new Exception($"Регистор с кодом {registerCode} не найден, или нет прав на чтение регистра.");
            }

            if (averLim == null)
            {
                throw new Exception($"Регистор с кодом {codeAverLim} не найден, или нет прав на чтение регистра.");
            }

            if (dispLim == null)
            {
                throw new Exception($"Регистор с кодом {codeDispLim} не найден, или нет прав на чтение регистра.");
            }

            // Each register is read once before it is handed to the polling process.
            register.Read();
            averLim.Read();
            dispLim.Read();

            return new PollingProcess(register, averLim, dispLim);
        }

        public bool CanForceWrite
        {
            get => _CanForceWrite;
            set => SetProperty(ref _CanForceWrite, value);
        }

        public bool CanWrite
        {
            get => _CanWrite;
            set => SetProperty(ref _CanWrite, value);
        }

        public DelegateCommand StartCalibrationCommand { get => _StartCalibrationCommand; set => SetProperty(ref _StartCalibrationCommand, value); }
        public DelegateCommand ForceWriteToDeviceCommand { get => _ForceWriteToDeviceCommand; set => SetProperty(ref _ForceWriteToDeviceCommand, value); }
        public DelegateCommand WriteToDeviceCommand { get => _WriteToDeviceCommand; set => SetProperty(ref _WriteToDeviceCommand, value); }
        public DelegateCommand RepeatCalibrationCommand { get => _RepeatCalibrationCommand; set => SetProperty(ref _RepeatCalibrationCommand, value); }
        public WrapperNumber<ushort> CalibrationTimeW { get => _CalibrationTimeW; set => SetProperty(ref _CalibrationTimeW, value); }

        private List<CalibrationResultModel> _CalibrationResult;
        private IDialogService _dialogService;
        /// <summary>
        /// Raw bytes of the threshold, taken before preparation; the field is null until then,
        /// which makes PostCalibration skip the restore.
        /// </summary>
        private byte[] _backupThresholdMin;

        /// <summary>
        /// The list stays null while a run is in progress and after a run that could not start
        /// polling.
        /// </summary>
        public List<CalibrationResultModel> CalibrationResult { get => _CalibrationResult; private set => SetProperty(ref _CalibrationResult, value); }
    }
}
