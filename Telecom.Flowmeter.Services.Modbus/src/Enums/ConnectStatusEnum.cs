/*
 * Connection attempt statuses: final outcomes, plus the intermediate search and default-value
 * writing stages.
 */
namespace Telecom.Flowmeter.Services.Modbus.Enums
{
    public enum ConnectStatusEnum
    {
        Success = 0,
        Error = 1,
        Timeout = 2,
        OperationAbortedUser = 3,
        DeviceSearch = 4,
        SearchProccess = 5,
        DeviceFound = 6,
        WriteDefaultValues = 7
    }
}
