using System;
using System.Threading;
using System.Threading.Tasks;

namespace Telecom.Flowmeter.Common.Helpers
{
    public static class TaskHelper
    {
        /// <summary>
        /// Runs the action, waits the delay, and again, until the token is cancelled; the task then
        /// completes (without faulting) so a continuation can clean up.
        /// </summary>
        public static async Task RepeatActionAfterDelayAsync(Action action, TimeSpan delay, CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(delay, cancellationToken);
                }
                catch (TaskCanceledException)
                {
                    return;
                }

                action();
            }
        }
    }
}
