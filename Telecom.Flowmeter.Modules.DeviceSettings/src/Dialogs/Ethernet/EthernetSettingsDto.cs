/*
 * Plain holder for the Ethernet values exchanged with the device: three 16-bit MAC parts, a 16-bit
 * addressing mode, and 32-bit static IP, net mask and gateway. EthernetDeviceManager.InitRegisters
 * binds each property to its register.
 */
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Services;
using Telecom.Flowmeter.Modules.DeviceSettings.ValueConverters;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Ethernet
{
	internal sealed class EthernetSettingsDto
	{
		#region Properties

		public ushort MACAddressPart0 { get; set; }

		public ushort MACAddressPart1 { get; set; }

		public ushort MACAddressPart2 { get; set; }

		public ushort AddressingMode { get; set; }

		public uint StaticIP { get; set; }

		public uint NetMask { get; set; }

		public uint Gateway { get; set; }


		#endregion
	}
}
