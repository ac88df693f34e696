namespace Telecom.Flowmeter.Services.Modbus.Exceptions
{
    /// <summary>
    /// Categories of device operation failures. Unknow covers any case not listed.
    /// </summary>
    public enum ExceptionType
    {
        DeviceTypeNotFound,
        FirmwareNotFound,
        FirmwareUpgrade,
        AccessToBlockedRegister,
        /// <summary>Слово уже имеет значение передаваемое на запись</summary>
        ChangingRegNotPossible,
        NotRights,
        Timeout,
        Unknow
    }
}
