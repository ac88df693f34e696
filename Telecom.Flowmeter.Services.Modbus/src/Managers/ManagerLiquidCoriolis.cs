/*
 * Drives a single-path liquid Coriolis flowmeter over Modbus: it reads the device name and handles
 * login, password change and logoff by writing a fixed-width login/password block and toggling
 * flag bits in an auth-control register. Register addresses come from the SQLite register profiles
 * for a firmware id, or from the connected device's register list. Authorization first sets the
 * Authorization flag in the auth-control register, then writes the credential block, then records
 * the login with the authentication service. ChangePassword and Logoff read the control register
 * first and write only if that read succeeds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using NModbus;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Modbus.Security;
using Resources = Telecom.Flowmeter.Services.Modbus.Properties.Resources;

namespace Telecom.Flowmeter.Services.Modbus.Managers
{
    internal class ManagerLiquidCoriolis : ManagerBase, IManagerDevice
    {
        #region Constants

        /// <summary>
        /// Field widths in bytes; both values are zero-padded to these lengths, giving a 32-byte
        /// credential block.
        /// </summary>
        private const int PASSWORD_LENGTH = 12;
        private const int LOGIN_LENGTH = 20;

        #endregion

        #region Fields

        private IMeasurePoint[] _MeasuringPoints;

        #endregion

        #region Constructors

        public ManagerLiquidCoriolis(
            DeviceTypeModel deviceType,
            IConnectionSetting connectionSettingModel,
            ISqliteAccessService sqliteAccessService,
            IAuthentication authenticationService,
            ILogger logger) : base(deviceType, connectionSettingModel, sqliteAccessService, authenticationService, logger)
        {
            // Assigns the checksum implementation used for this device type.
            Crc = new STMicroelectronicsCrc();
        }

        #endregion

        #region Methods

        #region Public Methods

        public override string GetDeviceName(int firmWareId)
        {
            RegisterProfileModel registerName =
                SqliteAccessService.RegisterProfiles.GetByCode(firmWareId, RegisterCodeEnum.DeviceName);

            // Reads the profile's NumberOfPoint registers starting at its address, then turns them
            // into a string through the Convert extensions.
            ushort[] readValue = ConnectionSettingModel.ModbusMaster.ReadHoldingRegisters(
                ConnectionSettingModel.SlaveAddress, registerName.Address, registerName.NumberOfPoint);

            return readValue.Convert().Convert<string>();
        }

        #endregion

        #region Protected methods

        protected override IMeasurePoint[] GetMeasuringPoints(ushort readNumberPath)
        {
            // The shown code ignores readNumberPath and builds one measuring point with one path.
            return new MeasurePoint[] { new MeasurePoint(1, new Path[] { new Path(1) }) };
        }

        protected override bool GetHasCross(ushort numberPath)
        {
            // This device type never reports a cross, whatever the path count.
            return false;
        }

        public override async Task<bool> Authorization(DeviceTypeModel deviceType, FirmWareModel firmWare, IdentityModel identity)
        {
            try
            {
                IEnumerable<RegisterProfileModel> registerProfiles = SqliteAccessService.RegisterProfiles.GetAll(firmWare.Id);

                // If no profile carries this code, registerAuth is null and the write below
                // throws, which propagates out of the method instead of returning false.
                RegisterProfileModel registerAuth = registerProfiles
                    .FirstOrDefault(row => row.RegisterCode != null && row.RegisterCode.Code == RegisterCodeEnum.Authorization);

                byte[] login = ModbusConverter.Encoding.GetBytes(identity.User.Login);
                byte[] password = ModbusConverter.Encoding.GetBytes(identity.Password);

                // Only the password is checked; a login longer than 20 bytes gives a negative
                // padding size at the next step, which throws.
                if (PASSWORD_LENGTH - password.Length < 0)
                {
                    throw new System.Exception(string.Format(Resources.PasswordLength, PASSWORD_LENGTH));
                }

                // Example: a 5-byte login gets 15 zero bytes appended, giving exactly 20.
                login = login.Concat(new byte[LOGIN_LENGTH - login.Length]).ToArray();

                password = password.Concat(new byte[PASSWORD_LENGTH - password.Length]).ToArray();

                // The login occupies bytes 0 to 19 and the password bytes 20 to 31.
                byte[] bytes = login.Concat(password).ToArray();

                // The auth-control flag is switched to Authorization before the credentials are
                // written.
                await SetSysControlAuthStateAsync(firmWare.Id);

                await ConnectionSettingModel.ModbusMaster.WriteMultipleRegistersAsync(
                    ConnectionSettingModel.SlaveAddress, registerAuth.Address, bytes.Convert());

                // Reached only after the register write succeeded.
                AuthenticationService.Login(identity.User, identity.Password);

                return true;
            }
            catch (SlaveException)
            {
                // A Modbus slave exception means the device refused the request, reported as a
                // failed login; any other exception is rethrown.
                return false;
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }


        private async Task SetSysControlAuthStateAsync(int firmWareId)
        {
            RegisterProfileModel authControlProfile =
                SqliteAccessService.RegisterProfiles.GetByCode(firmWareId, RegisterCodeEnum.AuthControl);

            ushort[] readResult = await ConnectionSettingModel.ModbusMaster.ReadHoldingRegistersAsync(
                ConnectionSettingModel.SlaveAddress, authControlProfile.Address,
                                          authControlProfile.NumberOfPoint);

            ushort[] values = readResult;
            // Reads the current control word, clears ChangePassword and Logoff, and sets
            // Authorization, keeping any other bits. Example: 5 (ChangePassword and Logoff)
            // becomes 2.
            AuthControlEnum read = ByteToEnum<AuthControlEnum>(values.ToArray().Convert());
            read &= ~(AuthControlEnum.ChangePassword);
            read &= ~(AuthControlEnum.Logoff);
            read |= AuthControlEnum.Authorization;

            // The flags are converted to a ushort through ChangeType before the single-register
            // write.
            await ConnectionSettingModel.ModbusMaster.WriteSingleRegisterAsync(
                ConnectionSettingModel.SlaveAddress, authControlProfile.Address,
                (ushort)System.Convert.ChangeType(read, System.TypeCode.UInt16));
        }

        public override bool ChangePassword(string login, string password)
        {
            try
            {
                RegisterModel registerAuthControl = ConnectedDevice.Registers
                   .FirstOrDefault(row => row.RegisterCode != null && row.RegisterCode.Code == RegisterCodeEnum.AuthControl);

                // Here the register comes from the connected device rather than from the firmware
                // profiles.
                PromiseResult<AuthControlEnum> readAuthControl = ReadCoils<AuthControlEnum>(registerAuthControl);

                RegisterModel registerAuth = ConnectedDevice.Registers
                    .FirstOrDefault(row => row.RegisterCode != null && row.RegisterCode.Code == RegisterCodeEnum.Authorization);

                byte[] loginBytes = ModbusConverter.Encoding.GetBytes(login);
                byte[] passwordBytes = ModbusConverter.Encoding.GetBytes(password);

                // No length check is made; an overlong login or password makes the padding size
                // negative, and the exception is caught below, giving false.
                loginBytes = loginBytes.Concat(new byte[LOGIN_LENGTH - loginBytes.Length]).ToArray();
                passwordBytes = passwordBytes.Concat(new byte[PASSWORD_LENGTH - passwordBytes.Length]).ToArray();

                byte[] bytes = loginBytes.Concat(passwordBytes).ToArray();

                // When the control register cannot be read, nothing is written and false is
                // returned.
                if (readAuthControl.IsSuccess)
                {
                    AuthControlEnum authControl = readAuthControl.Result;

                    // Example: a word of 2 (Authorization) becomes 1 (ChangePassword).
                    authControl &= ~AuthControlEnum.Logoff;
                    authControl &= ~AuthControlEnum.Authorization;
                    authControl |= AuthControlEnum.ChangePassword;

                    WriteCoils(registerAuthControl, authControl);

                    ConnectionSettingModel.ModbusMaster.WriteMultipleRegisters(
                        ConnectionSettingModel.SlaveAddress, registerAuth.Address, bytes.Convert());

                    // Logs the change as a parameter-changed event in the session.
                    Session.AddSessionDetail(Resources.ChangePassword, null, null, SessionEventTypeEnum.ParameterChanged);
                }

                return readAuthControl.IsSuccess;
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
                return false;
            }
        }

        public override void Logoff()
        {
            // The base logoff runs first, even when no device is connected.
            base.Logoff();

            try
            {
                if (ConnectedDevice == null) return;

                RegisterModel registerAuthControl = ConnectedDevice.Registers
                    .FirstOrDefault(row => row.RegisterCode != null && row.RegisterCode.Code == RegisterCodeEnum.AuthControl);

                PromiseResult<AuthControlEnum> readAuthControl = ReadCoils<AuthControlEnum>(registerAuthControl);

                RegisterModel registerAuth = ConnectedDevice.Registers
                    .FirstOrDefault(row => row.RegisterCode != null && row.RegisterCode.Code == RegisterCodeEnum.Authorization);

                // A zero-filled buffer sized two bytes per register clears the whole credential
                // block; 16 registers give 32 zero bytes.
                byte[] bytes = new byte[registerAuth.NumberOfPoint * 2];

                if (readAuthControl.IsSuccess)
                {
                    AuthControlEnum authControl = readAuthControl.Result;

                    authControl &= ~AuthControlEnum.ChangePassword;
                    authControl &= ~AuthControlEnum.Authorization;
                    // Example: a word of 3 (ChangePassword and Authorization) becomes 4 (Logoff).
                    authControl |= AuthControlEnum.Logoff;

                    WriteCoils(registerAuthControl, authControl);

                    WriteRegister(registerAuth, bytes);
                }
            }
            catch (System.Exception e)
            {
                // Failures are logged only; logoff does not report errors to the caller.
                Logger.Error(e);
            }
        }

        #endregion

        #endregion

        #region Nested Types

        /// <summary>
        /// Bit flags that match bits of the device's auth-control register, so several can be
        /// combined or cleared in one word.
        /// </summary>
        [System.Flags]
        public enum AuthControlEnum : ushort
        {
            ChangePassword = 1,
            Authorization = 2,
            Logoff = 4
        }

        #endregion
    }
}
