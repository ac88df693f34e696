/*
 * Connects to flowmeter devices over a serial or Ethernet Modbus link and keeps the local SQLite
 * records in step with them. FindDevicesAsync opens a master, reads each device-type register
 * profile and matches the returned bytes against the stored device types, then disposes the
 * connection. ConnectDeviceAsync opens a master and picks a device manager by device group. It
 * then reads the firmware version and serial number and either registers a new device or updates
 * an existing one after authorization, reporting failures as a false PromiseResult.
 * ConnectionSetting and ManagerDevice are shared state set by the connect calls and released by
 * Dispose, while a playback session uses an offline manager instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Managers;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Modbus.Exceptions;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Properties;
using System.IO;
using System.Net.Sockets;
using Telecom.Flowmeter.Services.MasterService.Extensions;
using System.Windows;
using Unity;
using Telecom.Flowmeter.Services.Modbus.SharedData;

namespace Telecom.Flowmeter.Services.Modbus.Core
{
    class ConnectionService : IConnection, IConnectionFacade, IDisposable
    {
        public ConnectionService(IUnityContainer container)
        {
            // Only the container is stored here, and every service below is resolved from it when
            // needed.
            Container = container;
        }

        /// <summary>
        /// Set by ConnectDeviceAsync or by the playback ConnectDevice, and cleared by Dispose; the
        /// disconnect and Logoff calls use it.
        /// </summary>
        public IManagerDevice ManagerDevice { get; private set; }

        /// <summary>
        /// Resolved from the container on every access, not cached; Logger and SqliteAccessService
        /// below work the same way.
        /// </summary>
        public IAuthentication AuthService => Container.Resolve<IAuthentication>();

        private IUnityContainer Container { get; set; }

        private ILogger Logger => Container.Resolve<ILogger>();

        private ISqliteAccessService SqliteAccessService => Container.Resolve<ISqliteAccessService>();

        /// <summary>
        /// UI dispatcher used to show message boxes on the WPF thread from background work.
        /// </summary>
        protected System.Windows.Threading.Dispatcher Dispather => DispatcherExtension.Dispatcher;

        /// <summary>
        /// Holds the active link; FindDevicesAsync sets it only for the search, ConnectDeviceAsync
        /// keeps it until Dispose.
        /// </summary>
        public IConnectionSetting ConnectionSetting { get; private set; }

        /// <summary>
        /// Find All devices in connection object.
        /// </summary>
        public async Task<IEnumerable<FoundDeviceModel>> FindDevicesAsync(IConnectionSetting connectionSetting, CancellationToken cancellationToken)
        {
            // Set before the search because ReadDeviceTypeRegistersAsync reads the master through
            // this property.
            ConnectionSetting = connectionSetting;
            try
            {
                ConnectionSetting.CreateMaster();

                // The Select is lazy, so each FoundDeviceModel is built from the connectionSetting
                // parameter when the result is enumerated.
                return (await FindDeviceTypesAsync(cancellationToken))
                       .Select(a => new FoundDeviceModel(GetFindSerialSettingModel(connectionSetting), a));
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
            finally
            {
                // The search connection is always released and cleared, on success or failure, so
                // a later ConnectDeviceAsync starts from a fresh setting.
                ConnectionSetting?.Dispose();
                ConnectionSetting = null;
            }
        }

        private FindSerialSettingModel GetFindSerialSettingModel(IConnectionSetting connectionSetting)
        {
            // Only the two concrete setting models are supported, and any other IConnectionSetting
            // throws NotSupportedException.
            if (connectionSetting is SerialPortSettingModel)
                return new FindSerialSettingModel((SerialPortSettingModel)connectionSetting);

            if (connectionSetting is EthernetSettingModel)
                return new FindSerialSettingModel((EthernetSettingModel)connectionSetting);

            throw new NotSupportedException();
        }

        private async Task<IEnumerable<DeviceTypeModel>> FindDeviceTypesAsync(CancellationToken cancellationToken)
        {
            // The profile loop runs on a thread-pool task so the database reads and register
            // polling stay off the caller's thread.
            var retValue = await Task.Run(async () =>
            {
                var deviceTypes = SqliteAccessService.DeviceTypes.GetAll();
                var retValue = new List<DeviceTypeModel>();

                var registerProfiles = SqliteAccessService.RegisterProfiles.GetByCodeDeviceType();

                // Each profile gives a register range to read; a profile that fails returns null
                // and is skipped, so one silent address does not stop the search.
                foreach (var p in registerProfiles)
                {
                    var res = await ReadDeviceTypeRegistersAsync(p, cancellationToken);

                    if (res != null)
                    {
                        foreach (var deviceType in deviceTypes)
                        {
                            // A device type matches when its stored bytes equal the read bytes
                            // exactly; a type matching under more than one profile is added once
                            // per match.
                            if (deviceType.DeviceType.SequenceEqual(res))
                            {
                                retValue.Add(deviceType);
                            }
                        }
                    }

                    // Checked after each profile, so cancellation returns null rather than the
                    // partial list.
                    if (cancellationToken.IsCancellationRequested)
                        return null;
                }

                return retValue;
            });

            return retValue;
        }

        public async Task<PromiseResult<bool>> ConnectDeviceAsync(IConnectionSetting connectionSetting, CancellationToken cancellationToken, DeviceTypeModel deviceType, Func<DeviceTypeModel, IdentityModel> authentication)
        {
            ConnectionSetting = connectionSetting;

            try
            {
                ConnectionSetting.CreateMaster();
                // An unsupported device group yields a null manager, so the first manager call in
                // DeviceConnectionProcess throws and ends in the general catch with
                // UnexpectedError.
                ManagerDevice = GetManagerDevice(deviceType);

                await DeviceConnectionProcess(deviceType, deviceType, cancellationToken, authentication);

                return new PromiseResult<bool>(true);
            }
            catch (System.Security.Authentication.AuthenticationException ex)
            {
                Logger.Error(ex);
                return new PromiseResult<bool>(false, new Exception(Resources.AuthorisationError));
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.Error(ex);
                return new PromiseResult<bool>(false, ex);
            }
            catch (OperationCanceledException ex)
            {
                Logger.Error(Resources.ConnectionAborted, ex);
                return new PromiseResult<bool>(false, Resources.OperationAbortedUser);
            }
            catch (TimeoutException ex)
            {
                Logger.Error(ex);
                return new PromiseResult<bool>(false, new Exception(Resources.Timeout));
            }
            catch(IOException ex)
            {
                Logger.Error(ex);
                return new PromiseResult<bool>(false, new Exception(ex.Message));
            }
            catch(ModbusServiceException ex)
            {
                Logger.Error(ex);
                return new PromiseResult<bool>(false, new Exception(ex.Message));
            }
            catch (SocketException ex)
            {
                Logger.Error(ex);
                return new PromiseResult<bool>(false, new Exception(ex.Message));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return new PromiseResult<bool>(false, new Exception(Resources.UnexpectedError));
            }
        }

        protected async Task<byte[]> ReadDeviceTypeRegistersAsync(RegisterProfileModel registerProfile, CancellationToken token)
        {
            // Requires a master created by CreateMaster; the check runs before the null-profile
            // check.
            if (!ConnectionSetting.IsInit)
                throw new NullReferenceException(Resources.ConnectionNotAvailable);

            if (registerProfile == null)
                throw new ArgumentNullException(nameof(registerProfile));

            try
            {
                var res = await ConnectionSetting.ModbusMaster.ReadHoldingRegistersAsync(ConnectionSetting.SlaveAddress, registerProfile.Address, registerProfile.NumberOfPoint);

                // A cancellation thrown here is caught by the empty catch below, so cancellation
                // also returns null.
                token.ThrowIfCancellationRequested();

                // The raw register array is converted to bytes so it can be compared with
                // DeviceTypeModel.DeviceType.
                if (res != null)
                    return res.Convert();
                else
                    return null;
            }
            catch
            {
            }

            return null;
        }

        private async Task DeviceConnectionProcess(DeviceTypeModel deviceType, DeviceTypeModel connectDeviceType, CancellationToken cancellationToken, Func<DeviceTypeModel, IdentityModel> authentication)
        {
            // The firmware version read from the device selects the register map, so the
            // serial-number register address depends on it.
            var firmWareVersion = await ManagerDevice.GetDeviceFirmWareVersion();

            var firmWareModel = SqliteAccessService.FirmWares.GetByVersion(firmWareVersion);

            var registerSerialNumber = SqliteAccessService.RegisterProfiles.GetByCode(firmWareModel.Id, RegisterCodeEnum.SerialNumber);

            var promiseReadSerialNumber = await ManagerDevice.ReadSerialNumberAsync(registerSerialNumber, cancellationToken);

            // Existence is keyed on both the serial number bytes and the device type code.
            var deviceExists = DeviceExists(promiseReadSerialNumber.Result, deviceType.Code);

            // show to form 
            try
            {
                // The serial bytes are shown as a ulong string for the form; a conversion failure
                // is ignored and leaves the previous message.
                MessageHolder.LastMessage = promiseReadSerialNumber.Result.Convert(typeof(ulong)).ToString();
            }
            catch (Exception)
            {
            }

            // Runs before authorization, so a map warning can appear even when the login later
            // fails.
            await CheckMapRegistersCrc(deviceType, firmWareModel);

            if (deviceExists == false)
            {
                // A new device is authorized before it is written, so a failed login leaves no
                // database record.
                var initIdentity = await AuthorizationAsync(deviceType, firmWareModel, authentication);

                if (!initIdentity)
                    throw new System.Security.Authentication.AuthenticationException(Resources.IdentityIncorrect);
                
                CreateDevice(deviceType, promiseReadSerialNumber.Result, registerSerialNumber.RegisterSystemType, firmWareVersion);
                var deviceModel = SqliteAccessService.Devices.GetDeviceBySerialNumber(promiseReadSerialNumber.Result, deviceType.Code);

                // The true flag is passed only for a newly created device, and the existing-device
                // path passes false.
                await ManagerDevice.GetDeviceComplexAsync(deviceModel, true);
            }
            else
            {
                var device = SqliteAccessService.Devices.GetDeviceBySerialNumber(promiseReadSerialNumber.Result, deviceType.Code);

                // A firmware mismatch must be resolved first, because a declined or impossible
                // upgrade returns null and aborts with a FirmwareUpgrade error.
                if (device.FirmWare.Version != firmWareVersion)
                {
                    device = FirmwareUpgrade(device, firmWareVersion);

                    if (device == null)
                        throw new ModbusServiceException(ExceptionType.FirmwareUpgrade);
                }

                var identity = await AuthorizationAsync(deviceType, firmWareModel, authentication);

                if (!identity)
                    throw new System.Security.Authentication.AuthenticationException(Resources.IdentityIncorrect);

                // Updates the stored connection settings when the current link differs, so the
                // record remembers how the device was last reached.
                await CompareConnectionSettingAsync(device, ConnectionSetting);

                await ManagerDevice.GetDeviceComplexAsync(device, false);
            }

            // Cancellation is checked only after all steps, so a request made mid-way still lets
            // the database writes above finish.
            cancellationToken.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Функція перевіряє наявність змін в МАПІ регістрів.
        /// </summary>
        /// <param name="deviceType">Тип пристрою.</param>
        /// <param name="firmWare">Програмний файл.</param>
        private async Task CheckMapRegistersCrc(DeviceTypeModel deviceType, FirmWareModel firmWare)
        {
            try
            {
                // Missing inputs or a firmware without a CRC register skip the check quietly.
                if (deviceType == null || firmWare == null)
                    return;

                var registerModel = SqliteAccessService.RegisterProfiles.GetByCode(firmWare.Id, RegisterCodeEnum.RegistersMapCrc);

                if (registerModel == null)
                    return;

                var crc = await ManagerDevice.GetMapRegistersCrc(registerModel);

                // A CRC of 0 is treated as not reported; for example a device CRC of 0x1A2B
                // against a stored 0x1A2C shows the warning.
                if (crc > 0 && firmWare.MapRegistersCrc != crc)
                {
                    ShowMapNotMatch();
                }
            }
            catch { }
        }

        /// <summary>
        /// Kept in its own method, so the WPF message box assembly loads only when the warning is
        /// shown.
        /// </summary>
        private static void ShowMapNotMatch()
        {
            MessageBox.Show(Resources.MapNotMatch);
        }

        /// <summary>
        /// Upgrade firmware in database if need.
        /// </summary>
        private DeviceModel FirmwareUpgrade(DeviceModel device, ushort newfirmWareVersion)
        {
            // The lookup is limited to this device's type, unlike the version-only lookup in
            // DeviceConnectionProcess.
            var firmWareModel = SqliteAccessService.FirmWares.GetByVersion(device.DeviceTypeId, newfirmWareVersion);

            var isCancesResult = MessageBoxResult.Cancel;

            // Firmware not found.
            if (firmWareModel == null)
            {
                MessageBox.Show(Resources.UpdateSoftware,Resources.Update, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                return null;
            }

            // The prompt runs on the UI thread through the dispatcher and blocks until the user
            // answers.
            Dispather.Invoke(() =>
            {
                isCancesResult = MessageBox.Show(Application.Current.MainWindow,
                       $"{Resources.UpdateFirmwareInDatabase}",
                       $"{Resources.Update}", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            });

            // No and Cancel both decline the upgrade, so the caller raises a FirmwareUpgrade
            // error.
            if (isCancesResult != MessageBoxResult.Yes)
                return null;

            // Even after the user agrees, an unavailable version ends with a message and null, and
            // no database change is made.
            if (SqliteAccessService.FirmWares.IsAvailable(newfirmWareVersion) == false)
            {
                Dispather.Invoke(() =>
                {
                    MessageBox.Show(Application.Current.MainWindow, Resources.UpdateConfigurator, $"{Resources.Update}", MessageBoxButton.OK, MessageBoxImage.Hand);
                });
                return null;
            }
            else
            {
                return SqliteAccessService.Devices.FirmwareUpgrade(device, newfirmWareVersion);
            }
        }

        /// <summary>
        /// Create device in database.
        /// </summary>
        protected void CreateDevice(DeviceTypeModel deviceType, byte[] serialNumber, Type serialNumberType, ushort firmWareVersion)
        {
            DeviceModel deviceModel = null;

            // The firmware must be registered for this device type, or the device is not created.
            var firmWareModel = SqliteAccessService.FirmWares.GetByVersion(deviceType.Id, firmWareVersion);

            if (firmWareModel == null)
            {
                throw new ModbusServiceException(ExceptionType.FirmwareNotFound, string.Format(Resources.DeviceFirmwareVersionNotFound, firmWareVersion));
            }

            deviceModel = new DeviceModel()
            {
                Name = ManagerDevice.GetDeviceName(firmWareModel.Id),
                DeviceTypeId = deviceType.Id,
                FirmWareId = firmWareModel.Id,
                SerialNumber = serialNumber,
                DisplaySerialNumber = serialNumber.Convert<string>(serialNumberType),
                Created = DateTimeOffset.Now,
                ConnectionSetting = ConnectionSetting.Serialize()
            };

            // Add returns the stored model, which is the instance passed to Clone so the cloned
            // registers attach to the saved record.
            deviceModel = SqliteAccessService.Devices.Add(deviceModel);

            var profiles = SqliteAccessService.RegisterProfiles.GetAll(firmWareModel.Id);

            // Copies the firmware's register profiles into per-device registers; this must follow
            // Add.
            SqliteAccessService.Registers.Clone(profiles, deviceModel);
        }

        private bool DeviceExists(byte[] serialNumber, DeviceTypeEnum deviceType)
        {
            var res = SqliteAccessService.Devices.GetDeviceBySerialNumber(serialNumber, deviceType);
            return (res != null);
        }

        private async Task<bool> AuthorizationAsync(DeviceTypeModel deviceType, FirmWareModel firmWare, Func<DeviceTypeModel, IdentityModel> authentication)
        {
            var identity = authentication(deviceType);

            // A null identity means the user cancelled the login prompt, and it is reported as a
            // cancellation rather than as a failed login.
            if (identity == null)
                throw new OperationCanceledException();

            var result = await ManagerDevice.Authorization(deviceType, firmWare, identity);
            
            return result;
        }

        private async Task CompareConnectionSettingAsync(DeviceModel device, IConnectionSetting connectionSetting)
        {
            await Task.Run(() =>
            {
                try
                {
                    // The comparison and update run on a thread-pool task; any error is logged and
                    // not rethrown, so the connection still succeeds.
                    var newConnectionsSetting = connectionSetting.Serialize();

                    // update connection setting in DB
                    if (!device.ConnectionSetting.Compare(newConnectionsSetting))
                    {
                        device.ConnectionSetting = newConnectionsSetting;
                        SqliteAccessService.Devices.Update(device);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            });
        }

        public void Dispose()
        {
            // Both members are nulled after disposal, so a second Dispose call does nothing.
            if (ManagerDevice != null)
            {
                ManagerDevice.Dispose();
                ManagerDevice = null;
            }

            if (ConnectionSetting != null)
            {
                ConnectionSetting.Dispose();
                ConnectionSetting = null;
            }
        }

        /// <summary>
        /// Playback sessions get an offline manager that replays recorded data instead of using a
        /// Modbus link.
        /// </summary>
        private IManagerDevice GetManagerDevice(DiagnosticSessionPlayBackModel session, IDiagnosticSessionBroadcast broadcasting)
        {
            return new OfflineManagerDevice(session, SqliteAccessService, broadcasting, AuthService, Logger);
        }

        private IManagerDevice GetManagerDevice(DeviceTypeModel deviceType)
        {
            switch (deviceType.DeviceGroup.Code)
            {
                case DeviceGroupEnum.GasUltraSonic:
                    return new ManagerGasUltraSonic(deviceType, ConnectionSetting, SqliteAccessService, AuthService, Logger);

                case DeviceGroupEnum.LiquidCoriolis:
                    return new ManagerLiquidCoriolis(deviceType, ConnectionSetting, SqliteAccessService, AuthService, Logger);

                // Gas Coriolis devices use the same manager class as liquid Coriolis devices.
                case DeviceGroupEnum.GasCoriolis:
                    return new ManagerLiquidCoriolis(deviceType, ConnectionSetting, SqliteAccessService, AuthService, Logger);

                case DeviceGroupEnum.GasPitot:
                    return new ManagerGasPitot(deviceType, ConnectionSetting, SqliteAccessService, AuthService, Logger);

                case DeviceGroupEnum.LiquidUltraSonic:
                    return new ManagerLiquidUltraSonic(deviceType, ConnectionSetting, SqliteAccessService, AuthService, Logger);

                case DeviceGroupEnum.Secondary:
                    {
                        // Within the Secondary group the manager is chosen by device code: 300 and
                        // 500 get ManagerSecondary, 400 and 401 the authenticated variant, and any
                        // other code falls through to null.
                        if((int)deviceType.Code == 300) // TMKMHK
                            return new ManagerSecondary(deviceType, ConnectionSetting, SqliteAccessService, AuthService, Logger);

                        if ((int)deviceType.Code == 400) // T1
                            return new ModbusManagerAuthSecondary(deviceType, ConnectionSetting, SqliteAccessService, AuthService, Logger);

                        if ((int)deviceType.Code == 401) // T2
                            return new ModbusManagerAuthSecondary(deviceType, ConnectionSetting, SqliteAccessService, AuthService, Logger);

                        if ((int)deviceType.Code == 500) // TMKP/4
                            return new ManagerSecondary(deviceType, ConnectionSetting, SqliteAccessService, AuthService, Logger);
                    }
                    break;
            }

            return null;
        }

        public bool ConnectDevice(DiagnosticSessionPlayBackModel session, IDiagnosticSessionBroadcast broadcasting)
        {
            try
            {
                ManagerDevice = GetManagerDevice(session,broadcasting);
                // The serial number is looked up as a string, and the stored firmware must equal
                // the session's firmware or the session is rejected.
                var deviceModel = SqliteAccessService.Devices.GetDeviceWithFirmWare(session.SerialNumber.ToString(), session.DeviceTypeId, session.FirmWareId);

                if (deviceModel.FirmWare.Id != session.FirmWareId)
                {
                    throw new NotSupportedException(Resources.SessionNotSupported);
                }

                // Blocks until the device data has loaded; any exception, including a missing
                // device record, makes this method return false.
                Task.WaitAll(ManagerDevice.GetDeviceComplexAsync(deviceModel, false)); 

                return true;
            }
            catch 
            {
                return false;
            }         
        }

        public async Task DisconnectDeviceAsync()
        {
            await Task.Run(() =>
            {
                try
                {
                    // The master is resolved from the container, not from ConnectionSetting; when
                    // it is not connected the logoff is skipped.
                    var master = Container.Resolve<IModbus>();

                    if (master.IsConnected == false)
                        return;

                    // Any exception here, such as a null manager, is ignored, so this method never
                    // fails.
                    ManagerDevice.Logoff();
                }
                catch(Exception)
                {
                }
            });
        }

        /// <summary>
        /// Returns true when already disconnected or after logoff, and false on any exception.
        /// </summary>
        public bool DisconnectDevice()
        {
            try
            {
                var master = Container.Resolve<IModbus>();

                if (master.IsConnected == false)
                    return true;

                ManagerDevice.Logoff();
                return true;
            }
            catch { return false; }
        }

        public bool Reconnect(bool force = false)
        {
            // Requires ConnectionSetting, which is set only by ConnectDeviceAsync and cleared
            // after FindDevicesAsync or Dispose.
            return ConnectionSetting.Reconnect(force);
        }
    }
}
