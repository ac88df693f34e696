/*
 * Unlike the text models, stores register codes rather than values for protocol, address,
 * configuration and response delay.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport2;

internal class RS485
{
	public RegisterCodeEnum Protocol { get; set; }

	public RegisterCodeEnum Adress { get; set; }

	public RegisterCodeEnum Config { get; set; }

	public RegisterCodeEnum ResponseDelay { get; set; }
}
