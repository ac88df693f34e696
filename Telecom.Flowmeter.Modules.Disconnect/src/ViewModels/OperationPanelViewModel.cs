/*
 * Exposes a command that disconnects the device through the Modbus service's connection interface,
 * and logs any failure rather than letting it escape.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Services.Modbus;
using Unity;


namespace Telecom.Flowmeter.Modules.Disconnect.ViewModels
{
    public class OperationPanelViewModel : CommonViewModel
    {
        private readonly IRegionManager _regionManager;
        private readonly IEventAggregator _eventAggregator;

        public OperationPanelViewModel(IUnityContainer container) : base(container)
        {
            _regionManager = RegionManager;
            _eventAggregator = EventAggregatorService;
            DisconnectCommand = new DelegateCommand(DisconnectExecute);
        }

        /// <summary>
        /// This is async void so DelegateCommand can invoke it; without the catch, an exception
        /// would be rethrown on the calling context and could crash the application.
        /// </summary>
        private async void DisconnectExecute()
        {
            try
            {
                // If the service does not implement IConnectionFacade, the cast throws
                // InvalidCastException, which is logged like any disconnect failure.
                await ((IConnectionFacade)ModbusService).DisconnectDeviceAsync();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public DelegateCommand DisconnectCommand { get; private set; }
    }
}
