/*
 * Exposes one pulse-output port of the connected device (port 1 or 2) as a bindable view model for
 * putting that output into a fixed-frequency test and taking it back out. The constructor maps the
 * port's parameter and test-frequency registers, fills the parameter choices and then starts an
 * asynchronous read without waiting for it. Parameter code 10, the entry labelled with
 * Resources.VariableFixedFrequency, marks test mode: enabling the test or running StartTestExecute
 * writes 10 and then the frequency. Disabling the test or disposing while 10 is stored writes back
 * the parameter snapshot taken after the first read.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Infrastructure.Common.StaticReflection;
using Telecom.Flowmeter.Modules.IoCheck.Enums;
using Telecom.Flowmeter.Modules.IoCheck.Models;
using Telecom.Flowmeter.Modules.IoCheck.Properties;
using Telecom.Flowmeter.Modules.IoCheck.Services;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.IoCheck.PortsMVVM.PortViewModels
{
    /// <summary>
    /// Pulse Out 단자 ViewModel.
    /// </summary>
    internal sealed class PulseOutPortViewModel : PortViewModel
    {
        #region Variables

        /// <summary>
        /// Only affects which port picture GetImageSource builds, where 0 gives the plain PulseOut
        /// image and any other value the waveform-check image.
        /// </summary>
        private int _SelectedIndex;
        /// <summary>
        /// Snapshot of the parameter register taken once after the initial read;
        /// ReturnValueRegisters writes its value back and does nothing while it is still null.
        /// </summary>
        private RegisterModel _oldParameter;

        private RegisterModel _regParameter;
        private RegisterModel _regFixedFreq;

        private ObservableCollection<ItemDescriptor<int>> _parameters;
        private ushort _parameterSelected;
        private float _fixedFrequency;
        private bool _isEnableTestFreq;
        private string _DisplayName;

        #endregion

        #region Constructors

        public PulseOutPortViewModel(IModbus modbusService, INotificationService notificationService, NLog.ILogger logger, JunctionModel junction)
            : base(modbusService, notificationService, logger, junction)
        {
            // When the port number has no register pair, the remaining setup is skipped, so
            // Parameters stays null and DisplayName is never set.
            if (!InitRegisterMappings())
            {
                return;
            }

            InitFormDefaults();
            // InitValues is async void, so the constructor returns before the device read and the
            // test-state check have finished.
            InitValues();
            DisplayName = Resources.PulseOut + $" {Junction.PortNumber}";
        }

        #endregion

        #region Properties

        public string DisplayName
        {
            get => _DisplayName;
            set { SetProperty(ref _DisplayName, value); }
        }

        /// <summary>
        /// Test Mode로 진입 전에 사용자가 원하는 단자의 Index.
        /// </summary>
        public int SelectedIndex
        {
            get => _SelectedIndex;
            set
            {
                SetProperty(ref _SelectedIndex, value);

                UpdateImageSource();
            }
        }

        public uint? ParameterSelected
        {
            // A raw value with no matching entry reads as null, so an unknown code such as 12
            // shows no selection instead of a wrong one.
            get => Parameters.Any(e => e.Value == _parameterSelected) ? _parameterSelected : (uint?) null;
            // Null is stored as 0, and the value is narrowed to ushort, so anything above 65535
            // wraps.
            set => SetProperty(ref _parameterSelected, (ushort) (value ?? 0));
        }

        public float FixedFrequency
        {
            get => _fixedFrequency;
            set
            {
                // The field is assigned and the change is raised directly, without going through
                // SetProperty.
                _fixedFrequency = value;
                RaisePropertyChanged(nameof(FixedFrequency));
            }
        }

        public bool IsEnableTestFreq
        {
            get => _isEnableTestFreq;
            set
            {
                SetProperty(ref _isEnableTestFreq, value);
                // Every assignment through this setter writes to the device, so code that only
                // needs to reflect the device state sets the backing field instead.
                ChangeStatusTestFreq(value);
            }
        }

        #endregion

        public ObservableCollection<ItemDescriptor<int>> Parameters
        {
            get => _parameters;
            set { SetProperty(ref _parameters, value); }
        }

        #region Methods

        public override void Dispose()
        {
            // Restoring happens only when the device still holds code 10, that is, when the output
            // was left in test mode. A missing parameter register means nothing to restore.
            if (_regParameter == null || ModbusConverter.Convert<ushort>(_regParameter.Value) != 10)
            {
                return;
            }

            _notificationService.ShowWarning(Resources.AutomaticShutdown, true);
            ReturnValueRegisters();
        }

        protected override bool InitRegisterMappings()
        {
            try
            {
                switch (Junction.PortNumber)
                {
                    case 1:
                        _regParameter = ModbusService.GetRegisterByCode(RegisterCodeEnum.Field_PulseOut1Parameter);
                        _regFixedFreq = ModbusService.GetRegisterByCode(RegisterCodeEnum.Field_PulseOut1TestFrequency);
                        break;
                    case 2:
                        _regParameter = ModbusService.GetRegisterByCode(RegisterCodeEnum.Field_PulseOut2Parameter);
                        _regFixedFreq = ModbusService.GetRegisterByCode(RegisterCodeEnum.Field_PulseOut2TestFrequency);
                        break;
                    default:
                        // Ports other than 1 and 2 end up in the catch below, which logs the
                        // error, empties RegisterMappings and returns false.
                        throw new Exception(string.Format(Resources.MessageRegistersForPortNumberIsNotDefined, Junction.PortNumber, Junction.ShortName));
                }

                // Both mappings bind the register to the property through the accessor, so the
                // parameter register reads and writes through ParameterSelected with its null-to-0
                // and unknown-to-null rules.
                RegisterMappings.Add(new RegisterMapping(_regParameter, Accessor.Dynamic().From(() => ParameterSelected)));
                RegisterMappings.Add(new RegisterMapping(_regFixedFreq, Accessor.Dynamic().From(() => FixedFrequency)));
                return true;
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
                RegisterMappings.Clear();
                return false;
            }
        }

        private void InitFormDefaults()
        {
            // The integer values are the codes written to the parameter register. Code 10 is the
            // one the test logic checks for.
            Parameters = new ObservableCollection<ItemDescriptor<int>>()
            {
                new ItemDescriptor<int>(Resources.VariableVolumeFlowOperating, 0),
                new ItemDescriptor<int>(Resources.VariableVolumeFlowNormalized, 1),
                new ItemDescriptor<int>(Resources.VariableVoG,
                    2),
                new ItemDescriptor<int>(Resources.VariableVoS,
                    3),
                new ItemDescriptor<int>(Resources.VariableMolarMass,
                    4),
                new ItemDescriptor<int>(Resources.VariableMassFlow,
                    5),
                new ItemDescriptor<int>(Resources.VariableTotalMass,
                    6),
                new ItemDescriptor<int>(Resources.VariableDensity,
                    7),
                new ItemDescriptor<int>(Resources.VariableTemperature,
                    8),
                new ItemDescriptor<int>(Resources.VariablePressure,
                    9),
                new ItemDescriptor<int>(Resources.VariableFixedFrequency, 10)
            };
        }

        private async void InitValues()
        {
            try
            {
                IsAccessible = await ReadRegisters();
                // The field is set directly and then notified so that showing the current state
                // does not call ChangeStatusTestFreq and write to the device.
                _isEnableTestFreq = await GetStatusTestFreq();
                RaisePropertyChanged(nameof(IsEnableTestFreq));
                // The clone is taken after the read, so it keeps the value the port had before any
                // test was started here.
                _oldParameter = (RegisterModel)_regParameter?.Clone();
            }
            catch (Exception exception)
            {
                _logger.Error(exception);
            }
        }

        public override async void StartTestExecute()
        {
            // The outcome is reported only through notifications, and no exception escapes because
            // WriteRegisters catches its own write failures.
            var isSuccess = await WriteRegisters();

            if (isSuccess)
            {
                _notificationService.ShowSuccess(Resources.CompletedSuccessfully, true);
            }
            else
            {
                _notificationService.ShowError(Resources.ExecutedWithError, true);
            }
        }

        /// <summary>
        /// Returns false without writing when validation fails, when there are no mappings, when
        /// the device is disconnected, or when the user answers anything but Yes, including Cancel.
        /// </summary>
        public override async Task<bool> WriteRegisters()
        {
            if (!IsValid)
            {
                return false;
            }

            if (!RegisterMappings.Any())
            {
                return false;
            }
            
            if (!ModbusService.IsConnected)
            {
                return false;
            }
            
            if (MessageBox.Show(Resources.MessageConfirmWriteAction, Resources.TitleConfirmWriteAction,
                MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return false;
            }

            var isWrite = false;

            try
            {
                // Forces the port into fixed-frequency mode before the frequency is sent. The
                // parameter is written first, so a failure there leaves the frequency register
                // untouched.
                ParameterSelected = 10;

                var buff = ModbusConverter.Convert((object)ParameterSelected, _regParameter.RegisterSystemType);
                await ModbusService.WriteRegisterAsync(_regParameter, buff);

                // The register value is compared with the bytes just sent, and any difference is
                // treated as a failed write.
                if (_regParameter.Value.Compare(buff) == false)
                {
                    throw new Exception($"write value to register {_regParameter.Name} is failed");
                }

                buff = ModbusConverter.Convert((object) FixedFrequency, _regFixedFreq.RegisterSystemType);
                await ModbusService.WriteRegisterAsync(_regFixedFreq, buff);

                if (_regFixedFreq.Value.Compare(buff) == false)
                {
                    throw new Exception($"write value to register {_regFixedFreq.Name} is failed");
                }

                isWrite = true;
            }
            catch (Exception exception)
            {
                _logger.Error(exception, Resources.MessageDeviceSettingsWriteFail);

                // On any failure, including a mismatch, the error is logged and ParseRegistersData
                // runs before false is returned.
                ParseRegistersData();
            }

            return isWrite;
        }

        /// <summary>
        /// Called from the IsEnableTestFreq setter as a fire-and-forget call, so the toggle updates
        /// immediately and the device writes finish later. It runs the same
        /// parameter-then-frequency write as WriteRegisters but without asking for confirmation.
        /// </summary>
        private async void ChangeStatusTestFreq(bool currentStatus)
        {
            if (!IsValid)
            {
                return;
            }
            if (!RegisterMappings.Any())
            {
                return;
            }
            if (!ModbusService.IsConnected)
            {
                return;
            }

            if (!currentStatus)
            {
                // Turning the test off restores the parameter snapshot and shows the deactivation
                // message without waiting for the restore write.
                ReturnValueRegisters();
                _notificationService.ShowInfo(Resources.TestModeDeactivated, true);
            }
            else
            {
                try
                {
                    ParameterSelected = 10;
                    var buff = ModbusConverter.Convert((object)ParameterSelected, _regParameter.RegisterSystemType);
                    await ModbusService.WriteRegisterAsync(_regParameter, buff);

                    if (_regParameter.Value.Compare(buff) == false)
                    {
                        throw new Exception($"write value to register {_regParameter.Name} is failed");
                    }

                    buff = ModbusConverter.Convert((object)FixedFrequency, _regFixedFreq.RegisterSystemType);
                    await ModbusService.WriteRegisterAsync(_regFixedFreq, buff);

                    if (_regFixedFreq.Value.Compare(buff) == false)
                    {
                        throw new Exception($"write value to register {_regFixedFreq.Name} is failed");
                    }

                    _notificationService.ShowInfo(Resources.TestModeActivated, true);
                }
                catch (Exception exception)
                {
                    _logger.Error(exception, Resources.MessageDeviceSettingsWriteFail);
                    // The toggle property is not reset here, so after a failed activation
                    // IsEnableTestFreq can stay true while the device is not in test mode.
                    _notificationService.ShowError(Resources.TestModeNotActivated, true);

                    ParseRegistersData();
                }

            }
        }

        /// <summary>
        /// Reads the parameter register from the device instead of relying on the cached value, and
        /// reports test mode only when it holds exactly 10.
        /// </summary>
        private async Task<bool> GetStatusTestFreq()
        {
            var result = await ModbusService.ReadHoldingRegisterAsync(_regParameter);
            var parameter = ModbusConverter.Convert<ushort>(result.Result.Value);
            return parameter == 10;
        }

        private async void ReturnValueRegisters()
        {
            if (_oldParameter == null)
            {
                return;
            }

            try
            {
                // Writes the snapshot's raw value back. Failures are only logged, and because the
                // method is async void the callers cannot wait for it to finish.
                await ModbusService.WriteRegisterAsync(_regParameter, _oldParameter.Value);
            }
            catch (Exception exception)
            {
                _logger.Error(exception, Resources.MessageDeviceSettingsWriteFail);
            }
        }

        /// <summary>
        /// 연결된 OutputType을 확인하여 핀 번호별 연결상태를 이미지로 만들고 그 이미지를 출력하는 메서드.
        /// </summary>
        /// <returns>파일 소스</returns>
        protected override DrawingImage GetImageSource()
        {
            // The device name, head type and port contacts pass to the factory in both branches,
            // and only the check function differs.
            IImageSource imageSource = null;
            if (SelectedIndex == 0)
            {
                imageSource = ImageSourceFactory.Create(ModbusService.ConnectedDevice.Device.Name,
                    ModbusService.DeviceProperties.HeadType, Junction.Contacts,
                    JunctionTypeEnum.PulseOut);
            }
            else
            {
                imageSource = ImageSourceFactory.Create(ModbusService.ConnectedDevice.Device.Name,
                    ModbusService.DeviceProperties.HeadType, Junction.Contacts,
                    JunctionTypeEnum.PulseOut, IoCheckFunctionEnum.WaveformCheck);
            }

            // Returns null when the factory gives no image source.
            return imageSource?.GetImage();
        }

        #endregion
    }
}
