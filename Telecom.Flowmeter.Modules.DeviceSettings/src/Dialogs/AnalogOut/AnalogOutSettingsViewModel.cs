/*
 * Configures an analog output junction of the device over Modbus. It picks a set of register
 * wrappers by the junction's port number and the user's developer rights, reads them, and writes
 * back the changed ones. The constructor validates the junction, fills the list of selectable
 * output parameters and calls GetDataFromDevice. The first call of GetDataFromDevice only builds
 * the wrappers; later calls read all of them in parallel. Four selections are unpacked from, and
 * packed back into, one dynamic mapping register, one byte per selection, and PutDataToDevice
 * validates every changed wrapper before writing them one by one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.AnalogOut
{
    /// <summary>
    ///     Класс выполняет конфигурацию Aналогового выхода.
    /// </summary>
    internal sealed class AnalogOutSettingsViewModel : BaseSettingsViewModel
    {
        #region Fields

        /// <summary>
        /// Registers handled as one batch for reading, writing and disposal. It is null until the
        /// first GetDataFromDevice call builds it, and null again after Dispose.
        /// </summary>
        private Common.Models.WrapperRegister[] _wrappers;
        private Common.Models.WrapperRegister _DeviceIdW;
        private Common.Models.WrapperRegister _DeviceVersionW;
        private Common.Models.WrapperRegister _HardwareVersionW;
        private Common.Models.WrapperRegister _SoftwareVersionW;
        private Common.Models.WrapperRegister _ManufactureIdW;
        private Common.Models.WrapperRegister _DeviceTypeW;
        private Common.Models.WrapperRegister _AssemblyNumberW;
        private Common.Models.WrapperRegister _ShiftCalibrationW;
        private Common.Models.WrapperRegister _GainCalibrationW;
        private Common.Models.WrapperRegister _PollingAddressW;
        /// <summary>
        /// Register holding four output parameter codes, one per byte: byte 0 for selection 1
        /// through byte 3 for selection 4.
        /// </summary>
        private Common.Models.WrapperRegister _dynamicMappingVariableW;
        /// <summary>
        /// Each selection holds one code from MappingParameters (0 to 16). The four are decoded
        /// from, and encoded back into, the dynamic mapping register.
        /// </summary>
        private uint _MappingParameter1Selected;
        private uint _MappingParameter2Selected;
        private uint _MappingParameter3Selected;
        private uint _MappingParameter4Selected;

        #endregion Fields

        /// <summary>
        /// Throws ArgumentNullException for a null junction and ArgumentException for a junction
        /// whose type is not AnalogOut, before any register is created.
        /// </summary>
        public AnalogOutSettingsViewModel(Telecom.Flowmeter.Services.Modbus.IModbus modbusService, NLog.ILogger logger,
            Telecom.Flowmeter.Services.Notification.INotificationService notificationService, Models.Junction junction)
            : base(modbusService, notificationService, logger)

        {
            Title = Properties.Resources.TitleAnalogOutSettings;
            if (junction is null)
            {
                throw new ArgumentNullException("junction");
            }

            if (junction.JunctionType != Enums.JunctionType.AnalogOut)
            {
                throw new ArgumentException("junction");
            }

            Junction = junction;
            InitFormDefaults();
            IsEnabled = true;
            // This call is not awaited, but its first run has no pending await before _wrappers is
            // assigned. So the wrapper set already exists when the constructor returns, unless
            // wrapper creation throws.
            GetDataFromDevice();
        }

        #region Properties

        /// <summary>
        /// Display names paired with codes 0 to 16, each small enough to fit in one byte of the
        /// dynamic mapping register.
        /// </summary>
        public List<Common.Models.ItemDescriptor<uint>> MappingParameters { get; set; }

        public bool IsDeveloper
        {
            // True only when the Modbus link is connected and the auth service reports developer
            // rights. GetDataFromDevice consults it only while building the wrappers, so later
            // changes do not alter the wrapper set.
            get { return ModbusService.IsConnected & ModbusService.AuthService.IsDeveloper; }
        }

        public uint MappingParameter1Selected
        {
            get { return _MappingParameter1Selected; }
            set { SetProperty(ref _MappingParameter1Selected, value); }
        }

        public uint MappingParameter2Selected
        {
            get { return _MappingParameter2Selected; }
            set { SetProperty(ref _MappingParameter2Selected, value); }
        }

        public uint MappingParameter3Selected
        {
            get { return _MappingParameter3Selected; }
            set { SetProperty(ref _MappingParameter3Selected, value); }
        }

        public uint MappingParameter4Selected
        {
            get { return _MappingParameter4Selected; }
            set { SetProperty(ref _MappingParameter4Selected, value); }
        }

        #endregion Properties

        #region Methods

        private void InitFormDefaults()
        {
            // Codes run consecutively from 0 with no gaps, so a decoded byte above 16 has no entry
            // in this list.
            MappingParameters = new List<Common.Models.ItemDescriptor<uint>>
                                    {
                                        new Common.Models.ItemDescriptor<uint>(
                                            Properties.Resources.DevParamVolumeOc, 0),
                                        new Common.Models.ItemDescriptor<uint>(
                                            Properties.Resources.DevParamVolumeNc, 1),
                                        new Common.Models.ItemDescriptor<uint>(Properties.Resources.DevParamVoG, 2),
                                        new Common.Models.ItemDescriptor<uint>(Properties.Resources.DevParamVoS, 3),
                                        new Common.Models.ItemDescriptor<uint>(
                                            Properties.Resources.DevParamMolarMass, 4),
                                        new Common.Models.ItemDescriptor<uint>(Properties.Resources.DevParamMass, 5),
                                        new Common.Models.ItemDescriptor<uint>(
                                            Properties.Resources.DevParamDensityOc, 6),
                                        new Common.Models.ItemDescriptor<uint>(
                                            Properties.Resources.DevParamDensityNc, 7),
                                        new Common.Models.ItemDescriptor<uint>(
                                            Properties.Resources.DevParamTemperature, 8),
                                        new Common.Models.ItemDescriptor<uint>(Properties.Resources.DevParamPressure,
                                                                               9),
                                        new Common.Models.ItemDescriptor<uint>(
                                            Properties.Resources.DevParamTotalVolumeOcPos, 10),
                                        new Common.Models.ItemDescriptor<uint>(
                                            Properties.Resources.DevParamTotalVolumeOcNeg, 11),
                                        new Common.Models.ItemDescriptor<uint>(
                                            Properties.Resources.DevParamTotalVolumeNcPos, 12),
                                        new Common.Models.ItemDescriptor<uint>(
                                            Properties.Resources.DevParamTotalVolumeNcNeg, 13),
                                        new Common.Models.ItemDescriptor<uint>(
                                            Properties.Resources.DevParamTotalMassPos, 14),
                                        new Common.Models.ItemDescriptor<uint>(
                                            Properties.Resources.DevParamTotalMassNeg, 15),
                                        new Common.Models.ItemDescriptor<uint>(Properties.Resources.DevParamTempBOI,
                                                                               16)
                                    };
        }

        #region IDataModel

        /// <summary>
        /// Returns true when every wrapper in the active set reports IsInit. The first call only
        /// creates wrappers and reads nothing, so the mapping decode below sees a fresh wrapper's
        /// state. Each later call waits for a read of every wrapper before decoding.
        /// </summary>
        public override async Task<bool> GetDataFromDevice()
        {
            if (_wrappers is null)
            {
                #region Init wrappers

                // Port 2 uses the RS485_0 register codes, and every other port number falls to the
                // default branch and the 4_20mA_0 codes. Both branches fill the same properties.
                switch (Junction.PortNumber)
                {
                    case 2:
                        {
                            // Identity and version registers are created only for a developer. For
                            // other users those properties stay null and are kept out of
                            // _wrappers.
                            if (IsDeveloper)
                            {
                                DeviceIdW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevId_RS485_0));
                                DeviceVersionW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevVersion_RS485_0));
                                HardwareVersionW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevHwVersion_RS485_0));
                                SoftwareVersionW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevSwVersion_RS485_0));
                                ManufactureIdW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevManufactureId_RS485_0));
                                AssemblyNumberW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevAssemblyNumber_RS485_0));
                                DeviceTypeW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevType_RS485_0));
                            }
                            // These four registers are created for every user. They make up the
                            // full wrapper set when IsDeveloper is false.
                            PollingAddressW =
                                new Common.Models.WrapperRegister(
                                    ModbusService.GetRegisterByCode(
                                        BusinessAccess.Enums.RegisterCodeEnum.DevPollingAddres_RS485_0));
                            ShiftCalibrationW =
                                new Common.Models.WrapperRegister(
                                    ModbusService.GetRegisterByCode(
                                        BusinessAccess.Enums.RegisterCodeEnum.DevOffset_RS485_0));
                            GainCalibrationW =
                                new Common.Models.WrapperRegister(
                                    ModbusService.GetRegisterByCode(
                                        BusinessAccess.Enums.RegisterCodeEnum.DevGain_RS485_0));
                            _dynamicMappingVariableW =
                                new Common.Models.WrapperRegister(
                                    ModbusService.GetRegisterByCode(
                                        BusinessAccess.Enums.RegisterCodeEnum.DevOutputDinamic_RS485_0));
                            break;
                        }
                    default:
                        {
                            if (IsDeveloper)
                            {
                                DeviceIdW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevId_4_20mA_0));
                                DeviceVersionW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevVersion_4_20mA_0));
                                HardwareVersionW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevHwVersion_4_20mA_0));
                                SoftwareVersionW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevSwVersion_4_20mA_0));
                                ManufactureIdW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevManufactureId_4_20mA_0));
                                AssemblyNumberW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevAssemblyNumber_4_20mA_0));
                                DeviceTypeW =
                                    new Common.Models.WrapperRegister(
                                        ModbusService.GetRegisterByCode(
                                            BusinessAccess.Enums.RegisterCodeEnum.DevType_4_20mA_0));
                            }
                            PollingAddressW =
                                new Common.Models.WrapperRegister(
                                    ModbusService.GetRegisterByCode(
                                        BusinessAccess.Enums.RegisterCodeEnum.DevPollingAddres_4_20mA_0));
                            ShiftCalibrationW =
                                new Common.Models.WrapperRegister(
                                    ModbusService.GetRegisterByCode(
                                        BusinessAccess.Enums.RegisterCodeEnum.DevOffset_4_20mA_0));
                            GainCalibrationW =
                                new Common.Models.WrapperRegister(
                                    ModbusService.GetRegisterByCode(
                                        BusinessAccess.Enums.RegisterCodeEnum.DevGain_4_20mA_0));
                            _dynamicMappingVariableW =
                                new Common.Models.WrapperRegister(
                                    ModbusService.GetRegisterByCode(
                                        BusinessAccess.Enums.RegisterCodeEnum.DevOutputDinamic_4_20mA_0));
                            break;
                        }
                }
                // The developer set has 11 wrappers and the other set has 4. The dynamic mapping
                // register is in both, so PutDataToDevice can always include it.
                if (IsDeveloper)
                {
                    _wrappers = new[]
                        {
                            DeviceIdW, DeviceVersionW, HardwareVersionW, _dynamicMappingVariableW, SoftwareVersionW,
                            ManufactureIdW, AssemblyNumberW, DeviceTypeW, PollingAddressW, ShiftCalibrationW,
                            GainCalibrationW
                        };
                }
                else
                {
                    _wrappers = new[]
                        {
                            PollingAddressW, ShiftCalibrationW, GainCalibrationW, _dynamicMappingVariableW
                        };
                }

                #endregion Init wrappers
            }
            else
            {
                // Every read is awaited before the values below are used.
                await Task.WhenAll(_wrappers.Select(wReg => wReg.ReadAsync()));
            }

            // Selections are overwritten only from a valid register value. Otherwise they keep
            // their previous values, which are 0 on a fresh instance.
            if (_dynamicMappingVariableW.IsValid)
            {
                uint mapValue = (uint)_dynamicMappingVariableW.Value;
                // Example: a register value of 0x04030201 gives selections 1, 2, 3 and 4 for
                // positions 0 to 3.
                MappingParameter1Selected = GetMappingValueByBytePosition(mapValue, 0);
                MappingParameter2Selected = GetMappingValueByBytePosition(mapValue, 1);
                MappingParameter3Selected = GetMappingValueByBytePosition(mapValue, 2);
                MappingParameter4Selected = GetMappingValueByBytePosition(mapValue, 3);
            }

            // Task.FromResult is already complete, so this await returns the IsInit check at once.
            return await Task.FromResult(_wrappers.All(e => e.IsInit));
        }

        /// <summary>
        /// Returns false when the user answers anything but Yes, and then nothing is written.
        /// Otherwise it returns true when every changed wrapper was written, or when none changed,
        /// since All over an empty sequence is true.
        /// </summary>
        public override async Task<bool> PutDataToDevice()
        {
            if (MessageBox.Show(
                    Properties.Resources.MessageConfirmWriteAction,
                    Properties.Resources.TitleConfirmWriteAction,
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Question)
                != MessageBoxResult.Yes)
            {
                return false;
            }

            // Packing reverses the decode. For example, selections 1, 2, 3 and 4 become 1 | 0x200
            // | 0x30000 | 0x4000000 = 0x04030201.
            _dynamicMappingVariableW.Value = (MappingParameter1Selected | (MappingParameter2Selected << 8)
                                              | (MappingParameter3Selected << 16) | (MappingParameter4Selected << 24));
            // This is a deferred query, so each All below evaluates it again and sees IsChanged at
            // that moment.
            var changedItems = _wrappers.Where(e => e.IsChanged);
            // All changed values are checked before any write, so a single invalid value throws
            // FormatException and nothing is written.
            if (!changedItems.All(e => e.IsValid))
            {
                throw new FormatException();
            }

            // Writes run one after another, and All stops at the first failed write, leaving the
            // remaining changed wrappers unwritten.
            return changedItems.All(e => e.Write().IsSuccess);
        }

        #endregion IDataModel

        #region Service

        /// <summary>
        /// Disposes every wrapper in the active set, then drops the references. It relies on
        /// _wrappers having been built, which the constructor's first GetDataFromDevice run does.
        /// </summary>
        public override void Dispose()
        {
            Array.ForEach(_wrappers, e => e.Dispose());
            _wrappers = null;
            DeviceVersionW = null;
            HardwareVersionW = null;
            SoftwareVersionW = null;
            ManufactureIdW = null;
            AssemblyNumberW = null;
            DeviceTypeW = null;
            PollingAddressW = null;
            ShiftCalibrationW = null;
            GainCalibrationW = null;
            _dynamicMappingVariableW = null;
            MappingParameters = null;
            base.Dispose();
        }

        #endregion Service

        #region Helpers

        /// <summary>
        /// The identity wrapper properties stay null unless IsDeveloper was true when the wrappers
        /// were built.
        /// </summary>
        public Common.Models.WrapperRegister DeviceIdW
        {
            get { return _DeviceIdW; }
            set { SetProperty(ref _DeviceIdW, value); }
        }

        public Common.Models.WrapperRegister ManufactureIdW
        {
            get { return _ManufactureIdW; }
            set { SetProperty(ref _ManufactureIdW, value); }
        }

        public Common.Models.WrapperRegister DeviceTypeW
        {
            get { return _DeviceTypeW; }
            set { SetProperty(ref _DeviceTypeW, value); }
        }

        public Common.Models.WrapperRegister SoftwareVersionW
        {
            get { return _SoftwareVersionW; }
            set { SetProperty(ref _SoftwareVersionW, value); }
        }

        public Common.Models.WrapperRegister DeviceVersionW
        {
            get { return _DeviceVersionW; }
            set { SetProperty(ref _DeviceVersionW, value); }
        }

        public Common.Models.WrapperRegister HardwareVersionW
        {
            get { return _HardwareVersionW; }
            set { SetProperty(ref _HardwareVersionW, value); }
        }

        public Common.Models.WrapperRegister AssemblyNumberW
        {
            get { return _AssemblyNumberW; }
            set { SetProperty(ref _AssemblyNumberW, value); }
        }

        /// <summary>
        /// Extracts one byte by shifting right 8 bits per position and masking with 0xFF. For
        /// example, position 2 of 0x04030201 shifts 16 bits to 0x0403 and masks to 3. Positions
        /// outside 0 to 3 throw ArgumentOutOfRangeException.
        /// </summary>
        private uint GetMappingValueByBytePosition(uint value, int position)
        {
            if (position < 0 || position > 3)
            {
                throw new ArgumentOutOfRangeException("position");
            }

            return ((value >> (position * 8)) & 0xFF);
        }

        /// <summary>
        /// Polling address, shift and gain registers are created for every user on either port.
        /// </summary>
        public Common.Models.WrapperRegister PollingAddressW
        {
            get { return _PollingAddressW; }
            set { SetProperty(ref _PollingAddressW, value); }
        }

        public Common.Models.WrapperRegister ShiftCalibrationW
        {
            get { return _ShiftCalibrationW; }
            set { SetProperty(ref _ShiftCalibrationW, value); }
        }

        public Common.Models.WrapperRegister GainCalibrationW
        {
            get { return _GainCalibrationW; }
            set { SetProperty(ref _GainCalibrationW, value); }
        }

        #endregion Helpers

        #endregion Methods
    }
}
