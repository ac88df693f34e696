/*
 * Registers the report views for navigation and fills the "RegionReports" region with a view
 * picked from the Modbus connection state. The constructor fetches the Modbus service from the
 * container. The region's view factory calls GetView, which returns SettingReportView only for an
 * online flowmeter-group device, null when offline or for a density converter, and throws for any
 * other group.
 */
using System;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.Reports.Views;
using Telecom.Flowmeter.Services.Modbus;
using Unity;

namespace Telecom.Flowmeter.Modules.Reports
{
    public class SettingReportsModule : CommonModule
    {
        private readonly IModbus _modbusService;

        public SettingReportsModule(IUnityContainer container) : base(container)
        {
            // Resolved once here, so IModbus must already be registered in the container when this
            // module is built.
            _modbusService = container.Resolve<IModbus>();
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            RegionManager.RegisterViewWithRegion("RegionReports", () => GetView());
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            // Navigation must ask for "ReportDeviceInfo", not the class name; the next two views
            // use Prism's default name.
            containerRegistry.RegisterForNavigation<SettingReportView>("ReportDeviceInfo");
            containerRegistry.RegisterForNavigation<SavingSettingsView>();
            containerRegistry.RegisterForNavigation<GeneralInfoView>();
        }

        /// <summary>
        /// Runs each time the region asks for the view, so the connection state at that moment
        /// decides the view.
        /// </summary>
        private object GetView() => _modbusService.ConnectionType switch
        {
            ConnectionTypeEnum.OnLine => _modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code switch
            {
                DeviceGroupEnum.FlowmeterGroup => Container.Resolve(typeof(SettingReportView)),
                DeviceGroupEnum.DensityConverter => null,
                _ => throw new ArgumentOutOfRangeException()
            },
            _ => null,
        };
    }
}
