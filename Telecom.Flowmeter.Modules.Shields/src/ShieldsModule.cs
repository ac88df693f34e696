/*
 * Registers the shield screen for a flowmeter connected over Modbus. At initialization the region
 * named by RegionName is bound to GetView, which picks a shield view from the connected device's
 * group, and the writable form views are registered for navigation. The Modbus service is resolved
 * once in the constructor, and GetView reads its state at the moment the region calls it.
 */
using System;
using Unity;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.Shields.Models;
using Telecom.Flowmeter.Modules.Shields.Views;
using Telecom.Flowmeter.Services.Modbus;


namespace Telecom.Flowmeter.Modules.Shields
{
    public class ShieldsModule : CommonModule
    {
        /// <summary>
        /// Region key that InitializeModule binds to GetView; a region must be declared under this
        /// exact string for the chosen view to appear.
        /// </summary>
        public const string RegionName = "RegionShields";

        private readonly IModbus _modbusService;

        public ShieldsModule(IUnityContainer container) : base(container)
        {           
            // Kept for the module's lifetime, so GetView reads this same service's connection
            // state each time it runs.
            _modbusService = container.Resolve<IModbus>();
        }

        #region CommonModule methods implementation

        #region Prism override methods

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            // GetView is passed as a delegate, so the view is chosen when the region is filled,
            // not when the module initializes.
            RegionManager.RegisterViewWithRegion(RegionName, GetView);
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {            
          // Registers these views for navigation by type; the four Shield views returned by
          // GetView are not listed here because GetView resolves them straight from the container.
          containerRegistry.RegisterForNavigation<ShieldsView>();
          containerRegistry.RegisterForNavigation<WriteableFormUltraSonicView>();
          containerRegistry.RegisterForNavigation<WriteableFormCoriolisView>();
          containerRegistry.RegisterForNavigation<WriteableFormPitoView>();


        }

        #endregion

        #endregion

        /// <summary>
        /// Called by the region when it is filled. Returns null, so nothing is shown, when the
        /// connection is not live. Any device group not listed here
        /// throws, so a new group needs its own case.
        /// </summary>
        private object GetView()
        {
            if (_modbusService.ConnectionType != ConnectionTypeEnum.OnLine)
                return null;

            // Reaching this line requires ConnectedDevice and its nested device type and group to
            // be set whenever the connection is on line.
            switch (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code)
            {
                case DeviceGroupEnum.GasUltraSonic:
                  return Container.Resolve<ShieldGasUltraSonicView>();
                case DeviceGroupEnum.LiquidUltraSonic:
                    return Container.Resolve<ShieldLiquidUltraSonicView>();
                case DeviceGroupEnum.LiquidCoriolis:
                    return Container.Resolve<ShieldLiquidCoriolisView>();
                case DeviceGroupEnum.GasPitot:
                    return Container.Resolve<ShieldGasPitotView>();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
