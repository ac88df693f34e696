/*
 * Head model codes stored as ushort, with Torich as the zero default.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
	public enum HeadTypeEnum : ushort
	{
		Torich = 0x0000,
		Limatherm = 0x0001,
		TwinLimatherm = 0x0002,
		Telecom_Flow_LF = 0x0003
	}
}
