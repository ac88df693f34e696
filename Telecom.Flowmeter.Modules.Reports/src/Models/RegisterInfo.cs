/*
 * Pairs a register code with a .NET Type and a format string.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class RegisterInfo
{
	public RegisterCodeEnum code { get; set; }

	public Type type { get; set; }

	public string format { get; set; }
}
