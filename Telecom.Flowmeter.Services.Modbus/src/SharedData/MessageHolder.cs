namespace Telecom.Flowmeter.Services.Modbus.SharedData
{
    /// <summary>
    /// Last message the connection left for the screens (the connected device's serial number,
    /// shown by the password dialog).
    /// </summary>
    public static class MessageHolder
    {
        public static string LastMessage { get; set; }
    }
}
