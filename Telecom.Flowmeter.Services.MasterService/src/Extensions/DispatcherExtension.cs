using System.Windows;
using System.Windows.Threading;

namespace Telecom.Flowmeter.Services.MasterService.Extensions
{
    /// <summary>
    /// DispatcherExtension类
    /// 获取主线程执行类
    /// </summary>
    public static class DispatcherExtension
    {
        #region  [ private field ]

        /// <summary>
        /// _Dispatcher
        /// 主线程
        /// </summary>
        private static Dispatcher _Dispatcher;

        #endregion  [ private field ]

        #region [ constructor ]

        /// <summary>
        /// Runs once, on first use of the class, and captures the current WPF application's
        /// dispatcher. Where no WPF application runs (none started, or no PresentationFramework),
        /// a background thread runs a dispatcher loop in its place.
        /// </summary>
        static DispatcherExtension()
        {
            _Dispatcher = ApplicationDispatcher() ?? StartDispatcherThread();
        }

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

        #endregion [ constructor ]

        #region [ public method ]

        #region [ Dispatcher]

        /// <summary>
        /// Dispatcher
        /// </summary>
        public static Dispatcher Dispatcher
        {
            get
            {
                // Always returns the dispatcher captured in the static constructor.
                return _Dispatcher;
            }
        }

        #endregion [ Dispatcher]

        #endregion [ public method ]
    }
}
