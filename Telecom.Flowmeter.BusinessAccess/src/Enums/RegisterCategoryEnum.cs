/*
 * Register kinds: holding is 1 and input is 2, so zero matches neither.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
	public enum RegisterCategoryEnum : int
	{
		HoldingRegister = 1,
		InputRegister = 2,
	}
}
