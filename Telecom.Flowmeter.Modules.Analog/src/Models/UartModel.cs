/*
 * Holds the serial-link settings (bus address, baud rate, data bits, parity, stop bits) for
 * binding, with the same edit tracking as SlaveModel. Setters go through SetPropertyWithIntegrity,
 * which marks the model Modified on a real change and raises IntegrityChanged. Getters for
 * address, rate, parity and stop bits return null when the stored value is not in
 * SettingsDataCatalog. Clone and CopyFrom copy through these properties and set the integrity
 * state last.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.Analog.DeviceSpecific;

namespace Telecom.Flowmeter.Modules.Analog.Models
{
    internal sealed class UartModel : BindableBase, ICloneable
    {
        private ushort? _BusAddress;
        private uint? _BaudRate;
        private ushort? _DataBit;
        private ushort? _Parity;
        private ushort? _StopBit;

        public ushort? BusAddress
        {
            // A stored address outside 1 to 247, or null, reads back as null. The raw value stays
            // in the field.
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

        /// <summary>
        /// Same shared ConstantsRangeValues.Instance on every read.
        /// </summary>
        public ConstantsRangeValues RangeValuesConstants { get => ConstantsRangeValues.Instance; }

        public UartModel()
        {
            ContentIntegrity = ContentIntegrityEnum.Undefined;
        }

        /// <summary>
        /// Only a value that differs from the stored one raises PropertyChanged and marks the model
        /// Modified.
        /// </summary>
        protected void SetPropertyWithIntegrity<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (SetProperty(ref storage, value, propertyName))
            {
                ContentIntegrity = ContentIntegrityEnum.Modified;
            }
        }

        public event EventHandler<ContentIntegrityEnum> IntegrityChanged;

        private ContentIntegrityEnum _ContentIntegrity;
        public ContentIntegrityEnum ContentIntegrity
        {
            get => _ContentIntegrity;
            set
            {
                // IntegrityChanged fires only when the state moves to a new value.
                if (SetProperty(ref _ContentIntegrity, value))
                {
                    IntegrityChanged?.Invoke(this, value);
                }
            }
        }

        /// <summary>
        /// The copied values mark the new instance Modified, then the last assignment resets it to
        /// Undefined. Catalogued values outside the lists come across as null.
        /// </summary>
        public object Clone()
        {
            return new UartModel()
            {
                BusAddress = this.BusAddress,
                BaudRate = this.BaudRate,
                DataBit = this.DataBit,
                Parity = this.Parity,
                StopBit = this.StopBit,
                ContentIntegrity = ContentIntegrityEnum.Undefined
            };
        }
        /// <summary>
        /// Throws ArgumentNullException for a null source. Otherwise each changed value marks this
        /// model Modified before the source's state is copied.
        /// </summary>
        public void CopyFrom(UartModel model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            this.BusAddress = model.BusAddress;
            this.BaudRate = model.BaudRate;
            this.DataBit = model.DataBit;
            this.Parity = model.Parity;
            this.StopBit = model.StopBit;
            // Must stay last, or the per-property assignments would leave the state Modified
            // instead of the source's value.
            this.ContentIntegrity = model.ContentIntegrity;
        }
    }
}
