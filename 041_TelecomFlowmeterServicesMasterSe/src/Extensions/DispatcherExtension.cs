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
        /// dispatcher; without a running Application this throws and the type becomes unusable.
        /// </summary>
        static DispatcherExtension()
        {
            _Dispatcher = Application.Current.Dispatcher;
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
