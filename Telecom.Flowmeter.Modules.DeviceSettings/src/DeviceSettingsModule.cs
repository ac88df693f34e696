/*
 * Registers the device-settings screens with Prism and, for the main settings region, picks the
 * view that matches the meter group of the online Modbus connection. The constructor keeps the
 * Modbus service, and the region and view model factories read its connection type and device
 * group each time they run, not when the module loads. RegisterTypesModule registers dialogs and
 * navigation targets by name. InitializeModule hooks GetView into the main region, hooks
 * GetSolverSettingsViewModel into SolverSettingsView, and adds thirteen views to one shared tab
 * region.
 */
using Prism.Ioc;
using Prism.Mvvm;
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Archive;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Counters;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.DataRanges;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.DateTime;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.FirmwareUpgrade;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeoLocation;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeometricExpansion;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Interfaces;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.KeyboardSettings;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.SurfaceSensors;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Telecom.Flowmeter.Modules.DeviceSettings.ViewModels;
using Telecom.Flowmeter.Modules.DeviceSettings.Views;
using Telecom.Flowmeter.Services.Modbus;
using Unity;

namespace Telecom.Flowmeter.Modules.DeviceSettings
{
    public class DeviceSettingsModule : CommonModule
    {
        #region Private members
        /// <summary>
        /// Read on every GetView and GetSolverSettingsViewModel call, so the chosen view follows
        /// whatever device is connected when the region or view is built.
        /// </summary>
        private readonly IModbus _modbusService;
        /// <summary>
        /// Name of the region that GetView fills. Being public and static, it can be read without a
        /// module instance.
        /// </summary>
        public static readonly string RegionName = "RegionDeviceSettings";
        #endregion

        #region Constructors

        public DeviceSettingsModule(IUnityContainer container) : base(container)
        {
            // Resolved once here from the Unity container, so the service must already be
            // registered before this module is constructed.
            _modbusService = container.Resolve<IModbus>();
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            // Passing GetView as a delegate means Prism asks for the view only when the region is
            // created. A null from GetView leaves that region without this view.
            base.RegionManager.RegisterViewWithRegion(RegionName, GetView);

            // Prism calls this factory for SolverSettingsView instead of finding a view model by
            // name, so the solver tab gets a view model that depends on the meter group.
            ViewModelLocationProvider.Register<SolverSettingsView>(GetSolverSettingsViewModel);
            // This page's view model is named LiquidCoriolisDeviceSettingViewModel, which the
            // naming convention does not find.
            ViewModelLocationProvider.Register<LiquidCoriolisDeviceSettingsView, LiquidCoriolisDeviceSettingViewModel>();
            // Each of the thirteen calls below uses the same region name literal. Renaming the tab
            // region means changing every one of these lines and any view that declares the
            // region.
            RegionManager.RegisterViewWithRegion("DeviceSettings.TabRegion", typeof(PanelInterfaceView));
            RegionManager.RegisterViewWithRegion("DeviceSettings.TabRegion", typeof(CountersView));
            RegionManager.RegisterViewWithRegion("DeviceSettings.TabRegion", typeof(LcdSettingsView));
            RegionManager.RegisterViewWithRegion("DeviceSettings.TabRegion", typeof(DatetimeSettingsView));
            RegionManager.RegisterViewWithRegion("DeviceSettings.TabRegion", typeof(SolverSettingsView));
            RegionManager.RegisterViewWithRegion("DeviceSettings.TabRegion", typeof(DataRangeSettingsView));
            RegionManager.RegisterViewWithRegion("DeviceSettings.TabRegion", typeof(GeoLocationView));
            RegionManager.RegisterViewWithRegion("DeviceSettings.TabRegion", typeof(ArchiveSettingsView));
            RegionManager.RegisterViewWithRegion("DeviceSettings.TabRegion", typeof(GeometricExpansionView));
            RegionManager.RegisterViewWithRegion("DeviceSettings.TabRegion", typeof(CorrectiveFactorsView));
            RegionManager.RegisterViewWithRegion("DeviceSettings.TabRegion", typeof(CorrectiveFactorsGalderixView));
            RegionManager.RegisterViewWithRegion("DeviceSettings.TabRegion", typeof(FirmwareUpgradeView));
            RegionManager.RegisterViewWithRegion("DeviceSettings.TabRegion", typeof(SurfaceSensorsView));
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            // The string names must match the names used when these dialogs are opened through the
            // dialog service. A mismatch fails when the dialog is requested, not here.
            containerRegistry.RegisterDialog<GPSDeactivateView, GPSDeactivateViewModel>("GPSDeactivateView");
            containerRegistry.RegisterDialog<ConfigurationDialogView, ConfigurationDialogViewModel>("ConfigurationDialogView");
            // Registered without an explicit name, so it is reached for navigation by the view's
            // type name.
            containerRegistry.RegisterForNavigation<DeviceSettingsView>();
            containerRegistry.RegisterDialog<FirmwareUpgradeInputKeyView, FirmwareUpgradeInputKeyViewModel>("FirmwareUpgradeInputKeyView");
        }
        #endregion

        #region "Private Methods"

        /// <summary>
        /// Picks the solver view model for the connected meter. Returns null when not on an online
        /// connection or for groups without a solver model, such as LiquidUltraSonic.
        /// </summary>
        private object GetSolverSettingsViewModel()
        {
            // Any connection type other than OnLine returns null before the connected device is
            // read.
            if (_modbusService.ConnectionType != ConnectionTypeEnum.OnLine)
            {
                return null;
            }

            // Example: a TelecomFlowI_MultiOutput_Coriolis meter falls through to the
            // LiquidCoriolis case and gets a LiquidCoriolisViewModel.
            switch (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code)
            {
                case DeviceGroupEnum.GasUltraSonic:
                    return Container.Resolve<GasUltraSonicViewModel>();
                case DeviceGroupEnum.GasPitot:
                    return Container.Resolve<GasPitotViewModel>();
                case DeviceGroupEnum.LiquidCoriolis:
                case DeviceGroupEnum.TelecomFlowI_MultiOutput_Coriolis:
                    return Container.Resolve<LiquidCoriolisViewModel>();
                // Galderix meters reuse the Coriolis solver view model.
                case DeviceGroupEnum.LiquidGalderix:
                    return Container.Resolve<LiquidCoriolisViewModel>();
                // Unlike GetView, any group not listed here gives null rather than an exception.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Picks the settings view for the connected meter. Any connection other than online
        /// yields no view.
        /// </summary>
        private object GetView()
        {
            if (_modbusService.ConnectionType != ConnectionTypeEnum.OnLine)
            {
                return null;
            }

            // Same switch key as GetSolverSettingsViewModel, but here each known group maps to its
            // own settings view.
            switch (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code)
            {
                case DeviceGroupEnum.GasUltraSonic:
                    return Container.Resolve<GasUltraSonicDeviceSettingsView>();
                case DeviceGroupEnum.LiquidUltraSonic:
                    return Container.Resolve<LiquidUltraSonicDeviceSettingsView>();
                case DeviceGroupEnum.LiquidCoriolis:
                case DeviceGroupEnum.TelecomFlowI_MultiOutput_Coriolis:
                    return Container.Resolve<LiquidCoriolisDeviceSettingsView>();
                case DeviceGroupEnum.LiquidGalderix:
                    return Container.Resolve<LiquidGalderixDeviceSettingsView>();
                case DeviceGroupEnum.GasPitot:
                    return Container.Resolve<GasPitotDeviceSettingsView>();
                // A GPS modem has no settings view, so the region stays empty for it.
                case DeviceGroupEnum.GalderixGPSModem:
                    return null;
                default:
                    // Any group not listed here throws, so adding a value to DeviceGroupEnum
                    // requires a case here as well.
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
}
