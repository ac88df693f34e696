/*
 * Holds one labelled counter reading tied to a device register, and exposes its converted value
 * and unit caption as bindable properties. Both services come from the global service locator in
 * the static constructor, so the locator must be set up before the class is first used. Callers
 * create an instance, then call the static ReadAsync to refresh Value.
 */
using Prism.Mvvm;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.Models
{
    class CountersDataModel : BindableBase
    {
        private string _Label;
        private double _Value;
        private RegisterModel _register;
        private UnitsValueModel _UnitsValue;

        private static IUnitsService _unitsService;
        private static IModbus _modbusService;

        static CountersDataModel()
        {
            _modbusService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IModbus>();

            _unitsService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IUnitsService>();

        }
        /// <summary>
        /// The register is stored before the caption lookup, and UnitsValue is fixed here;
        /// ReadAsync does not refresh it.
        /// </summary>
        public CountersDataModel(string label, RegisterModel register)
        {
            _register = register;
            this.Label = label;
            UnitsValue = _unitsService.GetCaption(register);
        }


        public UnitsValueModel UnitsValue
        {
            get => _UnitsValue;
            set => SetProperty(ref _UnitsValue, value);
        }



        public string Label
        {
            get => _Label;
            private set => SetProperty(ref _Label, value);
        }

        public double Value
        {
            get => _Value;
            set => SetProperty(ref _Value, value);
        }

        public async static Task ReadAsync(CountersDataModel counters)
        {
            if (counters == null || counters._register == null)
            {
                return;
            }
            // A register that is not refreshed in real time is read explicitly first; otherwise
            // its last polled value is converted as it stands.
            if (counters._register.ReadRealTime == false)
            {
                await counters._register.ReadAsync(null);
            }
            counters.Value = _unitsService.GetUnitsValue(counters._register);
        }
    }
}
