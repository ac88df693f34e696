/*
 * Runs combined read/write register exchanges and builds and executes prepared requests. The work
 * goes to ConnectionService.ManagerDevice after checks on ModbusService's connection type and
 * pause state. To build a request, the device manager groups the registers, and each group becomes
 * a RequestParametersModel. These go into a PreparedRequestModel together with the original list
 * and the slave address from ConnectionSetting. ExecuteRequest or ExecuteRequestAsync then sends
 * such a model. The read/write calls report a missing connection with a failed promise, while the
 * request methods throw NullReferenceException. While paused, only a caller whose monopolyObject
 * equals ModbusService.MonopolyObject gets through; others get null from the read/write calls or
 * an empty Promise from the execute calls.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using System;
using System.Threading.Tasks;
using Unity;
using Telecom.Flowmeter.Services.Modbus.Properties;

namespace Telecom.Flowmeter.Services.Modbus.Core
{
    /// <summary>
    /// Shares the base class with ReadRegistersService and carries the same gating pattern over to
    /// write-capable calls.
    /// </summary>
    internal class ReadWriteRegistersService : IORegistersService, IReadWriteRegistersFacade
    {
        public ReadWriteRegistersService(IUnityContainer container) : base(container)
        {
        }

        /// <see cref="IReadWriteRegistersFacade.ReadWriteRegister{T}(RegisterModel, RegisterModel, T, bool, object)"/>
        public PromiseResult<byte[]> ReadWriteRegister<T>(RegisterModel readRegister, RegisterModel writeRegister, T writeData, bool isSaveSessionDetail = true, object monopolyObject = null) where T : struct
        {
            // A missing connection becomes a failed promise with DeviceNotConnected; nothing is
            // thrown.
            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                return new PromiseResult<byte[]>(new Exception(Properties.Resources.DeviceNotConnected));

            // Other callers get null here, not an empty promise, so the result must be
            // null-checked.
            if (ModbusService.IsPause && !Equals(ModbusService.MonopolyObject, monopolyObject))
                return null;

            // isSaveSessionDetail is forwarded, but monopolyObject is used only for the pause
            // check above.
            return ConnectionService.ManagerDevice.ReadWriteRegister(readRegister, writeRegister, writeData, isSaveSessionDetail);
        }

        ///<see cref="IReadWriteRegistersFacade.ReadWriteRegisterAsync{T}(RegisterModel, RegisterModel, T, bool, object)"/>
        public async Task<PromiseResult<byte[]>> ReadWriteRegisterAsync<T>(RegisterModel readRegister, RegisterModel writeRegister, T writeData, bool isSaveSessionDetail = true, object monopolyObject = null) where T : struct
        {
            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                return new PromiseResult<byte[]>(new Exception(Properties.Resources.DeviceNotConnected));

            if (ModbusService.IsPause && !Equals(ModbusService.MonopolyObject, monopolyObject))
                return null;

            return await ConnectionService.ManagerDevice.ReadWriteRegisterAsync(readRegister, writeRegister, writeData, isSaveSessionDetail);
        }

        /// <see cref="IReadWriteRegistersFacade.CreateRequest(System.Collections.Generic.List{RegisterModel})"/>
        public PreparedRequestModel CreateRequest(System.Collections.Generic.List<RegisterModel> registers)
        {
            // Throws instead of returning null, so a caller can tell a missing connection apart
            // from a failure while building the request.
            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                throw new NullReferenceException(Properties.Resources.ConnectionNotAvailable);

            try
            {
                // One RequestParametersModel is made for each group GroupingRegisters returns; for
                // example, three groups give a list of three request parameter entries.
                var arrayOfOrderedRegisters = ConnectionService.ManagerDevice.GroupingRegisters(registers);
                System.Collections.Generic.List<RequestParametersModel> requestsParameters = new System.Collections.Generic.List<RequestParametersModel>();
                foreach (var orderedRegister in arrayOfOrderedRegisters)
                {
                    requestsParameters.Add(new RequestParametersModel(orderedRegister));
                }
                // The model keeps the ungrouped register list next to the grouped parameters and
                // the slave address.
                return new PreparedRequestModel(ConnectionService.ConnectionSetting.SlaveAddress, registers, requestsParameters);
            }
            catch (Exception ex) { Logger.Error(ex, Properties.Resources.ErrorCreatingRequestBody); }
            // This line is reached only after an exception has been logged, so null here means
            // building failed.
            return null;
        }

        /// <see cref="IReadWriteRegistersFacade.ExecuteRequestAsync(PreparedRequestModel, object)"/>
        public async Task<Promise> ExecuteRequestAsync(PreparedRequestModel preparedRequest, object monopolyObject = null)
        {
            // Here a missing connection throws, while ExecuteRequest below throws for any
            // connection that is not a live device (OnLine).
            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                throw new NullReferenceException(Properties.Resources.ConnectionNotAvailable);

            // While paused, a non-holder gets an empty Promise and the request is never sent.
            if (ModbusService.IsPause && !Equals(ModbusService.MonopolyObject, monopolyObject))
                return new Promise();

            return await ConnectionService.ManagerDevice.ExecuteRequestAsync(preparedRequest);
        }

        /// <see cref="IReadWriteRegistersFacade.ExecuteRequest(PreparedRequestModel, object)"/>
        public Promise ExecuteRequest(PreparedRequestModel preparedRequest, object monopolyObject = null)
        {
            // Any connection type other than a live device (OnLine) throws here, so a replayed
            // session cannot run this.
            if (ModbusService.ConnectionType != ConnectionTypeEnum.OnLine)
                throw new NullReferenceException(Properties.Resources.ConnectionNotAvailable);

            if (ModbusService.IsPause && !Equals(ModbusService.MonopolyObject, monopolyObject))
                return new Promise();

            return ConnectionService.ManagerDevice.ExecuteRequest(preparedRequest);
        }
        /// <see cref="IReadWriteRegistersFacade.CreateRequestAsync(System.Collections.Generic.List{RegisterModel})"/>

        public async Task<PreparedRequestModel> CreateRequestAsync(System.Collections.Generic.List<RegisterModel> registers)
        {
            // Like ExecuteRequest, this accepts only a live device, while the synchronous
            // CreateRequest accepts any connection.
            if (ModbusService.ConnectionType != ConnectionTypeEnum.OnLine)
                throw new NullReferenceException(Properties.Resources.ConnectionNotAvailable);

            // Task.Run moves the grouping onto the thread pool. Exceptions are caught inside the
            // delegate, so the task ends with null rather than failing.
            return await Task.Run(() =>
            {
                try
                {
                    var arrayOfOrderedRegisters = ConnectionService.ManagerDevice.GroupingRegisters(registers);
                    System.Collections.Generic.List<RequestParametersModel> requestsParameters = new System.Collections.Generic.List<RequestParametersModel>();
                    foreach (var orderedRegister in arrayOfOrderedRegisters)
                    {
                        requestsParameters.Add(new RequestParametersModel(orderedRegister));
                    }
                    // This builds the same model as the synchronous CreateRequest, from the same
                    // grouping steps.
                    return new PreparedRequestModel(ConnectionService.ConnectionSetting.SlaveAddress, registers, requestsParameters);
                }
                catch (Exception ex) { Logger.Error(ex, Properties.Resources.ErrorCreatingRequestBody); }
                // Null is the only failure signal after the connection check.
                return null;
            });
        }
    }
}
