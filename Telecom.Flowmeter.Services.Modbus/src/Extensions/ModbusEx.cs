/*
 * Lets a RegisterModel read or write itself through an IModbus service. The service is resolved
 * from the service locator on first use and cached in a static field. The cache is dropped when
 * the service reports a disconnection, so the next call resolves and subscribes again. Each method
 * returns only the promise's success flag.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CommonServiceLocator;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Services.Modbus.Extensions
{
    public static class ModbusEx
    {
        private static IModbus _ModbusService;

        public static bool Read(this RegisterModel register, object monopolyObject = null)
        {
            // A null register returns false without resolving the service.
            if (register is null)
            {
                return false;
            }
            return CheckOut(ModbusService.ReadHoldingRegister(register, monopolyObject));
        }
        public async static Task<bool> ReadAsync(this RegisterModel register, object monopolyObject = null)
        {
            if (register is null)
            {
                return false;
            }
            var result = await ModbusService.ReadHoldingRegisterAsync(register, monopolyObject);
            return CheckOut(result);
        }
        private static bool CheckOut(PromiseResult<RegisterModel> promise)
        {
            return promise.IsSuccess;
        }
        private static bool CheckOut(Promise promise)
        {
            return promise.IsSuccess;
        }

        public static bool Write(this RegisterModel register,byte[] newValue, bool isSaveSessionDetail = true, object monopolyObject = null)
        {
            if (register is null)
            {
                return false;
            }
            return CheckOut(ModbusService.WriteRegister(register, newValue,isSaveSessionDetail, monopolyObject));
        }
        
        private static IModbus ModbusService => _ModbusService ?? (_ModbusService = GetService());

        private static IModbus GetService()
        {
            var service = ServiceLocator.Current.GetInstance<IModbus>();
            // Subscribing here lets the cache reset itself on disconnection; each resolution adds
            // one handler, which the handler itself later removes.
            service.ConnectionChanged += ModbusService_ConnectionChanged;
            return service;
        }

        private static void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            // Other connection changes leave the cache in place. The handler unsubscribes before
            // dropping the reference, so the old service no longer calls it.
            if (!(_ModbusService is null)&& e.ConnectionType == ConnectionTypeEnum.Disconnection)
            {
                _ModbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
                _ModbusService = null;
            }
        }
    }
}
