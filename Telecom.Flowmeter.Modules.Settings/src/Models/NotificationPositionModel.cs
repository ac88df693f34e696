/*
 * Pairs a notification-position enum value with a localized display name from the module's
 * resources, so a list can show positions by name while the enum value is what gets compared and
 * saved.
 */
namespace Telecom.Flowmeter.Modules.Settings.Models
{
    public class NotificationPositionModel
    {
        public Services.Settings.Enums.NotificationPositionEnum NotificationPosition { get; set; }

        public string Name
        {
            get
            {
                // Any value not matched by the four corner checks, including Disabled, falls
                // through to the Disabled resource string.
                if (NotificationPosition == Services.Settings.Enums.NotificationPositionEnum.BottomLeft)
                {
                    return Properties.Resources.BottomLeft;
                }
                else if (NotificationPosition == Services.Settings.Enums.NotificationPositionEnum.BottomRight)
                {
                    return Properties.Resources.BottomRight;
                }
                else if (NotificationPosition == Services.Settings.Enums.NotificationPositionEnum.TopLeft)
                {
                    return Properties.Resources.TopLeft;
                }
                else if (NotificationPosition == Services.Settings.Enums.NotificationPositionEnum.TopRight)
                {
                    return Properties.Resources.TopRight;
                }
                return Properties.Resources.Disabled;
            }
        }
    }
}
