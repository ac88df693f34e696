/*
 * Wraps another device exchange service and passes register reads and writes straight to it,
 * re-raising that service's IsDeviceOnline changes as this object's own property notification. The
 * wrapped service, Modbus service and logger are exposed so derived classes can override the
 * virtual read and write methods and use them. Dispose removes the online-state handler but leaves
 * the wrapped service undisposed.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Prism.Mvvm;
using Telecom.Flowmeter.Modules.DeviceSettings.Utilities;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Services
{
    internal class DeviceExchangeServiceBaseDecorator : BindableBase, IDeviceExchangeService
    {
        private readonly NLog.ILogger _logger;
        private readonly IModbus _modbusService;
        private readonly IDeviceExchangeService _exchangeService;
        /// <summary>
        /// Holds the registration made in the constructor until Dispose removes it.
        /// </summary>
        private PropertyObserver<IDeviceExchangeService> _observer;

        public ILogger Logger => _logger;

        public IModbus ModbusService => _modbusService;

        public IDeviceExchangeService ExchangeService => _exchangeService;

        /// <summary>
        /// Read from the wrapped service on each access, so it never holds a copy that could go
        /// stale.
        /// </summary>
        public bool IsDeviceOnline => ExchangeService.IsDeviceOnline;

        public DeviceExchangeServiceBaseDecorator(
            IModbus modbusService,
            IDeviceExchangeService exchangeService,
            NLog.ILogger logger)
        {
            if (modbusService == null)
            {
                throw new ArgumentNullException("modbusService");
            }

            if (exchangeService == null)
            {
                throw new ArgumentNullException("exchangeService");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            _modbusService = modbusService;
            _exchangeService = exchangeService;
            _logger = logger;

            // Listeners of this decorator get notified when the wrapped service's online state
            // changes, under this object's own property name.
            _observer = new PropertyObserver<IDeviceExchangeService>(exchangeService)
                .RegisterHandler(obj => obj.IsDeviceOnline, (obj) => { RaisePropertyChanged(nameof(IsDeviceOnline)); });
        }

        /// <summary>
        /// Virtual so a subclass can add steps around the call; here the inner result is returned
        /// unchanged.
        /// </summary>
        public virtual async Task<Promise> WriteToDevice<T>(RegisterPropertyCollection<T> registers, T instance)
            where T : class
        {
            return await ExchangeService.WriteToDevice(registers, instance);
        }

        public virtual async Task<PromiseResult<bool>> ReadFromDevice<T>(RegisterPropertyCollection<T> registers, T instance)
            where T : class
        {
            return await ExchangeService.ReadFromDevice(registers, instance);
        }

        public virtual void Dispose()
        {
            // Stops change notifications from the wrapped service reaching this decorator.
            _observer.UnregisterHandler(obj => obj.IsDeviceOnline);
        }
    }
}
