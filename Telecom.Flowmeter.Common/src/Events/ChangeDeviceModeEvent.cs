using Prism.Events;

namespace Telecom.Flowmeter.Common.Events
{
    /// <summary>
    /// Published after a screen switched the device's operating mode, so the mode panel reads it
    /// again.
    /// </summary>
    public class ChangeDeviceModeEvent : PubSubEvent
    {
    }
}
