using System.Windows;
using System.Windows.Threading;

namespace Telecom.Flowmeter.Common.Extensions
{
    public static class DispatcherExtension
    {
        private static Dispatcher _Dispatcher;

        /// <summary>
        /// Captures the dispatcher of the running application when the class is first touched, so
        /// that must happen after the application exists. Where no WPF application runs (none
        /// started, or no PresentationFramework), a background thread runs a dispatcher loop in
        /// its place.
        /// </summary>
        static DispatcherExtension()
        {
            _Dispatcher = ApplicationDispatcher() ?? StartDispatcherThread();
        }

        public static Dispatcher Dispatcher => _Dispatcher;

        private static Dispatcher ApplicationDispatcher()
        {
            try
            {
                return CurrentApplicationDispatcher();
            }
            catch (System.IO.FileNotFoundException)
            {
                return null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Dispatcher CurrentApplicationDispatcher() => Application.Current?.Dispatcher;

        private static Dispatcher StartDispatcherThread()
        {
            Dispatcher dispatcher = null;
            using (var started = new System.Threading.ManualResetEventSlim())
            {
                var thread = new System.Threading.Thread(() =>
                {
                    dispatcher = Dispatcher.CurrentDispatcher;
                    started.Set();
                    Dispatcher.Run();
                }) { IsBackground = true, Name = nameof(DispatcherExtension) };
                thread.Start();
                started.Wait();
            }
            return dispatcher;
        }
    }
}
