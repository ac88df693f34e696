/*
 * Subclasses the shared counters view model, passing the Modbus and units services to the base
 * class and adding no behavior of its own.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;

using Telecom.Flowmeter.Common;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasPitot
{
    internal class CountersDataViewModel : BaseCountersDataViewModel
    {
        public CountersDataViewModel(IModbus modbusService, IUnitsService unitsService) :
            base(modbusService, unitsService)
        {
        }

        /// <summary>
        /// Empty override, so this view model runs no setup of its own at initialization.
        /// </summary>
        protected override void Init()
        {
        }
    }
}
