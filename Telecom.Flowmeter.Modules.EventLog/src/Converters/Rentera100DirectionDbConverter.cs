/*
 * Maps the device's direction word to the stored direction: 0 is outgoing, 1 is incoming, and any
 * other code is rejected.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.EventLog.Properties;

namespace Telecom.Flowmeter.Modules.EventLog.Converters
{
	internal class Rentera100DirectionDbConverter : IDeviceCodeConverter<ushort, EventDirectionEnum>
	{
		internal enum Rentera100Direction : ushort
		{
			Incoming = 1,
			Outcoming = 0
		}

		public EventDirectionEnum ToDatabaseCode(ushort deviceCode)
		{
			if (deviceCode == 0)
				return EventDirectionEnum.Outcoming;
			if (deviceCode == 1)
				return EventDirectionEnum.Incoming;

			// A code such as 2 throws instead of defaulting to either direction.
			throw new ArgumentException(string.Format(Resources.InvalidCodeDirectionCode, deviceCode));
		}
	}
}
