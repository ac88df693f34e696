/*
 * Holds a device's serial link settings (bus address, baud rate, data bits, parity and stop bits)
 * as a bindable Prism model with the same change tracking as SlaveModel. The setters route through
 * SetPropertyWithIntegrity, so any real change marks ContentIntegrity Modified and raises
 * IntegrityChanged on the first transition. The catalog-backed getters return null for values not
 * listed in SettingsDataCatalog. Clone and CopyFrom copy through those getters and then set the
 * integrity state last.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.Pulse.DeviceSpecific;

namespace Telecom.Flowmeter.Modules.Pulse.Models
{
    /// <summary>
    ///     Represents the uart settings (serial port parameters).
    /// </summary>
    internal sealed class UartModel : BindableBase, ICloneable
    {
        #region Fields

        private ushort? _BusAddress;

        private uint? _BaudRate;

        private ushort? _DataBit;

        private ushort? _Parity;

        private ushort? _StopBit;

        private ContentIntegrityEnum _ContentIntegrity;

        #endregion

        #region Properties

        public ushort? BusAddress
        {
            get
            {
                // A null or unlisted address, such as 248, reads back as null while the field
                // still holds it.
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
                // Only the seven catalog rates pass this check; any other stored rate is reported
                // as null.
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
                // Data bits are not checked against any catalog list.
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

        public ConstantsRangeValues RangeValuesConstants
        {
            get
            {
                return ConstantsRangeValues.Instance;
            }
        }
        #endregion

        #region Construction

        /// <summary>
        /// Starts the model in the Undefined state before any setting is assigned.
        /// </summary>
        public UartModel()
        {
            ContentIntegrity = ContentIntegrityEnum.Undefined;
        }
        #endregion

        #region Methods

        /// <summary>
        /// When the value is unchanged, there is no PropertyChanged and no switch to Modified.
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
            // ContentIntegrity is assigned last so that the Modified state set by the preceding
            // assignments is overwritten with Undefined.
            return new UartModel
            {
                BusAddress = this.BusAddress,
                BaudRate = this.BaudRate,
                DataBit = this.DataBit,
                Parity = this.Parity,
                StopBit = this.StopBit,
                ContentIntegrity = ContentIntegrityEnum.Undefined
            };
        }

        public void CopyFrom(UartModel model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            // These assignments may raise IntegrityChanged with Modified before the final
            // assignment replaces it with the source's state. Unlisted source values copy as null.
            BusAddress = model.BusAddress;
            BaudRate = model.BaudRate;
            DataBit = model.DataBit;
            Parity = model.Parity;
            StopBit = model.StopBit;
            ContentIntegrity = model.ContentIntegrity;
        }

        #endregion

        #region IIntegrityAware Members

        public event EventHandler<ContentIntegrityEnum> IntegrityChanged;

        public ContentIntegrityEnum ContentIntegrity
        {
            get
            {
                return _ContentIntegrity;
            }
            set
            {
                // Only a real change of state raises IntegrityChanged, and it is raised after
                // PropertyChanged for ContentIntegrity.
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
