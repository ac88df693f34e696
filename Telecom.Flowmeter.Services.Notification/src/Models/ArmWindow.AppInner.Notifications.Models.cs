/*
 * Defines notification models: an abstract base carrying title, message and creation time, plus an
 * internal hash record stamped with its creation time.
 */
using System;

namespace Telecom.Flowmeter.Services.Notification.Models
{
    public abstract class NotifyBaseModel
    {
        public NotifyBaseModel(string title, string message)
        {
            // Values are set only here, since the setters are private, so a notification keeps its
            // local time with offset, title and message after construction.
            Created = DateTimeOffset.Now;
            Title = title;
            Message = message;
        }

        public DateTimeOffset Created { get; private set; }
        public string Title { get; private set; }
        public string Message { get; private set; }
    }

    internal class RerunsModel
    {
        public RerunsModel(int hash)
        {
            Hash = hash;
            // Uses DateTime.Now, which is local time without an offset, unlike the DateTimeOffset
            // in NotifyBaseModel.
            DateTimeStamp = DateTime.Now;
        }
        public DateTime DateTimeStamp { get; private set; }
        public int Hash { get; private set; }
    }
}
