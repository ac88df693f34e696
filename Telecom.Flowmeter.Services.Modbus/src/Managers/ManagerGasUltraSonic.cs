/*
 * Talks Modbus to a gas ultrasonic flowmeter on top of ManagerBase. It reads the device name and
 * turns a raw path-configuration code into a path count and a cross flag. It also handles login,
 * logoff and password change on the meter. Authentication uses two register profiles, each looked
 * up by firmware and register code. One is an AuthControl word whose flag bits select the action;
 * the other is an Authorization block that holds a 20-byte login followed by a 12-byte password,
 * both padded with zeros. Each auth operation first sets the AuthControl word to its own flag and
 * only then writes to the credential block.
 */
using NLog;
using NModbus;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Modbus.Properties;
using Telecom.Flowmeter.Services.Modbus.Security;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Telecom.Flowmeter.Services.Modbus.Managers
{
    /// <summary>
    /// کلاس کنترل ترانس سونیک گاز
    /// </summary>
    internal class ManagerGasUltraSonic : ManagerBase, IManagerDevice
    {
        /// <summary>
        /// اعمالی که روی کنتور انجام میشود
        /// </summary>
        [Flags]
        public enum AuthControlEnum : UInt16 
        {
            /// <summary>
            /// Flag bits of the AuthControl word. Each operation below clears the other two bits
            /// and sets its own, and leaves any other bits of the word as they were read.
            /// </summary>
            ChangePassword = 0x0001,
            Authorization = 0x0002,
            Logoff = 0x0004,
        };

        /// <summary>
        /// طول پسورد
        /// </summary>
        private const int PASSWORD_LENGTH = 12;

        /// <summary>
        /// طول نام کاربری
        /// </summary>
        private const int LOGIN_LENGTH = 20;

        /// <summary>
        /// مدیریت کنترل جریان سنج
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="connectionSettingModel"></param>
        /// <param name="sqliteAccessService"></param>
        public ManagerGasUltraSonic(DeviceTypeModel deviceType,
                                    IConnectionSetting connectionSettingModel,
                                    ISqliteAccessService sqliteAccessService,
                                    IAuthentication authenticationService,
                                    ILogger logger) :
                                        base(deviceType, connectionSettingModel, sqliteAccessService, authenticationService, logger)
        {
            // Sets the CRC implementation that this manager holds in the base class Crc property.
            Crc = new STMicroelectronicsCrc();
        }

        /// <summary>
        /// دریافت نام مدل دستگاه
        /// </summary>
        /// <param name="firmWareId"></param>
        /// <returns></returns>
        public override string GetDeviceName(int firmWareId)
        {
            //پروفایل خواندن نوع مدل دستگاه
            RegisterProfileModel registerName = SqliteAccessService.RegisterProfiles.GetByCode(firmWareId, RegisterCodeEnum.DeviceName);
            // Synchronously reads NumberOfPoint holding registers starting at the profile address,
            // then turns them into a string through the Convert extension chain.
            return ConnectionSettingModel.ModbusMaster.ReadHoldingRegisters(ConnectionSettingModel.SlaveAddress,
                                                                            registerName.Address,
                                                                            registerName.NumberOfPoint).Convert().Convert<string>();
        }

        /// <summary>
        /// محاسبه تعداد مسیر های کنتور های مختلف
        /// </summary>
        /// <param name="readNumberPaths">مسیر خوانده شده از کنتور</param>
        /// <returns>مسیر ها</returns>
        protected override ushort GetNumberPaths(ushort readNumberPaths)
        {
            // Maps the raw code read from the meter to a path count. For example, 0x05 gives 4
            // paths and 0x08 gives 3. Any code not listed, including 0, falls back to 1 path.
            switch (readNumberPaths)
            {
                case 0X01:
                    return 1;

                case 0X02:
                case 0X04:
                    return 2;

                case 0X03:
                case 0X05:
                    return 4;

                case 0X06:
                    return 8;

                case 0X07:
                case 0X08:
                    return 3;

                default:
                    return 1;
            }
        }

        /// <summary>
        /// یافتن وجود داشتن متقاطع
        /// </summary>
        protected override bool GetHasCross(ushort numberPath)
        {
            // Only codes 0x04, 0x05, 0x06 and 0x08 count as crossed. Fed the same raw code as
            // GetNumberPaths, 0x04 gives 2 crossed paths, while 0x02 gives 2 paths without a
            // cross.
            switch (numberPath)
            {
                case 0X04:
                case 0X05:
                case 0X06:
                case 0X08:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// نوشتن رجیستری
        /// </summary>
        /// <param name="modbusMaster"></param>
        /// <param name="slaveAddress"></param>
        /// <param name="registerProfile"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static async Task<Promise> WriteRegisterAsync(IModbusMaster modbusMaster, byte slaveAddress, RegisterProfileModel registerProfile, byte[] defaultValue)
        {
            // Failures are returned inside the Promise, not thrown. Both catch branches build the
            // same failing Promise, so a timeout looks the same to the caller as any other error.
            try
            {
                if (registerProfile.RegisterSystemType == typeof(string))
                {
                    // String values are padded with zero bytes up to NumberOfPoint*2 bytes. For
                    // example, a 10-register profile with a 6-byte value gets 14 zero bytes
                    // appended. A value longer than the register span gives a negative array size,
                    // and that exception ends up in the returned Promise.
                    byte[] returnResult = defaultValue.Concat(new byte[registerProfile.NumberOfPoint * 2 - defaultValue.Length]).ToArray();
                    await modbusMaster.WriteMultipleRegistersAsync(slaveAddress, registerProfile.Address, returnResult.Convert());
                }
                else
                {
                    // Non-string values are written as given, so their byte length must already
                    // match the register layout.
                    await modbusMaster.WriteMultipleRegistersAsync(slaveAddress, registerProfile.Address, defaultValue.Convert());
                }
                // A Promise built with no arguments is what callers get when the write completed.
                return new Promise();
            }
            catch (TimeoutException ex)
            {
                return new Promise(exception: ex);
            }
            catch (Exception ex)
            {
                return new Promise(exception: ex);
            }
        }

        /// <summary>
        /// عملیات احراز هویت کنتور
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="firmWare"></param>
        /// <param name="identity"></param>
        public override async Task<bool> Authorization(DeviceTypeModel deviceType, FirmWareModel firmWare, IdentityModel identity)
        {
            try
            {
                //پروفایل ثبت نام شناسایی
                RegisterProfileModel registerAuth = SqliteAccessService.RegisterProfiles.GetByCode(firmWare.Id, RegisterCodeEnum.Authorization);

                //تبدیل login pass
                byte[] login = ModbusConverter.Encoding.GetBytes(identity.User.Login);
                byte[] pass = ModbusConverter.Encoding.GetBytes(identity.Password);

                // The password length is checked before padding, so a password that is too long
                // raises the resource message. The login has no such check: a login longer than 20
                // bytes makes the padding below throw, and that exception is rethrown to the
                // caller.
                if ((PASSWORD_LENGTH) - pass.Length < 0)
                {
                    throw new Exception(string.Format(Resources.PasswordLength, PASSWORD_LENGTH));
                }

                //چسباندن جدول پسورد
                login = login.Concat(new byte[LOGIN_LENGTH - login.Length]).ToArray();
                // For example, a 5-byte password gets 7 zero bytes. The 20-byte login plus the
                // 12-byte password make 32 bytes, which Convert packs into 16 registers.
                pass = pass.Concat(new byte[PASSWORD_LENGTH - pass.Length]).ToArray();

                //چسباندن جدول نام کاربری و پسورد
                byte[] user_pass = login.Concat(pass).ToArray();

                //تنظیم وضعیت کنترل احراز هویت کنتور
                await SetSysControlAuthStateAsync(deviceType.Id, firmWare.Id);

                // This write comes after SetSysControlAuthStateAsync, so the control word already
                // says Authorization when the credentials reach the meter.
                await ConnectionSettingModel.ModbusMaster.WriteMultipleRegistersAsync(ConnectionSettingModel.SlaveAddress,
                                                                                       registerAuth.Address,
                                                                                       user_pass.Convert());

                // The local login in AuthenticationService happens only after the device write
                // succeeded. A SlaveException returns false without a local login, and any other
                // error reaches the caller.
                AuthenticationService.Login(identity.User, identity.Password);
                return true;
            }
            catch (SlaveException)
            {
                return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// تنظیم وضعیت کنترل احراز هویت کنتور
        /// </summary>
        /// <param name="deviceTypeId"></param>
        /// <param name="firmWareId"></param>
        /// <returns></returns>
        private async Task SetSysControlAuthStateAsync(int deviceTypeId, int firmWareId)
        {
            //پروفایل وضعیت کنترل احراز هویت کنتور
            RegisterProfileModel authControlProfile = SqliteAccessService.RegisterProfiles.GetByCode(firmWareId, RegisterCodeEnum.AuthControl);

            //مقادیر حاظر
            ushort[] currentValue = await ConnectionSettingModel.ModbusMaster.ReadHoldingRegistersAsync(ConnectionSettingModel.SlaveAddress,
                                                                                    authControlProfile.Address,
                                                                                    authControlProfile.NumberOfPoint);
            currentValue = currentValue.ToArray();

            //مقدار حاظر را تبدیل به اینام میکنیم
            AuthControlEnum authControlStatus = ByteToEnum<AuthControlEnum>(currentValue.Convert());
            // For example, a read value of 0x0005 (ChangePassword and Logoff) becomes 0x0002. Bits
            // outside the three flags are kept.
            authControlStatus &=~ AuthControlEnum.ChangePassword;
            authControlStatus &= ~AuthControlEnum.Logoff;
            authControlStatus |= AuthControlEnum.Authorization;

            //حالت جدید را واژگذاری میکنیم
            await ConnectionSettingModel.ModbusMaster.WriteSingleRegisterAsync(ConnectionSettingModel.SlaveAddress,
                                                                                authControlProfile.Address,
                                                                                (UInt16)Convert.ChangeType(authControlStatus, TypeCode.UInt16));
        }

        /// <summary>
        /// عملیات خروج از حساب کاربری دستگاه
        /// </summary>
        public override void Logoff()
        {
            // The base logoff runs first, whether or not a device is connected. Any later error is
            // only logged, so Logoff never throws from here.
            base.Logoff();
            try
            {
                // With no connected device there are no register profiles to write, so only the
                // base logoff takes effect.
                if (ConnectedDevice == null)
                    return;

                //مقادیر کویل برای لاگ اوت
                var authControlProfile = ConnectedDevice.Registers.FirstOrDefault(a => a.RegisterCode?.Code == RegisterCodeEnum.AuthControl);
                // The read result is checked through IsSuccess below. If the read fails, neither
                // the control word nor the credential block is written.
                PromiseResult<AuthControlEnum> authControlPromise = ReadCoils<AuthControlEnum>(authControlProfile);

                //پروفایل پاک کردن نام کاربر و رمز ورود
                var authProfile = ConnectedDevice.Registers.FirstOrDefault(a => a.RegisterCode?.Code == RegisterCodeEnum.Authorization);

                //مقدار دهی صفر به نام کاربر و رمز ورود
                byte[] defaultValue = new byte[authProfile.NumberOfPoint * 2];

                // defaultValue is a zero-filled buffer covering the whole Authorization block, so
                // the stored login and password are overwritten with zeros.
                if (authControlPromise.IsSuccess)
                {
                    AuthControlEnum currentValue = authControlPromise.Result;
                    // For example, 0x0003 (ChangePassword and Authorization) becomes 0x0004.
                    currentValue &=~ AuthControlEnum.ChangePassword;
                    currentValue &= ~AuthControlEnum.Authorization;
                    currentValue |= AuthControlEnum.Logoff;

                    // The control word is switched to Logoff before the credential block is
                    // zeroed.
                    WriteCoils(authControlProfile, currentValue, true);
                    WriteRegister(authProfile, defaultValue, true);
                }
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
        }

        /// <summary>
        /// تغییر کلمه عبور کنتور
        /// </summary>
        /// <param name="login"></param>
        /// <param name="password"></param>
        /// <returns>نتیجه تغییر کلمه عبور</returns>
        public override bool ChangePassword(string login, string password)
        {
            try
            {
                //پروفایل تغییر پسورد
                var authControlProfile = ConnectedDevice.Registers.FirstOrDefault(a => a.RegisterCode?.Code == RegisterCodeEnum.AuthControl);
                // This follows the same read-then-check pattern as Logoff: nothing is written
                // unless this read succeeds.
                PromiseResult<AuthControlEnum> authControlPromise = ReadCoils<AuthControlEnum>(authControlProfile);

                //پروفایل نام کاربری و پسورد جدید
                var authProfile = ConnectedDevice.Registers.FirstOrDefault(a => a.RegisterCode?.Code == RegisterCodeEnum.Authorization);

                //طول نام کاربری و پسورد
                int userPassLen = authProfile.NumberOfPoint * 2 / 3;

                //نام کاربری
                byte[] logBytes = ModbusConverter.Encoding.GetBytes(login);
                // Neither the login nor the password is length-checked here. Anything longer than
                // 20 or 12 bytes gives a negative array size, which is caught below and makes the
                // method return false.
                logBytes = logBytes.Concat(new byte[LOGIN_LENGTH - logBytes.Length]).ToArray();

                //پسورد
                byte[] passBytes = ModbusConverter.Encoding.GetBytes(password);
                passBytes = passBytes.Concat(new byte[PASSWORD_LENGTH - passBytes.Length]).ToArray();

                //ادغام کردن نام کاربری با پسورد
                //چسباندن جدول پسورد
                byte[] value = logBytes.Concat(passBytes).ToArray();

                // For example, a read value of 0x0002 (Authorization) becomes 0x0001 before the
                // new credentials are written.
                if (authControlPromise.IsSuccess)
                {
                    AuthControlEnum authControlNewValue = authControlPromise.Result;
                    authControlNewValue &=~ AuthControlEnum.Authorization;
                    authControlNewValue &= ~AuthControlEnum.Logoff;
                    authControlNewValue |= AuthControlEnum.ChangePassword;
                    WriteCoils(authControlProfile, authControlNewValue, true);
                    // This synchronous write sends 32 bytes, i.e. 16 registers, to the
                    // Authorization address after the control word has been set to ChangePassword.
                    ConnectionSettingModel.ModbusMaster.WriteMultipleRegisters(ConnectionSettingModel.SlaveAddress, authProfile.Address, value.Convert());

                    // The session entry is added only after both writes returned. If either write
                    // throws, the catch returns false and no entry is recorded.
                    Session.AddSessionDetail(Resources.ChangePassword);
                }
                // Once the code gets this far without an exception, the result depends only on
                // whether the control word could be read.
                return authControlPromise.IsSuccess;
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return false;
            }
        }
    }
}
