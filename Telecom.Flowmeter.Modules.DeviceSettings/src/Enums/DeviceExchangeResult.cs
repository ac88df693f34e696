/*
 * Outcome states of a device exchange, numbered implicitly from zero in declaration order.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Enums
{
    internal enum DeviceExchangeResult
    {
        SuccessRead,
        SuccessWrite,
        SuccessUpdated,
        NotConnected,
        NotConfigured,
        Error,
        InProcess,
    }
}
