/*
 * Wraps a device exchange service so that every read or write also reports its progress to a
 * status callback given at construction. Both operations follow the same path. They check their
 * arguments, then the connection, raise InProcess, hand the exchange to the base decorator, and
 * finally raise a success status or Error, logging any inner exception. The callback is subscribed
 * in the constructor and removed in Dispose.
 */
using System;
using System.Threading.Tasks;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;
using NLog;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Services
{
    internal sealed class DeviceExchangeServiceWithStatusDecorator : DeviceExchangeServiceBaseDecorator
    {
        /// <summary>
        /// Kept so that Dispose removes exactly the handler that the constructor added.
        /// </summary>
        private EventHandler<DeviceExchangeResult> _statusEventCallBackHandler;

        /// <summary>
        /// Event для статуса
        /// </summary>
        private event EventHandler<DeviceExchangeResult> OperationStatusChanged;

        /// <summary>
        /// Конструктор (при создании подписывает обработчик для статуса)
        /// </summary>
        /// <param name="modbusService">Сервис</param>
        /// <param name="exchangeService">Сервис обмена</param>
        /// <param name="logger">Сервис логгирования</param>
        /// <param name="StatusEventCallBackHandler">Обработчик события статуса</param>
        public DeviceExchangeServiceWithStatusDecorator(IModbus modbusService,
                                IDeviceExchangeService exchangeService,
                                ILogger logger,
                                EventHandler<DeviceExchangeResult> StatusEventCallBackHandler) : base(modbusService,
                                                                                                       exchangeService,
                                                                                                       logger)
        {
            _statusEventCallBackHandler = StatusEventCallBackHandler;
            // If the handler passed in is null, the event stays null and every ?.Invoke below does
            // nothing.
            OperationStatusChanged += _statusEventCallBackHandler;
        }

        public override async Task<Promise> WriteToDevice<T>(RegisterPropertyCollection<T> registers,
                                                             T instance)
        {
            if (instance is null ||
                registers is null ||
                registers.Count == 0)
            {
                // A null instance and a null or empty register collection are all reported as
                // NotConfigured, and the method returns a failed promise without contacting the
                // device.
                OperationStatusChanged?.Invoke(this, DeviceExchangeResult.NotConfigured);

                return new Promise(new ArgumentNullException());
            }

            // The connection is checked after the arguments, so a bad call on an offline device
            // reports NotConfigured rather than NotConnected.
            if (!IsDeviceOnline)
            {
                OperationStatusChanged?.Invoke(this, DeviceExchangeResult.NotConnected);

                return new Promise(new Exception());
            }

            // InProcess is raised before the await, so subscribers always see it ahead of the
            // final status of a started exchange.
            OperationStatusChanged?.Invoke(this, DeviceExchangeResult.InProcess);

            var result = await base.WriteToDevice(registers, instance);

            if (result.IsSuccess)
            {
                OperationStatusChanged?.Invoke(this, DeviceExchangeResult.SuccessWrite);
            }
            else
            {
                // Failures without an inner exception still report Error but write nothing to the
                // log.
                if(result.InnerException != null)
                {
                    Logger.Error(result.InnerException);
                }    

                OperationStatusChanged?.Invoke(this, DeviceExchangeResult.Error);
            } 
            
            return result;
        }

        public override async Task<PromiseResult<bool>> ReadFromDevice<T>(RegisterPropertyCollection<T> registers,
                                                                          T instance)
        {
            if (instance is null ||
                registers is null ||
                registers.Count == 0)
            {
                OperationStatusChanged?.Invoke(this, DeviceExchangeResult.NotConfigured);

                // Unlike the write path, a rejected read returns a PromiseResult built from false
                // instead of a promise carrying an exception.
                return new PromiseResult<bool>(false);
            }

            if (!IsDeviceOnline)
            {
                OperationStatusChanged?.Invoke(this, DeviceExchangeResult.NotConnected);

                return new PromiseResult<bool>(false);
            }

            OperationStatusChanged?.Invoke(this, DeviceExchangeResult.InProcess);

            var result = await base.ReadFromDevice(registers, instance);

            // A read counts as successful only when the promise succeeded and its Result is true.
            // A successful promise whose Result is false still reports Error.
            if (result.IsSuccess && result.Result)
            {
                OperationStatusChanged?.Invoke(this, DeviceExchangeResult.SuccessRead);
            }
            else
            {
                if (result.InnerException != null)
                {
                    Logger.Error(result.InnerException);
                }

                OperationStatusChanged?.Invoke(this, DeviceExchangeResult.Error);
            }
            
            return result;
        }

        public override void Dispose()
        {
            // The status handler is detached before the base is disposed, so no status events
            // reach it afterwards.
            OperationStatusChanged -= _statusEventCallBackHandler;
            base.Dispose();
        }
    }
}
