using Prism.Ioc;
using Prism.Modularity;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using Unity;
using Telecom.Flowmeter.Modules.PathDiagnostics.Views;
using Telecom.Flowmeter.Modules.PathDiagnostics.ViewModels;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Modules.PathDiagnostics
{
    /// <summary>
    /// Module for path diagnostics.
    /// </summary>
    public class PathDiagnosticsModule : CommonModule
    {
        /// <summary>
        /// Module for path diagnostics.
        /// </summary>
        /// <param name="container">Container</param>
        public PathDiagnosticsModule(IUnityContainer container) : base(container)
        {
            
        }
        
        /// <summary>
        /// Default InitializeModule
        /// </summary>
        /// <param name="containerProvider"></param>
        protected override void InitializeModule(IContainerProvider containerProvider)
        {

        }

        /// <summary>
        /// Register Types
        /// </summary>
        /// <param name="containerRegistry"></param>
        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            // Register Dialogs
            containerRegistry.RegisterDialog<ShootingOrderView, ShootingOrderViewModel>("ShootingOrderView");
            // Prism looks dialogs up by the name given here, so renaming either string breaks any
            // request that opens that dialog under the old name. The view registered below is
            // reached by navigation, not as a dialog.
            containerRegistry.RegisterDialog<SetupSensorsView, SetupSensorsViewModel>("SetupSensorsView");

            // Register Views
            containerRegistry.RegisterForNavigation<PathDiagnosticsView>();
        }
    }
}
