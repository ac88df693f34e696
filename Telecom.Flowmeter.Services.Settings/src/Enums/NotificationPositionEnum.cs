namespace Telecom.Flowmeter.Services.Settings.Enums
{
    /// <summary>
    /// Where pop-up notifications appear. The four corners keep the numeric values of the
    /// notification library's positions (the shell casts them); None and Disabled are one value.
    /// Default is what is read before anything was stored.
    /// </summary>
    public enum NotificationPositionEnum
    {
        TopLeft = 0,
        TopRight = 1,
        BottomLeft = 2,
        BottomRight = 3,
        Disabled = 4,
        None = Disabled,
        Default = 5
    }
}
