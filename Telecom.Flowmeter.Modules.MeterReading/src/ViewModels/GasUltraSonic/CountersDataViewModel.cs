/*
 * Fills the counters list for a gas ultrasonic meter with twelve rows. Each row pairs a localized
 * caption with the Modbus register looked up by code on the device's first measuring point. Init
 * does all the work, using ModbusService, CountersSource and IsBusy from the base class. Dispose
 * adds nothing to the base cleanup.
 */
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.MeterReading.Models;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasUltraSonic
{
    internal class CountersDataViewModel : BaseCountersDataViewModel
    {
        /// <summary>
        /// Both services go straight to the base, which exposes them to Init as ModbusService.
        /// </summary>
        public CountersDataViewModel(IModbus modbusService, IUnitsService unitsService) : base(modbusService,
            unitsService)
        {
        }

        /// <summary>
        /// Rows appear in the order they are added: the Oc volume group (positive, negative, then
        /// their two error counters), the Nc volume group in the same pattern, then the four mass
        /// counters.
        /// </summary>
        protected override void Init()
        {
            try
            {
                // First() throws InvalidOperationException when the device reports no measuring
                // points; then no row is added, the finally block still clears IsBusy, and the
                // exception leaves Init. Any further measuring points are ignored.
                var measurePoint = ModbusService.DeviceProperties.MeasuringPoints.First();
                // Each row matches a Pos caption with a P register code and a Neg caption with an
                // N code. Adding a counter means adding one such pair where it should appear in
                // the list.
                CountersSource.Add(new CountersDataModel(Resources.TotalVolumeOcPos,
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalVolumeOcP, measurePoint)));
                CountersSource.Add(new CountersDataModel(Resources.TotalVolumeOcNeg,
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalVolumeOcN, measurePoint)));
                CountersSource.Add(new CountersDataModel(Resources.TotalVolumeErrOcPos,
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalVolumeOcErrP, measurePoint)));
                CountersSource.Add(new CountersDataModel(Resources.TotalVolumeErrOcNeg,
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalVolumeOcErrN, measurePoint)));
                CountersSource.Add(new CountersDataModel(Resources.TotalVolumeNcPos,
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalVolumeNcP, measurePoint)));
                CountersSource.Add(new CountersDataModel(Resources.TotalVolumeNcNeg,
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalVolumeNcN, measurePoint)));
                CountersSource.Add(new CountersDataModel(Resources.TotalVolumeErrNcPos,
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalVolumeNcErrP, measurePoint)));
                CountersSource.Add(new CountersDataModel(Resources.TotalVolumeErrNcNeg,
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalVolumeNcErrN, measurePoint)));
                CountersSource.Add(new CountersDataModel(Resources.TotalMassPos,
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalMassP, measurePoint)));
                CountersSource.Add(new CountersDataModel(Resources.TotalMassNeg,
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalMassN, measurePoint)));
                CountersSource.Add(new CountersDataModel(Resources.TotalMassErrPos,
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalMassErrP, measurePoint)));
                CountersSource.Add(new CountersDataModel(Resources.TotalMassErrNeg,
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalMassErrN, measurePoint)));
            }
            finally
            {
                // Runs on success and on failure. If a register lookup throws part-way, the busy
                // flag is still cleared, and the rows added before the failure stay in
                // CountersSource.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Only forwards to base.Dispose, so whatever cleanup the base class does still happens.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
