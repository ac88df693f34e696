/*
 * Holds the date and time settings exchanged with a device. The daylight-saving switch dates are
 * kept twice: as nullable dates for editing, and as packed unsigned register values derived from
 * them through ModbusConverter. The uint properties store nothing themselves. Reading one converts
 * the matching nullable date, and writing one converts back into it.
 */
using System;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.DateTime
{
    internal sealed class DatetimeSettingsDto
    {
        public System.DateTime TimeToWrite { get; set; }
        public short TimeZoneOffset { get; set; }
        public ushort CorrectionByGps { get; set; }

        /// <summary>
        /// Returns 0 when no date is set. A value that ConvertToDate rejects clears the date
        /// instead of throwing, so it then reads back as 0.
        /// </summary>
        public uint SummerTime
        {
            get
            {
                if (SummerDateTime == null) return 0;

                return ModbusConverter.ConvertDate(SummerDateTime.Value);
            }
            set
            {
                try
                {
                    SummerDateTime = ModbusConverter.ConvertToDate(value);
                }
                catch (Exception e)
                {
                    SummerDateTime = null;
                }

            }
        }

        /// <summary>
        /// Uses the same conversion and the same fallback to null as SummerTime, applied to
        /// WinterDateTime.
        /// </summary>
        public uint WinterTime
        {
            get
            {
                if (WinterDateTime == null) return 0;

                return ModbusConverter.ConvertDate(WinterDateTime.Value);
            }
            set
            {
                try
                {
                    WinterDateTime = ModbusConverter.ConvertToDate(value);
                }
                catch (Exception e)
                {
                    WinterDateTime = null;
                }

            }
        }

        public ushort IsDstEnabled { get; set; }
        public System.DateTime? SummerDateTime { get; set; }
        public System.DateTime? WinterDateTime { get; set; }
    }
}
