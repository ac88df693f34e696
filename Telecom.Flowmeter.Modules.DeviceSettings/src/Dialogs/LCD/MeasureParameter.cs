/*
 * Immutable pairing of a parameter name and code with its device register and a units caption. The
 * caption comes from the units service, looked up by the register's unit code; it stays "-/-" when
 * the register or its units are null.
 */
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
    internal sealed class MeasureParameter
    {
        public string ParameterName { get; private set; }

        public ushort ParameterCode { get; private set; }

        public string Caption { get; private set; } = "-/-";

        public RegisterModel Register { get; private set; }    

        public MeasureParameter(string parameterName, ushort parameterCode, RegisterModel register, IUnitsService unitsService)
        {
            ParameterName = parameterName;
            ParameterCode = parameterCode;
            Register = register;
            if (register != null && register.Units != null)
            {
                Caption = unitsService.GetCaption(register.Units.Code).Caption;
            }
        }
    }
}
