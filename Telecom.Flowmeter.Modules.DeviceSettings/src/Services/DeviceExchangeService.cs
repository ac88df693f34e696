/*
 * Moves a settings object's values to and from the flowmeter over Modbus, using a
 * RegisterPropertyCollection that maps the object's properties to device registers. WriteToDevice
 * copies each property into its register and sends every register in one multiple-register write.
 * ReadFromDevice reads one span of holding registers and then copies the values back into the
 * properties. Both methods refuse empty input and work only while the Modbus connection type is
 * online, and both report failure through the returned promise rather than by throwing. The
 * service listens for connection changes so bindings see IsDeviceOnline change, and Dispose
 * detaches that handler.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Services
{
    sealed class DeviceExchangeService : BindableBase, IDeviceExchangeService
    {
        private readonly IModbus _modbusService;
        private readonly ILogger _logger;

        /// <summary>
        /// Only an online connection counts as online. Any other connection type makes reads and
        /// writes fail at once.
        /// </summary>
        public bool IsDeviceOnline => _modbusService.ConnectionType == ConnectionTypeEnum.OnLine;

        public DeviceExchangeService(IModbus modbusService, ILogger logger)
        {
            _modbusService = modbusService ?? 
                             throw new ArgumentNullException(nameof(modbusService));
            _logger = logger;
            // While this handler is attached, the Modbus service keeps this instance reachable;
            // Dispose removes it.
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
        }

        public async Task<Telecom.Flowmeter.Services.Modbus.Promises.Promise> WriteToDevice<T>(RegisterPropertyCollection<T> registers, T instance) where T : class
        {
            // Null or empty input yields a failed promise carrying an ArgumentNullException
            // instead of throwing to the caller.
            if (instance == null || registers == null || registers.Count == 0)
            {
                return new Telecom.Flowmeter.Services.Modbus.Promises.Promise(new ArgumentNullException());
            }
            if (!IsDeviceOnline)
            {
                return new Telecom.Flowmeter.Services.Modbus.Promises.Promise(new Exception());
            }
            try
            {
                // Properties must be copied into the registers before the tuples are built,
                // because each tuple takes the register's memory value at that moment.
                foreach (var register in registers)
                {
                    register.CopyValueFromProperty(instance);
                }
                
                var param = registers.Select(e => new Tuple<RegisterModel, byte[]>(e.DeviceRegister, e.MemoryRegister.Value)).ToArray();

                //Записать в контролле пачку регистров
                var promise = await _modbusService.WriteMultipleRegistersAsync(param);

                return promise;
            }
            catch (Exception e)
            {
                // Any failure while copying or sending is logged and then wrapped in a failed
                // promise for the caller.
                _logger.Error(e);
                return new Telecom.Flowmeter.Services.Modbus.Promises.Promise(e);
            }
        }

        public async Task<PromiseResult<bool>> ReadFromDevice<T>(RegisterPropertyCollection<T> registers, T instance) where T : class
        {

            if (instance == null || registers == null || registers.Count == 0)
            {
                return new PromiseResult<bool>(false);
            }

            if (!IsDeviceOnline)
            {
                return new PromiseResult<bool>(false);
            }

            // The read covers one block from the register with the lowest address to the one with
            // the highest, so for addresses 10, 12 and 15 the request runs from the register at 10
            // to the one at 15, gaps included.
            var fromReg = registers.MinBy(e => e.Address).DeviceRegister;
            var toReg = registers.MaxBy(e => e.Address).DeviceRegister;

            try
            {
                var promise = await _modbusService.ReadHoldingRegistersAsync(fromReg, toReg);

                // On a failed read no property is touched, and the promise's inner exception is
                // passed on.
                if (!(promise.IsSuccess))
                {
                    return new PromiseResult<bool>(false, promise.InnerException);
                }

                foreach (var result in registers)
                {
                    result.CopyValueToProperty(instance);
                }

                return new PromiseResult<bool>(true);

            }
            catch (Exception e)
            {
                _logger.Error(e);

                return new PromiseResult<bool>(false, e);
            }
        }

        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg status)
        {
            // IsDeviceOnline is computed and has no backing field, so it has to be re-announced
            // here whenever the connection changes.
            RaisePropertyChanged(nameof(IsDeviceOnline));
        }

        #region IDisposable Support

        public void Dispose()
        {
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
        }
        #endregion
    }
}
