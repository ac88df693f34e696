/*
 * Where an event originates: measurer, solver, two interfaces or two rows.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
	public enum EventSourceEnum : int
	{
		Measurer = 1,
		Solver = 2,
		Interface1 = 3,
		Interface2 = 4,
		Row1 = 5,
		Row2 = 6,
	}
}
