/*
 * Serial interface settings for a report: interface, bit protocol, baud rate, protocol, Modbus
 * address, response delay and Modbus configuration, as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport2;

internal class SerialInterface
{
	public string Interface { get; set; }

	public string BitProtocol { get; set; }

	public string Baudrate { get; set; }

	public string Protocol { get; set; }

	public string ModbusAddress { get; set; }

	public string ResponseDelay { get; set; }

	public string ModbusConfig { get; set; }
}
