/*
 * Converts temperatures, which need an offset as well as a factor, so it uses explicit formulas
 * instead of the single ratio used in UnitsConvert. The constructor builds one delegate from the
 * device's default unit to the currently displayed unit, and Convert reuses it. ConvertFrom and
 * ConvertFromCurrentTo instead build two delegates on each call, converting into Celsius and then
 * out of it. Which unit counts as current depends on the mode: AsInDevice means the default unit,
 * and Convert then returns the input unchanged.
 */
using System;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Temperature = Telecom.Flowmeter.Services.Units.UnitsValues.Temperature;

namespace Telecom.Flowmeter.Services.Units.Converters
{
    class TemperatureUnitsConvert : BaseUnitsConvert, IUnitsConvert
    {
        private Func<double, double> _converter;

        private Func<double, double> _toCelsius;
        private Func<double, double> _fromCelsius;

        public TemperatureUnitsConvert(UnitsModeModel unitsMode, UnitsDefaultModel unitsDefault,
            UnitsValueModel[] unitsValues)
            : base(unitsMode, unitsDefault, unitsValues)
        {
            // The target unit is read once here, so Convert keeps using this delegate even if
            // UnitsMode changes later.
            _converter = MakeConverter(UnitsDefault.UnitsValue.Id, GetUnitsValue().Id);
        }
        public double Convert(double value)
        {
            if (UnitsMode.Mode == UnitsModeEnum.AsInDevice)
            {
                return value;
            }
            return _converter(value);
        }

        /// <summary>
        /// Example: Celsius to Fahrenheit maps 100 to 100 * 1.8 + 32 = 212.
        /// </summary>
        Func<double, double> MakeConverter(int unitsPast, int unitsFuture)
        {
            if (unitsPast == unitsFuture)
            {
                return v => v;
            }
            if (unitsPast == Temperature.Celsius && unitsFuture == Temperature.Kelvin)
            {
                return v => v + 273.15;
            }
            if (unitsPast == Temperature.Celsius && unitsFuture == Temperature.Fahrenheit)
            {
                return v => v * 1.8 + 32;
            }
            if (unitsPast == Temperature.Kelvin && unitsFuture == Temperature.Celsius)
            {
                return v => v - 273.15;
            }
            if (unitsPast == Temperature.Kelvin && unitsFuture == Temperature.Fahrenheit)
            {
                return v => (v - 273.15) * 1.8 + 32;
            }
            if (unitsPast == Temperature.Fahrenheit && unitsFuture == Temperature.Celsius)
            {
                return v => (v - 32) / 1.8;
            }
            // Every pair not matched above lands here; among the three codes that is Fahrenheit to
            // Kelvin, e.g. 212 gives (212 - 32) / 1.8 + 273.15 = 373.15.
            return v => (v - 32) / 1.8 + 273.15;
        }

        Func<double, double> FromCelsius(int unitsValue)
        {
            if (unitsValue == Temperature.Celsius)
            {
                return v => v;
            }
            if (unitsValue == Temperature.Fahrenheit)
            {
                return v => v * 1.8 + 32;
            }
            if (unitsValue == Temperature.Kelvin)
            {
                return v => v + 273.15;
            }
            // Codes other than Celsius, Fahrenheit and Kelvin throw, and ConvertFrom and
            // ConvertFromCurrentTo pass that on to their callers.
            throw new NotSupportedException();
        }

        Func<double, double> ToCelsius(int unitsValue)
        {
            if (unitsValue == Temperature.Celsius)
            {
                return v => v;
            }
            if (unitsValue == Temperature.Fahrenheit)
            {
                return v => (v - 32) / 1.8;
            }
            if (unitsValue == Temperature.Kelvin)
            {
                return v => v - 273.15;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Example with Fahrenheit as current: 300 K becomes 26.85 °C, then 26.85 * 1.8 + 32 =
        /// 80.33.
        /// </summary>
        public double ConvertFrom(int unitsValueCode, double value)
        {
            var toCelsius = ToCelsius(unitsValueCode);
            var fromCelsius = FromCelsius(GetUnitsValue().Id);
            return fromCelsius(toCelsius(value));
        }

        private UnitsValueModel GetUnitsValue()
        {
            if (UnitsMode.Mode == UnitsModeEnum.AsInDevice)
            {
                return UnitsDefault.UnitsValue;
            }
            return UnitsMode.UnitsValue;
        }

        /// <summary>
        /// Returns this converter when the code is among its units and null otherwise, so callers
        /// must check for null before use.
        /// </summary>
        public IUnitsConvert FindUnitsValue(int unitsValueCode)
        {
            if (UnitsValues.Any(e => e.Id == unitsValueCode))
            {
                return this;
            }
            return null;
        }


        /// <summary>
        /// Reverse of ConvertFrom: with Celsius as current and Kelvin as the target, 20 becomes
        /// 293.15.
        /// </summary>
        public double ConvertFromCurrentTo(int unitsValueCode, double value)
        {
            var toCelsius = ToCelsius(GetUnitsValue().Id);
            var fromCelsius = FromCelsius(unitsValueCode);
            return fromCelsius(toCelsius(value));
        }
    }
}
