/*
 * Resolves the Modbus service, the connection service and the logger once at construction and
 * exposes them to derived classes.
 */
using NLog;
using Telecom.Flowmeter.Services.MasterService;
using Unity;

namespace Telecom.Flowmeter.Services.Modbus.Core
{
    /// <summary>
    /// Read Write register service
    /// </summary>
    class IORegistersService
    {
        public IORegistersService(IUnityContainer container)
        {
            // The cast throws InvalidCastException when the registered IModbus is not a
            // ModbusService.
            ModbusService = (ModbusService)container.Resolve<IModbus>();
            ConnectionService = container.Resolve<IConnection>();

            Logger = container.Resolve<ILogger>();
        }

        protected IConnection ConnectionService { get; private set; }

        protected ModbusService ModbusService { get; private set; }

        protected ILogger Logger { get; private set; }

    }
}
