/*
 * Builds an editable model of a path's five temperature modes from four upper-limit registers read
 * over Modbus, and writes the edits back on Save. Init reads the registers and derives each mode's
 * lower and upper limit so that neighbouring modes share one boundary object. It wraps the limits
 * in TemperatureModeModel instances and selects the first one. The view binds to the selected mode
 * through forwarding properties, which re-raise change notifications when the selection moves.
 * Save rejects inverted ranges, writes changed limits and per-mode register wrappers, then writes
 * the transmit polarity bits if they differ from the value read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.PathDiagnostics.Enums;
using Telecom.Flowmeter.Modules.PathDiagnostics.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.Models.ExtTempRange
{
    class ExtendedSensorSetupModel : BindableBase, ISensorSetup, IDisposable
    {
        #region Fields

        private IModbus _modbusService;
        private List<TemperatureModeModel> _TemperatureModes;
        private TemperatureModeModel _SelectedTemperatureMode;

        /// <summary>
        /// Set by ReadTxPolarity; stays null when the path has no such register, and then
        /// HasTxPolarity stays false, so Save never uses it.
        /// </summary>
        private RegisterModel _txPolarityRegister;
        private TxPolarityEnum _txPolarity;
        /// <summary>
        /// Polarity as last read from the device; Save compares it with _txPolarity to decide
        /// whether a write is needed.
        /// </summary>
        private TxPolarityEnum _txPolarityBackup;

        #endregion

        public ExtendedSensorSetupModel(IModbus modbusService, IPath path)
        {
            _modbusService = modbusService;
            Path = path;
            Init();
        }

        private void Init()
        {
            Dictionary<TemperatureModeEnum, WrapperNumber<float>[]> modeValues = new Dictionary<TemperatureModeEnum, WrapperNumber<float>[]>();

            // These registers hold the upper ends of VeryLow, Low, Normal and High in that order:
            // the Normal end is in the register coded HighTemperatureUpperLimit and the High end
            // in VeryHighTemperatureUpperLimit, and SaveTemperatureMode uses the same mapping.
            RegisterModel registerVeryLowEnd = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryLowTemperatureUpperLimit, Path.Code);
            RegisterModel registerLowEnd = _modbusService.GetRegisterByCode(RegisterCodeEnum.LowTemperatureUpperLimit, Path.Code);
            RegisterModel registerNormalEnd = _modbusService.GetRegisterByCode(RegisterCodeEnum.HighTemperatureUpperLimit, Path.Code);
            RegisterModel registerHighEnd = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryHighTemperatureUpperLimit, Path.Code);

            // Reading refreshes each register before GetValue converts it below; the returned
            // promises are not inspected here.
            _modbusService.ReadHoldingRegister(registerVeryLowEnd);
            _modbusService.ReadHoldingRegister(registerLowEnd);
            _modbusService.ReadHoldingRegister(registerNormalEnd);
            _modbusService.ReadHoldingRegister(registerHighEnd);

            // If any register is missing, construction aborts with an exception, so a model exists
            // only when all four boundaries were found.
            if (registerVeryLowEnd == null || registerLowEnd == null || registerNormalEnd == null || registerHighEnd == null)
            {
                throw new Exception(Resources.RegistersNotFound);
            }

            // VeryLow runs from its register's minimum to its current value; every wrapper for a
            // boundary takes its min and max from the register that stores it. The lower bound
            // here is linked to no register, so SaveTemperatureMode writes nothing for it.
            modeValues.Add(TemperatureModeEnum.VeryLow, new[]
            {
                new WrapperNumber<float>(GetMinValue(registerVeryLowEnd),
                                        GetMinValue(registerVeryLowEnd),
                                        GetMaxValue(registerVeryLowEnd)),

                new WrapperNumber<float>(GetValue(registerVeryLowEnd),
                                        GetMinValue(registerVeryLowEnd),
                                        GetMaxValue(registerVeryLowEnd))
            });

            // Each following mode reuses the previous mode's upper-limit object as its own lower
            // limit, so the ranges stay contiguous: raising VeryLow's upper from 10 to 12 also
            // moves Low's lower to 12, and Save writes it once through the VeryLow register.
            modeValues.Add(TemperatureModeEnum.Low, new[]
            {
                modeValues[TemperatureModeEnum.VeryLow][1],
                new WrapperNumber<float>(GetValue(registerLowEnd),
                                        GetMinValue(registerLowEnd),
                                        GetMaxValue(registerLowEnd))
            });

            modeValues.Add(TemperatureModeEnum.Normal, new[]
            {
                modeValues[TemperatureModeEnum.Low][1],
                new WrapperNumber<float>(GetValue(registerNormalEnd),
                                        GetMinValue(registerNormalEnd),
                                        GetMaxValue(registerNormalEnd))
            });

            modeValues.Add(TemperatureModeEnum.High, new[]
            {
                modeValues[TemperatureModeEnum.Normal][1],
                new WrapperNumber<float>(GetValue(registerHighEnd),
                                        GetMinValue(registerHighEnd),
                                        GetMaxValue(registerHighEnd))
            });

            // VeryHigh ends at the maximum allowed by the register of the High end;
            // SaveTemperatureMode never writes this upper limit back.
            modeValues.Add(TemperatureModeEnum.VeryHigh, new[]
            {
                modeValues[TemperatureModeEnum.High][1],
                new WrapperNumber<float>(GetMaxValue(registerHighEnd),
                                        GetMinValue(registerHighEnd),
                                        GetMaxValue(registerHighEnd))
            });

            // The dictionary only stages the pairs: index 0 becomes the mode's lower limit and
            // index 1 its upper limit.
            TemperatureModes = new List<TemperatureModeModel>();
            foreach (KeyValuePair<TemperatureModeEnum, WrapperNumber<float>[]> pair in modeValues)
            {
                TemperatureModes.Add(new TemperatureModeModel(_modbusService, Path, pair.Key, pair.Value[0], pair.Value[1]));
            }

            // Assigning through the property raises notifications for every forwarded limit and
            // register.
            SelectedTemperatureMode = TemperatureModes.First();

            // Polarity is read last and separately, so a missing or failing polarity register only
            // leaves HasTxPolarity false and does not stop construction.
            ReadTxPolarity();
        }

        private void ReadTxPolarity()
        {
            // Unlike the limit registers, this lookup takes the path object rather than its code.
            _txPolarityRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.TxPolarity, Path);
            if (_txPolarityRegister == null)
                return;

            try
            {
                // An unsuccessful result leaves HasTxPolarity and _txPolarity as they were; a
                // thrown exception sets HasTxPolarity to false.
                PromiseResult<RegisterModel> result = _modbusService.ReadHoldingRegister(_txPolarityRegister);
                if (result.IsSuccess)
                {
                    // The raw word is cast to the flags enum. Because the field is set directly,
                    // the four bit properties are notified by hand. The backup records the device
                    // state for Save's comparison.
                    _txPolarity = (TxPolarityEnum)result.Result.Value.ConverterToUInt16();
                    _txPolarityBackup = _txPolarity;
                    RaisePropertyChanged($"TxPolarityBit0");
                    RaisePropertyChanged($"TxPolarityBit1");
                    RaisePropertyChanged($"TxPolarityBit5");
                    RaisePropertyChanged($"TxPolarityBit6");
                    HasTxPolarity = true;
                }
            }
            catch
            {
                HasTxPolarity = false;
            }
        }

        /// <summary>
        /// Min, max and current value are held in register form; ModbusConverter turns them into
        /// float according to the register's system type.
        /// </summary>
        private float GetMinValue(RegisterModel register)
        {
            return ModbusConverter.Convert<float>(register.MinValue, register.RegisterSystemType);
        }

        private float GetMaxValue(RegisterModel register)
        {
            return ModbusConverter.Convert<float>(register.MaxValue, register.RegisterSystemType);
        }

        private float GetValue(RegisterModel register)
        {
            return ModbusConverter.Convert<float>(register.Value, register.RegisterSystemType);
        }

        #region Properties

        public IPath Path { get; set; }

        /// <summary>
        /// The getter is private, so outside code can assign the list but reaches modes only
        /// through SelectedTemperatureMode and the forwarding properties.
        /// </summary>
        public List<TemperatureModeModel> TemperatureModes
        {
            private get => _TemperatureModes;
            set { SetProperty(ref _TemperatureModes, value); }
        }

        /// <summary>
        /// Changing the selection re-raises every forwarded property, since they read through the
        /// selected mode and would otherwise keep showing the previous mode's values.
        /// </summary>
        public TemperatureModeModel SelectedTemperatureMode
        {
            get => _SelectedTemperatureMode;
            set
            {
                SetProperty(ref _SelectedTemperatureMode, value);
                RaisePropertyChanged(nameof(LowerLimit));
                RaisePropertyChanged(nameof(UpperLimit));
                RaisePropertyChanged(nameof(SignalInqSpeedlevelW));
                RaisePropertyChanged(nameof(FrequencyW));
                RaisePropertyChanged(nameof(TxHalfPeriodW));
                RaisePropertyChanged(nameof(RowTxHalfPeriodDampW));
                RaisePropertyChanged(nameof(DelayRowTxHalfPeriodDampW));
            }
        }

        /// <summary>
        /// These return null while no mode is selected, which is the case after Dispose.
        /// </summary>
        public WrapperNumber<float> LowerLimit => SelectedTemperatureMode?.LowerLimit;

        public WrapperNumber<float> UpperLimit => SelectedTemperatureMode?.UpperLimit;

        public WrapperRegister SignalInqSpeedlevelW => SelectedTemperatureMode?.SignalInqSpeedlevelW;

        public WrapperRegister FrequencyW => SelectedTemperatureMode?.FrequencyW;

        public WrapperRegister TxHalfPeriodW => SelectedTemperatureMode?.TxHalfPeriodW;

        public WrapperRegister RowTxHalfPeriodDampW => SelectedTemperatureMode?.RowTxHalfPeriodDampW;

        public WrapperRegister DelayRowTxHalfPeriodDampW => SelectedTemperatureMode?.DelayRowTxHalfPeriodDampW;

        /// <summary>
        /// Each bit property sets or clears one flag in the local copy only; the device is written
        /// in Save, and these setters raise no change notification.
        /// </summary>
        public bool TxPolarityBit0
        {
            get => _txPolarity.HasFlag(TxPolarityEnum.Bit0);
            set { if (value) _txPolarity |= TxPolarityEnum.Bit0; else _txPolarity &= ~TxPolarityEnum.Bit0; }
        }

        public bool TxPolarityBit1
        {
            get => _txPolarity.HasFlag(TxPolarityEnum.Bit1);
            set { if (value) _txPolarity |= TxPolarityEnum.Bit1; else _txPolarity &= ~TxPolarityEnum.Bit1; }
        }

        public bool TxPolarityBit5
        {
            get => _txPolarity.HasFlag(TxPolarityEnum.Bit5);
            set { if (value) _txPolarity |= TxPolarityEnum.Bit5; else _txPolarity &= ~TxPolarityEnum.Bit5; }
        }

        public bool TxPolarityBit6
        {
            get => _txPolarity.HasFlag(TxPolarityEnum.Bit6);
            set { if (value) _txPolarity |= TxPolarityEnum.Bit6; else _txPolarity &= ~TxPolarityEnum.Bit6; }
        }

        private bool _HasTxPolarity;
        public bool HasTxPolarity
        {
            get => _HasTxPolarity;
            private set { SetProperty(ref _HasTxPolarity, value); }
        }

        #endregion

        /// <summary>
        /// Validation runs first, so an inverted range throws before any register is written. After
        /// that, writes go mode by mode, and CheckPromise throws on the first failure, leaving
        /// earlier writes applied and later ones skipped.
        /// </summary>
        public void Save()
        {
            FindIntersectionTempMode();

            foreach (TemperatureModeModel mode in TemperatureModes)
            {
                // A changed lower limit is the previous mode's upper limit, which that mode has
                // already written, so SaveTemperatureMode acts only on upper limits.
                if (mode.LowerLimit.IsChanged || mode.UpperLimit.IsChanged)
                {
                    SaveTemperatureMode(mode);
                }

                if (mode.FrequencyW.IsChanged)
                {
                    CheckPromise(mode.FrequencyW.Write());
                }

                if (mode.TxHalfPeriodW.IsChanged)
                {
                    CheckPromise(mode.TxHalfPeriodW.Write());
                }

                if (mode.RowTxHalfPeriodDampW.IsChanged)
                {
                    CheckPromise(mode.RowTxHalfPeriodDampW.Write());
                }

                if (mode.DelayRowTxHalfPeriodDampW.IsChanged)
                {
                    CheckPromise(mode.DelayRowTxHalfPeriodDampW.Write());
                }

                if (mode.SignalInqSpeedlevelW.IsChanged)
                {
                    CheckPromise(mode.SignalInqSpeedlevelW.Write());
                }
            }

            // Polarity is written only when it was read successfully and at least one bit now
            // differs from the value read.
            if (HasTxPolarity && _txPolarityBackup != _txPolarity)
            {
                CheckPromise(_modbusService.WriteRegister(_txPolarityRegister, _txPolarity.Convert(_txPolarityRegister.RegisterSystemType)));
            }
        }

        /// <summary>
        /// Turns a failed promise into its stored exception, so Save stops at the first failed
        /// write.
        /// </summary>
        private void CheckPromise(Promise promise)
        {
            if (!promise.IsSuccess)
                throw promise.InnerException;
        }

        /// <summary>
        /// Each upper limit goes back to the register it was read from in Init. VeryHigh matches no
        /// branch, because its upper limit is the fixed register maximum.
        /// </summary>
        private void SaveTemperatureMode(TemperatureModeModel modeModel)
        {
            if (modeModel.TemperatureMode == TemperatureModeEnum.VeryLow
                && modeModel.UpperLimit.IsChanged)
            {
                // The register is looked up again rather than kept from Init; its system type
                // decides how the float is encoded for the write.
                RegisterModel registerVeryLowEnd = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryLowTemperatureUpperLimit, Path.Code);
                CheckPromise(_modbusService.WriteRegister(
                    registerVeryLowEnd,
                    modeModel.UpperLimit.Value.Convert(registerVeryLowEnd.RegisterSystemType)
                    ));
            }
            else if (modeModel.TemperatureMode == TemperatureModeEnum.Low
                && modeModel.UpperLimit.IsChanged)
            {
                RegisterModel registerLowEnd = _modbusService.GetRegisterByCode(RegisterCodeEnum.LowTemperatureUpperLimit, Path.Code);
                CheckPromise(_modbusService.WriteRegister(
                    registerLowEnd,
                    modeModel.UpperLimit.Value.Convert(registerLowEnd.RegisterSystemType)
                    ));
            }
            else if (modeModel.TemperatureMode == TemperatureModeEnum.Normal
                && modeModel.UpperLimit.IsChanged)
            {
                RegisterModel registerNormalEnd = _modbusService.GetRegisterByCode(RegisterCodeEnum.HighTemperatureUpperLimit, Path.Code);
                CheckPromise(_modbusService.WriteRegister(
                    registerNormalEnd,
                    modeModel.UpperLimit.Value.Convert(registerNormalEnd.RegisterSystemType)
                    ));
            }
            else if (modeModel.TemperatureMode == TemperatureModeEnum.High
                && modeModel.UpperLimit.IsChanged)
            {
                RegisterModel registerHighEnd = _modbusService.GetRegisterByCode(RegisterCodeEnum.VeryHighTemperatureUpperLimit, Path.Code);
                CheckPromise(_modbusService.WriteRegister(
                    registerHighEnd,
                    modeModel.UpperLimit.Value.Convert(registerHighEnd.RegisterSystemType)
                    ));
            }
        }

        /// <summary>
        /// Compares each mode's upper limit with its lower one; equal limits pass, while Low with
        /// lower 8 and upper 5 throws the TemperatureRanges message.
        /// </summary>
        private void FindIntersectionTempMode()
        {
            foreach (TemperatureModeModel tempMode in TemperatureModes)
            {
                if (tempMode.UpperLimit < tempMode.LowerLimit)
                {
                    throw new Exception(Resources.TemperatureRanges);
                }
            }
        }

        /// <summary>
        /// Each mode is disposed before the list and selection are cleared; setting
        /// SelectedTemperatureMode to null notifies the view, and the forwarded properties then
        /// return null.
        /// </summary>
        public void Dispose()
        {
            foreach (TemperatureModeModel tempMode in TemperatureModes)
            {
                tempMode.Dispose();
            }

            SelectedTemperatureMode = null;
            TemperatureModes = null;
            Path = null;

            _modbusService = null;
        }
    }
}
