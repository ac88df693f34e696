/*
 * Checks a user's access against a Modbus device and changes the device password by reading and
 * writing holding registers, which it finds through register profiles keyed by register code.
 * Authorization loads the firmware's profiles, compares the given password with the one stored on
 * the device, and for users with a password writes that password and then the current local date
 * and time before logging in through the authentication service. The date-time write needs the six
 * last-auth registers to be contiguous and to start at the year register. ChangePassword writes a
 * new password to the connected device and records a session event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Properties;
using NLog;
using NModbus;
namespace Telecom.Flowmeter.Services.Modbus.Managers
{
    internal class ModbusManagerAuthSecondary : ManagerSecondary
    {
        /// <summary>
        /// The password field on the device is 8 bytes long: shorter encodings are padded with zero
        /// bytes, and longer ones throw before anything is written.
        /// </summary>
        private const int PASSWORD_LENGTH = 8;
        public ModbusManagerAuthSecondary(DeviceTypeModel deviceType, IConnectionSetting connectionSettingModel,
            ISqliteAccessService sqliteAccessService, IAuthentication authenticationService, ILogger logger)
            : base(deviceType, connectionSettingModel, sqliteAccessService, authenticationService, logger) { }
        /// <summary>
        /// The firmware id is ignored, so every firmware gets the device type's name.
        /// </summary>
        public override string GetDeviceName(int firmWareId)
        {
            return DeviceType.Name;
        }
        public override async Task<bool> Authorization(DeviceTypeModel deviceType, FirmWareModel firmWareModel, IdentityModel identity)
        {
            // The work runs inside Task.Run; a SlaveException from the device makes the result
            // false, and any other exception escapes to the caller.
            var result = await Task.Run(async () =>
            {
                try
                {
                    var registersProfile = SqliteAccessService.RegisterProfiles.GetAll(firmWareModel.Id);
                    bool validAccessLevel = ValidateAccessLevel(registersProfile, identity);

                    // A user with a password must match the device password before anything is
                    // written. A user without one is logged in even when the check fails, but only
                    // after a 22 second delay.
                    if (identity.User.HasPassword)
                    {
                        if (!validAccessLevel)
                            return false;
                        SendPasswordToDevice(registersProfile, identity);
                        SendAuthDatetimeToDevice(registersProfile);
                    }
                    else if (!validAccessLevel)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(22));
                    }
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
            });
            return result;
        }
        private bool ValidateAccessLevel(IEnumerable<RegisterProfileModel> registersProfile, IdentityModel identity)
        {
            // First throws if no profile has the Password_Change code; that exception is not a
            // SlaveException, so Authorization rethrows it.
            var accesLevelRegister = registersProfile.First(a => a.RegisterCode?.Code == RegisterCodeEnum.Password_Change);
            var buffer = ConnectionSettingModel.ModbusMaster.ReadHoldingRegisters(ConnectionSettingModel.SlaveAddress, accesLevelRegister.Address, accesLevelRegister.NumberOfPoint).Convert();
            // An empty read or a zero first byte grants access without comparing passwords.
            if (buffer.Length == 0 || buffer[0] == 0) return true;
            var password = buffer.Convert<string>(); // Преобразуем массив байт в строку
            // string.Equals is an exact, case-sensitive ordinal comparison.
            return identity.Password.Equals(password);
        }
        private void SendPasswordToDevice(IEnumerable<RegisterProfileModel> registersProfile, IdentityModel identity)
        {
            // Превращаем пароль в массив байт, дополняем нулями до нужной длины
            var passwordArray = ModbusConverter.Encoding.GetBytes(identity.Password);
            // Example: a 3-byte encoded password gives a fill length of 5, so 5 zero bytes are
            // appended to make 8 bytes before conversion to registers.
            var passwordFillLength = PASSWORD_LENGTH - passwordArray.Length;
            if (passwordFillLength < 0) throw new Exception(string.Format(Resources.PasswordLength, PASSWORD_LENGTH));
            passwordArray = passwordArray.Concat(new byte[passwordFillLength]).ToArray();
            var passwordRegisters = ModbusConverter.Convert(passwordArray).ToArray();
            // Записываем данные в устройство
            var passwordRegister = registersProfile.First(a => a.RegisterCode?.Code == RegisterCodeEnum.Password_Change);
            ConnectionSettingModel.ModbusMaster.WriteMultipleRegisters(ConnectionSettingModel.SlaveAddress, passwordRegister.Address, passwordRegisters);
        }
        private void SendAuthDatetimeToDevice(IEnumerable<RegisterProfileModel> registersProfile)
        {
            // Each lookup uses First, so any missing last-auth register code throws
            // InvalidOperationException.
            Func<RegisterCodeEnum, RegisterProfileModel> registerProfileByRegisterCode = (registerCode) =>
            {
                return registersProfile.First(a => a.RegisterCode?.Code == registerCode);
            };
            // Лежат нужные нам регистры в правильно порядке по своим адресам
            List<RegisterProfileModel> maybeCorrectRegistersProfile = new List<RegisterProfileModel>()
            {
                registerProfileByRegisterCode(RegisterCodeEnum.LastAuthTimeYear),
                registerProfileByRegisterCode(RegisterCodeEnum.LastAuthTimeMonth),
                registerProfileByRegisterCode(RegisterCodeEnum.LastAuthTimeDay),
                registerProfileByRegisterCode(RegisterCodeEnum.LastAuthTimeHour),
                registerProfileByRegisterCode(RegisterCodeEnum.LastAuthTimeMinute),
                registerProfileByRegisterCode(RegisterCodeEnum.LastAuthTimeSecond),
            }.OrderBy(a => a.Address).ToList();
            // After the address sort, these are the lowest and highest addresses of the six
            // registers, which bound the single write.
            ushort startAddress = maybeCorrectRegistersProfile.First().Address;
            ushort endAddress = maybeCorrectRegistersProfile.Last().Address;

            // Проверяем правильное начало
            if (maybeCorrectRegistersProfile.First() != registerProfileByRegisterCode(RegisterCodeEnum.LastAuthTimeYear))
                throw new Exception(Resources.ErrorWritingRegistersPreparedDataInvalid);
            // Проверяем, что между startAddress и endAddress нет посторонних регистров
            if (registersProfile.Where(a => a.Address >= startAddress && a.Address <= endAddress).OrderBy(a => a.Address).ToList().Except(maybeCorrectRegistersProfile).Any())
                throw new Exception(Resources.ErrorWritingRegistersPreparedDataInvalid);
            // Необходимо проверить, что в нашем определении адресов указанных регистров нет пропусков по адресам,
            // иначе мы не можем записать это непрерывным потоком
            if (HasGaps(maybeCorrectRegistersProfile))
                throw new Exception(Resources.ErrorImpossibleWriteInextricably);

            // Формируем массив ushort[] из нужных данных авторизации и записываем в устройство
            var date = DateTimeOffset.Now.LocalDateTime;
            // Each field is cast to ushort and converted, and SelectMany flattens the results into
            // one sequence in year, month, day, hour, minute, second order. For example, a time of
            // 14:05:09 contributes 14, 5 and 9 for the last three fields.
            var dataToSend = new List<byte[]>()
            {
                ((ushort)date.Year).Convert(),
                ((ushort)date.Month).Convert(),
                ((ushort)date.Day).Convert(),
                ((ushort)date.Hour).Convert(),
                ((ushort)date.Minute).Convert(),
                ((ushort)date.Second).Convert(),
            }.SelectMany(a => a.Convert());
            // All six values go in one WriteMultipleRegisters call starting at the year register's
            // address.
            ConnectionSettingModel.ModbusMaster.WriteMultipleRegisters(ConnectionSettingModel.SlaveAddress, startAddress, dataToSend.ToArray());
        }
        /// <summary>
        /// Expects registers sorted by address. Each register must start exactly where the previous
        /// one ends (Address + NumberOfPoint). For example, a year at 100 with 1 point ends at 101,
        /// so month must sit at 101. A null or empty list throws ArgumentException.
        /// </summary>
        private bool HasGaps(List<RegisterProfileModel> registers)
        {
            if (registers == null || registers.Count == 0) throw new ArgumentException(nameof(registers));
            var firstRegister = registers.First();
            var remainingRegisters = registers.Skip(1);
            var endIndex = firstRegister.Address + firstRegister.NumberOfPoint;
            foreach (var register in remainingRegisters)
            {
                // Если найден пропуск возвращаем true
                if (register.Address != endIndex) return true;
                endIndex = register.Address + register.NumberOfPoint;
            }
            // Пропусков не было
            return false;
        }
        /// <summary>
        /// The login argument is not used. The password register comes from the connected device's
        /// registers rather than from the firmware profiles.
        /// </summary>
        public override bool ChangePassword(string login, string password)
        {
            try
            {
                // FirstOrDefault can return null; the null dereference on the write line is caught
                // below and turns into false.
                var passwordRegister = ConnectedDevice.Registers.FirstOrDefault(a => a.RegisterCode?.Code == RegisterCodeEnum.Password_Change);
                var passwordArray = ModbusConverter.Encoding.GetBytes(password);
                var passwordFillLength = PASSWORD_LENGTH - passwordArray.Length;
                if (passwordFillLength < 0) throw new Exception(string.Format(Resources.PasswordLength, PASSWORD_LENGTH));
                passwordArray = passwordArray.Concat(new byte[passwordFillLength]).ToArray();
                var passwordRegisters = ModbusConverter.Convert(passwordArray).ToArray();
                ConnectionSettingModel.ModbusMaster.WriteMultipleRegisters(ConnectionSettingModel.SlaveAddress, passwordRegister.Address, passwordRegisters);
                // The session detail is recorded only after the write succeeds.
                Session.AddSessionDetail(Resources.ChangePassword, null, null, SessionEventTypeEnum.ParameterChanged);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including an over-long password or a device error, is logged and
                // reported as false instead of being thrown.
                Logger.Error(ex);
                return false;
            }
        }
    }
}
