using System.Windows;
using System.Windows.Threading;

namespace Telecom.Flowmeter.Common.Extensions
{
    public static class DispatcherExtension
    {
        private static Dispatcher _Dispatcher;

        /// <summary>
        /// Captures the dispatcher of the running application when the class is first touched, so
        /// that must happen after the application exists. The master service's DispatcherExtension
        /// finds it, or runs a dispatcher loop in its place where no WPF application runs.
        /// </summary>
        static DispatcherExtension()
        {
            _Dispatcher = Services.MasterService.Extensions.DispatcherExtension.Dispatcher;
        }

        public static Dispatcher Dispatcher => _Dispatcher;
    }
}
