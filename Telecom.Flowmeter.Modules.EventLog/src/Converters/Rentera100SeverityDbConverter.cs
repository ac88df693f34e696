using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.EventLog.Properties;

namespace Telecom.Flowmeter.Modules.EventLog.Converters
{
	internal class Rentera100SeverityDbConverter : IDeviceCodeConverter<ushort, EventSeverityEnum>
	{
		internal enum Rentera100Severity
		{
			Information = 0,
			Warning = 1,
			Critical = 2
		}

		/// <summary>
		/// The device's 2 is stored as Critical. The instrument's "critical" has no separate stored
		/// value.
		/// </summary>
		public EventSeverityEnum ToDatabaseCode(ushort deviceCode)
		{
			switch (deviceCode)
			{
				case 0:
					return EventSeverityEnum.Information;
				case 1:
					return EventSeverityEnum.Warning;
				case 2:
					return EventSeverityEnum.Critical;

				// Any code above 2 throws with a localized message.
				default:
					throw new ArgumentException(string.Format(Resources.InvalidCodeSeverityCode, deviceCode));
			}
		}
	}
}
