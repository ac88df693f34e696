namespace Telecom.Flowmeter.BusinessAccess.Enums
{
	/// <summary>
	/// Stored as ushort, matching the device register width.
	/// </summary>
	public enum ConstructionTypeEnum : ushort
	{
		//монолит -> Solid
		Solid = 0x0000,
		//кирпич -> Brick
		Brick = 0x0001,
		//дроссель (сварной) -> WeldedPipes
		WeldedPipes = 0x0002
	}
}
