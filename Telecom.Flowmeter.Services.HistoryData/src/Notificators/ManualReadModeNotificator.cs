/*
 * Shows read progress in a busy indicator with a cancel action, for manual reading.
 * ShowProgressBar creates the indicator and keeps it in _busyIndicator, ProgressChange sets its
 * value, and HideProgressBar clears the field and hides the service. ProgressChange therefore has
 * to be called between a show and a hide.
 */
using System;
using System.Threading;
using Prism.Events;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Services.HistoryData.Properties;

namespace Telecom.Flowmeter.Services.HistoryData.Notificators
{
    public class ManualReadModeNotificator : IEventNotificator
    {
        private BusyIndicatorProgress _busyIndicator;

        protected IEventAggregator EventAggregatorService { get; private set; }
        protected IBusyIndicatorService BusyIndicatorService { get; private set; }
        
        public ManualReadModeNotificator(
            IEventAggregator eventAggregatorService
            , IBusyIndicatorService busyIndicatorService
            )
        {
            if (busyIndicatorService == null)
                throw new ArgumentNullException(nameof(busyIndicatorService));
            if (eventAggregatorService == null)
                throw new ArgumentNullException(nameof(eventAggregatorService));
            
            BusyIndicatorService = busyIndicatorService;
            EventAggregatorService = eventAggregatorService;
        }

        public void ShowProgressBar(int minValue, int maxValue, CancellationTokenSource cancellationTokenSource)
        {
            // When the caller passes no source, a local one is created, so the cancel action still
            // runs but only cancels that local token.
            var tokenSource = cancellationTokenSource ?? new CancellationTokenSource();
            
            _busyIndicator = BusyIndicatorService.Show<BusyIndicatorProgress>(
                new BusyIndicatorProgress(minValue, maxValue)
                {
                    ShowProgress = true, Title = Resources.MessageReadStarting 
                    , CancelCallback = () => {tokenSource.Cancel();},
                });
        }

        public void ProgressChange(int currentValue)
        {
            _busyIndicator.Value = currentValue;
        }

        public void HideProgressBar()
        {
            _busyIndicator = null;
            BusyIndicatorService.Hide();
        }
    }
}
