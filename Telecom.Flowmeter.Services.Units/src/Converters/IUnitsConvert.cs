/*
 * Declares what every unit converter provides: converting device values, converting between unit
 * codes, and reporting whether it handles a code.
 */
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.Units.Converters
{
    interface IUnitsConvert
    {
        double Convert(double value);
        UnitsValueModel GetCaption();
        double ConvertFrom(int unitsValueCode, double value);
        double ConvertFromCurrentTo(int unitsValueCode, double value);
        IUnitsConvert FindUnitsValue(int unitsValueCode);
    }
}
