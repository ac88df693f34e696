/*
 * Binds one temperature mode of a measuring path to its five device registers and to a lower and
 * upper temperature limit. The constructor picks the mode's display name and register codes, asks
 * the Modbus service for each register on the given path, and wraps each result. The two extreme
 * modes lock their outer limit. Dispose releases the five wrappers and leaves every wrapper and
 * limit property null.
 */
using Prism.Mvvm;
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Modules.PathDiagnostics.Enums;
using Telecom.Flowmeter.Modules.PathDiagnostics.Properties;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.Models.ExtTempRange
{
    internal class TemperatureModeModel : BindableBase, IDisposable
    {
        /// <summary>
        /// Used only for the register lookups in the constructor; no other member reads it.
        /// </summary>
        private IModbus _modbusService;

        public string Name { get; set; }

        /// <summary>
        /// Set true only by the constructor for VeryLow, and UpperLimitIsReadOnly only for
        /// VeryHigh, so Low, Normal and High leave both false.
        /// </summary>
        public bool LowerLimitIsReadOnly { get; set; }

        public bool UpperLimitIsReadOnly { get; set; }

        /// <summary>
        /// The limits are stored as the caller's references, not copies, so edits made through this
        /// model are seen by whoever passed them in. Dispose drops the references without disposing
        /// them.
        /// </summary>
        public WrapperNumber<float> LowerLimit { get; set; }

        public WrapperNumber<float> UpperLimit { get; set; }

        /// <summary>
        /// Get-only and fixed at construction; it decides which name and which register code family
        /// the model uses.
        /// </summary>
        public TemperatureModeEnum TemperatureMode { get; }

        public WrapperRegister SignalInqSpeedlevelW { get; private set; }

        public WrapperRegister FrequencyW { get; private set; }

        public WrapperRegister TxHalfPeriodW { get; private set; }

        public WrapperRegister RowTxHalfPeriodDampW { get; private set; }

        public WrapperRegister DelayRowTxHalfPeriodDampW { get; private set; }

        /// <summary>
        /// Each branch fills the five register locals from one code family: High uses
        /// HighFrequency, HighTxHalfPeriod and so on, while Normal uses the unprefixed codes. A
        /// mode value outside the five named members matches no branch, so Name stays null and
        /// every wrapper is built around a null register.
        /// </summary>
        public TemperatureModeModel(IModbus modbusService, Services.Modbus.MeasuringPoints.IPath path, TemperatureModeEnum temperatureMode, WrapperNumber<float> lowLimit, WrapperNumber<float> highLimit)
        {
            _modbusService = modbusService;
            LowerLimit = lowLimit;
            UpperLimit = highLimit;
            TemperatureMode = temperatureMode;

            // Initialized to null because the wrapping step after the branches needs definite
            // assignment, and an unmatched mode skips every branch.
            BusinessAccess.Models.RegisterModel frequencyRegister = null;
            BusinessAccess.Models.RegisterModel txHalfPeriodRegister = null;
            BusinessAccess.Models.RegisterModel rowTxHalfPeriodDampingRegister = null;
            BusinessAccess.Models.RegisterModel delayRowTxHalfPeriodDampingRegister = null;
            BusinessAccess.Models.RegisterModel signalInqSpeedLevel = null;

            if (TemperatureMode == TemperatureModeEnum.VeryLow)
            {
                LowerLimitIsReadOnly = true;
                Name = Resources.VeryLow;
                frequencyRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryLowFrequency, path);
                txHalfPeriodRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryLowTxHalfPeriod, path);
                rowTxHalfPeriodDampingRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryLowRowTxHalfPeriodDamp, path);
                delayRowTxHalfPeriodDampingRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryLowDelayRowTxHalfPeriodDamp, path);
                signalInqSpeedLevel = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryLowSignalInqSpeedlevel, path);
            }
            else if (TemperatureMode == TemperatureModeEnum.Low)
            {
                Name = Resources.Low;
                frequencyRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.LowFrequency, path);
                txHalfPeriodRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.LowTxHalfPeriod, path);
                rowTxHalfPeriodDampingRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.LowRowTxHalfPeriodDamp, path);
                delayRowTxHalfPeriodDampingRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.LowDelayRowTxHalfPeriodDamp, path);
                signalInqSpeedLevel = _modbusService.GetRegisterByCode(RegisterCodeEnum.LowSignalInqSpeedlevel, path);
            }
            else if (TemperatureMode == TemperatureModeEnum.Normal)
            {
                Name = Resources.Normal;
                frequencyRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.Frequency, path);
                txHalfPeriodRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.TxHalfPeriod, path);
                rowTxHalfPeriodDampingRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.RowTxHalfPeriodDamp, path);
                delayRowTxHalfPeriodDampingRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.DelayRowTxHalfPeriodDamp, path);
                signalInqSpeedLevel = _modbusService.GetRegisterByCode(RegisterCodeEnum.SignalInqSpeedlevel, path);
            }
            else if (TemperatureMode == TemperatureModeEnum.High)
            {
                Name = Resources.High;
                frequencyRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.HighFrequency, path);
                txHalfPeriodRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.HighTxHalfPeriod, path);
                rowTxHalfPeriodDampingRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.HighRowTxHalfPeriodDamp, path);
                delayRowTxHalfPeriodDampingRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.HighDelayRowTxHalfPeriodDamp, path);
                signalInqSpeedLevel = _modbusService.GetRegisterByCode(RegisterCodeEnum.HighSignalInqSpeedlevel, path);
            }
            else if (TemperatureMode == TemperatureModeEnum.VeryHigh)
            {
                UpperLimitIsReadOnly = true;
                Name = Resources.VeryHigh;
                frequencyRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryHighFrequency, path);
                txHalfPeriodRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryHighTxHalfPeriod, path);
                rowTxHalfPeriodDampingRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryHighRowTxHalfPeriodDamp, path);
                delayRowTxHalfPeriodDampingRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryHighDelayRowTxHalfPeriodDamp, path);
                signalInqSpeedLevel = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryHighSignalInqSpeedlevel, path);
            }
            // All five wrappers are created whatever the branch outcome, so Dispose can call them
            // without null checks.
            FrequencyW = new WrapperRegister(frequencyRegister);
            TxHalfPeriodW = new WrapperRegister(txHalfPeriodRegister);
            RowTxHalfPeriodDampW = new WrapperRegister(rowTxHalfPeriodDampingRegister);
            DelayRowTxHalfPeriodDampW = new WrapperRegister(delayRowTxHalfPeriodDampingRegister);
            SignalInqSpeedlevelW = new WrapperRegister(signalInqSpeedLevel);
        }

        /// <summary>
        /// Call at most once. The first call leaves the wrapper properties null, so a second call
        /// would hit a null FrequencyW.
        /// </summary>
        public void Dispose()
        {
            LowerLimit = null;
            UpperLimit = null;
            FrequencyW.Dispose();
            TxHalfPeriodW.Dispose();
            RowTxHalfPeriodDampW.Dispose();
            DelayRowTxHalfPeriodDampW.Dispose();
            SignalInqSpeedlevelW.Dispose();

            // References are cleared only after every wrapper has been disposed, so no Dispose
            // call above meets a null property.
            SignalInqSpeedlevelW = null;
            FrequencyW = null;
            TxHalfPeriodW = null;
            RowTxHalfPeriodDampW = null;
            DelayRowTxHalfPeriodDampW = null;
        }
    }
}
