using System.Windows;
using System.Windows.Threading;

namespace Telecom.Flowmeter.Common.Extensions
{
    public static class DispatcherExtension
    {
        private static Dispatcher _Dispatcher;

        /// <summary>
        /// Captures the dispatcher of the running application when the class is first touched, so
        /// that must happen after the application exists.
        /// </summary>
        static DispatcherExtension()
        {
            _Dispatcher = Application.Current.Dispatcher;
        }

        public static Dispatcher Dispatcher => _Dispatcher;
    }
}
