/*
 * Lets a caller stop waiting for a task once a CancellationToken fires, by racing the task against
 * a second task that the token's callback cancels.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Telecom.Flowmeter.Modules.MnemoScheme.Extensions
{
    internal static class CancellationExtensions
    {
        public static async Task WithCancellationToken(
            this Task task, CancellationToken cancellationToken)
        {
            // The original task is not stopped, only no longer waited for. Awaiting the winner
            // makes its exception, or TaskCanceledException from the token, propagate to the
            // caller.
            var completed = await Task.WhenAny(task, WhenCanceled(cancellationToken));
            await completed;
        }

        public static async Task<T> WithCancellationToken<T>(
            this Task<T> task, CancellationToken cancellationToken)
        {
            var firstTaskToFinish = await Task.WhenAny(task, WhenCanceled(cancellationToken));
            if(ReferenceEquals(firstTaskToFinish, task))
                return await task;

            await firstTaskToFinish;

            throw new System.OperationCanceledException(cancellationToken);
        }

        public static Task WhenCanceled(this CancellationToken cancellationToken)
        {
            var registration = default(CancellationTokenRegistration);
            var tcs = new TaskCompletionSource<int>();
            // The lambda captures the registration variable, so a callback that runs later
            // disposes the real registration. With a token that can never be canceled, the
            // returned task never completes.
            registration = cancellationToken.Register(o =>
            {
                ((TaskCompletionSource<int>) o).TrySetCanceled();
                registration.Dispose();
            }, tcs);
            return tcs.Task;
        }
    }
}
