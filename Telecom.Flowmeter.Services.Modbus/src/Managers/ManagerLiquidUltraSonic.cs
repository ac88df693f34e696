using System;
using System.Linq;
using System.Threading.Tasks;

using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Modbus.Security;

using NLog;

using NModbus;

using static Telecom.Flowmeter.Services.Modbus.Properties.Resources;

namespace Telecom.Flowmeter.Services.Modbus.Managers
{
    /// <inheritdoc />
    /// <summary>
    /// Менеджер УЗР
    /// </summary>
    internal class ManagerLiquidUltraSonic : ManagerBase, IManagerDevice
    {
        #region constants

        /// <summary>
        /// Размер пароля
        /// </summary>
        private const int PASSWORD_LENGTH = 12;

        /// <summary>
        /// Размер логина
        /// </summary>
        private const int LOGIN_LENGTH = 20;

        #endregion constants

        /// <inheritdoc />
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="deviceType">Тип устройства</param>
        /// <param name="connectionSettingModel">Настройки подключения</param>
        /// <param name="sqliteAccessService">Доступ к Sqlite</param>
        /// <param name="authenticationService">Модуль аутентификации</param>
        /// <param name="logger">Логгирование</param>
        public ManagerLiquidUltraSonic(DeviceTypeModel deviceType, IConnectionSetting connectionSettingModel, ISqliteAccessService sqliteAccessService, IAuthentication authenticationService, ILogger logger) : base(deviceType, connectionSettingModel, sqliteAccessService, authenticationService, logger)
        {
            // This device uses its own CRC variant rather than the default one.
            Crc = new STMicroelectronicsCrc();
        }

        /// <summary>
        /// Возвращает наличие креста
        /// </summary>
        /// <param name="numberPath">Код ниток</param>
        /// <returns></returns>
        protected override bool GetHasCross(ushort numberPath)
        {
            // Only path codes 4 and 5 have a cross layout; with the mapping below they mean 2
            // paths and 3 paths respectively.
            if (numberPath == 4 || numberPath == 5)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Возвращает количество ниток
        /// </summary>
        /// <param name="readNumberPaths">Код ниток прочитанный с прибора</param>
        /// <returns></returns>
        protected override ushort GetNumberPaths(ushort readNumberPaths)
        {
            // Turns the device's path code into a path count: codes 2 and 4 give 2 paths, codes 3,
            // 5 and 6 give 3 paths.
            switch (readNumberPaths)
            {
                case 1: return 1;
                case 2:
                case 4: return 2;
                case 3:
                case 5:
                case 6: return 3;
            }
            // Unknown codes, including 0, are treated as a single path.
            return 1;
        }

        /// <inheritdoc />
        /// <summary>
        /// Возвращает имя устройства
        /// </summary>
        public override string GetDeviceName(int firmWareId)
        {
            RegisterProfileModel registerProfileModel = SqliteAccessService.RegisterProfiles.GetByCode(firmWareId, RegisterCodeEnum.DeviceName);
            // Without a register profile for this firmware the fixed default name is returned and
            // the bus is not read.
            return registerProfileModel == null ? UzsName : ModbusConverter.Convert<string>(ModbusConverter.Convert(ConnectionSettingModel.ModbusMaster.ReadHoldingRegisters(ConnectionSettingModel.SlaveAddress, registerProfileModel.Address, registerProfileModel.NumberOfPoint)));
        }

        /// <inheritdoc />
        /// <summary>
        /// Авторизация на приборе
        /// </summary>
        /// <param name="deviceType">Тип устройства выбранный в приложении</param>
        /// <param name="firmWare">Прошивка выбранная в приложении</param>
        /// <param name="identity">Логинпассворд</param>
        /// <returns></returns>
        public override async Task<bool> Authorization(DeviceTypeModel deviceType, FirmWareModel firmWare, IdentityModel identity)
        {
            try
            {
                var registerAuth = SqliteAccessService.RegisterProfiles.GetByCode(firmWare.Id, RegisterCodeEnum.Authorization);
                var login = ModbusConverter.Encoding.GetBytes(identity.User.Login);
                var password = ModbusConverter.Encoding.GetBytes(identity.Password);
                // An over-long password is rejected with a readable message. An over-long login is
                // not checked here and instead fails on the negative array size below.
                if (PASSWORD_LENGTH - password.Length < 0)
                {
                    throw new System.Exception(string.Format(PasswordLength, PASSWORD_LENGTH));
                }
                // Pads with zero bytes to fixed widths of 20 bytes for the login and 12 for the
                // password, 32 bytes in all, matching the register layout.
                login = login.Concat(new byte[LOGIN_LENGTH - login.Length]).ToArray();
                password = password.Concat(new byte[PASSWORD_LENGTH - password.Length]).ToArray();
                var buffer = login.Concat(password).ToArray();
                // The authorization flag is written before the credentials, so the device is
                // already in authorization mode when the login and password arrive.
                await SetSysControlAuthStateAsync(deviceType.Id, firmWare.Id);
                await ConnectionSettingModel.ModbusMaster.WriteMultipleRegistersAsync(ConnectionSettingModel.SlaveAddress, registerAuth.Address, ModbusConverter.Convert(buffer));
                // The local session is opened only after the device has accepted the write.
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
        /// Устанавливает регистр системного управления для авторизации.
        /// По шине посылается установленный бит и также посылается авторизация.
        /// </summary>
        /// <param name="deviceTypeId">Тип устройства</param>
        /// <param name="firmWareId">Прошивка</param>
        private async Task SetSysControlAuthStateAsync(int deviceTypeId, int firmWareId)
        {
            var authControlProfile = SqliteAccessService.RegisterProfiles.GetByCode(firmWareId, RegisterCodeEnum.AuthControl);
            var result = (await ConnectionSettingModel.ModbusMaster.ReadHoldingRegistersAsync(ConnectionSettingModel.SlaveAddress, authControlProfile.Address, authControlProfile.NumberOfPoint)).ToArray();
            var currentState = ByteToEnum<AuthControlEnum>(ModbusConverter.Convert(result));
            // очищаем состояние от предыдущих действий
            currentState &= (AuthControlEnum)0xFFFE;
            // Clears bit 0x04 (Logoff). The line above clears bit 0x01 (ChangePassword), so after
            // the OR below only Authorization is requested among the three known bits; other bits
            // of the register are kept as read.
            currentState &= (AuthControlEnum)0xFFFB;
            currentState |= AuthControlEnum.Authorization;
            await ConnectionSettingModel.ModbusMaster.WriteSingleRegisterAsync(ConnectionSettingModel.SlaveAddress, authControlProfile.Address, (ushort)Convert.ChangeType(currentState, TypeCode.UInt16));
        }

        /// <summary>
        /// Изменение пароля
        /// </summary>
        /// <param name="login">Логин</param>
        /// <param name="password">Пароль</param>
        /// <returns></returns>
        public override bool ChangePassword(string login, string password)
        {
            try
            {
                var sysControlRegister = ConnectedDevice.Registers.FirstOrDefault(a => a.RegisterCode?.Code == RegisterCodeEnum.AuthControl);
                var authControlPromiseResult = ReadCoils<AuthControlEnum>(sysControlRegister);
                var passwordRegister = ConnectedDevice.Registers.FirstOrDefault(a => a.RegisterCode?.Code == RegisterCodeEnum.Authorization);
                // The same layout as the login: the login padded to LOGIN_LENGTH (20) bytes and the
                // password to PASSWORD_LENGTH (12), 32 bytes in all.
                var loginBytes = ModbusConverter.Encoding.GetBytes(login);
                var passwordBytes = ModbusConverter.Encoding.GetBytes(password);
                // A login or password longer than its share makes the array size negative and
                // throws; that exception is caught below and turns into a false result.
                loginBytes = loginBytes.Concat(new byte[LOGIN_LENGTH - loginBytes.Length]).ToArray();
                passwordBytes = passwordBytes.Concat(new byte[PASSWORD_LENGTH - passwordBytes.Length]).ToArray();
                var buffer = loginBytes.Concat(passwordBytes).ToArray();
                // If reading the control register fails, nothing is written and the method
                // returns false.
                if (authControlPromiseResult.IsSuccess)
                {
                    var state = authControlPromiseResult.Result;
                    // очищаем состояние от предыдущих действий
                    state &= (AuthControlEnum)0xFFFB;
                    // Clears bit 0x02 (Authorization) and, with the line above, bit 0x04 (Logoff),
                    // so only ChangePassword is requested. Bit 0x01 is left as read and set again
                    // below, so the write always has exactly 0x01 set among these three bits.
                    state &= (AuthControlEnum)0xFFFD;
                    state |= AuthControlEnum.ChangePassword;
                    WriteCoils(sysControlRegister, state, true);
                    ConnectionSettingModel.ModbusMaster.WriteMultipleRegisters(ConnectionSettingModel.SlaveAddress, passwordRegister.Address, ModbusConverter.Convert(buffer));
                    Session.AddSessionDetail(Properties.Resources.ChangePassword);
                }
                return authControlPromiseResult.IsSuccess;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        /// <summary>
        ///     Регистр системного управления.
        /// </summary>
        [Flags]
        public enum AuthControlEnum : ushort
        {
            /// <summary>
            ///     Установленный бит требует изменить пароль.
            /// </summary>
            ChangePassword = 0x01,
            /// <summary>
            ///     Установленный бит требует произвести авторизацию.
            /// </summary>
            Authorization = 0x02,
            /// <summary>
            ///     Установленный бит требует произвести Выход.
            /// </summary>
            Logoff = 0x04,
        }
    }
}
