/*
 * Reuses the shared counters view model for this meter type, passing both services to the base
 * unchanged.
 */
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.LiquidUltraSonic {
  internal class CountersDataViewModel : BaseCountersDataViewModel {
    public CountersDataViewModel( IModbus modbusService, IUnitsService unitsService) : base( modbusService,unitsService ) {
    }

    /// <summary>
    /// Empty override: this class adds no initialization of its own.
    /// </summary>
    protected override void Init() { }
  }
}
