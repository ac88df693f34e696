namespace Telecom.Flowmeter.Modules.Reports.Models.Tips
{
    /// <summary>
    /// Parity bits (0 and 1) and the stop bit (bit 2) of the RS-485 port configuration word, as
    /// the serial settings dialog (Modules.DeviceSettings) writes them.
    /// </summary>
    public enum ModbusRS485BitEnum
    {
        NineBitEven = 0x01,
        NineBitOdd = 0x02,
        Stop2 = 0x04,
    }
}
