/*
 * Builds the register map for one display screen slot and, separately, for the display's screen
 * count. The constructor computes the slot's first register code from the slot number. It then
 * maps nine consecutive codes onto Dto's properties in order, so the base manager can read and
 * write the whole slot as one Dto. The screen count has its own one-register map, built anew for
 * each read or write and separate from the slot map.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Managers;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Components.Screens
{
    /// <summary>
    /// Reads and writes the register block of one display screen slot (S1 to S64, nine registers
    /// each from ExternalDisplayS1ParameterNameRu on), and the screen count register.
    /// </summary>
    internal sealed class ScreensDeviceManager : BaseDeviceManager<ScreensDeviceManager.Dto>
    {
        /// <summary>
        /// Slot blocks lie back to back in the register code list, so this is also the distance
        /// between the first codes of neighbouring slots.
        /// </summary>
        private const int RegistersPerScreen = 9;

        internal sealed class Dto
        {
            public string ParameterNameRu { get; set; }
            public string ParameterNameEn { get; set; }
            public ushort RegAddress { get; set; }
            public ushort DataType { get; set; }
            public ushort DataUnit { get; set; }
            public ushort DecimalPointPosition { get; set; }
            public float AdjustFactor { get; set; }
            public float RangeBarMaxValue { get; set; }
            public float RangeBarMinValue { get; set; }
        }

        internal sealed class ScreenCountDto
        {
            public ushort ScreenCount { get; set; }
        }

        /// <summary>
        /// Maps the registers of screen slot screenNumber (1-based). IsInitiated is set once every
        /// register was found on the connected device; a failure is logged and leaves it false.
        /// </summary>
        public ScreensDeviceManager(IModbus modbusService, ILogger logger, int screenNumber) : base(modbusService, logger)
        {
            try
            {
                // Example: slot 1 starts at ExternalDisplayS1ParameterNameRu itself, and slot 3
                // starts at that code plus 18. The slot number is not range-checked here; the
                // computed code reaches AddRegister as it is.
                var first = (int)RegisterCodeEnum.ExternalDisplayS1ParameterNameRu + RegistersPerScreen * (screenNumber - 1);
                // The offsets 0 to 8 fix the order of fields inside a slot, so reordering these
                // lines changes which register fills which property.
                Map(first, model => model.ParameterNameRu);
                Map(first + 1, model => model.ParameterNameEn);
                Map(first + 2, model => model.RegAddress);
                Map(first + 3, model => model.DataType);
                Map(first + 4, model => model.DataUnit);
                Map(first + 5, model => model.DecimalPointPosition);
                Map(first + 6, model => model.AdjustFactor);
                Map(first + 7, model => model.RangeBarMaxValue);
                Map(first + 8, model => model.RangeBarMinValue);

                IsInitiated = true;
            }
            catch (Exception ex)
            {
                // Dropping the registers mapped before the failure keeps a partly built map from
                // being used.
                ClearRegistersMap();
                _logger.Error(ex);
            }
        }

        /// <summary>
        /// Takes a plain int so the offset arithmetic above is cast back to a register code in one
        /// place.
        /// </summary>
        private void Map<TProperty>(int code, Expression<Func<Dto, TProperty>> property) => AddRegister((RegisterCodeEnum)code, property, true);

        /// <summary>
        /// Static and independent of the slot, so any instance reads and writes the same count
        /// register.
        /// </summary>
        private static RegisterPropertyCollection<ScreenCountDto> ScreenCount()
        {
            var map = new RegisterPropertyCollection<ScreenCountDto>();
            map.AddRegister(RegisterCodeEnum.ExternalDisplayScreenCount, model => model.ScreenCount, true);
            return map;
        }

        public Task<PromiseResult<ScreenCountDto>> ReadRegistersOfScreenCount()
        {
            return ExchangeService.ReadFromDevice(ScreenCount());
        }

        public async Task<bool> WriteRegistersOfScreenCount(ScreenCountDto dto)
        {
            var result = await ExchangeService.WriteToDevice(ScreenCount(), dto, true);
            // Only the success flag is returned; the write result's other details are dropped.
            return result.IsSuccess;
        }
    }
}
