/*
 * Progress-display contract for history reads: show a bar with bounds and a cancellation source,
 * update it, then hide it.
 */
using System.Threading;

namespace Telecom.Flowmeter.Services.HistoryData.Notificators
{
    public interface IEventNotificator
    {
        void ShowProgressBar(int minValue, int maxValue, CancellationTokenSource cancellationTokenSource);

        void ProgressChange(int progress);

        void HideProgressBar();
    }
}
