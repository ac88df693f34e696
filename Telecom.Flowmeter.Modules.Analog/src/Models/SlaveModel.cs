/*
 * Holds the editable settings of one slave device for data binding, tracking whether they have
 * been edited. Every setter goes through SetPropertyWithIntegrity, which raises change
 * notification and flips ContentIntegrity to Modified. IntegrityChanged then fires on each change
 * of that state. Getters for catalogued settings return null when the stored value is not in the
 * matching SettingsDataCatalog list. Clone and CopyFrom read through those getters and write
 * through the setters, then set the integrity state last.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.Analog.DeviceSpecific;

namespace Telecom.Flowmeter.Modules.Analog.Models
{
    internal sealed class SlaveModel : BindableBase, ICloneable
    {
        /// <summary>
        /// Backing fields accept any value. Range filtering happens only when the value is read
        /// through the public getters.
        /// </summary>
        private ushort? _BusAddress;
        private uint? _BaudRate;
        private ushort? _DataBit;
        private ushort? _Parity;
        private ushort? _StopBit;
        private ushort? _PollSlavePeriod;
        private ushort? _RegisterSlaveAddress;
        private ushort? _RegisterSlaveFormat;
        private ushort? _CurrentOutputMode;
        private float? _TestCurrent;
        private float? _MinValue;
        private float? _MaxValue;

        public ushort? BusAddress
        {
            // Scans the catalog list on each read. A stored address of 0 or 300 reads back as
            // null, and a null field never matches, so it also reads as null.
            get
            {
                if (!SettingsDataCatalog.BusAddresses.Any(e => e == _BusAddress))
                    return null;
                return _BusAddress;
            }
            set => SetPropertyWithIntegrity(ref _BusAddress, value);
        }
        public uint? BaudRate
        {
            get
            {
                if (!SettingsDataCatalog.BaudRates.Any(e => e.Value == _BaudRate))
                    return null;
                return _BaudRate;
            }
            set => SetPropertyWithIntegrity(ref _BaudRate, value);
        }
        /// <summary>
        /// DataBit, PollSlavePeriod, RegisterSlaveAddress, TestCurrent, MinValue and MaxValue have
        /// no catalog and are returned as stored.
        /// </summary>
        public ushort? DataBit
        {
            get => _DataBit;
            set => SetPropertyWithIntegrity(ref _DataBit, value);
        }
        public ushort? Parity
        {
            get
            {
                if (!SettingsDataCatalog.Parities.Any(e => e.Value == _Parity))
                    return null;
                return _Parity;
            }
            set => SetPropertyWithIntegrity(ref _Parity, value);
        }
        public ushort? StopBit
        {
            get
            {
                if (!SettingsDataCatalog.StopBits.Any(e => e.Value == _StopBit))
                    return null;
                return _StopBit;
            }
            set => SetPropertyWithIntegrity(ref _StopBit, value);
        }
        public ushort? PollSlavePeriod
        {
            get => _PollSlavePeriod;
            set => SetPropertyWithIntegrity(ref _PollSlavePeriod, value);
        }
        public ushort? RegisterSlaveAddress
        {
            get => _RegisterSlaveAddress;
            set => SetPropertyWithIntegrity(ref _RegisterSlaveAddress, value);
        }
        public ushort? RegisterSlaveFormat
        {
            get
            {
                if (!SettingsDataCatalog.RegisterFormats.Any(e => e.Value == _RegisterSlaveFormat))
                    return null;
                return _RegisterSlaveFormat;
            }
            set => SetPropertyWithIntegrity(ref _RegisterSlaveFormat, value);
        }
        public ushort? CurrentOutputMode
        {
            get
            {
                if (!SettingsDataCatalog.CurrentOutputModes.Any(e => e.Value == _CurrentOutputMode))
                    return null;
                return _CurrentOutputMode;
            }
            set => SetPropertyWithIntegrity(ref _CurrentOutputMode, value);
        }
        public float? TestCurrent
        {
            get => _TestCurrent;
            set => SetPropertyWithIntegrity(ref _TestCurrent, value);
        }
        public float? MinValue
        {
            get => _MinValue;
            set => SetPropertyWithIntegrity(ref _MinValue, value);
        }
        public float? MaxValue
        {
            get => _MaxValue;
            set => SetPropertyWithIntegrity(ref _MaxValue, value);
        }

        /// <summary>
        /// Returns the shared ConstantsRangeValues.Instance on every read. Nothing is stored per
        /// model.
        /// </summary>
        public ConstantsRangeValues RangeValuesConstants { get => ConstantsRangeValues.Instance; }

        public SlaveModel()
        {
            ContentIntegrity = ContentIntegrityEnum.Undefined;
        }

        /// <summary>
        /// Prism's SetProperty returns true and raises PropertyChanged only when the new value
        /// differs from the stored one. Assigning an equal value therefore leaves ContentIntegrity
        /// untouched.
        /// </summary>
        protected void SetPropertyWithIntegrity<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (SetProperty(ref storage, value, propertyName))
            {
                ContentIntegrity = ContentIntegrityEnum.Modified;
            }
        }

        /// <summary>
        /// Raised with the new state only when ContentIntegrity actually changes. Repeated edits
        /// that keep it Modified raise it once.
        /// </summary>
        public event EventHandler<ContentIntegrityEnum> IntegrityChanged;

        private ContentIntegrityEnum _ContentIntegrity;
        public ContentIntegrityEnum ContentIntegrity
        {
            get => _ContentIntegrity;
            set
            {
                if (SetProperty(ref _ContentIntegrity, value))
                {
                    IntegrityChanged?.Invoke(this, value);
                }
            }
        }

        public object Clone()
        {
            // The initializer runs in order: each non-null copied value marks the new instance
            // Modified, and the final ContentIntegrity assignment resets it to Undefined. Values
            // outside the catalogs were read as null, so a stored baud rate of 4800 is cloned as
            // null.
            return new SlaveModel()
            {
                BusAddress = this.BusAddress,
                BaudRate = this.BaudRate,
                DataBit = this.DataBit,
                Parity = this.Parity,
                StopBit = this.StopBit,
                PollSlavePeriod = this.PollSlavePeriod,
                RegisterSlaveAddress = this.RegisterSlaveAddress,
                RegisterSlaveFormat = this.RegisterSlaveFormat,
                CurrentOutputMode = this.CurrentOutputMode,
                TestCurrent = this.TestCurrent,
                MinValue = this.MinValue,
                MaxValue = this.MaxValue,
                ContentIntegrity = ContentIntegrityEnum.Undefined
            };
        }
        /// <summary>
        /// A null model throws ArgumentNullException before any field is touched.
        /// </summary>
        public void CopyFrom(SlaveModel model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            // Each assignment that changes a value marks this instance Modified and may raise
            // IntegrityChanged. Catalogued values come through the source's getters, so
            // out-of-catalog values arrive as null.
            this.BusAddress = model.BusAddress;
            this.BaudRate = model.BaudRate;
            this.DataBit = model.DataBit;
            this.Parity = model.Parity;
            this.StopBit = model.StopBit;
            this.PollSlavePeriod = model.PollSlavePeriod;
            this.RegisterSlaveAddress = model.RegisterSlaveAddress;
            this.RegisterSlaveFormat = model.RegisterSlaveFormat;
            this.CurrentOutputMode = model.CurrentOutputMode;
            this.TestCurrent = model.TestCurrent;
            this.MinValue = model.MinValue;
            this.MaxValue = model.MaxValue;
            // Assigned last so the copied state overrides the Modified set by the assignments
            // above. The target ends with the source's integrity.
            this.ContentIntegrity = model.ContentIntegrity;
        }
    }
}
