/*
 * Holds the external display's settings as nullable bindable values, where null means the value is
 * unset or is not one the catalog allows. Several getters check the stored value against a list in
 * SettingsDataCatalog and return null when no entry matches. Setters store whatever they get, so
 * the raw field and the value read back can differ. Clone copies through those getters, so the
 * copy keeps only catalog-approved values for checked properties. CreateDefault supplies a fixed
 * starting set of values that pass the same read-time checks.
 */
using Prism.Mvvm;
using System;
using System.Linq;
using Telecom.Flowmeter.Modules.ExternalDisplay.DeviceSpecific;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Models
{
    internal sealed class SettingsModel : BindableBase, ICloneable
    {
        /// <summary>
        /// Backing fields keep the last value set, even one absent from its catalog; only the
        /// property getters filter it.
        /// </summary>
        private ushort? _Language;
        private ushort? _ShiftPeriod;
        private ushort? _SleepModeTime;
        private ushort? _ClickSignal;
        private ushort? _DeviceType;
        private ushort? _ModbusMode;
        private ushort? _SlaveAddress;
        private ushort? _BaudRate;
        private ushort? _DataBit;
        private ushort? _Parity;
        private ushort? _StopBit;
        private ushort? _ScanRate;
        private ushort? _DelayPolls;
        private ushort? _ResponseTout;
        private ushort? _LineTermination;
        private ushort? _ByteOrder;

        #region Свойства-параметры

        /// <summary>
        /// Validation happens on read: if _Language is 7 and no Languages entry has Value 7, this
        /// returns null while _Language stays 7. SetProperty compares against the raw field, so
        /// setting 7 again raises no change.
        /// </summary>
        public ushort? Language
        {
            get
            {
                return SettingsDataCatalog.Languages.Any(e => e.Value == _Language)
                    ? _Language
                    : (ushort?)null;
            }
            set { SetProperty(ref _Language, value); }
        }

        /// <summary>
        /// ShiftPeriod, SleepModeTime, DataBit, ScanRate, DelayPolls and ResponseTout have no
        /// catalog check and return the stored value, null included.
        /// </summary>
        public ushort? ShiftPeriod
        {
            get { return _ShiftPeriod; }
            set { SetProperty(ref _ShiftPeriod, value); }
        }

        public ushort? SleepModeTime
        {
            get { return _SleepModeTime; }
            set { SetProperty(ref _SleepModeTime, value); }
        }

        /// <summary>
        /// ClickSignal and LineTermination are checked against the same OnOffOptions list.
        /// </summary>
        public ushort? ClickSignal
        {
            get
            {
                return SettingsDataCatalog.OnOffOptions.Any(e => e.Value == _ClickSignal)
                    ? _ClickSignal
                    : (ushort?)null;
            }
            set { SetProperty(ref _ClickSignal, value); }
        }

        public ushort? DeviceType
        {
            get
            {
                // A null field matches no entry with a non-null Value, so null reads back as null.
                return SettingsDataCatalog.DeviceTypes.Any(e => e.Value == _DeviceType)
                    ? _DeviceType
                    : (ushort?)null;
            }
            set { SetProperty(ref _DeviceType, value); }
        }

        public ushort? ModbusMode
        {
            get
            {
                return SettingsDataCatalog.ModbusModes.Any(e => e.Value == _ModbusMode)
                    ? _ModbusMode
                    : (ushort?)null;
            }
            set { SetProperty(ref _ModbusMode, value); }
        }

        /// <summary>
        /// Unlike the other checks, BusAddresses elements are compared directly with the stored
        /// value, not through a Value member.
        /// </summary>
        public ushort? SlaveAddress
        {
            get
            {
                return SettingsDataCatalog.BusAddresses.Any(e => e == _SlaveAddress)
                    ? _SlaveAddress
                    : (ushort?)null;
            }
            set { SetProperty(ref _SlaveAddress, value); }
        }

        public ushort? BaudRate
        {
            get
            {
                return SettingsDataCatalog.BaudRates.Any(e => e.Value == _BaudRate)
                    ? _BaudRate
                    : (ushort?)null;
            }
            set { SetProperty(ref _BaudRate, value); }
        }

        public ushort? DataBit
        {
            get { return _DataBit; }
            set { SetProperty(ref _DataBit, value); }
        }

        public ushort? Parity
        {
            get
            {
                return SettingsDataCatalog.Parities.Any(e => e.Value == _Parity)
                    ? _Parity
                    : (ushort?)null;
            }
            set { SetProperty(ref _Parity, value); }
        }

        public ushort? StopBit
        {
            get
            {
                return SettingsDataCatalog.StopBits.Any(e => e.Value == _StopBit)
                    ? _StopBit
                    : (ushort?)null;
            }
            set { SetProperty(ref _StopBit, value); }
        }

        public ushort? ScanRate
        {
            get { return _ScanRate; }
            set { SetProperty(ref _ScanRate, value); }
        }
        public ushort? DelayPolls
        {
            get { return _DelayPolls; }
            set { SetProperty(ref _DelayPolls, value); }
        }

        public ushort? ResponseTout
        {
            get { return _ResponseTout; }
            set { SetProperty(ref _ResponseTout, value); }
        }

        public ushort? LineTermination
        {
            get
            {
                return SettingsDataCatalog.OnOffOptions.Any(e => e.Value == _LineTermination)
                   ? _LineTermination
                   : (ushort?)null;
            }
            set { SetProperty(ref _LineTermination, value); }
        }

        public ushort? ByteOrder
        {
            get
            {
                return SettingsDataCatalog.ByteOrders.Any(e => e.Value == _ByteOrder)
                    ? _ByteOrder
                    : (ushort?)null;
            }
            set { SetProperty(ref _ByteOrder, value); }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Each property is read through its getter, so checked values missing from their catalog
        /// become null in the copy. For example, a stored BaudRate absent from BaudRates gives a
        /// clone whose BaudRate is null. Unchecked properties are copied as is. The new object's
        /// assignments raise change events with no listeners.
        /// </summary>
        public object Clone()
        {
            return new SettingsModel
            {
                Language        = Language,
                ShiftPeriod     = ShiftPeriod,
                SleepModeTime   = SleepModeTime,
                ClickSignal     = ClickSignal,
                ModbusMode      = ModbusMode,
                DeviceType      = DeviceType,
                SlaveAddress    = SlaveAddress,
                BaudRate        = BaudRate,
                DataBit         = DataBit,
                Parity          = Parity,
                StopBit         = StopBit,
                ScanRate        = ScanRate,
                DelayPolls      = DelayPolls,
                ResponseTout    = ResponseTout,
                LineTermination = LineTermination,
                ByteOrder       = ByteOrder
            };
        }

        /// <summary>
        /// Returns a new instance on each call, so callers can change it freely. The values go
        /// through the setters like any others, so a checked property still reads null if its
        /// default is missing from the catalog.
        /// </summary>
        public static SettingsModel CreateDefault()
        {
            return new SettingsModel
            {
                Language        = 0,
                ShiftPeriod     = 0,
                SleepModeTime   = 0,
                ClickSignal     = 0,
                DeviceType      = 1,
                ModbusMode      = 0,
                SlaveAddress    = 1,
                BaudRate        = 1,
                DataBit         = 8,
                Parity          = 0,
                StopBit         = 1,
                ScanRate        = 1000,
                DelayPolls      = 20,
                ResponseTout    = 100,
                LineTermination = 0,
                ByteOrder       = 1
            };
        }

        #endregion
    }
}
