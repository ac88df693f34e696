/*
 * Converts device settings between the SettingsDeviceManager transfer object and SettingsModel in
 * both directions. Every field is copied by name except that BaudRateIndex and BaudRate
 * correspond, and DataBit exists only on the model side. A DTO turned into a model and back keeps
 * all its fields.
 */
namespace Telecom.Flowmeter.Modules.ExternalDisplay.Models
{
    static class SettingsMapExtensions
    {
        /// <summary>
        /// DataBit is not read from the DTO but always set to 8, so every model built here reports
        /// eight data bits whatever the device holds.
        /// </summary>
        public static SettingsModel ToModel(this Components.Settings.SettingsDeviceManager.Dto dto)
        {
            return new SettingsModel
            {
                Language = dto.Language,
                ShiftPeriod = dto.ShiftPeriod,
                SleepModeTime = dto.SleepModeTime,
                ClickSignal = dto.ClickSignal,

                DeviceType = dto.DeviceType,
                ModbusMode = dto.ModbusMode,
                SlaveAddress = dto.SlaveAddress,
                BaudRate = dto.BaudRateIndex,
                Parity = dto.Parity,
                StopBit = dto.StopBit,
                ScanRate = dto.ScanRate,
                DelayPolls = dto.DelayPolls,
                ResponseTout = dto.ResponseTout,
                LineTermination = dto.LineTermination,
                ByteOrder = dto.ByteOrder,
                DataBit = 8
            };
        }
        /// <summary>
        /// Each value is narrowed to ushort; with an integer outside 0 to 65535 in the default
        /// unchecked context only the low 16 bits remain, so 65536 becomes 0. DataBit has no DTO
        /// field and is not sent.
        /// </summary>
        public static Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.SettingsDeviceManager.Dto ToDto(this SettingsModel model)
        {
            return new Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.SettingsDeviceManager.Dto
            {
                Language = (ushort)model.Language,
                ShiftPeriod = (ushort)model.ShiftPeriod,
                SleepModeTime = (ushort)model.SleepModeTime,
                ClickSignal = (ushort)model.ClickSignal,
                DeviceType = (ushort)model.DeviceType,
                ModbusMode = (ushort)model.ModbusMode,
                SlaveAddress = (ushort)model.SlaveAddress,
                BaudRateIndex = (ushort)model.BaudRate,
                Parity = (ushort)model.Parity,
                StopBit = (ushort)model.StopBit,
                ScanRate = (ushort)model.ScanRate,
                DelayPolls = (ushort)model.DelayPolls,
                ResponseTout = (ushort)model.ResponseTout,
                LineTermination = (ushort)model.LineTermination,
                ByteOrder = (ushort)model.ByteOrder
            };
        }
    }
}
