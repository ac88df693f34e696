/*
 * Base for device managers that map a settings object's properties onto Modbus registers and then
 * read or write them as one batch. Subclasses fill the private register map through AddRegister.
 * ReadRegisters and WriteRegisters then pass that map to a DeviceExchangeService that the
 * constructor creates. Status events from that service are relayed unchanged through
 * ExchangeStatusChanged, so callers subscribe to the manager rather than to the service. Dispose
 * detaches the relay and releases the service.
 */
using System;
using NLog;
using System.Threading.Tasks;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.EventArgs;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Services;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.BusinessAccess.Enums;
using System.Linq.Expressions;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers.Managers
{
    /// <summary>
    /// Базовый класс устройств, которым необходима доставка/сохранение в устройство
    /// </summary>
    /// <typeparam name="TObject">тип объекта загрузки/сохранения записей</typeparam>
    public abstract class BaseDeviceManager<TObject> : IDisposable where TObject : class, new()
    {
        protected readonly ILogger _logger;
        protected readonly IModbus _modbusService;

        protected IDeviceExchangeService ExchangeService { get; private set; }

        public bool IsInitiated { get; protected set; }

        public event EventHandler<DeviceExchangeStatusEventArgs> ExchangeStatusChanged;

        /// <summary>
        /// Mappers are kept in the order AddRegister was called, and nothing rejects a register
        /// added twice; ClearRegistersMap empties the list so a subclass can rebuild it.
        /// </summary>
        private RegisterPropertyCollection<TObject> _registerMap = new RegisterPropertyCollection<TObject>();

        public BaseDeviceManager(IModbus modbusService, ILogger logger)
        {
            if (modbusService is null)
            {
                throw new ArgumentNullException("modbusService");
            }

            if (logger is null)
            {
                throw new ArgumentNullException("logger");
            }

            this._modbusService = modbusService;
            this._logger = logger;

            // Each manager owns its own exchange service over the injected Modbus service, and
            // only Dispose unhooks and releases it.
            this.ExchangeService = new DeviceExchangeService(this._modbusService, this._logger);
            this.ExchangeService.ExchangeStatusChanged += this.ExchangeService_ExchangeStatusChanged;
        }

        public DeviceGroupEnum GetConnectedGroupName()
        {
            // Walks from the connected device down to its group code, so it must be called only
            // while ConnectedDevice and every object along that chain is set.
            return this._modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code;
        }

        private void ExchangeService_ExchangeStatusChanged(Object sender, DeviceExchangeStatusEventArgs e)
        {
            // The service's own sender is forwarded, not this manager.
            this.ExchangeStatusChanged?.Invoke(sender, e);
        }

        #region Интерфейс для наполнениея коллекции регистры - значения

        /// <summary>
        /// Добавляет регистр в коллекцию _registerMap
        /// </summary>
        /// <param name="registerCode">Код регистра</param>
        protected void AddRegister<TProperty>(RegisterCodeEnum registerCode, Expression<Func<TObject, TProperty>> property, bool canCasting = false)
        {
            // The register is looked up by code through the collection's container-resolved Modbus
            // instance, not through _modbusService. A missing register throws, and so does a type
            // mismatch between register and property unless canCasting is true.
            this._registerMap.AddRegister(registerCode, property, canCasting);
        }

        /// <summary>
        /// Очищает список регистров.
        /// </summary>
        protected void ClearRegistersMap()
        {
            this._registerMap.Clear();
        }
        #endregion

        #region Методы разработчика для Чтения и Записи

        /// <summary>
        /// Читает регистры
        /// </summary>
        /// <returns>Возвращает успешность выполнения операции</returns>
        public virtual async Task<PromiseResult<TObject>> ReadRegisters()
        {
            var readResult = await this.ExchangeService.ReadFromDevice(this._registerMap);
            
            // A failed read and a successful read without a result object both come back as a null
            // result carrying whatever inner exception the service reported.
            if(readResult.IsSuccess && !(readResult.Result is null))
            {
                return new PromiseResult<TObject>(readResult.Result);
            }

            return new PromiseResult<TObject>(null, readResult.InnerException);
            
        }

        /// <summary>
        /// Записывает значения в устройство
        /// </summary>
        /// <returns>Возвращает успешность выполнения операции</returns>
        public virtual async Task<Boolean> WriteRegisters(TObject obj, Boolean bIsSaveSessionDetail)
        {
            // Only the success flag is returned; the exception inside the Promise is not passed on
            // to the caller.
            var writeResult = await this.ExchangeService.WriteToDevice(this._registerMap, obj, bIsSaveSessionDetail);
            return writeResult.IsSuccess;
        }
        #endregion

        /// <summary>
        /// Освобождение ресурсов.
        /// </summary>
        public virtual void Dispose()
        {
            // A second call returns here, because the first call sets ExchangeService to null.
            if (this.ExchangeService is null)
            {
                return;
            }

            this.ExchangeService.ExchangeStatusChanged -= this.ExchangeService_ExchangeStatusChanged;
            this.ExchangeService?.Dispose();
            this.ExchangeService = null;
        }
    }
}
