/*
 * Holds one slave device's communication and pulse output settings as a bindable Prism model and
 * tracks whether they have been edited. Every setter goes through SetPropertyWithIntegrity, which
 * raises PropertyChanged and switches ContentIntegrity to Modified when a value really changes;
 * the ContentIntegrity setter in turn raises IntegrityChanged. The getters for bus address, baud
 * rate, parity, stop bit, register format and output mode return null when the stored value is
 * missing from SettingsDataCatalog. The other getters return the stored value as is. Clone and
 * CopyFrom read through these getters and set ContentIntegrity last, so a copy starts Undefined or
 * takes the source's state.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.Pulse.DeviceSpecific;
using Telecom.Flowmeter.Modules.Pulse.Properties;

namespace Telecom.Flowmeter.Modules.Pulse.Models
{
    /// <summary>
    ///     Represents the <see cref="SlaveModel" /> data to be manipulated by the <see cref="PulseModule" />.
    /// </summary>
    internal sealed class SlaveModel : BindableBase, ICloneable
    {
        #region Fields

        /// <summary>
        /// The backing fields keep whatever was assigned, even a value the catalog rejects; only
        /// the filtering getters hide it.
        /// </summary>
        private ushort? _BusAddress;

        private uint? _BaudRate;

        private ushort? _DataBit;

        private ushort? _Parity;

        private ushort? _StopBit;

        private ushort? _PollSlavePeriod;

        private ushort? _RegisterSlaveAddress;

        private ushort? _RegisterSlaveFormat;

        private ushort? _PulseOutputMode;

        private ushort? _TestFrequency;

        private ushort? _MaximumOutputFrequency;

        private uint? _ImpulseFactor;

        private ContentIntegrityEnum _ContentIntegrity;
        #endregion

        #region Properties

        public ushort? BusAddress
        {
            get
            {
                // The comparison is nullable, so a null field never matches and yields null.
                // Example: setting 0 stores 0, but 0 is outside 1 to 247, so the getter returns
                // null.
                if (!SettingsDataCatalog.BusAddresses.Any(e => (ushort?)e == _BusAddress))
                {
                    return null;
                }
                return _BusAddress;
            }
            set
            {
                SetPropertyWithIntegrity(ref _BusAddress, value);
            }
        }

        public uint? BaudRate
        {
            get
            {
                // e.Value is lifted to uint? for the comparison. A stored 9601 is not among the
                // seven rates, so it reads back as null.
                if (!SettingsDataCatalog.BaudRates.Any(e => e.Value == _BaudRate))
                {
                    return null;
                }
                return _BaudRate;
            }
            set
            {
                SetPropertyWithIntegrity(ref _BaudRate, value);
            }
        }

        public ushort? DataBit
        {
            get
            {
                // DataBit has no catalog list and is returned without any check, as are the poll
                // period, register address, frequencies and impulse factor.
                return _DataBit;
            }
            set
            {
                SetPropertyWithIntegrity(ref _DataBit, value);
            }
        }

        public ushort? Parity
        {
            get
            {
                if (!SettingsDataCatalog.Parities.Any(e => (ushort?)e.Value == _Parity))
                {
                    return null;
                }
                return _Parity;
            }
            set
            {
                SetPropertyWithIntegrity(ref _Parity, value);
            }
        }

        public ushort? StopBit
        {
            get
            {
                if (!SettingsDataCatalog.StopBits.Any(e => (ushort?)e.Value == _StopBit))
                {
                    return null;
                }
                return _StopBit;
            }
            set
            {
                SetPropertyWithIntegrity(ref _StopBit, value);
            }
        }

        public ushort? PollSlavePeriod
        {
            get
            {
                return _PollSlavePeriod;
            }
            set
            {
                SetPropertyWithIntegrity(ref _PollSlavePeriod, value);
            }
        }

        public ushort? RegisterSlaveAddress
        {
            get
            {
                return _RegisterSlaveAddress;
            }
            set
            {
                SetPropertyWithIntegrity(ref _RegisterSlaveAddress, value);
            }
        }

        public ushort? RegisterSlaveFormat
        {
            get
            {
                if (!SettingsDataCatalog.RegisterFormats.Any(e => (ushort?)e.Value == _RegisterSlaveFormat))
                {
                    return null;
                }
                return _RegisterSlaveFormat;
            }
            set
            {
                SetPropertyWithIntegrity(ref _RegisterSlaveFormat, value);
            }
        }

        public ushort? PulseOutputMode
        {
            get
            {
                if (!SettingsDataCatalog.PulseOutputModes.Any(e => (ushort?)e.Value == _PulseOutputMode))
                {
                    return null;
                }
                return _PulseOutputMode;
            }
            set
            {
                SetPropertyWithIntegrity(ref _PulseOutputMode, value);
            }
        }

        public ushort? TestFrequency
        {
            get
            {
                return _TestFrequency;
            }
            set
            {
                SetPropertyWithIntegrity(ref _TestFrequency, value);
            }
        }

        public ushort? MaximumOutputFrequency
        {
            get
            {
                return _MaximumOutputFrequency;
            }
            set
            {
                SetPropertyWithIntegrity(ref _MaximumOutputFrequency, value);
            }
        }

        public uint? ImpulseFactor
        {
            get
            {
                return _ImpulseFactor;
            }
            set
            {
                SetPropertyWithIntegrity(ref _ImpulseFactor, value);
            }
        }

        public ConstantsRangeValues RangeValuesConstants
        {
            get
            {
                // Every model returns the same shared ConstantsRangeValues.Instance.
                return ConstantsRangeValues.Instance;
            }
        }
        #endregion

        #region Construction

        public SlaveModel()
        {
            // No handler can be attached while the constructor runs, so this assignment cannot
            // reach an IntegrityChanged subscriber.
            ContentIntegrity = ContentIntegrityEnum.Undefined;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Prism's SetProperty returns false and raises nothing when the new value equals the
        /// stored one. So assigning the same value leaves ContentIntegrity alone. CallerMemberName
        /// makes PropertyChanged name the calling property, for example BaudRate.
        /// </summary>
        protected void SetPropertyWithIntegrity<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            var IntegrityHasChanged = SetProperty(ref storage, value, propertyName);
            if (IntegrityHasChanged)
            {
                ContentIntegrity = ContentIntegrityEnum.Modified;
            }
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // Values are read through the filtering getters, so an out-of-catalog value is copied
            // as null. Each non-null assignment marks the new object Modified, which is why
            // ContentIntegrity must stay the last initializer: it resets the copy to Undefined.
            return new SlaveModel
            {
                BusAddress = this.BusAddress,
                BaudRate = this.BaudRate,
                DataBit = this.DataBit,
                Parity = this.Parity,
                StopBit = this.StopBit,
                PollSlavePeriod = this.PollSlavePeriod,
                RegisterSlaveAddress = this.RegisterSlaveAddress,
                RegisterSlaveFormat = this.RegisterSlaveFormat,
                PulseOutputMode = this.PulseOutputMode,
                TestFrequency = this.TestFrequency,
                MaximumOutputFrequency = this.MaximumOutputFrequency,
                ImpulseFactor = this.ImpulseFactor,
                ContentIntegrity = ContentIntegrityEnum.Undefined
            };
        }

        public void CopyFrom(SlaveModel model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            // Each assignment can switch this model to Modified and raise IntegrityChanged before
            // the final line copies the source's state. Handlers may therefore see Modified
            // followed by the copied state. Source values outside the catalog arrive as null.
            BusAddress = model.BusAddress;
            BaudRate = model.BaudRate;
            DataBit = model.DataBit;
            Parity = model.Parity;
            StopBit = model.StopBit;
            PollSlavePeriod = model.PollSlavePeriod;
            RegisterSlaveAddress = model.RegisterSlaveAddress;
            RegisterSlaveFormat = model.RegisterSlaveFormat;
            PulseOutputMode = model.PulseOutputMode;
            TestFrequency = model.TestFrequency;
            MaximumOutputFrequency = model.MaximumOutputFrequency;
            ImpulseFactor = model.ImpulseFactor;
            ContentIntegrity = model.ContentIntegrity;
        }
        #endregion

        #region IIntegrityAware Members

        /// <summary>
        /// Raised by the ContentIntegrity setter after PropertyChanged, carrying the new state.
        /// </summary>
        public event EventHandler<ContentIntegrityEnum> IntegrityChanged;

        public ContentIntegrityEnum ContentIntegrity
        {
            get
            {
                return _ContentIntegrity;
            }
            set
            {
                // Assigning the current state again makes SetProperty return false, so
                // IntegrityChanged fires only on a real transition. For example, Undefined changes
                // to Modified once, not on every later edit.
                var IntegrityHasChanged = SetProperty(ref _ContentIntegrity, value);
                if (IntegrityHasChanged)
                {
                    IntegrityChanged?.Invoke(this, value);
                }
            }
        }
        #endregion
    }
}
