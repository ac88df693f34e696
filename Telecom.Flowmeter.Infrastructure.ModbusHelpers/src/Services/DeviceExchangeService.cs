/*
 * Performs batched Modbus reads and writes between register mappers and a plain object, and
 * reports progress through ExchangeStatusChanged. Both operations first check that the map is
 * configured and the device is online, then raise InProcess. A write converts property values into
 * register bytes and sends them in one request. A read fetches the whole address span in one
 * request and converts register values into a new object. Failures are returned inside a Promise
 * instead of thrown, and connection changes re-raise the IsDeviceOnline property change until
 * Dispose removes that subscription.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.EventArgs;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers.Services
{
    public sealed class DeviceExchangeService : BindableBase, IDeviceExchangeService
    {
        private readonly IModbus _modbusService;
        private readonly ILogger _logger;

        public event EventHandler<DeviceExchangeStatusEventArgs> ExchangeStatusChanged;

        public bool IsDeviceOnline
        {
            // Only the OnLine connection type counts as online; any other type makes reads and
            // writes return a NotConnected failure.
            get { return _modbusService.ConnectionType == ConnectionTypeEnum.OnLine; }
        }

        public DeviceExchangeService(IModbus modbusService, ILogger logger)
        {
            if(modbusService is null)
            {
                throw new ArgumentNullException("modbusService");
            }

            if(logger is null)
            {
                throw new ArgumentNullException("logger");
            }

            this._modbusService = modbusService;
            this._logger = logger;

            // This subscription lets bindings to IsDeviceOnline refresh. Dispose must remove it,
            // or the Modbus service's event keeps this instance reachable.
            this._modbusService.ConnectionChanged += this.ModbusService_ConnectionChanged;
        }

        /// <summary>
        /// Запись значений из объекта registers по регистрам указанным в registers в устройство
        /// </summary>
        /// <typeparam name="T">registers</typeparam>
        /// <param name="registers">config values</param>
        /// <param name="instance">объект</param>
        /// <param name="bIsSaveSessionDetail">Признак как записываем - результат работы/сбоя в БД</param>
        /// <returns></returns>
        public async Task<Promise> WriteToDevice<T>(RegisterPropertyCollection<T> registers, T instance, bool bIsSaveSessionDetail)
            where T : class
        {
            // Configuration is checked before connectivity, so an empty or missing map reports
            // NotConfigured even when the device is offline.
            if (instance is null || registers is null || registers.Count is 0)
            {
                ExchangeStatusChanged?.Invoke(this, new DeviceExchangeStatusEventArgs(ExchangeStatusEnum.NotConfigured));
                return new Promise(new ArgumentException("registers"));
            }

            if (!IsDeviceOnline)
            {
                ExchangeStatusChanged?.Invoke(this, new DeviceExchangeStatusEventArgs(ExchangeStatusEnum.NotConnected));
                return new Promise(new TimeoutException("Device is offline"));
            }

            ExchangeStatusChanged?.Invoke(this, new DeviceExchangeStatusEventArgs(ExchangeStatusEnum.InProcess));

            Promise writeResult;
            try
            {
                foreach (var mapper in registers)
                {
                    // Each mapper converts its property value into MemoryRegister.Value using the
                    // register's system type. DeviceRegister is left untouched, so the request
                    // below pairs the device register with the new bytes.
                    mapper.CopyValueFromProperty(instance);
                }

                var registerSets = registers.Select(e => new System.Tuple<BusinessAccess.Models.RegisterModel, byte[]>(e.DeviceRegister, e.MemoryRegister.Value)).ToList();

                // All pairs go out in a single call, in map order, whether or not their addresses
                // are contiguous.
                writeResult = await _modbusService.WriteMultipleRegistersAsync(registerSets.ToArray(), bIsSaveSessionDetail);
            }
            catch(Exception _ex)
            {
                // An exception from conversion or from the write is returned wrapped in a Promise
                // rather than propagated to the caller.
                return new Promise(_ex);
            }
            
            if (writeResult.IsSuccess)
            {
                ExchangeStatusChanged?.Invoke(this, new DeviceExchangeStatusEventArgs(ExchangeStatusEnum.SuccessWrited));
            }
            else
            {
                // A failed write is logged only when the service supplied an exception; Error is
                // raised either way.
                if (!(writeResult.InnerException is null))
                {
                    this._logger.Error(writeResult.InnerException);
                }

                ExchangeStatusChanged?.Invoke(this, new DeviceExchangeStatusEventArgs(ExchangeStatusEnum.Error));
            }

            return writeResult;
        }

        /// <summary>
        /// Чтение регистров указанных в registers возврат значений через объект объявленый в registers
        /// </summary>
        /// <typeparam name="T">registers</typeparam>
        /// <param name="registers">collection of registers</param>
        /// <returns></returns>
        public async Task<PromiseResult<T>> ReadFromDevice<T>(RegisterPropertyCollection<T> registers)
            where T : class, new()
        {
            if (registers is null || registers.Count is 0)
            {
                ExchangeStatusChanged?.Invoke(this, new DeviceExchangeStatusEventArgs(ExchangeStatusEnum.NotConfigured));
                return new PromiseResult<T>(null, new ArgumentException("registers"));
            }

            if (!IsDeviceOnline)
            {
                ExchangeStatusChanged?.Invoke(this, new DeviceExchangeStatusEventArgs(ExchangeStatusEnum.NotConnected));
                return new PromiseResult<T>(null, new Exception("Device is offline"));
            }

            ExchangeStatusChanged?.Invoke(this, new DeviceExchangeStatusEventArgs(ExchangeStatusEnum.InProcess));

            // Only the lowest- and highest-address registers are sent, so the read covers the
            // whole span between them: for mappers at addresses 10, 12 and 15 the request covers
            // registers 10 through 15.
            var minRegister = registers.MinBy(e => e.Address).DeviceRegister;
            var maxRegister = registers.MaxBy(e => e.Address).DeviceRegister;

            try
            {
                var promiseResult = await _modbusService.ReadHoldingRegistersAsync(minRegister, maxRegister);

                // A non-null inner exception alone marks the read as failed; no separate success
                // flag is checked.
                if (!(promiseResult.InnerException is null))
                {
                    this._logger.Error(promiseResult.InnerException);
                    ExchangeStatusChanged?.Invoke(this, new DeviceExchangeStatusEventArgs(ExchangeStatusEnum.Error));
                    return new PromiseResult<T>(null, promiseResult.InnerException);
                }

                // A fresh T is built with its parameterless constructor on each read, so
                // properties without a mapper keep their default values.
                var result = new T();

                foreach (var mapper in registers)
                {
                    // Each mapper converts DeviceRegister.Value, not MemoryRegister, into its
                    // property type and sets it on the new object.
                    mapper.CopyValueToProperty(result);
                }

                ExchangeStatusChanged?.Invoke(this, new DeviceExchangeStatusEventArgs(ExchangeStatusEnum.SuccessReaded));
                return new PromiseResult<T>(result);
            }
            catch(Exception _ex)
            {
                return new PromiseResult<T>(null, _ex);
            }

            
        }

        /// <summary>
        /// Обработчик события ConnectionChanged для изменения свойства IsDeviceOnline
        /// </summary>
        /// <param name="status"></param>
        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg status)
        {
            // The event argument is ignored; the getter re-reads the connection type whenever it
            // is asked.
            this.RaisePropertyChanged(nameof(IsDeviceOnline));
        }

        /// <summary>
        /// Освобождение ресурсов.
        /// </summary>
        public void Dispose()
        {
            // Only the event subscription is released; the Modbus service itself is not disposed
            // here.
            this._modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
        }
    }
}
