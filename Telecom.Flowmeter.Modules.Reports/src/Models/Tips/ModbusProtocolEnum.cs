namespace Telecom.Flowmeter.Modules.Reports.Models.Tips
{
    /// <summary>
    /// Protocol codes of a serial port, as the serial settings dialog (Modules.DeviceSettings) writes them (RTU 0,
    /// ASCII 1).
    /// </summary>
    public enum ModbusProtocolEnum
    {
        ModbusRTU = 0,
        ModbusASCII = 1,
        ModbusTCP = 2,
    }
}
