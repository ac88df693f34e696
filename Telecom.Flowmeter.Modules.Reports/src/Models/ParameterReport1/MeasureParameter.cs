/*
 * Describes one measured parameter by name, code and register, with a unit caption looked up once
 * at construction. Every setter is private, so an instance cannot change after it is built.
 */
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport1;

internal class MeasureParameter
{
	public string ParameterName { get; private set; }

	/// <summary>
	/// Stays "-/-" when the register or its units are null.
	/// </summary>
	public string Caption { get; private set; } = "-/-";

	public ushort ParameterCode { get; private set; }

	public RegisterModel Register { get; private set; }

	public MeasureParameter(string parameterName, ushort parameterCode, RegisterModel register,
		IUnitsService unitsService)
	{
		ParameterName = parameterName;
		ParameterCode = parameterCode;
		Register = register;
		if (register != null && register.Units != null)
		{
			// The units service is used only when units exist, so unit-less registers never touch
			// it.
			Caption = unitsService.GetCaption(register.Units.Code).Caption;
		}
	}
}
