/*
 * Base for mnemo-scheme view models: the constructor resolves four services from the container,
 * attaches the subclass handlers to register polls and unit changes, and hides the operation
 * panel; Dispose shows the panel again and removes the subscriptions.
 */
using Telecom.Flowmeter.Common.Events;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.Units;
using Prism.Mvvm;
using Unity;
using System;
using Prism.Events;

namespace Telecom.Flowmeter.Modules.MnemoScheme.ViewModels
{
    abstract class SchemeBase : BindableBase, IDisposable
    {
        protected IModbus ModbusService { get; private set; }
        protected IUnitsService UnitsService { get; private set; }
        protected IEventAggregator EventAggregatorService { get; private set; }
        protected IDiagnosticDeviceService DiagnosticDeviceService { get; private set; }

        /// <summary>
        /// Called for each RegistersRequest while the constructor's subscription stands.
        /// </summary>
        abstract protected void ModbusService_RegistersRequest(RegistersRequestModel e);

        abstract protected void UnitsService_UnitsChanged(object sender, EventArgs e);

        public SchemeBase(IUnityContainer container)
        {

            ModbusService = container.Resolve<IModbus>();
            DiagnosticDeviceService = container.Resolve<IDiagnosticDeviceService>();
            UnitsService = container.Resolve<IUnitsService>();
            EventAggregatorService = container.Resolve<IEventAggregator>();

            ModbusService.RegistersRequest += ModbusService_RegistersRequest;
            UnitsService.UnitsChanged += UnitsService_UnitsChanged;
            // Publishing false hides the operation panel while a scheme is open; Dispose publishes
            // true.
            EventAggregatorService.GetEvent<OperationPanelVisibilityEvent>().Publish(false);
        }

        /// <summary>
        /// Only clears references; it never unsubscribes, so detaching from the service events
        /// depends on Dispose.
        /// </summary>
        ~SchemeBase()
        {
            DiagnosticDeviceService = null;
            ModbusService = null;
            UnitsService = null;
            EventAggregatorService = null;
        }

        /// <summary>
        /// An override that skips base leaves the panel hidden and both handlers attached.
        /// </summary>
        public virtual void Dispose()
        {
            EventAggregatorService.GetEvent<OperationPanelVisibilityEvent>().Publish(true);
            ModbusService.RegistersRequest -= ModbusService_RegistersRequest;
            UnitsService.UnitsChanged -= UnitsService_UnitsChanged;
        }
    }
}
