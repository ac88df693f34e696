/*
 * Runs the login, password-change and logoff steps for a single-path gas device over Modbus,
 * building on ManagerBase. Each of the three steps first reads the AuthControl register. It then
 * clears the other two mode bits, sets its own bit and writes the register back. After that it
 * writes the Authorization register: login and password for login or password change, and zeros
 * for logoff. Authorization finds its registers by firmware id through SqliteAccessService, while
 * ChangePassword and Logoff use the registers of ConnectedDevice.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Modbus.Properties;
using Telecom.Flowmeter.Services.Modbus.Security;
using NLog;
// ReSharper disable ConvertTypeCheckPatternToNullCheck
// ReSharper disable ForCanBeConvertedToForeach
// ReSharper disable AccessToPropertyWhichIsItsOwnBackingField

namespace Telecom.Flowmeter.Services.Modbus.Managers
{
    internal class ManagerGasPitot : ManagerBase, IManagerDevice
    {
        /// <summary>
        /// Authorization pads the password to 12 bytes and the login to 20, so the block it writes
        /// is 32 bytes, or 16 registers.
        /// </summary>
        private const int PASSWORD_LENGTH = 12;
        private const int LOGIN_LENGTH = 20;

        public ManagerGasPitot(DeviceTypeModel deviceType, IConnectionSetting connectionSettingModel,
            ISqliteAccessService sqliteAccessService, IAuthentication authenticationService, ILogger logger) : base(
            deviceType, connectionSettingModel, sqliteAccessService, authenticationService, logger)
        {
            Crc = new STMicroelectronicsCrc();
        }

        /// <summary>
        /// The layout is fixed: readNumberPath is ignored, and the result is always one measuring
        /// point numbered 1 with one path numbered 1.
        /// </summary>
        protected override IMeasurePoint[] GetMeasuringPoints(ushort readNumberPath)
        {
            return new IMeasurePoint[]
            {
                new MeasurePoint(1, new[]
                {
                    new Path(1)
                })
            };
        }

        protected override bool GetHasCross(ushort numberPath)
        {
            return false;
        }

        public override async Task<bool> Authorization(DeviceTypeModel deviceType, FirmWareModel firmWare,
            IdentityModel identity)
        {
            try
            {
                var registerProfiles = SqliteAccessService.RegisterProfiles.GetAll(firmWare.Id);
                var registerAuth = registerProfiles.FirstOrDefault(x => x.RegisterCode?.Code == RegisterCodeEnum.Authorization);
                var bytesLogin = ModbusConverter.Encoding.GetBytes(identity.User.Login);
                var bytesPassword = ModbusConverter.Encoding.GetBytes(identity.Password);
                // A password that encodes to more than 12 bytes is rejected before anything is
                // sent to the device.
                if (PASSWORD_LENGTH - bytesPassword.Length < 0)
                {
                    throw new Exception(string.Format(Resources.PasswordLength, PASSWORD_LENGTH));
                }

                // Zero bytes fill the login up to 20 bytes and the password up to 12; for example,
                // a 5-byte login gets 15 zero bytes appended before the password bytes follow.
                bytesLogin = bytesLogin.Concat(new byte[LOGIN_LENGTH - bytesLogin.Length]).ToArray();
                bytesPassword = bytesPassword.Concat(new byte[PASSWORD_LENGTH - bytesPassword.Length]).ToArray();
                var totalBytes = bytesLogin.Concat(bytesPassword).ToArray();

                // The control register is switched to authorization mode before the credentials
                // are written.
                await SetSysControlAuthStateAsync(firmWare.Id);

                await ConnectionSettingModel.ModbusMaster.WriteMultipleRegistersAsync(
                    ConnectionSettingModel.SlaveAddress, registerAuth.Address, totalBytes.Convert());

                // The local login is recorded only after the device has accepted the write. A
                // Modbus slave exception gives false, while any other error goes up to the caller.
                AuthenticationService.Login(identity.User, identity.Password);
                return true;
            }
            catch (NModbus.SlaveException)
            {
                return false;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private async Task SetSysControlAuthStateAsync(int firmWareId)
        {
            var authControlProfile = SqliteAccessService.RegisterProfiles.GetByCode(firmWareId, RegisterCodeEnum.AuthControl);
            var readBytes = await ConnectionSettingModel.ModbusMaster.ReadHoldingRegistersAsync(
                ConnectionSettingModel.SlaveAddress, authControlProfile.Address, authControlProfile.NumberOfPoint);
            readBytes = readBytes.Cast<ushort>().ToArray();
            var authControl = ByteToEnum<AuthControlEnum>(readBytes.Convert());
            // Clears ChangePassword and Logoff, then sets Authorization, keeping any other bits. A
            // read of 0x0005 becomes 0x0004, then 0x0000, then 0x0002.
            authControl &= (AuthControlEnum)0xFFFE;
            authControl &= (AuthControlEnum)0xFFFB;
            authControl |= AuthControlEnum.Authorization;
            await ConnectionSettingModel.ModbusMaster.WriteSingleRegisterAsync(
                ConnectionSettingModel.SlaveAddress, authControlProfile.Address,
                (ushort)Convert.ChangeType(authControl, TypeCode.UInt16));
        }

        public override bool ChangePassword(string login, string password)
        {
            try
            {
                var registerControl = ConnectedDevice.Registers.FirstOrDefault(x =>
                    x.RegisterCode?.Code == RegisterCodeEnum.AuthControl);
                var promise = this.ReadCoils<AuthControlEnum>(registerControl);
                var registerAuth = ConnectedDevice.Registers.FirstOrDefault(x =>
                    x.RegisterCode?.Code == RegisterCodeEnum.Authorization);
                // Two thirds of the register's bytes go to the login and one third to the
                // password. With 18 registers, length is 12, so the login is padded to 24 bytes
                // and the password to 12, filling all 36 bytes.
                var length = registerAuth.NumberOfPoint * 2 / 3;
                var bytesLogin = ModbusConverter.Encoding.GetBytes(login);
                var bytesPassword = ModbusConverter.Encoding.GetBytes(password);
                var bytesLoginFull = bytesLogin.Concat(new byte[length * 2 - login.Length]).ToArray();
                bytesPassword = bytesPassword.Concat(new byte[length - password.Length]).ToArray();
                var bytes = bytesLoginFull.Concat(bytesPassword).ToArray();
                // If the control register cannot be read, nothing is written, and the method
                // returns false. An exception also gives false.
                if (promise.IsSuccess)
                {
                    var authControl = promise.Result;
                    // Clears Logoff and Authorization and sets ChangePassword, and this is written
                    // before the new credentials are sent.
                    authControl &= (AuthControlEnum)0xFFFB;
                    authControl &= (AuthControlEnum)0xFFFD;
                    authControl |= AuthControlEnum.ChangePassword;
                    WriteCoils(registerControl, authControl, true);
                    ConnectionSettingModel.ModbusMaster.WriteMultipleRegisters(ConnectionSettingModel.SlaveAddress,
                        registerAuth.Address, bytes.Convert());
                    Session.AddSessionDetail(Resources.ChangePassword);
                }

                return promise.IsSuccess;
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
                return false;
            }
        }

        public override void Logoff()
        {
            // The base logoff always runs first, even when no device is connected or the device
            // writes below fail. Errors after it are only logged.
            base.Logoff();
            try
            {
                if (ConnectedDevice == null)
                {
                    return;
                }

                var registerControl = ConnectedDevice.Registers.FirstOrDefault(x =>
                    x.RegisterCode?.Code == RegisterCodeEnum.AuthControl);
                var promise = this.ReadCoils<AuthControlEnum>(registerControl);
                var registerAuth = ConnectedDevice.Registers.FirstOrDefault(x =>
                    x.RegisterCode?.Code == RegisterCodeEnum.Authorization);
                // An all-zero block the size of the Authorization register is written over it,
                // replacing the credentials sent at login.
                var bytes = new byte[registerAuth.NumberOfPoint * 2];
                if (promise.IsSuccess)
                {
                    var authControl = promise.Result;
                    // Clears ChangePassword and Authorization and sets Logoff. If the control
                    // register cannot be read, neither register is written.
                    authControl &= (AuthControlEnum)0xFFFE;
                    authControl &= (AuthControlEnum)0xFFFD;
                    authControl |= AuthControlEnum.Logoff;
                    WriteCoils(registerControl, authControl, true);
                    WriteRegister(registerAuth, bytes, true);
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        /// <summary>
        /// Each flag is one bit of the AuthControl register. The masks 0xFFFE, 0xFFFD and 0xFFFB
        /// used above clear ChangePassword, Authorization and Logoff respectively.
        /// </summary>
        [Flags]
        public enum AuthControlEnum : ushort
        {
            ChangePassword = 0x0001,
            Authorization = 0x0002,
            Logoff = 0x0004,
        }
    }
}
