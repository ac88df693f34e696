using System.Windows;
using System.Windows.Threading;

namespace Telecom.Flowmeter.Design.Extensions
{
    /// <summary>
    /// The dispatcher of the running application, captured on first use of the class.
    /// </summary>
    public static class DispatcherExtension
    {
        public static Dispatcher Dispatcher { get; } = Application.Current.Dispatcher;
    }
}
