using Prism.Events;

namespace Telecom.Flowmeter.Design.BusyIndicators
{
    /// <summary>
    /// Carries the indicator the shell must show; null means none.
    /// </summary>
    public class BusyIndicatorEvent : PubSubEvent<IBusyIndicator>
    {
    }
}
