/*
 * Shows the operation panel header and keeps the dashboard region in step with the Modbus
 * connection. The constructor resolves the Modbus service and subscribes to its connection
 * changes. Each change is queued onto the dispatcher. There, an on-line or off-line connection
 * adds the dashboard view for the device group, and a disconnection empties the region. Dispose
 * detaches the handler.
 */
using Prism.Ioc;
using System;
using Telecom.Flowmeter.Common;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.OperationPanel.Views;
using Telecom.Flowmeter.Services.Modbus;
using Unity;

namespace Telecom.Flowmeter.Modules.OperationPanel
{
    public class OperationPanelModule : CommonModule, IDisposable
    {

        /// <summary>
        /// Kept so Dispose unsubscribes from the same instance the constructor subscribed to.
        /// </summary>
        private IModbus _modbusService;

        public OperationPanelModule(IUnityContainer container) : base(container)
        {
            _modbusService = container.Resolve<IModbus>();
            // Dispose is the only place this handler is removed.
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
        }

        private void ModbusService_ConnectionChanged(Services.Modbus.EventArgs.ConnectDeviceEventArg e)
        {

            // Regions hold WPF elements, which only their dispatcher thread may touch. InvokeAsync
            // returns without waiting, so the view change happens after this handler has returned.
            DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {

                // Only a device that is connected (on line or off line) gets a dashboard; a device group not listed below
                // registers no view.
                if (e.ConnectionType == BusinessAccess.Enums.ConnectionTypeEnum.OnLine || e.ConnectionType == BusinessAccess.Enums.ConnectionTypeEnum.OffLine)
                {
                    if (e.DeviceGroup == BusinessAccess.Enums.DeviceGroupEnum.GasUltraSonic)
                    {
                        // Prism resolves the registered view type and adds the instance to the
                        // region. The other branches differ only in the view type.
                        RegionManager.RegisterViewWithRegion("DashBoardRegion", typeof(DashBoardGasUltraSonicView));
                    }
                    else if (e.DeviceGroup == BusinessAccess.Enums.DeviceGroupEnum.LiquidCoriolis)
                    {
                        RegionManager.RegisterViewWithRegion("DashBoardRegion", typeof(DashBoardLiquidCoriolisView));
                    }
                    else if (e.DeviceGroup == BusinessAccess.Enums.DeviceGroupEnum.DensityConverter)
                    {
                        RegionManager.RegisterViewWithRegion("DashBoardRegion", typeof(DashBoardDensityConverterView));
                    }
                    else if (e.DeviceGroup == BusinessAccess.Enums.DeviceGroupEnum.GasPitot)
                    {
                        RegionManager.RegisterViewWithRegion("DashBoardRegion", typeof(DashBoardGasPitotView));

                    }
                    else if (e.DeviceGroup == BusinessAccess.Enums.DeviceGroupEnum.LiquidUltraSonic)
                    {
                        RegionManager.RegisterViewWithRegion("DashBoardRegion", typeof(DashBoardLiquidUltraSonicView));

                    }

                }
                      else if (e.ConnectionType == BusinessAccess.Enums.ConnectionTypeEnum.Disconnection)
                {
                    // Disconnection clears every dashboard view; the indexer throws if "DashBoardRegion" has
                    // not been created yet.
                    RegionManager.Regions["DashBoardRegion"].RemoveAll();
                }
            });
        }

        /// <summary>
        /// Left empty; views are wired in RegisterTypesModule and in the connection handler.
        /// </summary>
        protected override void InitializeModule(IContainerProvider containerProvider)
        {

        }


        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            // Registered whatever the connection state, unlike the dashboards.
            RegionManager.RegisterViewWithRegion("MainContentHeaderRegion", typeof(OperationPanelView));
        }

        public void Dispose()
        {

            // Stops the service from calling into this module after disposal.
            if (_modbusService != null)
            {
                _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;

            }


        }

    }
}
