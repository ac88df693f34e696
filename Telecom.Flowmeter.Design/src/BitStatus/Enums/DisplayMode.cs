namespace Telecom.Flowmeter.Design.BitStatus.Enums
{
    /// <summary>
    /// What a status bit shows as its text: its title, or its position and tag name.
    /// </summary>
    public enum DisplayMode
    {
        Title,
        TagNameDetailed
    }
}
