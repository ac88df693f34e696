using Prism.Events;

namespace Telecom.Flowmeter.Design.BusyIndicators
{
    /// <summary>
    /// Hands indicators to the shell through BusyIndicatorEvent. It keeps no state, so an instance
    /// resolved by its class rather than its interface reaches the same shell.
    /// </summary>
    public class BusyIndicatorService : IBusyIndicatorService
    {
        private readonly IEventAggregator _eventAggregator;

        public BusyIndicatorService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public T Show<T>(T busyIndicator) where T : IBusyIndicator
        {
            _eventAggregator.GetEvent<BusyIndicatorEvent>().Publish(busyIndicator);
            return busyIndicator;
        }

        public void Hide()
        {
            _eventAggregator.GetEvent<BusyIndicatorEvent>().Publish(null);
        }
    }
}
