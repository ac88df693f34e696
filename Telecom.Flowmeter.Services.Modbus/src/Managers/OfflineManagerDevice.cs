/*
 * Plays back a recorded diagnostic session through the device-manager interface, taking every
 * value from byte arrays in the broadcast's current frame instead of a live bus. Construction
 * loads the device type and logs in the session's recorded user. GetDeviceComplexAsync then builds
 * ConnectedDevice with register values filled from the frame, and RequestCallBack refreshes those
 * values in place each time it is called. Reads look up a register's address in the session's
 * register dictionary to get an Offset and Length inside CurrentFrame.Registers, then copy that
 * slice. Writes only have an effect for SetSensorNumber, which loads a recorded sensor's slice of
 * CurrentFrame.Sensors; many other interface members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Modbus.Properties;

namespace Telecom.Flowmeter.Services.Modbus.Managers
{
    /// <summary>
    /// Implements IManagerDevice over recorded data; its working state is the session model, the
    /// broadcast supplying the current frame, and ConnectedDevice once GetDeviceComplexAsync has
    /// built it.
    /// </summary>
    internal class OfflineManagerDevice : IManagerDevice, IDisposable
    {
        /// <summary>
        /// Cached FlowmeterTime register, looked up lazily by TimeRequestCallBack; while no such
        /// register exists it stays null, so the lookup is repeated on each call.
        /// </summary>
        private RegisterModel _timeRegister;
        /// <summary>
        /// Init runs last because it reads SqliteAccessService and DiagnosticSession, which must
        /// already be assigned. It can throw UnauthorizedAccessException, so construction fails
        /// when the session's user is not in the database. ConnectedDevice stays null here until
        /// GetDeviceComplexAsync completes.
        /// </summary>
        public OfflineManagerDevice(DiagnosticSessionPlayBackModel diagnosticSession, ISqliteAccessService sqliteAccessService, IDiagnosticSessionBroadcast broadcasting, IAuthentication authenticationService, NLog.ILogger logger)
        {
            Broadcasting = broadcasting;
            Logger = logger;
            AuthenticationService = authenticationService;
            DiagnosticSession = diagnosticSession;
            SqliteAccessService = sqliteAccessService;
            Session = new SessionManager(SqliteAccessService, Logger);
            Init();
        }

        private void Init()
        {
            // The device type comes from the recorded session, not from a connected device.
            DeviceType = SqliteAccessService.DeviceTypes.Get(DiagnosticSession.DeviceTypeId);
            Authorization();
        }

        private IDiagnosticSessionBroadcast Broadcasting { get; set; }

        private DiagnosticSessionPlayBackModel DiagnosticSession { get; set; }

        protected IAuthentication AuthenticationService { get; private set; }

        public SessionManager Session { get; private set; }

        public DeviceComplexModel ConnectedDevice { get; protected set; }

        protected ISqliteAccessService SqliteAccessService { get; private set; }

        public DeviceTypeModel DeviceType { get; private set; }

        public NLog.ILogger Logger { get; private set; }

        public DevicePropertyModel DeviceProperties { get; private set; }

        /// <summary>
        /// Loads the user stored with the session; a missing user aborts with
        /// UnauthorizedAccessException, otherwise the user is passed to Login together with a fixed
        /// literal.
        /// </summary>
        private void Authorization()
        {
            var user = SqliteAccessService.Users.Get(DiagnosticSession.UserId);
            if (user == null)
            {
                throw new UnauthorizedAccessException(Resources.AuthorisationError);
            }
            AuthenticationService.Login(user, "password");
        }

        /// <summary>
        /// Builds registers from the firmware's register profiles, then overwrites the Value of
        /// each register whose address was recorded in the session. Registers with unrecorded
        /// addresses keep whatever Convert gave them. Example: a recorded entry with Offset 10 and
        /// Length 4 yields bytes 10 to 13 of CurrentFrame.Registers. If Offset plus Length runs
        /// past the frame, Array.Copy throws and ConnectedDevice is not replaced.
        /// </summary>
        public async Task GetDeviceComplexAsync(DeviceModel device, bool isNewDevice)
        {
            await Task.Run(() => 
            {
            DeviceProperties = new DevicePropertyModel(DiagnosticSession.DeviceProperty);
            var registerProfiles = SqliteAccessService.RegisterProfiles.GetAll(device.FirmWare.Id);
            var registers = SqliteAccessService.Registers.Convert(device, registerProfiles);
            foreach (var register in registers)
            {
                if (DiagnosticSession.DictionaryRegisters.ContainsKey(register.Address))
                {
                    var diagnosticSessionPlayBackRegisterModel = DiagnosticSession.DictionaryRegisters[register.Address];
                    // A fresh array per register keeps the register from sharing the frame buffer.
                    var datas = new byte[diagnosticSessionPlayBackRegisterModel.Length];
                    Array.Copy(Broadcasting.CurrentFrame.Registers, diagnosticSessionPlayBackRegisterModel.Offset, datas, 0, diagnosticSessionPlayBackRegisterModel.Length);
                    register.Value = datas;
                }
            }
            ConnectedDevice = new DeviceComplexModel(device, registerProfiles.ToArray(), registers.ToArray());
            });
        }

        /// <summary>
        /// Reads straight from the broadcast by the DeviceName profile's address and decodes the
        /// bytes as a string.
        /// </summary>
        public string GetDeviceName(int firmWareId)
        {
            var regProfile = SqliteAccessService.RegisterProfiles.GetByCode(firmWareId, RegisterCodeEnum.DeviceName);
            return Broadcasting.GetValue(regProfile.Address).Convert<string>();
        }

        /// <summary>
        /// Requires ConnectedDevice to be built; returns null when no register carries the code,
        /// and registers with no RegisterCode are skipped by the null-conditional check.
        /// </summary>
        public RegisterModel GetRegisterByCode(RegisterCodeEnum code)
        {
            if (ConnectedDevice == null)
            {
                throw new Exception(Resources.DeviceNotConnected);
            }
            return ConnectedDevice.Registers.FirstOrDefault(a => a.RegisterCode?.Code == code);
        }

        /// <summary>
        /// An unrecorded address is reported as a failed PromiseResult rather than thrown. On
        /// success the passed register's Value is replaced and the same instance is returned.
        /// </summary>
        public async Task<PromiseResult<RegisterModel>> ReadHoldingRegisterAsync(RegisterModel register)
        {
            var result = await Task.Run(() =>
            {
                if (!DiagnosticSession.DictionaryRegisters.ContainsKey(register.Address))
                {
                    return new PromiseResult<RegisterModel>(new Exception(Resources.RegisterNotFound));
                }
                var diagnosticSessionPlayBackRegisterModel = DiagnosticSession.DictionaryRegisters[register.Address];
                var datas = new byte[diagnosticSessionPlayBackRegisterModel.Length];
                Array.Copy(Broadcasting.CurrentFrame.Registers, diagnosticSessionPlayBackRegisterModel.Offset, datas, 0, diagnosticSessionPlayBackRegisterModel.Length);
                register.Value = datas;
                return new PromiseResult<RegisterModel>(register);
            });
            return result;
        }

        /// <summary>
        /// Only a SetSensorNumber write does anything: it selects a recorded sensor and loads its
        /// bytes into readRegister. Any other code returns readRegister's current Value unchanged,
        /// without reading the frame. Errors here propagate as exceptions, unlike
        /// WriteRegisterAsync, which returns them in a Promise.
        /// </summary>
        public async Task<PromiseResult<byte[]>> ReadWriteRegisterAsync<T>(RegisterModel readRegister, RegisterModel writeRegister, T writeData,
            bool isSaveSessionDetail = true) where T : struct
        {
            try
            {

                if (writeRegister.RegisterCode.Code == RegisterCodeEnum.SetSensorNumber)
                {
                    // The first ushort of the written value is the sensor id, e.g. writing 3
                    // selects the sensor whose SensorId is 3.
                    var sensorId = writeData.ConvertToUshortArray().First();
                    // An unknown sensor id is rejected before WriteSensorData runs.
                    if (Broadcasting.DiagnosticSession.Sensors.FirstOrDefault(a => a.SensorId == sensorId) == null)
                    {
                        throw new IndexOutOfRangeException(Resources.SensorDataMissing);
                    }
                    var promise = await WriteSensorData(readRegister, sensorId);
                    return new PromiseResult<byte[]>(promise);
                }
                return new PromiseResult<byte[]>(readRegister.Value);
            }
            catch (TimeoutException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Copies the current frame into every ConnectedDevice register whose address is also
        /// recorded, writing into the register's existing Value array. A new array is allocated
        /// only when Value is null, so holders of a register see fresh bytes after each call.
        /// ConnectedDevice must already be built. A failure on one register is logged and the loop
        /// moves on; for example, an existing Value shorter than the recorded Length makes
        /// Array.Copy throw for that register only.
        /// </summary>
        public void RequestCallBack()
        {
            foreach (var diagnosticSessionPlayBackRegisterModel in Broadcasting.DiagnosticSession.Registers)
            {
                if (ConnectedDevice.DictionaryRegisters.ContainsKey(diagnosticSessionPlayBackRegisterModel.Address))
                {
                    try
                    {
                        var register = ConnectedDevice.DictionaryRegisters[diagnosticSessionPlayBackRegisterModel.Address];
                        if (register.Value == null)
                        {
                            register.Value = new byte[diagnosticSessionPlayBackRegisterModel.Length];
                        }
                        Array.Copy(Broadcasting.CurrentFrame.Registers, diagnosticSessionPlayBackRegisterModel.Offset, register.Value, 0, diagnosticSessionPlayBackRegisterModel.Length);
                    }
                    catch (NullReferenceException e)
                    {
                        Logger.Error(e);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }

                }
            }
        }

        /// <summary>
        /// Nothing is sent anywhere; for SetSensorNumber the register's Value is switched to the
        /// chosen sensor's recorded bytes, and for any other code the call just succeeds.
        /// Exceptions, including a missing sensor, are logged and returned as a failed Promise.
        /// </summary>
        public async Task<Promise> WriteRegisterAsync<T>(RegisterModel register, T newValue, bool isSaveSessionDetail = true) where T : struct
        {
            try
            {

                if (register.RegisterCode.Code == RegisterCodeEnum.SetSensorNumber)
                {
                    var sensorId = newValue.ConvertToUshortArray().First();
                    await WriteSensorData(register, sensorId);
                }

                return new Promise();
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return new Promise(e);
            }
        }
        /// <summary>
        /// Looks the sensor up again because WriteRegisterAsync does not check it first. When the
        /// frame marks its sensor data valid, Length bytes at the sensor's Offset in
        /// CurrentFrame.Sensors become the register's new Value. Otherwise the previous Value,
        /// possibly null, is returned untouched.
        /// </summary>
        private async Task<byte[]> WriteSensorData(RegisterModel readRegister, ushort sensorId)
        {
            var result = await Task.Run(() =>
            {
                var selectedSensor = Broadcasting.DiagnosticSession.Sensors.FirstOrDefault(a => a.SensorId == sensorId);
                if (selectedSensor == null)
                {
                    throw new IndexOutOfRangeException(Resources.SensorDataMissing);
                }
                if (Broadcasting.CurrentFrame.SensorsIsValid)
                {
                    var datas = new byte[selectedSensor.Length];
                    Array.Copy(Broadcasting.CurrentFrame.Sensors, selectedSensor.Offset, datas, 0, selectedSensor.Length);
                    readRegister.Value = datas;
                    return readRegister.Value;
                }
                return readRegister.Value;
            });
            return result;
        }

        /// <summary>
        /// Returns the recorded bytes for the profile's address without touching any register. A
        /// null profile and an unrecorded address both produce a failed result carrying
        /// ArgumentNullException.
        /// </summary>
        public async Task<PromiseResult<byte[]>> ReadSerialNumberAsync(RegisterProfileModel registerProfile, CancellationToken token)
        {
            var result = await Task.Run(() =>
            {
                if (registerProfile == null)
                {
                    return new PromiseResult<byte[]>(new ArgumentNullException(nameof(registerProfile)));
                }
                if (!DiagnosticSession.DictionaryRegisters.ContainsKey(registerProfile.Address))
                {
                    return new PromiseResult<byte[]>(new ArgumentNullException(nameof(registerProfile)));
                }
                var diagnosticSessionPlayBackRegisterModel = DiagnosticSession.DictionaryRegisters[registerProfile.Address];
                var datas = new byte[diagnosticSessionPlayBackRegisterModel.Length];
                Array.Copy(Broadcasting.CurrentFrame.Registers, diagnosticSessionPlayBackRegisterModel.Offset, datas, 0, diagnosticSessionPlayBackRegisterModel.Length);
                return new PromiseResult<byte[]>(datas);
            });
            return result;
        }

        public Task<PromiseResult<IReadOnlyList<RegisterModel>>> ReadHoldingRegistersAsync(RegisterModel startRegister, RegisterModel endRegister)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Synchronous counterpart of ReadHoldingRegisterAsync that also rejects a null register;
        /// both failures come back as a failed result with ArgumentNullException.
        /// </summary>
        public PromiseResult<RegisterModel> ReadHoldingRegister(RegisterModel register)
        {
            if (register == null)
            {
                return new PromiseResult<RegisterModel>(new ArgumentNullException(nameof(register)));
            }
            if (!DiagnosticSession.DictionaryRegisters.ContainsKey(register.Address))
            {
                return new PromiseResult<RegisterModel>(new ArgumentNullException(nameof(register)));
            }
            var diagnosticSessionPlayBackRegisterModel = DiagnosticSession.DictionaryRegisters[register.Address];
            var datas = new byte[diagnosticSessionPlayBackRegisterModel.Length];
            Array.Copy(Broadcasting.CurrentFrame.Registers, diagnosticSessionPlayBackRegisterModel.Offset, datas, 0, diagnosticSessionPlayBackRegisterModel.Length);
            register.Value = datas;
            return new PromiseResult<RegisterModel>(register);
        }

        /// <summary>
        /// Does not read the frame: it returns ConnectedDevice.Registers with the values left by
        /// GetDeviceComplexAsync and the most recent RequestCallBack.
        /// </summary>
        public async Task<PromiseResult<IReadOnlyList<RegisterModel>>> ReadHoldingRegistersAsync()
        {
            var response = await Task.Run(() =>
            {
                return new PromiseResult<IReadOnlyList<RegisterModel>>(ConnectedDevice.Registers);
            });
            return response;
        }

        /// <summary>
        /// T must be an enum and the register must be typed ushort. The value is taken from
        /// ConnectedDevice's register at the same address, assigned to the passed register and
        /// decoded. Every exception, including a null ConnectedDevice or a missing address, is
        /// logged and returned as a failed result.
        /// </summary>
        public async Task<PromiseResult<T>> ReadCoilsAsync<T>(RegisterModel register) where T : struct, IConvertible
        {
            var result = await Task.Run(() =>
            {
                try
                {
                    if (!typeof(T).IsEnum)
                    {
                        throw new ArgumentException(Resources.TEnumeratedType);
                    }
                    if (register.RegisterSystemType != typeof(ushort))
                    {
                        throw new ArgumentException(Resources.RegisterTypeUshort);
                    }

                    var register2 = ConnectedDevice.GetByAddress(register.Address);
                    register.Value = register2.Value;
                    return new PromiseResult<T>(ByteToEnum<T>(register.Value));
                }
                catch (TimeoutException e)
                {
                    Logger.Error(e);
                    return new PromiseResult<T>(e);
                }
                catch (NullReferenceException e)
                {
                    Logger.Error(e);
                    return new PromiseResult<T>(e);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                    return new PromiseResult<T>(e);
                }
            });

            return result;
        }

        /// <summary>
        /// Reads the first two bytes as a UInt16 in machine byte order and unboxes it as T.
        /// Example: bytes 0x02, 0x00 on a little-endian machine give 2. Unboxing succeeds only when
        /// T's underlying type is ushort; any other enum throws InvalidCastException, which
        /// ReadCoilsAsync turns into a failed result.
        /// </summary>
        protected T ByteToEnum<T>(byte[] value) where T : struct, IConvertible
        {
            return (T)(object)BitConverter.ToUInt16(value, 0);
        }

        public PromiseResult<T> ReadCoils<T>(RegisterModel register) where T : struct, IConvertible
        {
            throw new NotSupportedException();
        }

        #region Another methods not ready for such realization

        public Promise WriteCoils(RegisterModel register, Enum newValue, bool isSaveSessionDetail = true)
        {
            throw new NotSupportedException();
        }

        public Task<Promise> WriteCoilsAsync(RegisterModel register, Enum newValue, bool isSaveSessionDetail = true)
        {
            throw new NotSupportedException();
        }

        public Task<Promise> WriteRegisterAsync(RegisterModel register, byte[] newValue, bool isSaveSessionDetail = true)
        {
            throw new NotSupportedException();
        }

        public Promise WriteRegister(RegisterModel register, byte[] newValue, bool isSaveSessionDetail = true)
        {
            throw new NotSupportedException();
        }

        public Promise WriteRegister<T>(RegisterModel register, T newValue, bool isSaveSessionDetail = true) where T : struct
        {
            throw new NotSupportedException();
        }

        public Task<PromiseResult<bool>> WriteMultipleRegistersByOneRequestAsync(List<RegisterModel> registers, bool isSaveSessionDetail = true)
        {
            throw new NotSupportedException();
        }

        public List<List<RegisterModel>> GroupingRegisters(List<RegisterModel> registers)
        {
            throw new NotSupportedException();
        }

        public Task<Promise> ExecuteRequestAsync(PreparedRequestModel preparedRequest)
        {
            throw new NotSupportedException();
        }

        public Promise ExecuteRequest(PreparedRequestModel preparedRequest)
        {
            throw new NotSupportedException();
        }

        public Task<ushort> GetDeviceFirmWareVersion()
        {
            throw new NotSupportedException();
        }

        public PromiseResult<byte[]> ReadWriteRegister<T>(RegisterModel readRegister, RegisterModel writeRegister,
            T writeData, bool isSaveSessionDetail = true) where T : struct
        {
            throw new NotSupportedException();
        }

        public Task<bool> Authorization(DeviceTypeModel deviceType, FirmWareModel firmWare, IdentityModel identity)
        {
            throw new NotSupportedException();
        }

        public bool ChangePassword(string login, string password)
        {
            throw new NotSupportedException();
        }

        public Task<Promise> WriteFileAsync(HexFileInfoModel[] hexFilesInfo, Action<int?, int?, int> progressChanging, bool isSaveSessionDetail = true)
        {
            throw new NotSupportedException();
        }

        public Task<Promise> ReadFileAsync(System.IO.Stream readFileStream, ushort fileNumber)
        {
            throw new NotSupportedException();
        }



        /// <summary>
        /// Drops the references to the broadcast, logger, authentication service, session model,
        /// session manager and device type, so members that use them cannot be called afterwards.
        /// </summary>
        public void Dispose()
        {
            Broadcasting = null;
            Logger = null;
            AuthenticationService = null;
            DiagnosticSession = null;
            Session = null;
            DeviceType = null;
        }

        #endregion

        #region Methods Not implemented

        public Promise WriteMultipleRegisters(Tuple<RegisterModel, byte[]>[] registers, bool isSaveSessionDetail = true)
        {
            throw new NotSupportedException();
        }

        public Task<Promise> WriteMultipleRegistersAsync(Tuple<RegisterModel, byte[]>[] registers, bool isSaveSessionDetail = true)
        {
            throw new NotSupportedException();
        }

        public Task<uint> GetMapRegistersCrc(RegisterProfileModel registerProfileCrc)
        {
            throw new NotSupportedException();
        }


        public void Logoff()
        {

        }

        public PromiseResult<IReadOnlyList<RegisterModel>> ReadHoldingRegisters(RegisterModel startRegister, RegisterModel endRegister)
        {
            throw new NotSupportedException();
        }

        #endregion


        /// <summary>
        /// Decodes the FlowmeterTime register's bytes as a uint and then converts that number to a
        /// date. Returns null when no such register exists, and also on any failure, such as a null
        /// Value or an unbuilt ConnectedDevice, after logging it.
        /// </summary>
        public DateTime? TimeRequestCallBack()
        {
            try
            {
                if (_timeRegister == null)
                {
                    _timeRegister = ConnectedDevice.Registers.FirstOrDefault(a => a.RegisterCode?.Code == RegisterCodeEnum.FlowmeterTime);
                }
                return _timeRegister != null ? (DateTime?)_timeRegister.Value.Convert<uint>().ConvertToDate() : null;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            return null;
        }

        public Task<PromiseResult<byte[]>> ReadFileAsync1(uint numfile, uint numRecord, uint lenghtRecord)
        {
            throw new NotSupportedException();
        }

        public Task<PromiseResult<byte[]>> WriteFileAsync1(ushort numfile, ushort numRecord, ushort[] data)
        {
            throw new NotSupportedException();
        }
    }
}
