/*
 * Registers the air-calibration screen with Prism and decides which view fills its region. The
 * constructor resolves the Modbus service, type registration makes AirCalibrationView available
 * for navigation, and initialization binds GetView as the factory for the region named by
 * RegionName. GetView looks at the live connection and the connected device's group.
 */
#region using

using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.AirCalibration.Views;
using Prism.Ioc;
using Telecom.Flowmeter.Modules.AirCalibration.Properties;
using Unity;
using Telecom.Flowmeter.Services.Modbus;

#endregion

namespace Telecom.Flowmeter.Modules.AirCalibration
{
    public class AirCalibrationModule : CommonModule
    {
        public const string RegionName = "RegionAirCalibration";
        private readonly IModbus _modbusService;

        public AirCalibrationModule(IUnityContainer container) : base(container)
        {
            _modbusService = container.Resolve<IModbus>();
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<AirCalibrationView>();
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            RegionManager.RegisterViewWithRegion(RegionName, GetView);
        }

        private object GetView()
        {
            // With no online connection the region gets no view, and the connected-device chain
            // below is never read.
            if (_modbusService.ConnectionType != BusinessAccess.Enums.ConnectionTypeEnum.OnLine)
                return null;
            var deviceGroup = _modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code;
            switch (deviceGroup)
            {
                // Only the gas ultrasonic group gets the gas ultrasonic view; every other group
                // falls through to null.
                case BusinessAccess.Enums.DeviceGroupEnum.GasUltraSonic:
                    return Container.Resolve(typeof(GasUltraSonicView));
            }

            return null;
        }
    }
}
