/*
 * What a device data write comes from: register sets or path diagnostics.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
	public enum DeviceDataWritingSourceTypeEnum : int
	{
		SetRegisters = 1,
		PathDiagnosticData = 2,
	}
}
