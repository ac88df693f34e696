/*
 * Prism module for the meter-reading area that picks the chart view and the counters view model
 * according to the device group of the device the Modbus service is connected to. The constructor
 * resolves the Modbus service first, and the two factory methods rely on it. InitializeModule
 * registers those factories with the "RegionMeterReading" region and the CountersDataView locator.
 * Each factory reads the connection type and device group only when Prism calls it, so the result
 * follows whichever device is connected at that moment.
 */
using System;
using Prism.Ioc;
using Prism.Mvvm;
using Telecom.Flowmeter.Common.Prism.Regions;
using Unity;
using Telecom.Flowmeter.Design.Icons;
using Telecom.Flowmeter.Common.Constants;
using Telecom.Flowmeter.Modules.MeterReading.Views.GasPitot;
using Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasPitot;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.MeterReading.Views.LiquidUltraSonic;
using Telecom.Flowmeter.Modules.MeterReading.Views.GasUltraSonic;
using Telecom.Flowmeter.Modules.MeterReading.Views.LiquidCoriolis;
using Telecom.Flowmeter.Modules.MeterReading.Views;


namespace Telecom.Flowmeter.Modules.MeterReading
{
    public class MeterReadingModule : CommonModule
    {
        /// <summary>
        /// Shared by both factory methods. They read ConnectionType and the ConnectedDevice chain
        /// from it each time they run.
        /// </summary>
        private IModbus _modbusService;
        public MeterReadingModule(IUnityContainer container) : base(container)
        {
            _modbusService = container.Resolve<IModbus>();
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            // The region receives a view built by GetView each time it is populated, not a fixed
            // view type.
            RegionManager.RegisterViewWithRegion("RegionMeterReading", GetView);
            // Replaces convention-based view model lookup for CountersDataView with the
            // device-dependent choice in GetCountersDataViewModel.
            ViewModelLocationProvider.Register<Views.CountersDataView>(GetCountersDataViewModel);
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<Views.MeterReadingView>();
        }

        /// <summary>
        /// Works only while online and returns null when offline, disconnected or for an unlisted
        /// device group. The ConnectedDevice chain is dereferenced with no null check, so an online
        /// connection must have a device with a group.
        /// </summary>
        private object GetCountersDataViewModel()
        {
            if (_modbusService.ConnectionType != ConnectionTypeEnum.OnLine)
            {
                return null;
            }
            switch (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code)
            {
                case DeviceGroupEnum.GasUltraSonic:
                    return Container.Resolve<Modules.MeterReading.ViewModels.GasUltraSonic.CountersDataViewModel>();
                case DeviceGroupEnum.LiquidUltraSonic:
                    return Container.Resolve<ViewModels.LiquidUltraSonic.CountersDataViewModel>();
                case DeviceGroupEnum.LiquidCoriolis:
                // Both Coriolis groups share the LiquidCoriolis view model.
                case DeviceGroupEnum.TelecomFlowI_MultiOutput_Coriolis:
                    return Container.Resolve<ViewModels.LiquidCoriolis.CountersDataViewModel>();
                case DeviceGroupEnum.GasPitot:
                    // Unlike the other branches, this type name is unqualified, so which type it
                    // means depends on the using directives.
                    return Container.Resolve<CountersDataViewModel>();
                default:
                    return null;
            }
        }
            

        /// <summary>
        /// Unlike the view model factory, this also picks a chart view while OffLine. Each group
        /// gets its own ChartsView, except the two Coriolis groups, which share the LiquidCoriolis
        /// one.
        /// </summary>
        private object GetView()
        {

            if (_modbusService.ConnectionType == ConnectionTypeEnum.OnLine ||
                _modbusService.ConnectionType == ConnectionTypeEnum.OffLine)
            {
                if (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code ==
                    DeviceGroupEnum.GasUltraSonic)
                {
                    return Container.Resolve<Views.GasUltraSonic.ChartsView>();
                }
                else if (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code == DeviceGroupEnum.LiquidUltraSonic)
                {
                    return Container.Resolve<Views.LiquidUltraSonic.ChartsView>();
                }
                else if (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code ==
                         DeviceGroupEnum.GasPitot)
                {
                    return Container.Resolve<Views.GasPitot.ChartsView>();
                }
                else if (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code ==
                         DeviceGroupEnum.TelecomFlowI_MultiOutput_Coriolis)
                {
                    return Container.Resolve<Views.LiquidCoriolis.ChartsView>();
                }
                else if (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code ==
                         DeviceGroupEnum.LiquidCoriolis)
                {
                    return Container.Resolve<Views.LiquidCoriolis.ChartsView>();
                }
            }

            // A bare object is returned instead of null when there is no connection or the group
            // is not listed.
            return new Object();
        }
    }
}
