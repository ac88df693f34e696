/*
 * Byte keys that select the custom file read and write function services.
 */
namespace Telecom.Flowmeter.Services.Modbus.Enums
{
    public enum CustomServiceEnum : byte
    {
        ReadFileService = 20,
        WriteFileService = 21
    }
}
