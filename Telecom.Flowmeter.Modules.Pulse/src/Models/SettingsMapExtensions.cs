/*
 * Converts between the device manager's Dto and the bindable UART and slave models in both
 * directions. The dialogs' ReadFromDevice turns a freshly read Dto into a model with ToUartModel
 * or ToSlaveModel, then copies it into Model and ResultModel. WriteToDevice turns the edited Model
 * back into a Dto with ToUartDto or ToSlaveDto before sending it.
 */
using Telecom.Flowmeter.Modules.Pulse.Components.Settings;

namespace Telecom.Flowmeter.Modules.Pulse.Models
{
    /// <summary>
    /// Maps between the device manager Dto and the bindable UART and slave models. The Dto carries
    /// no data bits, so both ports get 8 here and a changed data bit never reaches the device.
    /// </summary>
    internal static class SettingsMapExtensions
    {
        public static UartModel ToUartModel(this SettingsDeviceManager.Dto dto)
        {
            return new UartModel
            {
                BusAddress = dto.BusAddress,
                BaudRate = dto.BaudRate,
                DataBit = 8,
                Parity = dto.Parity,
                StopBit = dto.StopBit
            };
        }

        /// <summary>
        /// Every nullable setting must hold a value; .Value throws on the first null one.
        /// </summary>
        public static SettingsDeviceManager.Dto ToUartDto(this UartModel model)
        {
            // Only the four port fields are set here; the slave-specific Dto members are left as
            // the Dto initializes them.
            return new SettingsDeviceManager.Dto
            {
                BusAddress = model.BusAddress.Value,
                BaudRate = model.BaudRate.Value,
                Parity = model.Parity.Value,
                StopBit = model.StopBit.Value
            };
        }

        public static SlaveModel ToSlaveModel(this SettingsDeviceManager.Dto dto)
        {
            // Each assignment here goes through SetPropertyWithIntegrity, so the new model comes
            // out Modified. ReadFromDevice copies that state and then sets Model to Initiated.
            return new SlaveModel
            {
                BusAddress = dto.BusAddress,
                BaudRate = dto.BaudRate,
                DataBit = 8,
                Parity = dto.Parity,
                StopBit = dto.StopBit,
                PollSlavePeriod = dto.PollSlavePeriod,
                RegisterSlaveAddress = dto.RegisterSlaveAddress,
                RegisterSlaveFormat = dto.RegisterSlaveFormat,
                PulseOutputMode = dto.PulseOutputMode,
                TestFrequency = dto.TestFrequency,
                MaximumOutputFrequency = dto.MaximumOutputFrequency,
                ImpulseFactor = dto.ImpulseFactor
            };
        }

        public static SettingsDeviceManager.Dto ToSlaveDto(this SlaveModel model)
        {
            // For catalog-checked fields the getters return null when the stored value is missing
            // from its SettingsDataCatalog list. Such a field makes .Value throw here even though
            // it holds a number.
            return new SettingsDeviceManager.Dto
            {
                BusAddress = model.BusAddress.Value,
                BaudRate = model.BaudRate.Value,
                Parity = model.Parity.Value,
                StopBit = model.StopBit.Value,
                PollSlavePeriod = model.PollSlavePeriod.Value,
                RegisterSlaveAddress = model.RegisterSlaveAddress.Value,
                RegisterSlaveFormat = model.RegisterSlaveFormat.Value,
                PulseOutputMode = model.PulseOutputMode.Value,
                TestFrequency = model.TestFrequency.Value,
                MaximumOutputFrequency = model.MaximumOutputFrequency.Value,
                ImpulseFactor = model.ImpulseFactor.Value
            };
        }
    }
}
