/*
 * Internal per-device contract exposed as IConnection.ManagerDevice. It mirrors the public
 * register read, write, read-write, file and prepared-request operations of IModbus, but without
 * monopolyObject parameters. It also carries device identity and metadata: properties, the
 * connected device complex, device type, firmware version and register map CRC. It covers
 * authorization, password changes and logoff, and exposes its SessionManager and an NLog logger.
 * GetDeviceComplexAsync loads the device complex for a DeviceModel, flagged as either new or
 * existing.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Services.Modbus.Managers
{
    internal interface IManagerDevice : IDisposable
    {
        DevicePropertyModel DeviceProperties { get; }
        DeviceComplexModel ConnectedDevice { get; }
        /// <summary>
        /// Reads the serial number through the given register profile; the token can cancel the
        /// read.
        /// </summary>
        Task<PromiseResult<byte[]>> ReadSerialNumberAsync(RegisterProfileModel registerProfile, CancellationToken token);
        Task<PromiseResult<IReadOnlyList<RegisterModel>>> ReadHoldingRegistersAsync(RegisterModel startRegister, RegisterModel endRegister);
        PromiseResult<IReadOnlyList<RegisterModel>> ReadHoldingRegisters(RegisterModel startRegister, RegisterModel endRegister);
        Task<PromiseResult<RegisterModel>> ReadHoldingRegisterAsync(RegisterModel register);
        PromiseResult<RegisterModel> ReadHoldingRegister(RegisterModel register);
        Task<PromiseResult<IReadOnlyList<RegisterModel>>> ReadHoldingRegistersAsync();
        Task<PromiseResult<T>> ReadCoilsAsync<T>(RegisterModel register) where T : struct, IConvertible;
        PromiseResult<T> ReadCoils<T>(RegisterModel register) where T : struct, IConvertible;
        Promise WriteCoils(RegisterModel register, Enum newValue, bool isSaveSessionDetail = true);
        Task<Promise> WriteCoilsAsync(RegisterModel register, Enum newValue, bool isSaveSessionDetail = true);
        Task<Promise> WriteRegisterAsync(RegisterModel register, byte[] newValue, bool isSaveSessionDetail = true);
        Promise WriteMultipleRegisters(Tuple<RegisterModel, byte[]>[] registers, bool isSaveSessionDetail = true);
        Task<Promise> WriteMultipleRegistersAsync(Tuple<RegisterModel, byte[]>[] registers, bool isSaveSessionDetail = true);
        Promise WriteRegister(RegisterModel register, byte[] newValue, bool isSaveSessionDetail = true);
        Task<Promise> WriteRegisterAsync<T>(RegisterModel register, T newValue, bool isSaveSessionDetail = true) where T : struct;
        Promise WriteRegister<T>(RegisterModel register, T newValue, bool isSaveSessionDetail = true) where T : struct;
        SessionManager Session { get; }
        ILogger Logger { get; }
        Task GetDeviceComplexAsync(DeviceModel device, bool isNewDevice);
        /// <summary>
        /// TimeRequestCallBack returns a nullable time, so callers must allow for it having no
        /// value.
        /// </summary>
        void RequestCallBack();
        DateTime? TimeRequestCallBack();
        string GetDeviceName(int firmWareId);
        DeviceTypeModel DeviceType { get; }
        /// <summary>
        /// Splits a flat register list into groups, returned as a list of lists.
        /// </summary>
        List<List<RegisterModel>> GroupingRegisters(List<RegisterModel> registers);
        /// <summary>
        /// Runs a PreparedRequestModel, as a Task or synchronously, and reports through a Promise.
        /// </summary>
        Task<Promise> ExecuteRequestAsync(PreparedRequestModel preparedRequest);
        Promise ExecuteRequest(PreparedRequestModel preparedRequest);
        RegisterModel GetRegisterByCode(RegisterCodeEnum code);
        Task<ushort> GetDeviceFirmWareVersion();
        /// <summary>
        /// Returns a uint CRC of the register map for the given register profile.
        /// </summary>
        Task<uint> GetMapRegistersCrc(RegisterProfileModel registerProfileCrc);
        Task<PromiseResult<byte[]>> ReadWriteRegisterAsync<T>(RegisterModel readRegister, RegisterModel writeRegister, T writeData, bool isSaveSessionDetail = true) where T : struct;
        PromiseResult<byte[]> ReadWriteRegister<T>(RegisterModel readRegister, RegisterModel writeRegister, T writeData, bool isSaveSessionDetail = true) where T : struct;
        /// <summary>
        /// Resolves to true or false for the given device type, firmware and identity.
        /// </summary>
        Task<bool> Authorization(DeviceTypeModel deviceType, FirmWareModel firmWare, IdentityModel identity);
        bool ChangePassword(string login, string password);
        void Logoff();
        /// <summary>
        /// Same shape as IModbus.WriteFileAsync, with a progress callback that takes two nullable
        /// ints and an int.
        /// </summary>
        Task<Promise> WriteFileAsync(HexFileInfoModel[] hexFilesInfo, Action<int?, int?, int> progressChanging, bool isSaveSessionDetail = true);
        Task<Promise> ReadFileAsync(Stream readFileStream, ushort fileNumber);
        Task<PromiseResult<byte[]>> ReadFileAsync1(uint numfile, uint numRecord, uint lenghtRecord);
        Task<PromiseResult<byte[]>> WriteFileAsync1(ushort numfile, ushort numRecord, ushort[] data);
    }
}
