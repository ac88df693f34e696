/*
 * Lets the user pick a gas sound-speed calculation method, compute the sound speed with it, and
 * save or load the method's gas composition and constants as .cmg files. The constructor resolves
 * services from the container. Init then builds the method list from the device-type register: a
 * fixed set of six methods when it reads 1200, and AbstractMethod.Create otherwise. On a 1200
 * device, calculating also reads three holding registers, derives a path length and an angle from
 * the computed speed, and writes them to four registers under the shared blocking object. Each
 * assignment to MethodSelected resets the result to -1, and each assignment to the result raises
 * SpeedSoundChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;
using System.Linq;
using Telecom.Flowmeter.Common.Serialize;
using Telecom.Flowmeter.Modules.Calibration.Infrastructure;
using Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic;
using Telecom.Flowmeter.Modules.Calibration.Properties;
using Telecom.Flowmeter.Services.Notification;
using NLog;
using Unity;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Units;
using System.Windows;
using Telecom.Flowmeter.Modules.Calibration.Extension;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Design.Devices.Common;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Modules.Calibration.ViewModels.GasUltraSonic
{
    internal class SoundSpeedCalculatorViewModel: BindableBase, IDisposable
    {
        private const int UPDATE_TIME = 1000;

        /// <summary>
        /// Every Modbus read and write below passes this object from the creator, so these calls
        /// share it with whatever else the creator hands it to.
        /// </summary>
        private readonly object _blockingObject;
        private readonly IModbus _modbusService;
        private readonly IUnitsService _unitsService;
        private readonly INotificationService _notificationService;
        private readonly IDiagnosticDeviceService _DiagnosticDeviceService;

        private readonly ILogger _logger;

        private ObservableCollection<IMethod> _MethodItems;
        private IMethod _MethodSelected;

        /// <summary>
        /// -1 means no valid speed is held. It is the start value and is set again after a failure
        /// or any assignment to MethodSelected.
        /// </summary>
        private float _CalculatedSpeedSound = -1.0f;
        private bool _CanExport;

        private DelegateCommand _ExportCommand;
        private DelegateCommand _ImportCommand;
        private DelegateCommand _CalculateCommand;
        /// <summary>
        /// Cached once in Init from the DeviceType register and checked again in CalculateExecute
        /// to decide whether registers are written back.
        /// </summary>
        private ushort deviceType;

        /// <summary>
        /// Raised on every assignment to CalculatedSpeedSound, including resets to -1, so
        /// subscribers also hear about failures and method changes.
        /// </summary>
        public event EventHandler SpeedSoundChanged;

        public SoundSpeedCalculatorViewModel(IUnityContainer container, object blockingObject)
        {
            _blockingObject = blockingObject;

            _notificationService = container.Resolve<INotificationService>();
            _modbusService = container.Resolve<IModbus>();
            _unitsService = container.Resolve<IUnitsService>();
            _logger = container.Resolve<ILogger>();
            _DiagnosticDeviceService = container.Resolve<IDiagnosticDeviceService>();

            // Init runs after all services are resolved, since it reads the device-type register
            // through _modbusService.
            Init();
        }

        private void Init()
        {
            // The commands must exist before MethodSelected is first set, because its setter calls
            // ExportCommand.RaiseCanExecuteChanged. Export is enabled only with a selection
            // because ExportExecute and GetDto read MethodSelected without a null check.
            ExportCommand = new DelegateCommand(ExportExecute, () => MethodSelected != null);

            ImportCommand = new DelegateCommand(ImportExecute);
            CalculateCommand = new DelegateCommand(CalculateExecute);
            // Converted to ushort and compared with 1200 below to choose the method list.
            deviceType = _modbusService.GetRegisterByCode(RegisterCodeEnum.DeviceType).Value.Convert<ushort>();

            if (deviceType == 1200)
                MethodItems = new ObservableCollection<IMethod>(new IMethod[] { new MR113Method(), new MR118Method(), new MR273Method(), new SoundSpeedAirMethod(), new WaterSpeedTestMethod(), new SoundSpeedAirMethod900() });
            else
            {
                MethodItems = new ObservableCollection<IMethod>(AbstractMethod.Create());
            }
            // The last method in the list becomes the default. An empty list gives null, which
            // leaves Export disabled.
            MethodSelected = MethodItems.LastOrDefault();
        }

        private void CalculateExecute()
        {
            try
            {
                // A missing method is turned into an exception so the catch below shows it and
                // resets the result to -1.
                if (MethodSelected == null)
                    throw new Exception("Не выбранна методика расчёта.");
                // CalcOtherParams catches its own errors, so a failed register write does not stop
                // the speed from being stored on the next line.
                if (deviceType == 1200)
                {
                    CalcOtherParams(MethodSelected.Calculate());
                }
                CalculatedSpeedSound = MethodSelected.Calculate();
            }
            catch (Exception e)
            {
                // Any failure, including one thrown by Calculate, is shown to the user, and the
                // result falls back to -1.
                _notificationService.ShowError(e, true);
                CalculatedSpeedSound = -1.0f;
            }
        }

        /// <summary>
        /// Combines the computed sound speed with three holding registers to derive a path length
        /// and an angle. It writes the length to both rows of one register and the angle to both
        /// rows of another, and reports the outcome through the notification service.
        /// </summary>
        private void CalcOtherParams(float SpeedSound)
        {
            float projPerpAvgVol = 0;
            float alpha = 0f;
            int ProjNum = 0;
            float wheelStep = 0;
            string ErrorText = "";

            try
            {
                var SpeedSoundSelect = (int)_DiagnosticDeviceService.DeviceWorkMode;

                // All three reads go through the shared blocking object, and their promises are
                // checked together below.
                var projPerpAvgVolRes = _modbusService.GetRegisterByCode(RegisterCodeEnum.PROJ_PERP_AVG_VOL_REGISTER);
                var projPerpAvgVolPromise = _modbusService.ReadHoldingRegister(projPerpAvgVolRes, _blockingObject);
                var projNumRes = _modbusService.GetRegisterByCode(RegisterCodeEnum.PROJ_NUM_REGISTER);
                var projNumPromise = _modbusService.ReadHoldingRegister(projNumRes, _blockingObject);
                var wheelStepRes = _modbusService.GetRegisterByCode(RegisterCodeEnum.PROJ_WHEEL_STEP_REGISTER);
                var wheelStepPromise = _modbusService.ReadHoldingRegister(wheelStepRes, _blockingObject);

                _modbusService.GetRegisterByCode(RegisterCodeEnum.PROJ_WHEEL_STEP_REGISTER);
                // Row1 and Row2 address the two rows of each target register, and both rows
                // receive the same bytes.
                var res9 = _modbusService.GetRegisterByCode(RegisterCodeEnum.PROJ_WHEEL_STEP_SUOG_REGISTER, "Row1");
                var res10 = _modbusService.GetRegisterByCode(RegisterCodeEnum.PROJ_WHEEL_STEP_SUOG_REGISTER, "Row2");
                var res11 = _modbusService.GetRegisterByCode(RegisterCodeEnum.PROJ_ANGLE_REGISTER, "Row1");
                var res12 = _modbusService.GetRegisterByCode(RegisterCodeEnum.PROJ_ANGLE_REGISTER, "Row2");
                // If any of the three reads failed, nothing is written and no notice is shown.
                if (projPerpAvgVolPromise.IsSuccess && projNumPromise.IsSuccess && wheelStepPromise.IsSuccess)
                {
                    projPerpAvgVol = projPerpAvgVolPromise.Result.Value.Convert<float>();
                    // Asin needs SpeedSound / projPerpAvgVol within [-1, 1]; outside that the
                    // angle is NaN and nothing is written. Example: 340 / 680 = 0.5 gives alpha of
                    // about 0.5236 rad.
                    alpha = (float)Math.Asin((double)SpeedSound / projPerpAvgVol);
                    // NaN is turned into an exception, which the catch below reports with the
                    // generic message.
                    if (float.IsNaN(alpha))
                        throw new ArgumentOutOfRangeException(nameof(SpeedSound));
                    ProjNum = projNumPromise.Result.Value.Convert<ushort>();
                    wheelStep = wheelStepPromise.Result.Value.Convert<float>();
                    // Length = (1 + ProjNum) * wheelStep / cos(alpha), sent as the four bytes of a
                    // float in the host's byte order. Example: ProjNum 3, wheelStep 0.1 and alpha
                    // 0.5236 give 0.4 / 0.866 ≈ 0.462.
                    Byte[] _wheelstep = BitConverter.GetBytes((float)((1 + ProjNum) * wheelStep / Math.Cos(alpha)));

                    //Записываем недостающие регистры
                    Promise WriteRes9 = _modbusService.WriteRegister(res9, _wheelstep, false, _blockingObject);
                    // After each write, GetError appends that write's message, so ErrorText
                    // gathers the distinct failures from all four writes.
                    GetError(WriteRes9, ref ErrorText);
                    Promise WriteRes10 = _modbusService.WriteRegister(res10, _wheelstep, false, _blockingObject);
                    GetError(WriteRes10, ref ErrorText);

                    // The angle is written in radians, as Asin returned it.
                    Byte[] _wheelstepAngle = BitConverter.GetBytes(alpha);
                    Promise WriteRes11 = _modbusService.WriteRegister(res11, _wheelstepAngle, false, _blockingObject);
                    GetError(WriteRes11, ref ErrorText);
                    Promise WriteRes12 = _modbusService.WriteRegister(res12, _wheelstepAngle, false, _blockingObject);
                    GetError(WriteRes12, ref ErrorText);

                    // Success is shown only when all four promises exist and succeeded. Otherwise
                    // the text gathered in ErrorText is shown.
                    if ((WriteRes9 != null) && (WriteRes10 != null) && (WriteRes11 != null) && (WriteRes12 != null) && WriteRes9.IsSuccess && WriteRes10.IsSuccess && WriteRes11.IsSuccess && WriteRes12.IsSuccess)
                    {
                        _notificationService.ShowSuccess("Данные вычислены и записаны в регистры", true);
                    }
                    else
                    {
                        _notificationService.ShowError(ErrorText, true);
                    }
                }
            }
            catch
            {
                // The bare catch also covers failed register lookups and the
                // ArgumentOutOfRangeException above, and replaces their details with one fixed
                // message.
                _notificationService.ShowError("Возникло исключение при расчете скорости звука", true);
            }
        }

        /// <summary>
        /// Appends a failed promise's inner-exception message and a space to Err, skipping a
        /// message already contained in Err. Null or successful promises leave Err unchanged.
        /// Example: failures A, B, A give "A B ".
        /// </summary>
        private void GetError(Promise res, ref string Err)
        {
            var err = "";
            if (res != null && !res.IsSuccess)
            {
                err = res.InnerException.Message;
                if (Err.IndexOf(err)<0)
                    Err = Err + err + " ";
            }
        }


        private void ExportExecute()
        {
            var deviceType = _modbusService.ConnectedDevice.Device;

            var dialog = new SaveFileDialog
            {
                Filter = $"{Properties.Resources.FileTypeGasComposition} (*.cmg)|*.cmg",
                FileName = $"{MethodSelected.GetType().Name}_{DateTime.Now:ddMMyyyy_HHmmss}"
            };

            var result = dialog.ShowDialog();
            // A cancelled or closed dialog returns false or null, and export stops without a
            // message.
            if(!result.HasValue || !result.Value)
                return;

            try
            {
                // GetDto runs before OpenFile, so if it throws, the file is never opened.
                var dto = GetDto(MethodSelected);
                using (var stream = dialog.OpenFile())
                {
                    ComponentSerialize.SaveSolverData(stream, dto);
                }
                MessageBox.Show(Properties.Resources.MessageSavedSuccessfully, Properties.Resources.Save, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                MessageBox.Show(Properties.Resources.MessageSaveFailed, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        
        /// <summary>
        /// Copies the method Id, humidity settings, constants and twenty gas fractions into a DTO.
        /// Each fraction is looked up by its DTO property name via nameof, so these keys must stay
        /// in step with those used in SetComponent for import.
        /// </summary>
        private SolverSettingsDto GetDto(IMethod method)
        {
            return new SolverSettingsDto
            {
                VolumeCalcMethod = method.Id,
                HumidityType = method.HumidityTypeSelected,
                Humidity = method.HumidityW.Value,
                DensityZero = method.DensityZeroW.Value,
                HumidityP = method.HumidityPW.Value,
                HumidityT = method.HumidityTW.Value,
                TemperatureConst = method.TemperatureConstW.Value,
                PressureConst = method.PressureConstW.Value,
                FractionAr = method.GetComponent(nameof(SolverSettingsDto.FractionAr)),
                FractionC2H4 = method.GetComponent(nameof(SolverSettingsDto.FractionC2H4)),
                FractionC2H6 = method.GetComponent(nameof(SolverSettingsDto.FractionC2H6)),
                FractionC3H8 = method.GetComponent(nameof(SolverSettingsDto.FractionC3H8)),
                FractionC4H10i = method.GetComponent(nameof(SolverSettingsDto.FractionC4H10i)),
                FractionC4H10n = method.GetComponent(nameof(SolverSettingsDto.FractionC4H10n)),
                FractionC5H12i = method.GetComponent(nameof(SolverSettingsDto.FractionC5H12i)),
                FractionC5H12n = method.GetComponent(nameof(SolverSettingsDto.FractionC5H12n)),
                FractionC6H14 = method.GetComponent(nameof(SolverSettingsDto.FractionC6H14)),
                FractionC7H16 = method.GetComponent(nameof(SolverSettingsDto.FractionC7H16)),
                FractionC8H18 = method.GetComponent(nameof(SolverSettingsDto.FractionC8H18)),
                FractionCH4 = method.GetComponent(nameof(SolverSettingsDto.FractionCH4)),
                FractionCO = method.GetComponent(nameof(SolverSettingsDto.FractionCO)),
                FractionCO2 = method.GetComponent(nameof(SolverSettingsDto.FractionCO2)),
                FractionH2 = method.GetComponent(nameof(SolverSettingsDto.FractionH2)),
                FractionH2S = method.GetComponent(nameof(SolverSettingsDto.FractionH2S)),
                FractionHe = method.GetComponent(nameof(SolverSettingsDto.FractionHe)),
                FractionN2 = method.GetComponent(nameof(SolverSettingsDto.FractionN2)),
                FractionNH3 = method.GetComponent(nameof(SolverSettingsDto.FractionNH3)),
                FractionO2 = method.GetComponent(nameof(SolverSettingsDto.FractionO2))
            };
        }

        private void ImportExecute()
        {
            var dialog = new OpenFileDialog
            {
                Filter = $"{Properties.Resources.FileTypeGasComposition} (*.cmg)|*.cmg",
            };

            var result = dialog.ShowDialog();
            if (!result.HasValue || !result.Value)
                return;
            try
            {
                SolverSettingsDto dto = null;
                using (var stream = dialog.OpenFile())
                {
                    dto = ComponentSerialize.LoadSolverData(stream);
                }
                // A null result from LoadSolverData is turned into an exception so it reaches the
                // same failure message.
                if (dto == null)
                    throw new NullReferenceException();

                // If no listed method has the file's Id, SetComponent returns null and the
                // selection becomes null. The next line then throws, and the catch shows the
                // open-failure message.
                MethodSelected = SetComponent(dto);
                // The scalar settings are applied after the assignment, so they land on the method
                // that was just selected and whose result was reset.
                MethodSelected.HumidityTypeSelected = dto.HumidityType;
                MethodSelected.HumidityW.Value = dto.Humidity;
                MethodSelected.DensityZeroW.Value = dto.DensityZero;
                MethodSelected.HumidityPW.Value = dto.HumidityP;
                MethodSelected.HumidityTW.Value = dto.HumidityT;
                MethodSelected.TemperatureConstW.Value = dto.TemperatureConst;
                MethodSelected.PressureConstW.Value = dto.PressureConst;
                MessageBox.Show(Properties.Resources.MessageOpenedSuccessfully, Properties.Resources.Open, MessageBoxButton.OK, MessageBoxImage.Information);
            } 
            catch (Exception ex)
            {
                _logger.Error(ex);
                MessageBox.Show(Properties.Resources.MessageOpenFailed, Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Finds the listed method whose Id matches the file, writes all twenty fractions into it
        /// by DTO property name, and returns it. The instance held in MethodItems is changed in
        /// place.
        /// </summary>
        private IMethod SetComponent(SolverSettingsDto dto)
        {
            var method = MethodItems.FirstOrDefault(e => e.Id == dto.VolumeCalcMethod);
            if (method == null)
                return null;

            method.SetComponent(nameof(SolverSettingsDto.FractionAr), dto.FractionAr);
            method.SetComponent(nameof(SolverSettingsDto.FractionC2H4), dto.FractionC2H4);
            method.SetComponent(nameof(SolverSettingsDto.FractionC2H6), dto.FractionC2H6);
            method.SetComponent(nameof(SolverSettingsDto.FractionC3H8), dto.FractionC3H8);
            method.SetComponent(nameof(SolverSettingsDto.FractionC4H10i), dto.FractionC4H10i);
            method.SetComponent(nameof(SolverSettingsDto.FractionC4H10n), dto.FractionC4H10n);
            method.SetComponent(nameof(SolverSettingsDto.FractionC5H12i), dto.FractionC5H12i);
            method.SetComponent(nameof(SolverSettingsDto.FractionC5H12n), dto.FractionC5H12n);
            method.SetComponent(nameof(SolverSettingsDto.FractionC6H14), dto.FractionC6H14);
            method.SetComponent(nameof(SolverSettingsDto.FractionC7H16), dto.FractionC7H16);
            method.SetComponent(nameof(SolverSettingsDto.FractionC8H18), dto.FractionC8H18);
            method.SetComponent(nameof(SolverSettingsDto.FractionCH4), dto.FractionCH4);
            method.SetComponent(nameof(SolverSettingsDto.FractionCO), dto.FractionCO);
            method.SetComponent(nameof(SolverSettingsDto.FractionCO2), dto.FractionCO2);
            method.SetComponent(nameof(SolverSettingsDto.FractionH2), dto.FractionH2);
            method.SetComponent(nameof(SolverSettingsDto.FractionH2S), dto.FractionH2S);
            method.SetComponent(nameof(SolverSettingsDto.FractionHe), dto.FractionHe);
            method.SetComponent(nameof(SolverSettingsDto.FractionN2), dto.FractionN2);
            method.SetComponent(nameof(SolverSettingsDto.FractionNH3), dto.FractionNH3);
            method.SetComponent(nameof(SolverSettingsDto.FractionO2), dto.FractionO2);

            return method;
        }

        private void SetComponent(IMethod method, string propertyName, float value)
        {
            // SingleOrDefault throws if two components share the same Res. When none matches, the
            // value is dropped.
            var component = method.ComponentItems.SingleOrDefault(e => e.Res == propertyName);
            if (component != null)
                component.SetFraction(value);
        }

        public void Dispose()
        {

        }

        #region Properties

        public DelegateCommand CalculateCommand
        {
            get => _CalculateCommand;
            set => SetProperty(ref _CalculateCommand, value);
        }

        public DelegateCommand ExportCommand
        {
            get => _ExportCommand;
            set => SetProperty(ref _ExportCommand, value);
        }

        public DelegateCommand ImportCommand
        {
            get => _ImportCommand;
            set => SetProperty(ref _ImportCommand, value);
        }

        public bool CanExport
        {
            get => _CanExport;
            set => SetProperty(ref _CanExport, value);
        }

        public IMethod MethodSelected
        {
            get => _MethodSelected;
            set
            {
                // The setter re-raises CanExecuteChanged and resets the result to -1 on every
                // assignment, even when the same method is assigned again.
                SetProperty(ref _MethodSelected, value);
                ExportCommand.RaiseCanExecuteChanged();
                CalculatedSpeedSound = -1.0f;
            }
        }

        public ObservableCollection<IMethod> MethodItems
        {
            get => _MethodItems;
            set => SetProperty(ref _MethodItems, value);
        }

        public float CalculatedSpeedSound
        {
            get => _CalculatedSpeedSound;
            set
            {
                // SpeedSoundChanged is raised after PropertyChanged on every assignment, even when
                // the value is unchanged.
                SetProperty(ref _CalculatedSpeedSound, value);
                SpeedSoundChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }
        #endregion
    }
}
