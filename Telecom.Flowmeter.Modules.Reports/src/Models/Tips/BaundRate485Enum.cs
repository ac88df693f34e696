namespace Telecom.Flowmeter.Modules.Reports.Models.Tips
{
    /// <summary>
    /// RS-485 baud rate codes in bits 4 to 7 of the port configuration word, as the serial
    /// settings dialog (Modules.DeviceSettings) writes them: 9600, 19200, 38400, 57600, 115200, 128000.
    /// </summary>
    public enum BaundRate485Enum
    {
        Baud1 = 0x10,
        Baud2 = 0x20,
        Baud3 = 0x30,
        Baud4 = 0x40,
        Baud5 = 0x50,
        Baud6 = 0x60,
    }
}
