/*
 * Holds one set of transmit-related register wrappers for a measuring path, without temperature
 * modes, and writes back only what changed. The constructor looks up five registers by the path's
 * code, wraps each in a WrapperRegister, and then reads the transmit polarity register. The bit
 * properties edit a local copy of the polarity flags. Save writes each changed wrapper in turn and
 * then the polarity, and it stops with an exception at the first failed write. Dispose releases
 * the wrappers and clears the references.
 */
using System;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.PathDiagnostics.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.Models.ExtTempRange
{
    class SensorSetupModel : BindableBase, ISensorSetup, IDisposable
    {
        private WrapperRegister _FrequencyW;
        private WrapperRegister _TxHalfPeriodW;
        private WrapperRegister _RowTxHalfPeriodDampW;
        private WrapperRegister _DelayRowTxHalfPeriodDampW;
        private WrapperRegister _SignalInqSpeedlevelW;

        private IModbus _modbusService;

        /// <summary>
        /// Only the polarity register is read in the constructor; the five setup registers are
        /// wrapped as the lookup returns them.
        /// </summary>
        public SensorSetupModel(IModbus modbusService, IPath path)
        {
            _modbusService = modbusService;

            Path = path;
            RegisterModel RegisterFrequancy = _modbusService.GetRegisterByCode(RegisterCodeEnum.Frequency, Path.Code);
            RegisterModel RegisterTxHalfPeriod = _modbusService.GetRegisterByCode(RegisterCodeEnum.TxHalfPeriod, Path.Code);
            RegisterModel RegisterRowTxHalfPeriodDamp = _modbusService.GetRegisterByCode(RegisterCodeEnum.RowTxHalfPeriodDamp, Path.Code);
            RegisterModel RegisterDelayRowTxHalfPeriodDamp = _modbusService.GetRegisterByCode(RegisterCodeEnum.DelayRowTxHalfPeriodDamp, Path.Code);
            RegisterModel RegisterSignalInqSpeedlevel = _modbusService.GetRegisterByCode(RegisterCodeEnum.SignalInqSpeedlevel, Path.Code);

            FrequencyW = new WrapperRegister(RegisterFrequancy);
            TxHalfPeriodW = new WrapperRegister(RegisterTxHalfPeriod);
            RowTxHalfPeriodDampW = new WrapperRegister(RegisterRowTxHalfPeriodDamp);
            DelayRowTxHalfPeriodDampW = new WrapperRegister(RegisterDelayRowTxHalfPeriodDamp);
            SignalInqSpeedlevelW = new WrapperRegister(RegisterSignalInqSpeedlevel);

            ReadTxPolarity();
        }

        /// <summary>
        /// A missing register returns early with HasTxPolarity false, a successful read stores the
        /// flags and the backup and notifies the bit properties, and an exception sets
        /// HasTxPolarity to false.
        /// </summary>
        private void ReadTxPolarity()
        {
            // This lookup takes the path object, while the constructor's lookups take Path.Code.
            _txPolarityRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.TxPolarity, Path);
            if (_txPolarityRegister == null)
                return;

            try
            {
                PromiseResult<RegisterModel> result = _modbusService.ReadHoldingRegister(_txPolarityRegister);
                if (result.IsSuccess)
                {
                    // The field is set directly, so the bit properties are notified by hand; the
                    // backup lets Save skip writing an unchanged polarity.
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

        public IPath Path { get; set; }
        /// <summary>
        /// The setters are private, so the wrappers are assigned only in the constructor and
        /// cleared in Dispose.
        /// </summary>
        public WrapperRegister SignalInqSpeedlevelW
        {
            get => _SignalInqSpeedlevelW; private set { SetProperty(ref _SignalInqSpeedlevelW, value); }
        }
        public WrapperRegister FrequencyW
        {
            get => _FrequencyW; private set { SetProperty(ref _FrequencyW, value); }
        }
        public WrapperRegister TxHalfPeriodW
        {
            get => _TxHalfPeriodW; private set { SetProperty(ref _TxHalfPeriodW, value); }
        }
        public WrapperRegister RowTxHalfPeriodDampW
        {
            get => _RowTxHalfPeriodDampW; private set { SetProperty(ref _RowTxHalfPeriodDampW, value); }
        }
        public WrapperRegister DelayRowTxHalfPeriodDampW
        {
            get => _DelayRowTxHalfPeriodDampW; private set { SetProperty(ref _DelayRowTxHalfPeriodDampW, value); }
        }

        /// <summary>
        /// _txPolarity is edited through the bit properties, and _txPolarityBackup keeps the value
        /// read so that Save can tell whether a write is needed.
        /// </summary>
        private RegisterModel _txPolarityRegister;
        private TxPolarityEnum _txPolarity;
        private TxPolarityEnum _txPolarityBackup;

        /// <summary>
        /// Each bit property sets or clears one flag in the local copy only; the device sees the
        /// change on Save, and these setters raise no notification.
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

        /// <summary>
        /// Wrappers are disposed before their properties are nulled; the null assignments go
        /// through SetProperty and so raise property changes.
        /// </summary>
        public void Dispose()
        {
            FrequencyW.Dispose();
            TxHalfPeriodW.Dispose();
            RowTxHalfPeriodDampW.Dispose();
            DelayRowTxHalfPeriodDampW.Dispose();
            SignalInqSpeedlevelW.Dispose();

            _modbusService = null;
            Path = null;
            SignalInqSpeedlevelW = null;
            FrequencyW = null;
            TxHalfPeriodW = null;
            RowTxHalfPeriodDampW = null;
            DelayRowTxHalfPeriodDampW = null;
        }

        /// <summary>
        /// Writes go in a fixed order, and CheckPromise throws on the first failure, so earlier
        /// writes stay applied while later ones, the polarity included, are skipped.
        /// </summary>
        public void Save()
        {
            if (FrequencyW.IsChanged)
            {
                CheckPromise(FrequencyW.Write());
            }

            if (TxHalfPeriodW.IsChanged)
            {
                CheckPromise(TxHalfPeriodW.Write());
            }

            if (RowTxHalfPeriodDampW.IsChanged)
            {
                CheckPromise(RowTxHalfPeriodDampW.Write());
            }

            if (DelayRowTxHalfPeriodDampW.IsChanged)
            {
                CheckPromise(DelayRowTxHalfPeriodDampW.Write());
            }

            if (SignalInqSpeedlevelW.IsChanged)
            {
                CheckPromise(SignalInqSpeedlevelW.Write());
            }

            // Polarity is written only when it was read successfully and now differs from the read
            // value.
            if (HasTxPolarity && _txPolarityBackup != _txPolarity)
            {
                CheckPromise(_modbusService.WriteRegister(_txPolarityRegister, _txPolarity.Convert(_txPolarityRegister.RegisterSystemType)));
            }
        }

        /// <summary>
        /// Rethrows a failed promise's inner exception so that Save stops at that write.
        /// </summary>
        private void CheckPromise(Promise promise)
        {
            if (!promise.IsSuccess)
                throw promise.InnerException;
        }
    }
}
