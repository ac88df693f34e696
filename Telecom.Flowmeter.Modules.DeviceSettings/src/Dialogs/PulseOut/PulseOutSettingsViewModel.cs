/*
 * Edits one pulse output's settings by binding five device registers, chosen by the junction's
 * port number, to form fields, and reading and writing them through the Modbus service. The
 * constructor fills the parameter and mode choice lists, then calls GetDataFromDevice, whose first
 * run creates the register wrappers. Later calls to GetDataFromDevice re-read all five registers.
 * PutDataToDevice writes back only the wrappers whose values were changed. The factor label's unit
 * text follows the selected parameter register through its IsValidChanged event, which stays
 * subscribed until Dispose.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.PulseOut
{
    /// <summary>
    /// Dialog view model for a junction of type PulseOut; exposes each register as a
    /// WrapperRegister so the form can bind value, validity and change state.
    /// </summary>
    internal sealed class PulseOutSettingsViewModel : BaseSettingsViewModel
    {
        /// <summary>
        /// Formatted factor caption; it keeps its last value when the selected parameter has no
        /// matching unit.
        /// </summary>
        private string _pulseOutFactorDisplay;
        private List<ItemDescriptor<ushort>> _Parameters;
        private List<ItemDescriptor<ushort>> _Modes;
        private WrapperRegister _ParameterSelectedW;
        private WrapperRegister _ModeSelectedW;
        private WrapperRegister _FactorW;
        private WrapperRegister _MaxFrequencyW;
        private WrapperRegister _FixedFrequencyW;

        /// <summary>
        /// The same five wrappers in a fixed order, used for bulk read, write and dispose; while it
        /// is null the wrappers have not been built yet.
        /// </summary>
        private WrapperRegister[] _wrappers;

        /// <summary>
        /// Throws ArgumentNullException for a null junction and ArgumentException for any junction
        /// type other than PulseOut, before any state is built.
        /// </summary>
        public PulseOutSettingsViewModel(IModbus modbusService
            , ILogger logger
            , INotificationService notificationService
            , Junction junction
            )
            :
            base(modbusService, notificationService, logger)
        {

            Title = Resources.TitlePulseOutSettings;
            if (null == junction)
            {
                throw new ArgumentNullException("junction");
            }
            if (junction.JunctionType != JunctionType.PulseOut)
            {
                throw new ArgumentException("junction");
            }
            Junction = junction;


            // The lists must exist before the first load so the bound combo boxes have items to
            // match the register values against.
            InitFormDefaults();

            IsEnabled = true;
            // Not awaited; on this first call the wrapper-building branch contains no await, so
            // the wrappers are assigned before the constructor returns.
            GetDataFromDevice();

        }

        private void InitFormDefaults()
        {
            // Each item pairs a localized caption with the ushort code stored in the parameter
            // register.
            Parameters = new List<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.DevParamVolumeOc, (ushort)PulseOutParameter.VolumeOc),
                new ItemDescriptor<ushort>(Resources.DevParamVolumeNc, (ushort)PulseOutParameter.VolumeNc),
                new ItemDescriptor<ushort>(Resources.DevParamVoG, (ushort)PulseOutParameter.VoG),
                new ItemDescriptor<ushort>(Resources.DevParamVoS, (ushort)PulseOutParameter.VoS),
                new ItemDescriptor<ushort>(Resources.DevParamMolarMass, (ushort)PulseOutParameter.MolarMass),
                new ItemDescriptor<ushort>(Resources.DevParamMass, (ushort)PulseOutParameter.Mass),
                new ItemDescriptor<ushort>(Resources.DevParamDensityOc, (ushort)PulseOutParameter.DensityOc),
                new ItemDescriptor<ushort>(Resources.DevParamDensityNc, (ushort)PulseOutParameter.DensityNc),
                new ItemDescriptor<ushort>(Resources.DevParamTemperature, (ushort)PulseOutParameter.Temperature),
                new ItemDescriptor<ushort>(Resources.DevParamPressure, (ushort)PulseOutParameter.Pressure)
            };
            // Mode captions mapped to the PulseOutMode codes written to the mode register.
            Modes = new List<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.PulseOutMode0, (ushort)PulseOutMode.Proportional),
                new ItemDescriptor<ushort>(Resources.PulseOutMode1, (ushort)PulseOutMode.Spot),
                new ItemDescriptor<ushort>(Resources.PulseOutMode2, (ushort)PulseOutMode.Alarm),
                new ItemDescriptor<ushort>(Resources.PulseOutMode3, (ushort)PulseOutMode.Channel)
            };
        }


        public List<ItemDescriptor<ushort>> Parameters { get => _Parameters; set => SetProperty(ref _Parameters, value); }
        public List<ItemDescriptor<ushort>> Modes { get => _Modes; set => SetProperty(ref _Modes, value); }
        public WrapperRegister ParameterSelectedW { get => _ParameterSelectedW; set => SetProperty(ref _ParameterSelectedW, value); }
        public WrapperRegister ModeSelectedW { get => _ModeSelectedW; set => SetProperty(ref _ModeSelectedW, value); }
        public WrapperRegister FactorW { get => _FactorW; set => SetProperty(ref _FactorW, value); }
        public WrapperRegister MaxFrequencyW { get => _MaxFrequencyW; set => SetProperty(ref _MaxFrequencyW, value); }
        public WrapperRegister FixedFrequencyW { get => _FixedFrequencyW; set => SetProperty(ref _FixedFrequencyW, value); }
        public string PulseOutFactorDisplay
        {
            get => _pulseOutFactorDisplay;
            set => SetProperty(ref _pulseOutFactorDisplay, value);
        }

        /// <summary>
        /// Unsubscribes before disposing the wrappers so no label update fires on a disposed
        /// register; the wrapper properties are then cleared through their setters.
        /// </summary>
        public override void Dispose()
        {
            ParameterSelectedW.IsValidChanged -= ParameterSelectedW_IsValidChanged;

            Array.ForEach(_wrappers, e => e.Dispose());
            _Parameters = null;
            _wrappers = null;
            _Modes = null;

            ParameterSelectedW = null;
            ModeSelectedW = null;
            MaxFrequencyW = null;
            FactorW = null;
            FixedFrequencyW = null;
            base.Dispose();
        }

        /// <summary>
        /// The first call only creates the wrappers and returns whether all of them report IsInit;
        /// each later call first reads all five registers concurrently.
        /// </summary>
        public override async Task<bool> GetDataFromDevice()
        {
            if (null == _wrappers)
            {
                // Port 1 selects the Out1 registers; any other port number, not only 2, selects
                // the Out2 set.
                if (Junction.PortNumber == 1)
                {
                    ParameterSelectedW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.Out1_P_Config));
                    ModeSelectedW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.Out1_Mode));
                    MaxFrequencyW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.Out1_F_Freq));
                    FactorW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.Out1_K_Ratio));
                    FixedFrequencyW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.Out1_DutyFreq));
                }
                else
                {
                    ParameterSelectedW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.Out2_P_Config));
                    ModeSelectedW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.Out2_Mode));
                    MaxFrequencyW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.Out2_F_Freq));
                    FactorW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.Out2_K_Ratio));
                    FixedFrequencyW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.Out2_DutyFreq));
                }
                // Order here fixes the order used by the bulk read, write and dispose below.
                _wrappers = new[] { ParameterSelectedW, ModeSelectedW, MaxFrequencyW, FactorW, FixedFrequencyW };

                // Sets the unit label from the initial register value, since the event handler
                // only runs on later validity changes.
                ParameterSelectedChanged((PulseOutParameter)ParameterSelectedW.Value);
                ParameterSelectedW.IsValidChanged += ParameterSelectedW_IsValidChanged;
            }
            else
            {
                // All reads run at once; the method continues only after every read task has
                // completed.
                await Task.WhenAll(_wrappers.Select(_ => _.ReadAsync()));
            }

            // True only when every wrapper reports IsInit; a single uninitialized register makes
            // the whole load report false.
            return await Task.FromResult(_wrappers.All(e => e.IsInit));
        }

        /// <summary>
        /// Re-derives the unit label whenever the parameter register's validity flips, casting its
        /// current value to PulseOutParameter.
        /// </summary>
        private void ParameterSelectedW_IsValidChanged(object sender, bool e)
        {
            ParameterSelectedChanged((PulseOutParameter)ParameterSelectedW.Value);
        }

        /// <summary>
        /// An empty change set writes nothing and returns true.
        /// </summary>
        public override async Task<bool> PutDataToDevice()
        {
            // ToList fixes the set of changed wrappers before validation and writing.
            var changed = _wrappers.Where(e => e.IsChanged).ToList();
            if (changed.All(e => e.IsValid))
            {
                // All stops at the first write whose result is not successful, so changed
                // registers after it in the list are not written and false is returned.
                return await Task.FromResult(changed.All(e => e.Write().IsSuccess));
            }
            else
            {
                // Thrown when any changed wrapper is invalid; in that case no register is written.
                throw new FormatException();
            }
        }

        /// <summary>
        /// Maps the selected quantity to the unit text placed into the PulseOutFactor format, e.g.
        /// VolumeOc and VolumeNc share one unit and Temperature has its own.
        /// </summary>
        public void ParameterSelectedChanged(PulseOutParameter value)
        {
            switch (value)
            {
                case PulseOutParameter.VolumeOc:
                case PulseOutParameter.VolumeNc:
                    PulseOutFactorDisplay = string.Format(Resources.PulseOutFactor, "имп/м³");
                    break;
                case PulseOutParameter.VoG:
                case PulseOutParameter.VoS:
                    PulseOutFactorDisplay = string.Format(Resources.PulseOutFactor, "имп*с/м");
                    break;
                case PulseOutParameter.MolarMass:
                    PulseOutFactorDisplay = string.Format(Resources.PulseOutFactor, "имп/моль");
                    break;
                case PulseOutParameter.Mass:
                    PulseOutFactorDisplay = string.Format(Resources.PulseOutFactor, "имп/кг");
                    break;
                case PulseOutParameter.DensityOc:
                case PulseOutParameter.DensityNc:
                    PulseOutFactorDisplay = string.Format(Resources.PulseOutFactor, "имп*м³/кг");
                    break;
                case PulseOutParameter.Temperature:
                    PulseOutFactorDisplay = string.Format(Resources.PulseOutFactor, "имп/град");
                    break;
                case PulseOutParameter.Pressure:
                    PulseOutFactorDisplay = string.Format(Resources.PulseOutFactor, "имп/Па");
                    break;
                // Unknown codes, such as a raw register value outside the enum, leave
                // PulseOutFactorDisplay as it was.
                default:
                    break;
            }
        }
    }
}
