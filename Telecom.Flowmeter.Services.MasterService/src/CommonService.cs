/*
 * Gives derived services a shared set of dependencies: the constructor resolves an event
 * aggregator, a SQLite access service, a settings service and an NLog logger from the Unity
 * container into protected read-only properties. Dispather forwards to DispatcherExtension, so its
 * first read captures the WPF application dispatcher or starts a background dispatcher thread.
 * Dispose does nothing unless a subclass overrides it.
 */
using NLog;

using Prism.Events;

using System;

using System.Windows.Threading;

using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.Services.MasterService.Extensions;
using Telecom.Flowmeter.Services.Settings;

using Unity;

namespace Telecom.Flowmeter.Services.MasterService
{
    /// <summary>
    /// 基础服务类
    /// </summary>
    public abstract class CommonService : IDisposable
    {
        #region [ constructor ]

        /// <summary>
        /// Resolution happens once here, so a dependency that is not registered in the container
        /// makes construction of any derived service fail.
        /// </summary>
        public CommonService(IUnityContainer container)
        {
            // Stored first because the resolutions below go through the Container property.
            Container = container;
            EventAggregator = Container.Resolve<IEventAggregator>();
            SqliteAccessService = Container.Resolve<ISqliteAccessService>();
            SettingsService = Container.Resolve<ISettingsService>();
            Logger = Container.Resolve<ILogger>();
        }

        #endregion [ constructor ]

        #region [ Protected Method ]

        /// <summary>
        /// 获取dispatcher
        /// </summary>
        protected Dispatcher Dispather => DispatcherExtension.Dispatcher;

        #endregion [ Protected Method ]

        #region [ Public Method ]

        /// <summary>
        /// 执行需要释放的方法
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion [ Public Method ]

        #region [ 属性注入 ]

        /// <summary>
        /// IOC容器
        /// </summary>
        protected IUnityContainer Container { get; private set; }

        /// <summary>
        /// 消息聚合器
        /// </summary>
        protected IEventAggregator EventAggregator { get; private set; }

        /// <summary>
        /// 数据库访问服务
        /// </summary>
        protected ISqliteAccessService SqliteAccessService { get; private set; }

        /// <summary>
        /// 设置
        /// </summary>
        protected ISettingsService SettingsService { get; private set; }

        /// <summary>
        /// 日志
        /// </summary>
        protected ILogger Logger { get; private set; }

        #endregion [ 属性注入 ]
    }
}
