/*
 * Adds the operation mode view to the dashboard and removes it as the device connection changes.
 * The constructor resolves the Modbus service and subscribes to its connection events. Going
 * OnLine adds an OperationModeView to the dashboard region, going OffLine deactivates that view,
 * and Disconnection clears the region. It also registers four named dialogs, which the view models
 * open by name through the dialog service.
 */
using Prism.Ioc;
using Prism.Modularity;
using System.Runtime.CompilerServices;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.OperationModeChange.Views;
using Telecom.Flowmeter.Modules.OperationModeChange.Views.GasPitot;
using Telecom.Flowmeter.Modules.OperationModeChange.Views.GasUltraSonic;
using Telecom.Flowmeter.Modules.OperationModeChange.Views.LiquidUltraSonic;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Unity;
using Unity.Resolution;

namespace Telecom.Flowmeter.Modules.OperationModeChange
{
    public class OperationModeChangeModule : CommonModule
    {
        private IModbus _modbusService;

        public OperationModeChangeModule(IUnityContainer container) : base(container)
        {
            // IModbus is resolved here in the constructor, before RegisterTypesModule runs, so it
            // must already be registered in the container when this module is created.
            _modbusService = container.Resolve<IModbus>();
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            
        }

        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            // The region work is queued on the shared dispatcher with InvokeAsync, and the handler
            // returns without waiting for it to finish.
            DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                if(e.ConnectionType == ConnectionTypeEnum.OnLine)
                {
                    // If the dashboard region is not registered yet, the event is dropped; reading
                    // the region indexer would otherwise fail on a missing name.
                    if (RegionManager.Regions.ContainsRegionWithName("DashBoardOperationModeRegion"))
                    {
                        // A new view is added on every OnLine event; Disconnection is the only
                        // path that empties the region.
                        RegionManager.Regions["DashBoardOperationModeRegion"].Add(new OperationModeView(), "OperationModeView");
                    }
                }
                else if(e.ConnectionType == ConnectionTypeEnum.OffLine)
                {
                    if (RegionManager.Regions.ContainsRegionWithName("DashBoardOperationModeRegion"))
                    {
                        // While off line, the view is only deactivated, not removed.
                        var view = RegionManager.Regions["DashBoardOperationModeRegion"].GetView("OperationModeView");
                        // GetView returns null when no view was added under that name, for example
                        // when an OffLine event arrives before any OnLine event.
                        if (view != null)
                            RegionManager.Regions["DashBoardOperationModeRegion"].Deactivate(view);
                    }
                }
                else if(e.ConnectionType == ConnectionTypeEnum.Disconnection)
                {
                    // RemoveAll also removes every copy added by repeated OnLine events.
                    if (RegionManager.Regions.ContainsRegionWithName("DashBoardOperationModeRegion"))
                        RegionManager.Regions["DashBoardOperationModeRegion"].RemoveAll();
                }
            });
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            // The names registered here must match the strings passed to ShowDialog in the view
            // models: "ModeSelectionView", "CounterCorrection" and the two emulation view names.
            containerRegistry.RegisterDialog<Views.GasUltraSonic.EmulationModeView, ViewModels.GasUltraSonic.EmulationModeViewModel>("GasUltraSonicEmulationModeView");
            containerRegistry.RegisterDialog<Views.GasPitot.EmulationModeView, ViewModels.GasPitot.EmulationModeViewModel>("GasPitotEmulationModeView");
            containerRegistry.RegisterDialog<MasterChangeModeView, ViewModels.MasterChangeModeViewModel>("ModeSelectionView");
            containerRegistry.RegisterDialog<CountersCorrectionView, ViewModels.LiquidUltraSonic.CountersCorrectionViewModel>("CounterCorrection");
        }
    }
}
