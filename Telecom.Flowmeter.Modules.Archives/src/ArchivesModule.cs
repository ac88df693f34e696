/*
 * Wires the archive screens of four meter families into a Prism application. RegisterTypesModule
 * maps each navigation name of the form "<family>.<view>" to a view type, and gives that view a
 * view model built with the matching ArchiveType. InitializeModule registers a factory for the
 * "RegionArchive" region. When Prism fills that region, the factory calls GetView, which reads the
 * connection state and device group from the Modbus service resolved in the constructor. It then
 * picks one family's top-level ArchivesView, or none.
 */
using System;
using System.Windows.Controls;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.Archives.Enum;
using Telecom.Flowmeter.Modules.Archives.Views.GasPitot;
using Telecom.Flowmeter.Modules.Archives.Views.GasUltraSonic;
using Telecom.Flowmeter.Modules.Archives.Views.LiquidCoriolis;
using Telecom.Flowmeter.Modules.Archives.Views.LiquidUltraSonic;
using Telecom.Flowmeter.Services.Modbus;
using Unity;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Unity;
using Telecom.Flowmeter.Modules.Archives.ViewModels;

namespace Telecom.Flowmeter.Modules.Archives
{
    /// <summary>
    /// Relies on the CommonModule base for the RegionManager and Container members used below.
    /// </summary>
    public class ArchivesModule : CommonModule
    {
        /// <summary>
        /// Resolved once at construction. GetView reads its ConnectionType and ConnectedDevice each
        /// time the region factory runs, so it sees the state at that moment, not the state at
        /// construction.
        /// </summary>
        private readonly IModbus _modbusService;
        /// <summary>
        /// The Modbus service is resolved here, so IModbus must already be registered in the Unity
        /// container when this module is constructed.
        /// </summary>
        public ArchivesModule(IUnityContainer container) : base(container)
        {
            _modbusService = container.Resolve<IModbus>();
        }

        /// <summary>
        /// The lambda defers GetView until Prism builds the region. Registering it creates no view
        /// by itself, and the region may receive null.
        /// </summary>
        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            RegionManager.RegisterViewWithRegion("RegionArchive", () =>
            {
                return GetView();
            });
        }

        /// <summary>
        /// Several families define views with the same class names, such as ArchivesMinuteView,
        /// which is why every type is written with its Views.&lt;family&gt; prefix. Each Register
        /// call replaces Prism's naming-convention lookup for that view type with a factory. For
        /// example, navigating to "GasPitot.ArchivesHourView" creates a GasPitot ArchivesHourView
        /// whose DataContext is a new GasPitotViewModel built with ArchiveType.Hour.
        /// </summary>
        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<Views.GasPitot.ArchivesMinuteView>("GasPitot.ArchivesMinuteView");
            containerRegistry.RegisterForNavigation<Views.GasPitot.ArchivesHourView>("GasPitot.ArchivesHourView");
            containerRegistry.RegisterForNavigation<Views.GasPitot.ArchivesDayView>("GasPitot.ArchivesDayView");
            containerRegistry.RegisterForNavigation<Views.GasPitot.ArchivesMonthView>("GasPitot.ArchivesMonthView");
            containerRegistry.RegisterForNavigation<Views.GasPitot.ArchivesCustomView>("GasPitot.ArchivesCustomView");
            // GetContainer is called inside each lambda, so it runs whenever a view of that type
            // is created, not during registration.
            ViewModelLocationProvider.Register<Views.GasPitot.ArchivesMinuteView>(() => new GasPitotViewModel(containerRegistry.GetContainer(), ArchiveType.Minute));
            ViewModelLocationProvider.Register<Views.GasPitot.ArchivesHourView>(() => new GasPitotViewModel(containerRegistry.GetContainer(), ArchiveType.Hour));
            ViewModelLocationProvider.Register<Views.GasPitot.ArchivesDayView>(() => new GasPitotViewModel(containerRegistry.GetContainer(), ArchiveType.Day));
            ViewModelLocationProvider.Register<Views.GasPitot.ArchivesMonthView>(() => new GasPitotViewModel(containerRegistry.GetContainer(), ArchiveType.Month));
            ViewModelLocationProvider.Register<Views.GasPitot.ArchivesCustomView>(() => new GasPitotViewModel(containerRegistry.GetContainer(), ArchiveType.Custom));

            // Gas ultrasonic meters get the same five archive kinds as Pitot, plus a Consist view
            // backed by ArchiveType.Consist.
            containerRegistry.RegisterForNavigation<Views.GasUltraSonic.ArchivesMinuteView>("GasUltraSonic.ArchivesMinuteView");
            containerRegistry.RegisterForNavigation<Views.GasUltraSonic.ArchivesHourView>("GasUltraSonic.ArchivesHourView");
            containerRegistry.RegisterForNavigation<Views.GasUltraSonic.ArchivesDayView>("GasUltraSonic.ArchivesDayView");
            containerRegistry.RegisterForNavigation<Views.GasUltraSonic.ArchivesMonthView>("GasUltraSonic.ArchivesMonthView");
            containerRegistry.RegisterForNavigation<Views.GasUltraSonic.ArchivesCustomView>("GasUltraSonic.ArchivesCustomView");
            containerRegistry.RegisterForNavigation<Views.GasUltraSonic.ArchivesConsistView>("GasUltraSonic.ArchivesConsistView");
            ViewModelLocationProvider.Register<Views.GasUltraSonic.ArchivesMinuteView>(() => new GasUltraSonicViewModel(containerRegistry.GetContainer(), ArchiveType.Minute));
            ViewModelLocationProvider.Register<Views.GasUltraSonic.ArchivesHourView>(() => new GasUltraSonicViewModel(containerRegistry.GetContainer(), ArchiveType.Hour));
            ViewModelLocationProvider.Register<Views.GasUltraSonic.ArchivesDayView>(() => new GasUltraSonicViewModel(containerRegistry.GetContainer(), ArchiveType.Day));
            ViewModelLocationProvider.Register<Views.GasUltraSonic.ArchivesMonthView>(() => new GasUltraSonicViewModel(containerRegistry.GetContainer(), ArchiveType.Month));
            ViewModelLocationProvider.Register<Views.GasUltraSonic.ArchivesCustomView>(() => new GasUltraSonicViewModel(containerRegistry.GetContainer(), ArchiveType.Custom));
            ViewModelLocationProvider.Register<Views.GasUltraSonic.ArchivesConsistView>(() => new GasUltraSonicViewModel(containerRegistry.GetContainer(), ArchiveType.Consist));

            // Same six kinds as gas ultrasonic, listed in a different order. Order does not
            // matter, because every entry is keyed by its own view type and navigation name.
            containerRegistry.RegisterForNavigation<Views.LiquidUltraSonic.ArchivesMinuteView>("LiquidUltraSonic.ArchivesMinuteView");
            containerRegistry.RegisterForNavigation<Views.LiquidUltraSonic.ArchivesDayView>("LiquidUltraSonic.ArchivesDayView");
            containerRegistry.RegisterForNavigation<Views.LiquidUltraSonic.ArchivesMonthView>("LiquidUltraSonic.ArchivesMonthView");
            containerRegistry.RegisterForNavigation<Views.LiquidUltraSonic.ArchivesCustomView>("LiquidUltraSonic.ArchivesCustomView");
            containerRegistry.RegisterForNavigation<Views.LiquidUltraSonic.ArchivesHourView>("LiquidUltraSonic.ArchivesHourView");
            containerRegistry.RegisterForNavigation<Views.LiquidUltraSonic.ArchivesConsistView>("LiquidUltraSonic.ArchivesConsistView");
            ViewModelLocationProvider.Register<Views.LiquidUltraSonic.ArchivesMinuteView>(
                () => new LiquidUltraSonicViewModel(containerRegistry.GetContainer(), ArchiveType.Minute)
            );
            ViewModelLocationProvider.Register<Views.LiquidUltraSonic.ArchivesDayView>(
                () => new LiquidUltraSonicViewModel(containerRegistry.GetContainer(), ArchiveType.Day)
            );
            ViewModelLocationProvider.Register<Views.LiquidUltraSonic.ArchivesMonthView>(
                () => new LiquidUltraSonicViewModel(containerRegistry.GetContainer(), ArchiveType.Month)
            );
            ViewModelLocationProvider.Register<Views.LiquidUltraSonic.ArchivesCustomView>(
                () => new LiquidUltraSonicViewModel(containerRegistry.GetContainer(), ArchiveType.Custom)
            );
            ViewModelLocationProvider.Register<Views.LiquidUltraSonic.ArchivesHourView>(
                () => new LiquidUltraSonicViewModel(containerRegistry.GetContainer(), ArchiveType.Hour)
            );
            ViewModelLocationProvider.Register<Views.LiquidUltraSonic.ArchivesConsistView>(
                () => new LiquidUltraSonicViewModel(containerRegistry.GetContainer(), ArchiveType.Consist)
            );

            // Coriolis meters have TwoHour and Shift archives in place of Minute and Hour, and no
            // Consist view.
            containerRegistry.RegisterForNavigation<Views.LiquidCoriolis.ArchivesTwoHourView>("LiquidCoriolis.ArchivesTwoHourView");
            containerRegistry.RegisterForNavigation<Views.LiquidCoriolis.ArchivesDayView>("LiquidCoriolis.ArchivesDayView");
            containerRegistry.RegisterForNavigation<Views.LiquidCoriolis.ArchivesMonthView>("LiquidCoriolis.ArchivesMonthView");
            containerRegistry.RegisterForNavigation<Views.LiquidCoriolis.ArchivesShiftView>("LiquidCoriolis.ArchivesShiftView");
            containerRegistry.RegisterForNavigation<Views.LiquidCoriolis.ArchivesCustomView>("LiquidCoriolis.ArchivesCustomView");
            ViewModelLocationProvider.Register<Views.LiquidCoriolis.ArchivesTwoHourView>(() => new LiquidCoriolisViewModel(containerRegistry.GetContainer(), ArchiveType.TwoHour));
            ViewModelLocationProvider.Register<Views.LiquidCoriolis.ArchivesDayView>(() => new LiquidCoriolisViewModel(containerRegistry.GetContainer(), ArchiveType.Day));
            ViewModelLocationProvider.Register<Views.LiquidCoriolis.ArchivesMonthView>(() => new LiquidCoriolisViewModel(containerRegistry.GetContainer(), ArchiveType.Month));
            ViewModelLocationProvider.Register<Views.LiquidCoriolis.ArchivesShiftView>(() => new LiquidCoriolisViewModel(containerRegistry.GetContainer(), ArchiveType.Shift));
            ViewModelLocationProvider.Register<Views.LiquidCoriolis.ArchivesCustomView>(() => new LiquidCoriolisViewModel(containerRegistry.GetContainer(), ArchiveType.Custom));
        }

        /// <summary>
        /// Returns the family's top-level ArchivesView resolved from Container, or null when no
        /// archive view should appear. The return type is object because that is what the region
        /// factory hands to Prism.
        /// </summary>
        private object GetView()
        {
            // Archive views are offered only for a meter connected on line; on any other
            // connection type the region factory yields null and no archive view is created, so
            // this check must run before ConnectedDevice is read below.
            if (_modbusService.ConnectionType != ConnectionTypeEnum.OnLine) return null;

            // Walks from the connected device through its type to its group code. The group code
            // alone decides which archive view is shown.
            switch (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code)
            {
                case DeviceGroupEnum.GasUltraSonic:
                    return Container.Resolve<Views.GasUltraSonic.ArchivesView>();
                case DeviceGroupEnum.LiquidUltraSonic:
                    return Container.Resolve<Views.LiquidUltraSonic.ArchivesView>();
                case DeviceGroupEnum.LiquidCoriolis:
                // This multi-output Coriolis group falls through to the LiquidCoriolis view, so it
                // gets the same screen as ordinary Coriolis meters.
                case DeviceGroupEnum.TelecomFlowI_MultiOutput_Coriolis:
                    return Container.Resolve<Views.LiquidCoriolis.ArchivesView>();
                case DeviceGroupEnum.GasPitot:
                    return Container.Resolve<Views.GasPitot.ArchivesView>();
                // Secondary devices are a known group with no archive screens; returning null keeps the
                // region empty instead of throwing.
                case DeviceGroupEnum.Secondary:
                    return null;
                // Any group code without a case throws inside the region factory. A new
                // DeviceGroupEnum value therefore needs its own case here, either a view or an
                // explicit null like Secondary.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
