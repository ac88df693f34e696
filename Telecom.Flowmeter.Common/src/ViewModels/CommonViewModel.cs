using System;
using NLog;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Notification;
using Unity;

namespace Telecom.Flowmeter.Common.ViewModels
{
    /// <summary>
    /// Base of the screens' view models: resolves the shared services from the container once,
    /// carries the screen title and busy flag, and follows the device connection, calling
    /// Disconnected when the device goes away.
    /// </summary>
    public abstract class CommonViewModel : BindableBase, IDisposable
    {
        private string _Title;
        private bool _IsBusy;

        protected CommonViewModel(IUnityContainer container) : this(container, null)
        {
        }

        protected CommonViewModel(IUnityContainer container, string title)
        {
            Container = container ?? throw new ArgumentNullException(nameof(container));
            Title = title;

            RegionManager = container.Resolve<IRegionManager>();
            EventAggregatorService = container.Resolve<IEventAggregator>();
            ModbusService = container.Resolve<IModbus>();
            NotificationService = container.Resolve<INotificationService>();
            SqliteAccessService = container.Resolve<ISqliteAccessService>();
            BusyIndicatorService = container.Resolve<IBusyIndicatorService>();
            Logger = container.Resolve<ILogger>();

            ModbusService.ConnectionChanged += ModbusServiceConnectionChanged;
        }

        protected IUnityContainer Container { get; }

        protected IRegionManager RegionManager { get; }

        protected IEventAggregator EventAggregatorService { get; }

        protected IModbus ModbusService { get; }

        protected INotificationService NotificationService { get; }

        protected ISqliteAccessService SqliteAccessService { get; }

        protected IBusyIndicatorService BusyIndicatorService { get; }

        protected ILogger Logger { get; }

        public string Title
        {
            get => _Title;
            set => SetProperty(ref _Title, value);
        }

        public bool IsBusy
        {
            get => _IsBusy;
            set => SetProperty(ref _IsBusy, value);
        }

        /// <summary>
        /// Raised by the Modbus service on connect and disconnect; a lost connection ends in
        /// Disconnected.
        /// </summary>
        protected virtual void ModbusServiceConnectionChanged(ConnectDeviceEventArg e)
        {
            if (!ModbusService.IsConnected)
            {
                Disconnected();
            }
        }

        /// <summary>
        /// The device went away: nothing is running for it any more, so the busy flag drops.
        /// </summary>
        protected virtual void Disconnected()
        {
            IsBusy = false;
        }

        public virtual void Dispose()
        {
            ModbusService.ConnectionChanged -= ModbusServiceConnectionChanged;
        }
    }
}
