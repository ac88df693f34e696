/*
 * Success notification model that only hands its title and message to NotifyBaseModel.
 */
namespace Telecom.Flowmeter.Services.Notification.Models
{
    public sealed class NotifySuccessModel : NotifyBaseModel
    {
        public NotifySuccessModel(string title, string message) : base(title, message)
        {

        }
    }
}
