/*
 * Edits flowmeter corrective factors held in device registers through six bound tables. On
 * activation, Init wraps each register, looked up by its code, in a row, builds five lists of
 * single rows and one list of paired rows, and reads every row from the device behind a busy
 * indicator. Deactivation empties and drops the five single-row lists. PutDataToDevice refuses
 * maintenance mode, checks every changed row and then writes them, while WriteRowCommand does the
 * same for one row and reports the outcome. The paired table is checked and written only while its
 * panel is visible, which depends on a password register re-checked after each read.
 */
using NLog;
using Prism.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Exceptions;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Units;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System.Windows;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.DiagnosticDevice.EventModels;
using System.Threading;
using CommonServiceLocator;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors
{
    internal class NewCorrectiveFactorsViewModel : ActiveAwareDecorator
    {
        /// <summary>
        /// The five single-row groups are null until Init runs, and null again after Deactivated.
        /// Every method that walks them expects Init to have built them first.
        /// </summary>
        private ObservableCollection<NewCorrectiveFactorDto> _firstCorrectiveFactorDto;
        private ObservableCollection<NewCorrectiveFactorDto> _secondCorrectiveFactorDto;
        private ObservableCollection<NewCorrectiveFactorDto> _thirdCorrectiveFactorDto;
        private ObservableCollection<NewCorrectiveFactorDto> _fouthCorrectiveFactorDto;
        private ObservableCollection<NewCorrectiveFactorDto> _fifthCorrectiveFactorDto;
        /// <summary>
        /// Each item pairs two register rows, LeftItem and RightItem, which are read, checked and
        /// written together.
        /// </summary>
        private ObservableCollection<DualCorrectiveFactorDto> _sixthCorrectiveFactorDto;
        /// <summary>
        /// Gates both the display of the paired table and whether PutDataToDevice touches it at
        /// all.
        /// </summary>
        private Visibility _isCheatPanelVisible;
        private IModbus _modbusService;
        private IDiagnosticDeviceService ModeService;
        BusyIndicatorService busyIndicatorService;
        /// <summary>
        /// Cancelled by the busy indicator's cancel callback. The lambda reads this field when it
        /// runs, not when it is built, so assigning the field at the end of the constructor is
        /// enough.
        /// </summary>
        CancellationTokenSource cancellationToken;
        private BusyIndicatorWait busyIndicator;
        private DelegateCommand<NewCorrectiveFactorDto> _writeRowCommand;

        public NewCorrectiveFactorsViewModel(IModbus modbusService, INotificationService notificationService,
            NLog.ILogger logger, IDiagnosticDeviceService modeService)
            : base(modbusService, notificationService, logger)
        {
            // One indicator instance is built here and reused on every activation.
            busyIndicator = new BusyIndicatorWait
            {
                CancelCallback = () => { cancellationToken.Cancel(); },
            };

            // Computed once here from the password register as it stands before any read.
            // GetDataFromDevice recomputes it after each refresh.
            IsCheatPanelVisible = IsCheatRegisterValid() ? Visibility.Visible : Visibility.Hidden;
            // Starts enabled. Only ModeService_WorkModeChanged changes it later, so a device that
            // is already in maintenance mode stays enabled until the mode next changes.
            IsEnabled = true;
            ModeService = modeService;
            _modbusService = modbusService;
            
            // The handler is attached here and in Activated and detached in Deactivated, so a view model that is
            // deactivated stops following mode changes.
            ModeService.WorkModeChanged += ModeService_WorkModeChanged;

            // The command has no can-execute check. The maintenance-mode and validity checks
            // happen inside PutRowToDevice when it runs.
            WriteRowCommand = new DelegateCommand<NewCorrectiveFactorDto>(WriteRowExecute);

            // Resolved through the global service locator rather than injected, so the locator
            // must be configured before this view model is built.
            busyIndicatorService = ServiceLocator.Current.GetInstance<BusyIndicatorService>();
            
            cancellationToken = new CancellationTokenSource();
        }

        /// <summary>
        /// Runs on a worker thread and reports failures in two ways. An InvalidOperationException
        /// is thrown in maintenance mode, checked first so nothing is written, and a
        /// FormatException is thrown when the row fails validation. Otherwise the task returns the
        /// success flag of the write.
        /// </summary>
        private Task<bool> PutRowToDevice(NewCorrectiveFactorDto row)
        {
            return Task.Run(() =>
            {
                bool rowIsValid = true;
                if (ModeService.DeviceWorkMode == OperationModeEnum.Maintenance)
                    throw new InvalidOperationException(Resources.MessageChangeDeviceMode);
                // Starting from true and and-ing in the flag leaves the flag's own value, so an
                // invalid row throws on the next line.
                rowIsValid &= row.Wrapper.IsValid;

                if (!rowIsValid)
                    throw new FormatException();

                // An invalid row has already thrown, so the result here is just whether Write
                // reported success.
                return rowIsValid && row.Wrapper.Write().IsSuccess;
            });
        }

        /// <summary>
        /// Async void, so any exception that escapes here would be raised on the synchronization
        /// context. The final catch of Exception keeps every failure inside as an error
        /// notification.
        /// </summary>
        private async void WriteRowExecute(NewCorrectiveFactorDto row)
        {
            try
            {
                // Awaiting the task rethrows the exception thrown inside Task.Run directly, which
                // is why the typed catch blocks below can match it.
                var result = await PutRowToDevice(row);
                // A write that returns false gets the generic saved-with-errors message. So does
                // any unexpected exception, in the last catch.
                if (result)
                    NotificationService.ShowSuccess(Resources.SavedSuccessfully, true);
                else
                    NotificationService.ShowError(Resources.SavedWithErrors, true);
            }
            catch (ModbusServiceException ex)
            {
                // This catch comes before the broader ones so that device communication errors
                // show the service's own message.
                NotificationService.ShowError(ex.Message, true);
            }
            catch (FormatException)
            {
                // A FormatException here comes from the validity check in PutRowToDevice, before
                // anything is written.
                NotificationService.ShowError(Resources.FormatIsNoValid, true);
            }
            catch (InvalidOperationException ioe)
            {
                // Shows the resource message thrown when the device is in maintenance mode.
                NotificationService.ShowError(ioe.Message, true);
            }
            catch (Exception)
            {
                NotificationService.ShowError(Resources.SavedWithErrors, true);
            }

        }

        /// <summary>
        /// Bound list for the first group. Init replaces it with a new collection on each
        /// activation, and the setter raises change notification so the view rebinds.
        /// </summary>
        public ObservableCollection<NewCorrectiveFactorDto> FirstCorrectiveFactorDto
        {
            get => _firstCorrectiveFactorDto;
            set => SetProperty(ref _firstCorrectiveFactorDto, value);
        }

        public ObservableCollection<NewCorrectiveFactorDto> SecondCorrectiveFactorDto
        {
            get => _secondCorrectiveFactorDto;
            set => SetProperty(ref _secondCorrectiveFactorDto, value);
        }

        public ObservableCollection<NewCorrectiveFactorDto> ThirdCorrectiveFactorDto
        {
            get => _thirdCorrectiveFactorDto;
            set => SetProperty(ref _thirdCorrectiveFactorDto, value);
        }

        public ObservableCollection<NewCorrectiveFactorDto> FouthCorrectiveFactorDto
        {
            get => _fouthCorrectiveFactorDto;
            set => SetProperty(ref _fouthCorrectiveFactorDto, value);
        }

        public ObservableCollection<NewCorrectiveFactorDto> FifthCorrectiveFactorDto
        {
            get => _fifthCorrectiveFactorDto;
            set => SetProperty(ref _fifthCorrectiveFactorDto, value);
        }

        /// <summary>
        /// Unlike the other five groups, this list is not cleared or nulled by Deactivated. It
        /// keeps its items until Init replaces it on the next activation.
        /// </summary>
        public ObservableCollection<DualCorrectiveFactorDto> SixthCorrectiveFactorDto
        {
            get => _sixthCorrectiveFactorDto;
            set => SetProperty(ref _sixthCorrectiveFactorDto, value);
        }

        /// <summary>
        /// The setter is private and is called only from the constructor.
        /// </summary>
        public DelegateCommand<NewCorrectiveFactorDto> WriteRowCommand
        {
            get { return _writeRowCommand; }
            private set { SetProperty(ref _writeRowCommand, value); }
        }

        /// <summary>
        /// IsValid is set on the calling thread before the work starts. The reads then run on a
        /// worker thread, so the UI thread is not blocked.
        /// </summary>
        public override Task<bool> GetDataFromDevice()
        {
            IsValid = true;
            return Task.Run(() =>
            {
                bool result = true;

                // PLINQ ForAll can run several Read calls of a group at once and in no set order,
                // so Read on different rows must tolerate running concurrently. The groups
                // themselves are read one after another.
                FirstCorrectiveFactorDto.AsParallel().ForAll(e => e.Wrapper.Read());
                SecondCorrectiveFactorDto.AsParallel().ForAll(e => e.Wrapper.Read());
                ThirdCorrectiveFactorDto.AsParallel().ForAll(e => e.Wrapper.Read());
                FouthCorrectiveFactorDto.AsParallel().ForAll(e => e.Wrapper.Read());
                FifthCorrectiveFactorDto.AsParallel().ForAll(e => e.Wrapper.Read());
                // Both halves of each pair are read inside the same parallel body, left first.
                SixthCorrectiveFactorDto.AsParallel().ForAll(e => { e.LeftItem.Wrapper.Read(); e.RightItem.Wrapper.Read(); });

                // The panel visibility is recalculated after the six groups have been read, so it
                // reflects the password register as it is after this refresh. The property is
                // raised again explicitly because this runs on a worker thread.
                IsCheatPanelVisible = IsCheatRegisterValid() ? Visibility.Visible : Visibility.Hidden;
                RaisePropertyChanged(nameof(IsCheatPanelVisible));


                // Always true; the return value does not depend on the reads. A Read that throws
                // faults the task instead, with PLINQ wrapping it in an AggregateException.
                return result;
            });
        }

        /// <summary>
        /// Проверяет состояние доступа к последней группе скрытых регистров
        /// </summary>
        private bool IsCheatRegisterValid()
        {
            // Each call to GetWrapperRegister builds a new wrapper, so the register is looked up
            // twice here. A null value counts as no access, so a register that has not yet been
            // read keeps the panel hidden.
            if (GetWrapperRegister(RegisterCodeEnum.CheatRegistersPass).Value != null)
            {
                // The check compares the value's string form with a fixed literal, ordinal and
                // case-sensitive. For example, a value whose ToString gives anything else returns
                // false and hides the panel.
                if (!GetWrapperRegister(RegisterCodeEnum.CheatRegistersPass).Value.ToString().Equals("123"))
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns a new WrapperRegister around the register found by code on every call, so two
        /// calls for the same code yield separate wrapper objects.
        /// </summary>
        public WrapperRegister GetWrapperRegister(RegisterCodeEnum registerCode)
        {
            try
            {
                return new WrapperRegister(ModbusService.GetRegisterByCode(registerCode));
            }
            catch (Exception)
            {
                // A bare throw rethrows the lookup's exception unchanged, with its original stack
                // trace. Any lookup failure in Init therefore ends the activation.
                throw;
            }
        }

        /// <summary>
        /// Validates everything first and writes only afterwards, so a single invalid changed row
        /// blocks all writes. The maintenance-mode check comes before both passes.
        /// </summary>
        public override Task<bool> PutDataToDevice()
        {
            return Task.Run(() =>
            {
                if (ModeService.DeviceWorkMode == OperationModeEnum.Maintenance)
                    throw new InvalidOperationException(Resources.MessageChangeDeviceMode);

                bool writeDataComplete = true;
                bool dataIsValid = true;
                // Only rows whose wrapper reports a change are checked. An unchanged row that is
                // invalid does not block the save.
                foreach (var item in FirstCorrectiveFactorDto.Where(e => e.Wrapper.IsChanged))
                {
                    dataIsValid &= item.Wrapper.IsValid;
                }

                foreach (var item in SecondCorrectiveFactorDto.Where(e => e.Wrapper.IsChanged))
                {
                    dataIsValid &= item.Wrapper.IsValid;
                }

                foreach (var item in ThirdCorrectiveFactorDto.Where(e => e.Wrapper.IsChanged))
                {
                    dataIsValid &= item.Wrapper.IsValid;
                }
                foreach (var item in FouthCorrectiveFactorDto.Where(e => e.Wrapper.IsChanged))
                {
                    dataIsValid &= item.Wrapper.IsValid;
                }
                foreach (var item in FifthCorrectiveFactorDto.Where(e => e.Wrapper.IsChanged))
                {
                    dataIsValid &= item.Wrapper.IsValid;
                }

                // The paired rows are checked whether or not they changed, but only while the
                // panel is visible. When it is hidden, none of them are checked or written.
                if (IsCheatPanelVisible == Visibility.Visible)
                {
                    foreach (var item in SixthCorrectiveFactorDto)
                    {
                        dataIsValid &= item.LeftItem.Wrapper.IsValid;
                        dataIsValid &= item.RightItem.Wrapper.IsValid;
                    }
                }

                // Throwing here, before the write loops, means an invalid row leaves the device
                // untouched. WriteRowExecute-style callers map this exception to the format
                // message.
                if (!dataIsValid)
                    throw new FormatException();

                foreach (var item in FirstCorrectiveFactorDto.Where(e => e.Wrapper.IsChanged))
                {
                    // For bools, &= evaluates its right side every time, so a failed write does
                    // not stop the later ones. For example, if the first row fails and the second
                    // succeeds, both writes run and the result is false.
                    writeDataComplete &= item.Wrapper.Write().IsSuccess;
                }

                foreach (var item in SecondCorrectiveFactorDto.Where(e => e.Wrapper.IsChanged))
                {
                    writeDataComplete &= item.Wrapper.Write().IsSuccess;
                }

                foreach (var item in ThirdCorrectiveFactorDto.Where(e => e.Wrapper.IsChanged))
                {
                    writeDataComplete &= item.Wrapper.Write().IsSuccess;
                }

                foreach (var item in FouthCorrectiveFactorDto.Where(e => e.Wrapper.IsChanged))
                {
                    writeDataComplete &= item.Wrapper.Write().IsSuccess;
                }

                foreach (var item in FifthCorrectiveFactorDto.Where(e => e.Wrapper.IsChanged))
                {
                    writeDataComplete &= item.Wrapper.Write().IsSuccess;
                }

                // Same visibility gate as in validation, so the set of rows checked matches the
                // set written.
                if (IsCheatPanelVisible == Visibility.Visible)
                {
                    foreach (var item in SixthCorrectiveFactorDto)
                    {
                        // Every pair is written, changed or not, left item before right item.
                        writeDataComplete &= item.LeftItem.Wrapper.Write().IsSuccess;
                        writeDataComplete &= item.RightItem.Wrapper.Write().IsSuccess;
                    }

                }

                // True only if every attempted write reported success. If no row changed and the
                // panel is hidden, nothing is written and the result is true.
                return writeDataComplete;
            });
        }

        #region Service

        /// <summary>
        /// Removing the handler before adding it keeps exactly one subscription, even though the
        /// constructor already attached it. Removing a handler that is not attached does nothing.
        /// </summary>
        protected override async Task Activated()
        {
            ModeService.WorkModeChanged -= ModeService_WorkModeChanged;
            ModeService.WorkModeChanged += ModeService_WorkModeChanged;
            // The finally block hides the indicator even when Init throws, for example from a
            // register lookup or a read.
            busyIndicatorService.Show(busyIndicator);
            try
            {
                await Init();
            }
            finally
            {
                busyIndicatorService.Hide();
            }
        }

        /// <summary>
        /// Rebuilds all six groups from fresh register wrappers on every activation, then reads
        /// them. Each row takes a label, its register wrapper and, where given, a description text.
        /// </summary>
        private async Task Init()
        {
            // Six parameters of polynomial «А» followed by six of polynomial «В». All twelve rows
            // share their group's description.
            FirstCorrectiveFactorDto = new ObservableCollection<NewCorrectiveFactorDto>()
            {
                new NewCorrectiveFactorDto("Параметр 0 полинома «А»", GetWrapperRegister(RegisterCodeEnum.AParameter0), "Полином «А» для интерполяции плотности"),
                new NewCorrectiveFactorDto("Параметр 1 полинома «А»", GetWrapperRegister(RegisterCodeEnum.AParameter1), "Полином «А» для интерполяции плотности"),
                new NewCorrectiveFactorDto("Параметр 2 полинома «А»", GetWrapperRegister(RegisterCodeEnum.AParameter2), "Полином «А» для интерполяции плотности"),
                new NewCorrectiveFactorDto("Параметр 3 полинома «А»", GetWrapperRegister(RegisterCodeEnum.AParameter3), "Полином «А» для интерполяции плотности"),
                new NewCorrectiveFactorDto("Параметр 4 полинома «А»", GetWrapperRegister(RegisterCodeEnum.AParameter4), "Полином «А» для интерполяции плотности"),
                new NewCorrectiveFactorDto("Параметр 5 полинома «А»", GetWrapperRegister(RegisterCodeEnum.AParameter5), "Полином «А» для интерполяции плотности"),
                new NewCorrectiveFactorDto("Параметр 0 полинома «В»", GetWrapperRegister(RegisterCodeEnum.BParameter0), "Полином «В» для интерполяции плотности"),
                new NewCorrectiveFactorDto("Параметр 1 полинома «В»", GetWrapperRegister(RegisterCodeEnum.BParameter1), "Полином «В» для интерполяции плотности"),
                new NewCorrectiveFactorDto("Параметр 2 полинома «В»", GetWrapperRegister(RegisterCodeEnum.BParameter2), "Полином «В» для интерполяции плотности"),
                new NewCorrectiveFactorDto("Параметр 3 полинома «В»", GetWrapperRegister(RegisterCodeEnum.BParameter3), "Полином «В» для интерполяции плотности"),
                new NewCorrectiveFactorDto("Параметр 4 полинома «В»", GetWrapperRegister(RegisterCodeEnum.BParameter4), "Полином «В» для интерполяции плотности"),
                new NewCorrectiveFactorDto("Параметр 5 полинома «В»", GetWrapperRegister(RegisterCodeEnum.BParameter5), "Полином «В» для интерполяции плотности"),
            };

            // Three polynomials with three parameters each, plus a stitch-point row between
            // neighbouring polynomials. The leading spaces are part of the label text.
            SecondCorrectiveFactorDto = new ObservableCollection<NewCorrectiveFactorDto>()
            {
                new NewCorrectiveFactorDto("Параметр 0 для 1 полинома", GetWrapperRegister(RegisterCodeEnum.FirstPolynomialParameter0), "Параметры верха расхода"),
                new NewCorrectiveFactorDto("Параметр 1 для 1 полинома", GetWrapperRegister(RegisterCodeEnum.FirstPolynomialParameter1), "Параметры верха расхода"),
                new NewCorrectiveFactorDto("Параметр 2 для 1 полинома", GetWrapperRegister(RegisterCodeEnum.FirstPolynomialParameter2), "Параметры верха расхода"),
                new NewCorrectiveFactorDto("          Точка сшивки 1 и 2 полинома", GetWrapperRegister(RegisterCodeEnum.PhaseShiftPointBetweenPolynomials1and2), "Абсолютное значение сдвига фаз в точке сшивки 1 и 2 полиномов"),
                new NewCorrectiveFactorDto("Параметр 0 для 2 полинома", GetWrapperRegister(RegisterCodeEnum.SecondPolynomialParameter0), "Параметры середины расхода"),
                new NewCorrectiveFactorDto("Параметр 1 для 2 полинома", GetWrapperRegister(RegisterCodeEnum.SecondPolynomialParameter1), "Параметры середины расхода"),
                new NewCorrectiveFactorDto("Параметр 2 для 2 полинома", GetWrapperRegister(RegisterCodeEnum.SecondPolynomialParameter2), "Параметры середины расхода"),
                new NewCorrectiveFactorDto("          Точка сшивки 2 и 3 полинома", GetWrapperRegister(RegisterCodeEnum.PhaseShiftPointBetweenPolynomials2and3), "Абсолютное значение сдвига фаз в точке сшивки 2 и 3 полиномов"),
                new NewCorrectiveFactorDto("Параметр 0 для 3 полинома", GetWrapperRegister(RegisterCodeEnum.ThirdPolynomialParameter0), "Параметры низа расхода"),
                new NewCorrectiveFactorDto("Параметр 1 для 3 полинома", GetWrapperRegister(RegisterCodeEnum.ThirdPolynomialParameter1), "Параметры низа расхода"),
                new NewCorrectiveFactorDto("Параметр 2 для 3 полинома", GetWrapperRegister(RegisterCodeEnum.ThirdPolynomialParameter2), "Параметры низа расхода"),
            };

            // Same labels and descriptions as the previous group but bound to the KPK-suffixed
            // register codes, so the two tables look alike yet read and write different registers.
            ThirdCorrectiveFactorDto = new ObservableCollection<NewCorrectiveFactorDto>()
            {
                new NewCorrectiveFactorDto("Параметр 0 для 1 полинома", GetWrapperRegister(RegisterCodeEnum.FirstPolynomialParameter0KPK), "Параметры верха расхода"),
                new NewCorrectiveFactorDto("Параметр 1 для 1 полинома", GetWrapperRegister(RegisterCodeEnum.FirstPolynomialParameter1KPK), "Параметры верха расхода"),
                new NewCorrectiveFactorDto("Параметр 2 для 1 полинома", GetWrapperRegister(RegisterCodeEnum.FirstPolynomialParameter2KPK), "Параметры верха расхода"),
                new NewCorrectiveFactorDto("          Точка сшивки 1 и 2 полинома", GetWrapperRegister(RegisterCodeEnum.PhaseShiftPointBetweenPolynomials1and2KPK), "Абсолютное значение сдвига фаз в точке сшивки 1 и 2 полиномов"),
                new NewCorrectiveFactorDto("Параметр 0 для 2 полинома", GetWrapperRegister(RegisterCodeEnum.SecondPolynomialParameter0KPK), "Параметры середины расхода"),
                new NewCorrectiveFactorDto("Параметр 1 для 2 полинома", GetWrapperRegister(RegisterCodeEnum.SecondPolynomialParameter1KPK), "Параметры середины расхода"),
                new NewCorrectiveFactorDto("Параметр 2 для 2 полинома", GetWrapperRegister(RegisterCodeEnum.SecondPolynomialParameter2KPK), "Параметры середины расхода"),
                new NewCorrectiveFactorDto("          Точка сшивки 2 и 3 полинома", GetWrapperRegister(RegisterCodeEnum.PhaseShiftPointBetweenPolynomials2and3KPK), "Абсолютное значение сдвига фаз в точке сшивки 2 и 3 полиномов"),
                new NewCorrectiveFactorDto("Параметр 0 для 3 полинома", GetWrapperRegister(RegisterCodeEnum.ThirdPolynomialParameter0KPK), "Параметры низа расхода"),
                new NewCorrectiveFactorDto("Параметр 1 для 3 полинома", GetWrapperRegister(RegisterCodeEnum.ThirdPolynomialParameter1KPK), "Параметры низа расхода"),
                new NewCorrectiveFactorDto("Параметр 2 для 3 полинома", GetWrapperRegister(RegisterCodeEnum.ThirdPolynomialParameter2KPK), "Параметры низа расхода"),
            };

            // Mixed single settings. Some labels come from resources, and a few rows pass a fourth
            // constructor argument after the description.
            FouthCorrectiveFactorDto = new ObservableCollection<NewCorrectiveFactorDto>()
            {
                new NewCorrectiveFactorDto("Отсечка нуля", GetWrapperRegister(RegisterCodeEnum.CutOffZero)),
                new NewCorrectiveFactorDto(Resources.q0UserZero, GetWrapperRegister(RegisterCodeEnum.UserZero)),
                new NewCorrectiveFactorDto(Resources.KParameter, GetWrapperRegister(RegisterCodeEnum.KFactor)),
                new NewCorrectiveFactorDto("Линейный параметр для калибровки массового расхода", GetWrapperRegister(RegisterCodeEnum.LinearCalibrationParameter), "0 – работают калибровочные полиномы\n≠0 – работает линейная функция для калибровки"),
                new NewCorrectiveFactorDto("Режим работы FFT для вычисления фазы", GetWrapperRegister(RegisterCodeEnum.FftAccuracyMode), "0 - 8000 отсчётов\n1 - 16000 отсчётов\n2 - совместимость со старой калибровкой", 1),
                new NewCorrectiveFactorDto("Набор калибровочных параметров", GetWrapperRegister(RegisterCodeEnum.CalibrationParameterSet), "0 - первый набор параметров\n1 - второй набор параметров"),
                new NewCorrectiveFactorDto("Режим работы автогенератора", GetWrapperRegister(RegisterCodeEnum.DrivingSignalGenerationMode), "0 - стандартный автогенератор\n1 - прямоугольные импульсы"),
                new NewCorrectiveFactorDto("Медианный фильтр на частоту и фазу", GetWrapperRegister(RegisterCodeEnum.FilterFrequencyAndPhaseMedian), "0 - фильтр отключен\n≠0 - указать длину окна в секундах"),
                new NewCorrectiveFactorDto("Номинал резистора в цепи катушки возбуждения", GetWrapperRegister(RegisterCodeEnum.ExcitationCoilResistor), "22 Ом - Категория IIB\n62 Ом - Категория IIC", 22),
                new NewCorrectiveFactorDto("Целевая амплитуда колебаний измерительных трубок (В)", GetWrapperRegister(RegisterCodeEnum.TargetAmplitudeOfVibrationOfMeasuringTubes), "При изменении амплитуды требуется перекалибровка", (float)0.2),
                new NewCorrectiveFactorDto("Нулевой сдвиг фаз в свободном состоянии", GetWrapperRegister(RegisterCodeEnum.ModelPhaseShift), "Единицы времени, применяемые в ПО"),
                new NewCorrectiveFactorDto("Амплитуда изменения сдвига фаз при монтаже на стенд", GetWrapperRegister(RegisterCodeEnum.PhaseShiftAmplitude), "Единицы времени, применяемые в ПО"),
                new NewCorrectiveFactorDto("Параметр 1", GetWrapperRegister(RegisterCodeEnum.Parameter1), "Сервисный параметр"),
                new NewCorrectiveFactorDto("Параметр 2", GetWrapperRegister(RegisterCodeEnum.Parameter2), "Сервисный параметр"),
                new NewCorrectiveFactorDto("Параметр 3", GetWrapperRegister(RegisterCodeEnum.Parameter3), "Сервисный параметр"),
            };

            // Labels are built by formatting resource templates with an index or letter. For
            // example, the fourth row formats ParameterPressureCompensation with 0 and "a" and is
            // bound to ParameterPressureCompensation0a.
            FifthCorrectiveFactorDto = new ObservableCollection<NewCorrectiveFactorDto>()
            {
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterCompensationMassFlowOfTemperature, 1), GetWrapperRegister(RegisterCodeEnum.ParameterCompensationMassFlowOfTemperature1)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterCompensationMassFlowOfTemperature, 2), GetWrapperRegister(RegisterCodeEnum.ParameterCompensationMassFlowOfTemperature2)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterCompensationMassFlowOfTemperature, 3), GetWrapperRegister(RegisterCodeEnum.ParameterCompensationMassFlowOfTemperature3)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 0, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensation0a)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 1, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensation1a)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 2, "a"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensation2a)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 0, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensation0b)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterPressureCompensation, 1, "b"), GetWrapperRegister(RegisterCodeEnum.ParameterPressureCompensation1b)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterForPressureDensity, "К20A"), GetWrapperRegister(RegisterCodeEnum.ParameterForPressureDensity)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterMassFlowCompensation, 1), GetWrapperRegister(RegisterCodeEnum.ParameterMassFlowCompensation1)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterMassFlowCompensation, 2), GetWrapperRegister(RegisterCodeEnum.ParameterMassFlowCompensation2)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterResonanceFrequency, 0), GetWrapperRegister(RegisterCodeEnum.ParameterResonanceFrequency0)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterResonanceFrequency, 1), GetWrapperRegister(RegisterCodeEnum.ParameterResonanceFrequency1)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterResonanceFrequency, 2), GetWrapperRegister(RegisterCodeEnum.ParameterResonanceFrequency2)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter, 0), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter0)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter, 1), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter1)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter, 2), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter2)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter2, 0), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter2__0)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter2, 1), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter2__1)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter2, 2), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter2__2)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter3, 0), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter3_0)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter3, 1), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter3_1)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter3, 2), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter3_2)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter4, 0), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter4_0)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter4, 1), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter4_1)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterAdaptiveFilter4, 2), GetWrapperRegister(RegisterCodeEnum.ParameterAdaptiveFilter4_2)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterRangePermissible, 0), GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissible0)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterRangePermissible, 1), GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissible1)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterRangePermissible2, 0), GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissible2)),
                new NewCorrectiveFactorDto(string.Format(Resources.ParameterRangePermissible2, 1), GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissible2_2)),
                new NewCorrectiveFactorDto(Resources.ParameterRangePermissible3, GetWrapperRegister(RegisterCodeEnum.ParameterRangePermissible3)),
                new NewCorrectiveFactorDto(string.Format("Параметр {0} адаптивного фильтра температуры", 0), GetWrapperRegister(RegisterCodeEnum.AdaptiveFilterParameter1OfTemperature)),
                new NewCorrectiveFactorDto(string.Format("Параметр {0} адаптивного фильтра температуры", 1), GetWrapperRegister(RegisterCodeEnum.AdaptiveFilterParameter2OfTemperature)),
                new NewCorrectiveFactorDto(string.Format("Параметр {0} адаптивного фильтра температуры", 2), GetWrapperRegister(RegisterCodeEnum.AdaptiveFilter3ParameterOfTemperature)),
            };

            // Ten pairs. The n-th pair binds CheatRegisters(7090+n) on the left and
            // CheatRegisters(7100+n) on the right; for example, pair 10 uses 7100 and 7110.
            SixthCorrectiveFactorDto = new ObservableCollection<DualCorrectiveFactorDto>()
            {
                new DualCorrectiveFactorDto(
                    new NewCorrectiveFactorDto("Корректирующий параметр 1", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7091)),
                    new NewCorrectiveFactorDto("Коррекция ошибки 1", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7101))
                ),
                new DualCorrectiveFactorDto(
                    new NewCorrectiveFactorDto("Корректирующий параметр 2", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7092)),
                    new NewCorrectiveFactorDto("Коррекция ошибки 2", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7102))
                ),
                new DualCorrectiveFactorDto(
                    new NewCorrectiveFactorDto("Корректирующий параметр 3", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7093)),
                    new NewCorrectiveFactorDto("Коррекция ошибки 3", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7103))
                ),
                new DualCorrectiveFactorDto(
                    new NewCorrectiveFactorDto("Корректирующий параметр 4", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7094)),
                    new NewCorrectiveFactorDto("Коррекция ошибки 4", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7104))
                ),
                new DualCorrectiveFactorDto(
                    new NewCorrectiveFactorDto("Корректирующий параметр 5", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7095)),
                    new NewCorrectiveFactorDto("Коррекция ошибки 5", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7105))
                ),
                new DualCorrectiveFactorDto(
                    new NewCorrectiveFactorDto("Корректирующий параметр 6", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7096)),
                    new NewCorrectiveFactorDto("Коррекция ошибки 6", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7106))
                ),
                new DualCorrectiveFactorDto(
                    new NewCorrectiveFactorDto("Корректирующий параметр 7", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7097)),
                    new NewCorrectiveFactorDto("Коррекция ошибки 7", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7107))
                ),
                new DualCorrectiveFactorDto(
                    new NewCorrectiveFactorDto("Корректирующий параметр 8", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7098)),
                    new NewCorrectiveFactorDto("Коррекция ошибки 8", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7108))
                ),
                new DualCorrectiveFactorDto(
                    new NewCorrectiveFactorDto("Корректирующий параметр 9", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7099)),
                    new NewCorrectiveFactorDto("Коррекция ошибки 9", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7109))
                ),
                new DualCorrectiveFactorDto(
                    new NewCorrectiveFactorDto("Корректирующий параметр 10", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7100)), 
                    new NewCorrectiveFactorDto("Коррекция ошибки 10", GetWrapperRegister(RegisterCodeEnum.CheatRegisters7110))
                )
            };

            // The first read runs once all six groups exist, because the read touches all of
            // them.
            await GetDataFromDevice();
        }

        /// <summary>
        /// Runs synchronously despite being async. Clearing each list before setting it to null
        /// raises a reset to any bound view before the property change drops the reference.
        /// </summary>
        protected override async Task Deactivated()
        {
            FirstCorrectiveFactorDto.Clear();
            FirstCorrectiveFactorDto = null;
            SecondCorrectiveFactorDto.Clear();
            SecondCorrectiveFactorDto = null;
            ThirdCorrectiveFactorDto.Clear();
            ThirdCorrectiveFactorDto = null;
            FouthCorrectiveFactorDto.Clear();
            FouthCorrectiveFactorDto = null;
            FifthCorrectiveFactorDto.Clear();
            FifthCorrectiveFactorDto = null;
            // After this the view model no longer follows work-mode changes until Activated
            // subscribes again.
            ModeService.WorkModeChanged -= ModeService_WorkModeChanged;
        }

        /// <summary>
        /// Reads the current mode from the service rather than the event arguments. Maintenance
        /// disables the view, and any other mode enables it.
        /// </summary>
        private void ModeService_WorkModeChanged(object sender, WorkModeEventArgs e)
        {
            IsEnabled = ModeService.DeviceWorkMode == OperationModeEnum.Maintenance ? false : true;
        }

        /// <summary>
        /// Hidden rather than Collapsed is used for the closed state, so in WPF the panel keeps its
        /// layout space while invisible.
        /// </summary>
        public Visibility IsCheatPanelVisible
        {
            get => _isCheatPanelVisible;
            set => SetProperty(ref _isCheatPanelVisible, value);
        }
        #endregion

    }
}
