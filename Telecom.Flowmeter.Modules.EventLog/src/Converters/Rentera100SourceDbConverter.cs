/*
 * Translates the event source code read from the device into the stored event source. The code
 * must be one of six values in steps of ten, from 10 to 60; every other value throws an
 * ArgumentException.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.EventLog.Properties;

namespace Telecom.Flowmeter.Modules.EventLog.Converters
{
	internal class Rentera100SourceDbConverter : IDeviceCodeConverter<ushort, EventSourceEnum>
	{
		internal enum Rentera100Source
		{
			Measurer = 10,
			Solver = 20,
			Interface1 = 30,
			Interface2 = 40,
			Row1 = 50,
			Row2 = 60,
		}

		public EventSourceEnum ToDatabaseCode(ushort deviceCode)
		{
			// The cases use literal numbers, so changing Rentera100Source values does not change this
			// mapping.
			switch (deviceCode)
			{
				case 10:
					return EventSourceEnum.Measurer;
				case 20:
					return EventSourceEnum.Solver;
				case 30:
					return EventSourceEnum.Interface1;
				case 40:
					return EventSourceEnum.Interface2;
				case 50:
					return EventSourceEnum.Row1;
				case 60:
					return EventSourceEnum.Row2;

				// Codes between the steps, such as 15 or 0, end here, and the offending number is
				// placed into the resource message.
				default:
					throw new ArgumentException(string.Format(Resources.InvalidCodeSourceCode, deviceCode));
			}
		}
	}
}
