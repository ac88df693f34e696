/*
 * Fills the counters list for a liquid Coriolis meter with sixteen rows. Each row pairs a caption
 * with the Modbus register found by code on the device's first measuring point. The first twelve
 * rows use the same captions and codes as the gas ultrasonic list. Four net-mass totalizer rows
 * follow, with captions written inline in Russian instead of taken from Resources. Init does all
 * the work, using ModbusService, CountersSource and IsBusy from the base class.
 */
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.MeterReading.Models;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.LiquidCoriolis
{
    internal class CountersDataViewModel : BaseCountersDataViewModel
    {
        /// <summary>
        /// Both services pass unchanged to the base constructor; this class adds no state of its
        /// own.
        /// </summary>
        public CountersDataViewModel(IModbus modbusService, IUnitsService unitsService) : base(modbusService, unitsService)
        {
        }

        protected override void Init()
        {
            try
            {
                // First() throws InvalidOperationException when no measuring point exists; then no
                // row is added, IsBusy is still cleared and the exception propagates. Any further
                // measuring points are ignored.
                var measurePoint = ModbusService.DeviceProperties.MeasuringPoints.First();
                // Each row matches a Pos caption with a P register code and a Neg caption with an
                // N code, and rows show in the order they are added.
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
                // These four captions are string literals, so unlike the rows above they do not
                // follow the resource culture. In the last two rows the N error register is added
                // before the P one, so the reverse direction is listed first.
                CountersSource.Add(new CountersDataModel("Суммарная масса нетто нефтепродукта, прямой",
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalizerNetRateFlowP, measurePoint)));
                CountersSource.Add(new CountersDataModel("Суммарная масса нетто нефтепродукта, обратный",
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalizerNetRateFlowN, measurePoint)));
                CountersSource.Add(new CountersDataModel("Суммарная масса нетто нефтепродукта ошибки, обратный",
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalizerNetRateFlowErrN, measurePoint)));
                CountersSource.Add(new CountersDataModel("Суммарная масса нетто нефтепродукта ошибки, прямой",
                    ModbusService.GetRegisterByCode(RegisterCodeEnum.TotalizerNetRateFlowErrP, measurePoint)));
            }
            finally
            {
                // Runs whether Init finishes or throws. A failing lookup part-way leaves the
                // earlier rows in CountersSource but still clears the busy flag.
                IsBusy = false;
            }
        }
    }
}
