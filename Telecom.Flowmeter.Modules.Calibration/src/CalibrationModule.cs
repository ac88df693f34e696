using Prism.Ioc;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.Calibration.Views;
using Telecom.Flowmeter.Services.Modbus;
using Unity;

namespace Telecom.Flowmeter.Modules.Calibration
{
    /// <summary>
    /// Bench calibration screen: the navigation target "CalibrationView" hosts a region that shows
    /// the calibration view of the connected device's group.
    /// </summary>
    public class CalibrationModule : CommonModule
    {
        public const string RegionName = "RegionCalibration";
        private readonly IModbus _modbusService;

        public CalibrationModule(IUnityContainer container) : base(container)
        {
            _modbusService = container.Resolve<IModbus>();
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<CalibrationView>();
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            RegionManager.RegisterViewWithRegion(RegionName, GetView);
        }

        /// <summary>
        /// Null (an empty region) unless a device is connected on line; each view builds its view
        /// model by the naming convention (Views.X.CalibrationView → ViewModels.X.CalibrationViewModel).
        /// </summary>
        private object GetView()
        {
            if (_modbusService.ConnectionType != ConnectionTypeEnum.OnLine)
                return null;
            switch (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code)
            {
                case DeviceGroupEnum.GasUltraSonic:
                    return Container.Resolve<Views.GasUltraSonic.CalibrationView>();
                case DeviceGroupEnum.LiquidUltraSonic:
                    return Container.Resolve<Views.LiquidUltraSonic.CalibrationView>();
                case DeviceGroupEnum.GasPitot:
                    return Container.Resolve<Views.GasPitot.CalibrationView>();
                case DeviceGroupEnum.LiquidCoriolis:
                    return Container.Resolve<Views.LiquidCoriolis.CalibrationView>();
            }
            return null;
        }
    }
}
