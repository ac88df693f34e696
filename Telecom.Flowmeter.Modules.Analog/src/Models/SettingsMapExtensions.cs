using Telecom.Flowmeter.Modules.Analog.Components.Settings;

namespace Telecom.Flowmeter.Modules.Analog.Models
{
    /// <summary>
    /// Maps between the device manager Dto and the bindable UART and slave models. The Dto carries
    /// no data bits, so the UART gets 8 here and a changed data bit never reaches the device.
    /// </summary>
    internal static class SettingsMapExtensions
    {
        public static UartModel ToUartModel(this SettingsDeviceManager.Dto dto)
        {
            return new UartModel
            {
                BusAddress = dto.BaseAddressRS232,
                BaudRate = dto.BaudRateRS232,
                DataBit = 8,
                Parity = dto.ParityRS232,
                StopBit = dto.StopBitsRS232
            };
        }

        /// <summary>
        /// Every nullable setting must hold a value; .Value throws on the first null one.
        /// </summary>
        public static SettingsDeviceManager.Dto ToUartDto(this UartModel model)
        {
            return new SettingsDeviceManager.Dto
            {
                BaseAddressRS232 = model.BusAddress.Value,
                BaudRateRS232 = model.BaudRate.Value,
                ParityRS232 = model.Parity.Value,
                StopBitsRS232 = model.StopBit.Value
            };
        }

        public static SettingsDeviceManager.Dto ToSlaveDto(this SlaveModel model)
        {
            return new SettingsDeviceManager.Dto
            {
                BaseAddressRS485 = model.BusAddress.Value,
                BaudRateRS485 = model.BaudRate.Value,
                ParityRS485 = model.Parity.Value,
                StopBitsRS485 = model.StopBit.Value,
                PollSlavePeriod = model.PollSlavePeriod.Value,
                RegisterSlaveAddress = model.RegisterSlaveAddress.Value,
                RegisterSlaveFormat = model.RegisterSlaveFormat.Value,
                CurrentOutputMode = model.CurrentOutputMode.Value,
                TestCurrent = model.TestCurrent.Value,
                MinValue = model.MinValue.Value,
                MaxValue = model.MaxValue.Value
            };
        }
    }
}
