/*
 * Reads coils, holding registers and files from a Modbus device, and writes one file, but only
 * after two checks on ModbusService state. The real work is left to
 * ConnectionService.ManagerDevice. Each method first turns a Disconnection connection type into a
 * failed promise that carries an exception. Next it handles a paused service, and only after that
 * does it forward the call, returning the device manager's result as is. What a paused call
 * returns depends on the method: a promise holding default(T), an empty Promise or PromiseResult,
 * or null. The single holding-register reads still run while paused when the caller holds the
 * monopoly object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Unity;

namespace Telecom.Flowmeter.Services.Modbus.Core
{
    internal class ReadRegistersService : IORegistersService, IReadRegistersFacade
    {
        /// <summary>
        /// Only passes the container to the base class; this class keeps no state of its own.
        /// </summary>
        public ReadRegistersService(IUnityContainer container) : base(container)
        {
        }

        /// <see cref="IReadRegistersFacade.ReadCoils"/>
        public PromiseResult<T> ReadCoils<T>(RegisterModel register) where T : struct, IConvertible
        {
            // The connection check runs before the pause check, so a disconnected device reports
            // an error even while the service is paused.
            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                return new PromiseResult<T>(new Exception(Properties.Resources.DeviceNotConnected));

            // A paused read succeeds with default(T); for example, ReadCoils<bool> returns false,
            // which looks the same as a real coil that is off.
            if (ModbusService.IsPause)
                return new PromiseResult<T>(default(T));

            // Errors from the device manager stay inside the returned promise and are not rethrown
            // here.
            return ConnectionService.ManagerDevice.ReadCoils<T>(register);
        }

        /// <see cref="IReadRegistersFacade.ReadCoilsAsync{T}"/>
        public async Task<PromiseResult<T>> ReadCoilsAsync<T>(RegisterModel register) where T : struct, IConvertible
        {
            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                return new PromiseResult<T>(new Exception(Properties.Resources.DeviceNotConnected));

            // This follows the same order as ReadCoils; the only await is on the forwarded call.
            if (ModbusService.IsPause)
                return new PromiseResult<T>(default(T));

            return await ConnectionService.ManagerDevice.ReadCoilsAsync<T>(register);
        }

        /// <see cref="IIORegistersFacade.ReadFileAsync"/>
        public async Task<Promise> ReadFileAsync(Stream readFileStream, ushort fileNumber)
        {
            // The file and holding-register methods report a missing connection with the
            // ConnectionNotAvailable text in a NullReferenceException, while the coil reads use
            // DeviceNotConnected.
            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                return new Promise(new NullReferenceException(Properties.Resources.ConnectionNotAvailable));

            // While paused, the stream is left untouched and an empty Promise is returned.
            if (ModbusService.IsPause)
                return new Promise();

            return await ConnectionService.ManagerDevice.ReadFileAsync(readFileStream, fileNumber);
        }

        /// <see cref="IIORegistersFacade.ReadHoldingRegistersAsync()"/>
        public async Task<PromiseResult<IReadOnlyList<RegisterModel>>> ReadHoldingRegistersAsync()
        {
            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                return new PromiseResult<IReadOnlyList<RegisterModel>>(new NullReferenceException(Properties.Resources.ConnectionNotAvailable));

            // A paused call returns null instead of a promise, so an awaiting caller receives
            // null.
            if (ModbusService.IsPause)
                return null;

            return await ConnectionService.ManagerDevice.ReadHoldingRegistersAsync();
        }

        /// <see cref="IIORegistersFacade.ReadHoldingRegistersAsync(RegisterModel, RegisterModel)"/>
        public async Task<PromiseResult<IReadOnlyList<RegisterModel>>> ReadHoldingRegistersAsync(RegisterModel startRegister, RegisterModel endRegister)
        {
            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                return new PromiseResult<IReadOnlyList<RegisterModel>>(new NullReferenceException(Properties.Resources.ConnectionNotAvailable));

            if (ModbusService.IsPause)
                return null;

            return await ConnectionService.ManagerDevice.ReadHoldingRegistersAsync(startRegister, endRegister);
        }

        /// <see cref="IIORegistersFacade.ReadHoldingRegisterAsync(RegisterModel)"/>
        public async Task<PromiseResult<RegisterModel>> ReadHoldingRegisterAsync(RegisterModel register, object monopolyObject = null)
        {
            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                return new PromiseResult<RegisterModel>(new NullReferenceException(Properties.Resources.ConnectionNotAvailable));

            // While paused, a call passes only if its monopolyObject equals
            // ModbusService.MonopolyObject under object.Equals. For example, if the pause holder
            // is X, a call passing X reaches the device, while a call using the default null gets
            // an empty PromiseResult.
            if (ModbusService.IsPause && !Equals(ModbusService.MonopolyObject, monopolyObject))
                return new PromiseResult<RegisterModel>();

            return await ConnectionService.ManagerDevice.ReadHoldingRegisterAsync(register);
        }

        /// <see cref="IIORegistersFacade.ReadHoldingRegister(RegisterModel)"/>
        public PromiseResult<RegisterModel> ReadHoldingRegister(RegisterModel register, object monopolyObject = null)
        {
            // Only this synchronous single read checks for a null register, and it does so before
            // the connection check, so a null register gives ArgumentNullException even when
            // disconnected.
            if (register == null)
                return new PromiseResult<RegisterModel>(new ArgumentNullException(nameof(register)));

            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                return new PromiseResult<RegisterModel>(new NullReferenceException(Properties.Resources.ConnectionNotAvailable));

            // The monopoly rule is the same as in ReadHoldingRegisterAsync.
            if (ModbusService.IsPause && !Equals(ModbusService.MonopolyObject, monopolyObject))
                return new PromiseResult<RegisterModel>();

            return ConnectionService.ManagerDevice.ReadHoldingRegister(register);
        }

        /// <see cref="IIORegistersFacade.ReadHoldingRegisters(RegisterModel, RegisterModel)"/>
        public PromiseResult<IReadOnlyList<RegisterModel>> ReadHoldingRegisters(RegisterModel startRegister, RegisterModel endRegister)
        {
            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                return new PromiseResult<IReadOnlyList<RegisterModel>>(new NullReferenceException(Properties.Resources.ConnectionNotAvailable));

            // Unlike the single-register read, a list read has no monopoly exemption and returns
            // null for every caller while paused.
            if (ModbusService.IsPause)
                return null;

            return ConnectionService.ManagerDevice.ReadHoldingRegisters(startRegister, endRegister);
        }

        /// <summary>
        /// numfile, numRecord and lenghtRecord are passed unchanged to the device manager as uint
        /// values.
        /// </summary>
        public async Task<PromiseResult<byte[]>> ReadFileAsync1(uint numfile, uint numRecord, uint lenghtRecord)
        {
            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                return new PromiseResult<byte[]>(new NullReferenceException(Properties.Resources.ConnectionNotAvailable));

            if (ModbusService.IsPause)
                return null;

            return await ConnectionService.ManagerDevice.ReadFileAsync1(numfile, numRecord, lenghtRecord);
        }

        public async Task<PromiseResult<byte[]>> WriteFileAsync1(ushort numfile, ushort numRecord, ushort[] data)
        {
            if (ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection)
                return new PromiseResult<byte[]>(new NullReferenceException(Properties.Resources.ConnectionNotAvailable));

            // While paused, this returns null and the data is not written.
            if (ModbusService.IsPause)
                return null;

            return await ConnectionService.ManagerDevice.WriteFileAsync1(numfile, numRecord, data);
        }
    }
}
