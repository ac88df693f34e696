/*
 * Converts units that differ only by a factor. Each UnitsValueModel carries Formula.Value, its
 * size relative to a common base, so a value is multiplied by the source factor and divided by the
 * target factor.
 */
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.Units.Converters
{
    class UnitsConvert : BaseUnitsConvert, IUnitsConvert
    {
        public UnitsConvert(UnitsModeModel unitsMode, UnitsDefaultModel unitsDefault, UnitsValueModel[] unitsValues)
            : base(unitsMode, unitsDefault, unitsValues)
        {
        }

        public double ConvertFrom(int unitsValueCode, double value)
        {
            // An unknown code leaves model null, so the next line throws.
            var model = UnitsValues.FirstOrDefault(e => e.Id == unitsValueCode);
            // Example: 2 in a unit with factor 1000, shown in a unit with factor 1, gives 2 * 1000
            // / 1 = 2000.
            var baseValue = value * model.Formula.Value;
            return baseValue / GetUnitsValue().Formula.Value;
        }

        public double Convert(double value)
        {
            if (UnitsMode.Mode == UnitsModeEnum.AsInDevice)
            {
                return value;
            }
            // The source here is the device default unit and the target is the user's chosen unit.
            return value * UnitsDefault.UnitsValue.Formula.Value / UnitsMode.UnitsValue.Formula.Value;
        }

        private UnitsValueModel GetUnitsValue()
        {
            if (UnitsMode.Mode == UnitsModeEnum.AsInDevice)
            {
                return UnitsDefault.UnitsValue;
            }

            return UnitsMode.UnitsValue;
        }

        public IUnitsConvert FindUnitsValue(int unitsValueCode)
        {
            if (UnitsValues.Any(e => e.Id == unitsValueCode))
            {
                return this;
            }
            return null;
        }

        public double ConvertFromCurrentTo(int unitsValueCode, double value)
        {
            var current = GetUnitsValue();
            var to = UnitsValues.FirstOrDefault(e => e.Id == unitsValueCode);
            var baseValue = value * current.Formula.Value;
            return baseValue / to.Formula.Value;
        }
    }
}
