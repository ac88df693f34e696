/*
 * Public face of the Modbus service, built from narrower facades for reading, writing, combined
 * read-write, session logging, connection and pause control. Register operations come in
 * synchronous and Task-returning pairs, and they report outcomes through Promise or PromiseResult
 * objects. Many take an optional monopolyObject that defaults to null. Writes also take an
 * isSaveSessionDetail flag that defaults to true. Registers are found by code, scoped by a measure
 * point, a path or a string prefix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Cache;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Services.Modbus
{
    /// <summary>
    /// Signature of RegistersRequest handlers, which receive the request model.
    /// </summary>
    public delegate void RegistersRequestEventHandler(RegistersRequestModel request);

    /// <summary>
    /// Adds connection state, device details, authentication, playback broadcasting, cache access
    /// and register lookup on top of the facades, and is disposable.
    /// </summary>
    public interface IModbus: IDisposable, IInterruptFacade, IConnectionFacade, IReadRegistersFacade, IWriteRegistersFacade, IReadWriteRegistersFacade, ISessionFacade
    {
        event EventHandler<DateTime> TickTime;
        event RegistersRequestEventHandler RegistersRequest;
        event ConnectDeviceEventHandler ConnectionChanged;
        /// <summary>
        /// Nullable timestamp, so callers must handle the case where it has no value.
        /// </summary>
        DateTime? ConnectionStart { get; }
        DeviceComplexModel ConnectedDevice { get; }
        bool IsConnected { get; }
        ConnectionTypeEnum ConnectionType { get; }
        IAuthentication AuthService { get; }
        DevicePropertyModel DeviceProperties { get; }
        IDiagnosticSessionBroadcast Broadcasting { get; }
        ICacheService Cache { get; }


        /// <summary>
        /// Runs as a Task that can be cancelled through the token, and reports progress through the
        /// callback as ModbusProgressBarEventArg values.
        /// </summary>
        Task LoadDefaultValuesAsync(IConnectionSetting connectionSetting, IEnumerable<RegisterProfileModel> profiles, DeviceTypeModel deviceType, CancellationToken cancellationToken, Action<ModbusProgressBarEventArg> callBack);
        /// <summary>
        /// Three overloads find a register by code, scoped by a measure point, a path or a string
        /// prefix; the string prefix defaults to null.
        /// </summary>
        RegisterModel GetRegisterByCode(RegisterCodeEnum code, IMeasurePoint prefix);
        RegisterModel GetRegisterByCode(RegisterCodeEnum code, IPath prefix);
        RegisterModel GetRegisterByCode(RegisterCodeEnum code, string prefix = null);
    }

    /// <summary>
    /// Read operations. The generic coil reads require T to be a struct implementing IConvertible,
    /// and the coil value comes back typed as T.
    /// </summary>
    public interface IReadRegistersFacade
    {
        PromiseResult<T> ReadCoils<T>(RegisterModel register) where T : struct, IConvertible;
        Task<PromiseResult<T>> ReadCoilsAsync<T>(RegisterModel register) where T : struct, IConvertible;
        /// <summary>
        /// Reads a numbered file into the supplied stream, with the outcome in the returned
        /// Promise.
        /// </summary>
        Task<Promise> ReadFileAsync(Stream readFileStream, ushort fileNumber );
        /// <summary>
        /// Reads a record of the given length from a numbered file and returns its bytes.
        /// </summary>
        Task<PromiseResult<byte[]>> ReadFileAsync1(uint numfile, uint numRecord, uint lenghtRecord);
        /// <summary>
        /// Write counterpart of ReadFileAsync1 that sends ushort words as a record and returns
        /// bytes.
        /// </summary>
        Task<PromiseResult<byte[]>> WriteFileAsync1(ushort numfile, ushort numRecord, ushort[] data);
        /// <summary>
        /// Parameterless overload; the range overloads below take a start register and an end
        /// register.
        /// </summary>
        Task<PromiseResult<IReadOnlyList<RegisterModel>>> ReadHoldingRegistersAsync();
        PromiseResult<RegisterModel> ReadHoldingRegister(RegisterModel register, object monopolyObject = null);
        PromiseResult<IReadOnlyList<RegisterModel>> ReadHoldingRegisters(RegisterModel startRegister, RegisterModel endRegister);
        Task<PromiseResult<IReadOnlyList<RegisterModel>>> ReadHoldingRegistersAsync(RegisterModel startRegister, RegisterModel endRegister);
        Task<PromiseResult<RegisterModel>> ReadHoldingRegisterAsync(RegisterModel register, object monopolyObject = null);
    }

    /// <summary>
    /// Write operations; each reports through a Promise, either directly or inside a Task.
    /// </summary>
    public interface IWriteRegistersFacade
    {
        Promise WriteCoils(RegisterModel register, Enum newValue, bool isSaveSessionDetail = true);
        Task<Promise> WriteCoilsAsync(RegisterModel register, Enum newValue, bool isSaveSessionDetail = true);
        /// <summary>
        /// While the hex files are written, progressChanging receives two nullable ints and an int.
        /// </summary>
        Task<Promise> WriteFileAsync(HexFileInfoModel[] hexFileInfo, Action<int?, int?,  int> progressChanging, bool isSaveSessionDetail = true);

        Promise WriteRegister(RegisterModel register, byte[] newValue, bool isSaveSessionDetail = true, object monopolyObject = null);
        Task<Promise> WriteRegisterAsync<T>(RegisterModel register, T newValue, bool isSaveSessionDetail = true, object monopolyObject = null) where T : struct;
        Task<Promise> WriteRegisterAsync(RegisterModel register, byte[] newValue, bool isSaveSessionDetail = true, object monopolyObject = null);
        /// <summary>
        /// Writes several registers in one call; each tuple pairs a register with the bytes to
        /// write to it.
        /// </summary>
        Promise WriteMultipleRegisters(Tuple<RegisterModel, byte[]>[] registers, bool isSaveSessionDetail = true, object monopolyObject = null);
        Task<Promise> WriteMultipleRegistersAsync(Tuple<RegisterModel, byte[]>[] registers, bool isSaveSessionDetail = true, object monopolyObject = null);
    }

    /// <summary>
    /// Combined read-write and prepared requests: CreateRequest builds a PreparedRequestModel from
    /// a register list, and ExecuteRequest or ExecuteRequestAsync then runs it.
    /// </summary>
    public interface IReadWriteRegistersFacade
    {
        /// <summary>
        /// Pairs a write of the struct writeData to writeRegister with a read of readRegister, and
        /// returns the bytes read.
        /// </summary>
        PromiseResult<byte[]> ReadWriteRegister<T>(RegisterModel readRegister, RegisterModel writeRegister, T writeData, bool isSaveSessionDetail = true, object monopolyObject = null) where T : struct;
        Task<PromiseResult<byte[]>> ReadWriteRegisterAsync<T>(RegisterModel readRegister, RegisterModel writeRegister, T writeData, bool isSaveSessionDetail = true, object monopolyObject = null) where T : struct;
        PreparedRequestModel CreateRequest(List<RegisterModel> registers);
        Task<Promise> ExecuteRequestAsync(PreparedRequestModel preparedRequest, object monopolyObject = null);
        Promise ExecuteRequest(PreparedRequestModel preparedRequest, object monopolyObject = null);
        Task<PreparedRequestModel> CreateRequestAsync(List<RegisterModel> registers);
    }

    /// <summary>
    /// Lets callers add a named session detail entry of a given event type.
    /// </summary>
    public interface ISessionFacade
    {
        void AddSessionDetail(string name, SessionEventTypeEnum eventType);
    }
}
