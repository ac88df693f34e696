/*
 * Converts field by field, under the same names, between the device manager's settings Dto and the
 * bindable SettingsModel, in both directions. The two methods are not exact inverses, because data
 * bits appear only on the model side.
 */
using Telecom.Flowmeter.Modules.Splitter.Components.Settings;

namespace Telecom.Flowmeter.Modules.Splitter.Models
{
    internal static class SettingsMapExtensions
    {
        /// <summary>
        /// No data-bit value is read from the Dto, so all three ports get a fixed 8 data bits on
        /// the model. Every other value is copied unchanged.
        /// </summary>
        public static SettingsModel ToModel(this SettingsDeviceManager.Dto dto)
        {
            return new SettingsModel
            {
                BusAddress        = dto.BusAddress,
                Master1BaudRate   = dto.Master1BaudRate,
                Master1Parity     = dto.Master1Parity,
                Master1StopBit    = dto.Master1StopBit,
                Master1WaitSymbols= dto.Master1WaitSymbols,
                Master1TimeOut    = dto.Master1TimeOut,
                Master2BaudRate   = dto.Master2BaudRate,
                Master2Parity     = dto.Master2Parity,
                Master2StopBit    = dto.Master2StopBit,
                Master2WaitSymbols= dto.Master2WaitSymbols,
                Master2TimeOut    = dto.Master2TimeOut,
                SlaveBaudRate     = dto.SlaveBaudRate,
                SlaveParity       = dto.SlaveParity,
                SlaveStopBit      = dto.SlaveStopBit,
                SlaveWaitSymbols  = dto.SlaveWaitSymbols,
                Master1DataBit    = 8,
                Master2DataBit    = 8,
                SlaveDataBit      = 8
            };
        }

        /// <summary>
        /// Each of the fifteen model properties is read through .Value, so all of them must be set
        /// before calling. The three data-bit properties are not written to the Dto, so any
        /// data-bit value chosen on the model is dropped here.
        /// </summary>
        public static SettingsDeviceManager.Dto ToDto(this SettingsModel model)
        {
            return new SettingsDeviceManager.Dto
            {
                BusAddress         = model.BusAddress.Value,
                Master1BaudRate    = model.Master1BaudRate.Value,
                Master1Parity      = model.Master1Parity.Value,
                Master1StopBit     = model.Master1StopBit.Value,
                Master1WaitSymbols = model.Master1WaitSymbols.Value,
                Master1TimeOut     = model.Master1TimeOut.Value,
                Master2BaudRate    = model.Master2BaudRate.Value,
                Master2Parity      = model.Master2Parity.Value,
                Master2StopBit     = model.Master2StopBit.Value,
                Master2WaitSymbols = model.Master2WaitSymbols.Value,
                Master2TimeOut     = model.Master2TimeOut.Value,
                SlaveBaudRate      = model.SlaveBaudRate.Value,
                SlaveParity        = model.SlaveParity.Value,
                SlaveStopBit       = model.SlaveStopBit.Value,
                SlaveWaitSymbols   = model.SlaveWaitSymbols.Value
            };
        }
    }
}
