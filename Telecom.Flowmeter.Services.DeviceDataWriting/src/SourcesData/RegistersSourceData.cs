/*
 * Reads a fixed set of device registers over Modbus in one prepared request. The constructor
 * resolves each given address to a register of the connected device and prepares a request for
 * them once. Every Request call executes that same request and copies out each register's raw
 * bytes. A null result means there is no prepared request, the exchange failed, or an exception
 * was logged.
 */
using System;
using System.Linq;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.DeviceDataWriting.Serializables;
using Telecom.Flowmeter.Services.Modbus.Models;

namespace Telecom.Flowmeter.Services.DeviceDataWriting.SourcesData
{
    internal class RegistersSourceData
    {
        private readonly IModbus _modbusService;
        private readonly ILogger _logger;

        /// <summary>
        /// Built once in the constructor and reused by every Request call.
        /// </summary>
        private PreparedRequestModel PreparedRequest { get; set; }

        #region ctor
        /// <param name="address">Массив адресов регистров</param>
        public RegistersSourceData(ushort[] address,IModbus modbusService,ILogger logger)
        {
            _modbusService = modbusService;
            _logger = logger;
            Init(address);
        }
        #endregion

        #region Init

        private void Init(ushort[] address)
        {
            // First throws when an address is not among the device's registers, so an unknown
            // address makes construction fail.
            var serviceRegisters = address.Select(_ => _modbusService.ConnectedDevice.Registers.First(r => r.Address == _)).ToList();
            
            PreparedRequest = _modbusService.CreateRequest(serviceRegisters);
        }
        #endregion

        #region Request

        public RegisterShort[] Request()
        {
            try
            {
                if (PreparedRequest == null)
                    return null;
                var resultRequest = _modbusService.ExecuteRequest(PreparedRequest);
                // A failed exchange gives no values, as an error does; otherwise they are taken
                // from the prepared request's registers, which the executed request filled.
                if (!resultRequest.IsSuccess)
                    return null;
                return PreparedRequest.Registers.Select(e => new RegisterShort { Value = e.Value }).ToArray();
         
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return null;
            }
        }

        #endregion
    }
}
