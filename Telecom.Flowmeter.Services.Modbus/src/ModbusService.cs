/*
 * The constructor creates the authentication and connection services, registers them in the
 * container and subscribes to the playback broadcast. A live connection runs ConnectDeviceAsync,
 * then Connected (state OnLine with a CacheService), then a background poll loop.
 * DisconnectDeviceAsync stops the loop, logs off and resets the state in Disconnected. Opening a
 * recorded session switches the state to OffLine with a BroadcastCacheService, and its frame
 * changes raise the same RegistersRequest and TickTime events that polling raises live.
 * ConnectionType, Cache, _polling and MonopolyObject are shared by these paths, and the register
 * methods forward to lazily created services.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.MasterService;
using Telecom.Flowmeter.Services.Modbus.Broadcast;
using Telecom.Flowmeter.Services.Modbus.Cache;
using Telecom.Flowmeter.Services.Modbus.Core;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Unity;

namespace Telecom.Flowmeter.Services.Modbus
{
    /// <summary>
    /// The one Modbus entry point the program registers (IModbus, singleton): it joins the
    /// connection, authentication, register read/write services and the session playback over
    /// one device link, polls the real-time registers once a second while a device is connected
    /// and not paused, and reports connection changes.
    /// </summary>
    public class ModbusService : CommonService, IModbus
    {
        /// <summary>
        /// The delay runs before each round's work, so the period is this delay plus the work time;
        /// for example, a 300 ms round gives about 1.3 s between reports.
        /// </summary>
        private const int POLLING_INTERVAL = 1000;

        /// <summary>
        /// Created once; its ManagerDevice can be null, which the ?. accesses below allow for.
        /// </summary>
        private readonly ConnectionService _connection;
        /// <summary>
        /// These three are created on first use through the properties below and then reused.
        /// </summary>
        private ReadRegistersService _readService;
        private WriteRegistersService _writeService;
        private ReadWriteRegistersService _readWriteService;
        /// <summary>
        /// Null while no poll loop runs; each StartPolling makes a new source.
        /// </summary>
        private CancellationTokenSource _polling;

        public ModbusService(IUnityContainer container) : base(container)
        {
            ConnectionType = ConnectionTypeEnum.Disconnection;
            AuthService = new AuthenticationService(this);
            // The connection and the register services resolve these from the container.
            Container.RegisterInstance<IAuthentication>(AuthService);
            // Created after the IAuthentication registration above, which it resolves.
            _connection = new ConnectionService(Container);
            Container.RegisterInstance<IConnection>(_connection);

            // SqliteAccessService, Logger and SettingsService come from the CommonService base.
            // The handlers are attached before the broadcast is exposed through Broadcasting.
            var broadcast = new DiagnosticSessionBroadcast(SqliteAccessService, Logger);
            broadcast.OpeningSessionEvent += Broadcasting_OpeningSessionEvent;
            broadcast.ClosedSessionEvent += Broadcasting_ClosedSessionEvent;
            broadcast.FrameChangedEvent += Broadcasting_FrameChangedEvent;
            Broadcasting = broadcast;
        }

        #region Events

        /// <summary>
        /// Carries the device clock time while live and the frame time in playback.
        /// </summary>
        public event EventHandler<DateTime> TickTime;
        /// <summary>
        /// Raised from the background poll loop while live, so handlers do not run on the caller's
        /// thread.
        /// </summary>
        public event RegistersRequestEventHandler RegistersRequest;
        public event ConnectDeviceEventHandler ConnectionChanged;
        public event EventHandler<InterruptStateEnum> InterruptChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Set in Connected and cleared in Disconnected.
        /// </summary>
        public DateTime? ConnectionStart { get; private set; }
        public DeviceComplexModel ConnectedDevice => _connection.ManagerDevice?.ConnectedDevice;
        /// <summary>
        /// Both OnLine and OffLine (playback) count as connected.
        /// </summary>
        public bool IsConnected => ConnectionType != ConnectionTypeEnum.Disconnection;
        public ConnectionTypeEnum ConnectionType { get; private set; }
        public IAuthentication AuthService { get; private set; }
        public DevicePropertyModel DeviceProperties => _connection.ManagerDevice?.DeviceProperties;
        public IDiagnosticSessionBroadcast Broadcasting { get; private set; }
        /// <summary>
        /// A CacheService while live, a BroadcastCacheService in playback, and null after
        /// Disconnected.
        /// </summary>
        public ICacheService Cache { get; private set; }
        public bool IsPause { get; private set; }

        /// <summary>
        /// The token of the caller that paused polling; its reads and writes still go through.
        /// </summary>
        internal object MonopolyObject { get; private set; }

        private ReadRegistersService ReadService => _readService ??= new ReadRegistersService(Container);
        private WriteRegistersService WriteService => _writeService ??= new WriteRegistersService(Container);
        private ReadWriteRegistersService ReadWriteService => _readWriteService ??= new ReadWriteRegistersService(Container);

        #endregion

        #region Connection

        public Task<IEnumerable<FoundDeviceModel>> FindDevicesAsync(IConnectionSetting connectionSetting, CancellationToken cancellationToken)
        {
            return _connection.FindDevicesAsync(connectionSetting, cancellationToken);
        }

        public async Task<PromiseResult<bool>> ConnectDeviceAsync(IConnectionSetting connectionSetting, CancellationToken cancellationToken, DeviceTypeModel deviceType, Func<DeviceTypeModel, IdentityModel> authentication)
        {
            // An existing connection is closed first, which raises a Disconnection
            // ConnectionChanged before the new attempt.
            if (IsConnected)
                await DisconnectDeviceAsync();

            var result = await _connection.ConnectDeviceAsync(connectionSetting, cancellationToken, deviceType, authentication);
            // On failure the state is left as Disconnection and no polling starts.
            if (!result.Result)
            {
                _connection.Dispose();
                return result;
            }

            var device = ConnectedDevice.Device;
            // Opens the connection's session log with the device id, the current user's id (0 when
            // none) and the connection mode.
            _connection.ManagerDevice.Session.Connection(device.Id, AuthService.CurrentUser?.Identity?.User?.Id ?? 0, connectionSetting.ConnectionMode);
            // The state and cache are set before polling starts, so the first round already sees
            // OnLine.
            Connected(ConnectionTypeEnum.OnLine, CacheService.GetInstance(this, SettingsService, Logger));
            StartPolling();
            return result;
        }

        public async Task DisconnectDeviceAsync()
        {
            if (!IsConnected)
                return;
            // Only cancels the loop; a round already running is not awaited.
            StopPolling();
            // Logs off while the link still counts as connected.
            await _connection.DisconnectDeviceAsync();
            Disconnected();
        }

        private void Connected(ConnectionTypeEnum connectionType, ICacheService cache)
        {
            // The state is set before the event, so handlers see IsConnected, the new cache and
            // the start time.
            Cache = cache;
            ConnectionStart = DateTime.Now;
            ConnectionType = connectionType;
            OnConnectionChanged(connectionType, ConnectedDevice);
        }

        private void Disconnected()
        {
            // Captured before the connection is disposed, so the event can still report the device
            // that was connected.
            var device = ConnectedDevice;
            // Closes the connection's session log.
            _connection.ManagerDevice?.Session.Disconnect();
            Cache?.Dispose();
            Cache = null;
            _connection.Dispose();
            ConnectionStart = null;
            ConnectionType = ConnectionTypeEnum.Disconnection;
            // A pause still in effect is lifted with its own token, which raises InterruptChanged
            // Resume, so the next connection starts unpaused.
            if (IsPause)
                Resume(MonopolyObject);
            OnConnectionChanged(ConnectionTypeEnum.Disconnection, device);
        }

        private void OnConnectionChanged(ConnectionTypeEnum connectionType, DeviceComplexModel device)
        {
            // With no device, the codes fall back to their defaults and the firmware version to 0.
            var deviceType = device?.Device?.DeviceType;
            ConnectionChanged?.Invoke(new ConnectDeviceEventArg(connectionType,
                deviceType?.Code ?? default,
                deviceType?.DeviceGroup?.Code ?? default,
                device?.Device?.FirmWare?.Version ?? 0));
        }

        internal bool ChangePassword(string login, string password)
        {
            // False when there is no device manager.
            return _connection.ManagerDevice?.ChangePassword(login, password) ?? false;
        }

        #endregion

        #region Polling

        private void StartPolling()
        {
            _polling = new CancellationTokenSource();
            var token = _polling.Token;
            // Fire and forget; PollingAsync handles its own errors.
            Task.Run(() => PollingAsync(token));
        }

        private void StopPolling()
        {
            // Cancel wakes the pending Task.Delay with an OperationCanceledException, which ends
            // the loop.
            _polling?.Cancel();
            _polling = null;
        }

        /// <summary>
        /// Reads the real-time registers and the device clock, then reports them; a lost link is
        /// reconnected once, and when that fails the device counts as disconnected.
        /// </summary>
        private async Task PollingAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(POLLING_INTERVAL, token);
                    // While paused, the loop keeps waking every second but skips the device.
                    if (IsPause || token.IsCancellationRequested)
                        continue;
                    var manager = _connection.ManagerDevice;
                    manager.RequestCallBack();
                    // Falls back to the PC clock when the device time call returns null.
                    var time = manager.TimeRequestCallBack() ?? DateTime.Now;
                    // A null frame id marks live data; playback passes its frame id here.
                    OnRegistersRequest(null, time);
                    TickTime?.Invoke(this, time);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    // Every other error is logged, and the loop goes on to the next round.
                    Logger.Error(ex);
                    if (token.IsCancellationRequested)
                        return;
                    // Only I/O, timeout and socket errors try a reconnect.
                    if (ex is IOException || ex is TimeoutException || ex is System.Net.Sockets.SocketException)
                    {
                        // When Reconnect returns false, the state goes to Disconnection here, and
                        // ConnectionChanged is raised on the polling thread. The connection's
                        // DisconnectDeviceAsync is not called on this path.
                        if (!_connection.Reconnect(true))
                        {
                            StopPolling();
                            Disconnected();
                            return;
                        }
                    }
                }
            }
        }

        private void OnRegistersRequest(int? frameId, DateTime time)
        {
            // The query is deferred, so the register values are read when a handler enumerates it,
            // not when the event is raised.
            var registers = ConnectedDevice?.RealTimeRegisters?.SelectMany(a => a)
                .Select(a => new RegisterCallBackModel(a.Address, a.RegisterSystemType, a.ReadRealTime, a.Value));
            // Nothing is raised when there is no device or no real-time register list.
            if (registers != null)
                RegistersRequest?.Invoke(new RegistersRequestModel(frameId, registers, time));
        }

        #endregion

        #region Session playback

        private void Broadcasting_OpeningSessionEvent(object sender, DiagnosticSessionPlayBackModel session)
        {
            // Wait() blocks the broadcast's event until the live disconnect has finished.
            if (IsConnected)
                DisconnectDeviceAsync().Wait();
            // No poll loop is started for playback; frame changes drive the updates instead. If
            // the offline link cannot be built, the state stays Disconnection.
            if (_connection.ConnectDevice(session, Broadcasting))
                Connected(ConnectionTypeEnum.OffLine, BroadcastCacheService.GetInstance(this, Broadcasting, SettingsService, Logger));
            else
                _connection.Dispose();
        }

        private void Broadcasting_ClosedSessionEvent(object sender, System.EventArgs e)
        {
            // Closing a recording does not touch a live connection.
            if (ConnectionType == ConnectionTypeEnum.OffLine)
                Disconnected();
        }

        private void Broadcasting_FrameChangedEvent(object sender, FrameChangedEventArg e)
        {
            // Frames are ignored unless playback is the current connection.
            if (ConnectionType != ConnectionTypeEnum.OffLine)
                return;
            _connection.ManagerDevice.RequestCallBack();
            OnRegistersRequest(e.NewFrame.FrameId, e.NewFrame.Created);
            TickTime?.Invoke(this, e.NewFrame.Created);
        }

        #endregion

        #region Interrupt

        public object Pause()
        {
            // Each Pause makes a new token and replaces the previous one. For example, if A gets
            // tA and then B gets tB, Resume(tA) is ignored and only Resume(tB) resumes polling.
            var monopolyObject = new object();
            MonopolyObject = monopolyObject;
            IsPause = true;
            InterruptChanged?.Invoke(this, InterruptStateEnum.Pause);
            return monopolyObject;
        }

        /// <summary>
        /// Only the token returned by the last Pause resumes polling.
        /// </summary>
        public void Resume(object monopolyObject)
        {
            // For plain objects Equals compares references, so only the same token instance
            // matches.
            if (!IsPause || !Equals(MonopolyObject, monopolyObject))
                return;
            MonopolyObject = null;
            IsPause = false;
            InterruptChanged?.Invoke(this, InterruptStateEnum.Resume);
        }

        #endregion

        #region Registers

        public async Task LoadDefaultValuesAsync(IConnectionSetting connectionSetting, IEnumerable<RegisterProfileModel> profiles, DeviceTypeModel deviceType, CancellationToken cancellationToken, Action<ModbusProgressBarEventArg> callBack)
        {
            // Only profiles with a default value are written, and the progress total counts just
            // those.
            var list = profiles.Where(a => a.DefaultValue != null).ToList();
            try
            {
                // The writes use the setting's own master, not the connected device's link.
                connectionSetting.CreateMaster();
                callBack?.Invoke(new ModbusProgressBarEventArg(ConnectStatusEnum.WriteDefaultValues, deviceType?.Name, 0, list.Count, 0));
                for (var i = 0; i < list.Count; i++)
                {
                    // Cancellation is checked between writes; a write already started completes
                    // first.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        callBack?.Invoke(new ModbusProgressBarEventArg(ConnectStatusEnum.OperationAbortedUser));
                        return;
                    }
                    await connectionSetting.ModbusMaster.WriteMultipleRegistersAsync(connectionSetting.SlaveAddress, list[i].Address, Extensions.ModbusConverter.Convert(list[i].DefaultValue));
                    // Reports i + 1 registers written out of list.Count.
                    callBack?.Invoke(new ModbusProgressBarEventArg(ConnectStatusEnum.WriteDefaultValues, list[i].Name, 0, list.Count, i + 1));
                }
                callBack?.Invoke(new ModbusProgressBarEventArg(ConnectStatusEnum.Success));
            }
            catch (TimeoutException ex)
            {
                Logger.Error(ex);
                callBack?.Invoke(new ModbusProgressBarEventArg(ConnectStatusEnum.Timeout, ex.Message));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                callBack?.Invoke(new ModbusProgressBarEventArg(ConnectStatusEnum.Error, ex.Message));
            }
            finally
            {
                // The setting is disposed in every outcome, including cancellation and errors.
                connectionSetting.Dispose();
            }
        }

        public RegisterModel GetRegisterByCode(RegisterCodeEnum code, IMeasurePoint prefix)
        {
            return GetRegisterByCode(code, prefix?.Code);
        }

        public RegisterModel GetRegisterByCode(RegisterCodeEnum code, IPath prefix)
        {
            return GetRegisterByCode(code, prefix?.Code);
        }

        /// <summary>
        /// Without a prefix the first register with the code; null when no device is connected.
        /// </summary>
        public RegisterModel GetRegisterByCode(RegisterCodeEnum code, string prefix = null)
        {
            var device = ConnectedDevice;
            if (device == null)
                return null;
            // If two registers share the code with prefixes "A" and "B", prefix "B" returns the
            // second, and a null prefix returns whichever comes first in Registers.
            return device.Registers.FirstOrDefault(a => a.RegisterCode?.Code == code && (prefix == null || a.RegisterCodePrefix == prefix));
        }

        /// <summary>
        /// These members forward their arguments unchanged to the lazily created read service.
        /// </summary>
        public PromiseResult<T> ReadCoils<T>(RegisterModel register) where T : struct, IConvertible => ReadService.ReadCoils<T>(register);
        public Task<PromiseResult<T>> ReadCoilsAsync<T>(RegisterModel register) where T : struct, IConvertible => ReadService.ReadCoilsAsync<T>(register);
        public Task<Promise> ReadFileAsync(Stream readFileStream, ushort fileNumber) => ReadService.ReadFileAsync(readFileStream, fileNumber);
        public Task<PromiseResult<byte[]>> ReadFileAsync1(uint numfile, uint numRecord, uint lenghtRecord) => ReadService.ReadFileAsync1(numfile, numRecord, lenghtRecord);
        public Task<PromiseResult<byte[]>> WriteFileAsync1(ushort numfile, ushort numRecord, ushort[] data) => ReadService.WriteFileAsync1(numfile, numRecord, data);
        public Task<PromiseResult<IReadOnlyList<RegisterModel>>> ReadHoldingRegistersAsync() => ReadService.ReadHoldingRegistersAsync();
        public PromiseResult<RegisterModel> ReadHoldingRegister(RegisterModel register, object monopolyObject = null) => ReadService.ReadHoldingRegister(register, monopolyObject);
        public PromiseResult<IReadOnlyList<RegisterModel>> ReadHoldingRegisters(RegisterModel startRegister, RegisterModel endRegister) => ReadService.ReadHoldingRegisters(startRegister, endRegister);
        public Task<PromiseResult<IReadOnlyList<RegisterModel>>> ReadHoldingRegistersAsync(RegisterModel startRegister, RegisterModel endRegister) => ReadService.ReadHoldingRegistersAsync(startRegister, endRegister);
        public Task<PromiseResult<RegisterModel>> ReadHoldingRegisterAsync(RegisterModel register, object monopolyObject = null) => ReadService.ReadHoldingRegisterAsync(register, monopolyObject);

        /// <summary>
        /// These write members forward unchanged to the lazily created write service.
        /// </summary>
        public Promise WriteCoils(RegisterModel register, Enum newValue, bool isSaveSessionDetail = true) => WriteService.WriteCoils(register, newValue, isSaveSessionDetail);
        public Task<Promise> WriteCoilsAsync(RegisterModel register, Enum newValue, bool isSaveSessionDetail = true) => WriteService.WriteCoilsAsync(register, newValue, isSaveSessionDetail);
        public Task<Promise> WriteFileAsync(HexFileInfoModel[] hexFileInfo, Action<int?, int?, int> progressChanging, bool isSaveSessionDetail = true) => WriteService.WriteFileAsync(hexFileInfo, progressChanging, isSaveSessionDetail);
        public Promise WriteRegister(RegisterModel register, byte[] newValue, bool isSaveSessionDetail = true, object monopolyObject = null) => WriteService.WriteRegister(register, newValue, isSaveSessionDetail, monopolyObject);
        public Task<Promise> WriteRegisterAsync<T>(RegisterModel register, T newValue, bool isSaveSessionDetail = true, object monopolyObject = null) where T : struct => WriteService.WriteRegisterAsync(register, newValue, isSaveSessionDetail, monopolyObject);
        public Task<Promise> WriteRegisterAsync(RegisterModel register, byte[] newValue, bool isSaveSessionDetail = true, object monopolyObject = null) => WriteService.WriteRegisterAsync(register, newValue, isSaveSessionDetail, monopolyObject);
        public Promise WriteMultipleRegisters(Tuple<RegisterModel, byte[]>[] registers, bool isSaveSessionDetail = true, object monopolyObject = null) => WriteService.WriteMultipleRegisters(registers, isSaveSessionDetail, monopolyObject);
        public Task<Promise> WriteMultipleRegistersAsync(Tuple<RegisterModel, byte[]>[] registers, bool isSaveSessionDetail = true, object monopolyObject = null) => WriteService.WriteMultipleRegistersAsync(registers, isSaveSessionDetail, monopolyObject);

        /// <summary>
        /// SensorSource uses ReadWriteRegister, and RegisterSource uses CreateRequest and
        /// ExecuteRequest.
        /// </summary>
        public PromiseResult<byte[]> ReadWriteRegister<T>(RegisterModel readRegister, RegisterModel writeRegister, T writeData, bool isSaveSessionDetail = true, object monopolyObject = null) where T : struct => ReadWriteService.ReadWriteRegister(readRegister, writeRegister, writeData, isSaveSessionDetail, monopolyObject);
        public Task<PromiseResult<byte[]>> ReadWriteRegisterAsync<T>(RegisterModel readRegister, RegisterModel writeRegister, T writeData, bool isSaveSessionDetail = true, object monopolyObject = null) where T : struct => ReadWriteService.ReadWriteRegisterAsync(readRegister, writeRegister, writeData, isSaveSessionDetail, monopolyObject);
        public PreparedRequestModel CreateRequest(List<RegisterModel> registers) => ReadWriteService.CreateRequest(registers);
        public Task<PreparedRequestModel> CreateRequestAsync(List<RegisterModel> registers) => ReadWriteService.CreateRequestAsync(registers);
        public Task<Promise> ExecuteRequestAsync(PreparedRequestModel preparedRequest, object monopolyObject = null) => ReadWriteService.ExecuteRequestAsync(preparedRequest, monopolyObject);
        public Promise ExecuteRequest(PreparedRequestModel preparedRequest, object monopolyObject = null) => ReadWriteService.ExecuteRequest(preparedRequest, monopolyObject);

        #endregion

        #region Session

        public void AddSessionDetail(string name, SessionEventTypeEnum eventType)
        {
            // A no-op when no device manager exists.
            _connection.ManagerDevice?.Session.AddSessionDetail(name, null, null, eventType);
        }

        #endregion

        public override void Dispose()
        {
            // Unlike Disconnected, disposing neither resets the state nor raises
            // ConnectionChanged.
            StopPolling();
            Cache?.Dispose();
            Cache = null;
            _connection.Dispose();
            base.Dispose();
        }
    }
}
