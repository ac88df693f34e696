/*
 * Gathers what every dashboard view model shares. It stores the injected services for derived
 * classes and routes the Modbus RegistersRequest and TickTime events to two abstract handlers. The
 * operation panel visibility event attaches those handlers when the panel is shown and detaches
 * them when it is hidden, so a hidden dashboard stops following the polling. Dispose removes both
 * Modbus handlers and the visibility subscription.
 */
using NLog;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using Telecom.Flowmeter.Common.Events;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.OperationPanel.ViewModels
{
    internal abstract class DashBoardBase : BindableBase, IDisposable
    {
        #region Properties
        protected ILogger Logger { get; private set; }
        protected IEventAggregator EventAggregator { get; private set; }
        protected IRegionManager RegionManager { get; private set; }
        protected IModbus ModbusService { get; private set; }
        protected ISettingsService SettingsService { get; private set; }
        public IUnitsService UnitsService { get; private set; }
        public IDiagnosticDeviceService DiagnosticDeviceService { get; private set; }

        #endregion

        #region Ctor
        public DashBoardBase(IUnitsService unitsService, IModbus modbusService, IDiagnosticDeviceService diagnosticDeviceService, ISettingsService settingsService, IRegionManager regionManager, IEventAggregator eventAggregator, ILogger logger)
        {
            ModbusService = modbusService;
            UnitsService = unitsService;
            DiagnosticDeviceService = diagnosticDeviceService;
            SettingsService = settingsService;
            EventAggregator = eventAggregator;
            RegionManager = regionManager;
            Logger = logger;

            // The flag this event delivers decides whether polling updates reach this view model.
            EventAggregator.GetEvent<OperationPanelVisibilityEvent>().Subscribe(EventAggregatorVisibilityState);

            // Attached here, in the base constructor, before the derived constructor body runs and
            // looks up its registers.
            ModbusService.RegistersRequest += ModbusService_RegistersRequest;
            ModbusService.TickTime += ModbusService_TickTime;
        }
        #endregion

        #region EventAggregator
        private void EventAggregatorVisibilityState(bool state)
        {
            if (state)
            {

                ModbusService.RegistersRequest += ModbusService_RegistersRequest;
                ModbusService.TickTime += ModbusService_TickTime;

            }
            else
            {
                // Each -= removes one matching delegate, so register and tick events stop reaching
                // the derived handlers while the panel is hidden.
                ModbusService.RegistersRequest -= ModbusService_RegistersRequest;
                ModbusService.TickTime -= ModbusService_TickTime;
            }


        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            ModbusService.RegistersRequest -= ModbusService_RegistersRequest;
            ModbusService.TickTime -= ModbusService_TickTime;

            // Without this, a later "visible" notice could reattach the Modbus handlers to a
            // disposed dashboard.
            EventAggregator.GetEvent<OperationPanelVisibilityEvent>().Unsubscribe(EventAggregatorVisibilityState);

        }

        #endregion

        #region Methods

        /// <summary>
        /// Each dashboard implements these two: one receives the device time tick, the other the
        /// notice that registers were polled.
        /// </summary>
        protected abstract void ModbusService_TickTime(object sender, DateTime e);
        protected abstract void ModbusService_RegistersRequest(RegistersRequestModel e);

        #endregion

    }
}
