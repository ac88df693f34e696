/*
 * Bindable record of one session event: its owning session, name, time, event type, and the old
 * and new values. The values are held only as strings, whatever their original type.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Событие сеанса: изменение значения регистра и т.п.
    /// </summary>
    public class SessionDetailModel : BaseModel
    {
        /// <summary>
        /// SessionId and Session are separate properties, and setting Session does not fill in
        /// SessionId.
        /// </summary>
        private int _SessionId;
        public int SessionId
        {
            get { return _SessionId; }
            set { SetProperty(ref _SessionId, value); }
        }

        private SessionModel _Session;
        public SessionModel Session
        {
            get { return _Session; }
            set { SetProperty(ref _Session, value); }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        private DateTimeOffset _EventDate;
        public DateTimeOffset EventDate
        {
            get { return _EventDate; }
            set { SetProperty(ref _EventDate, value); }
        }

        private SessionEventTypeEnum _EventType;
        public SessionEventTypeEnum EventType
        {
            get { return _EventType; }
            set { SetProperty(ref _EventType, value); }
        }

        /// <summary>
        /// OldValue and NewValue are plain strings, and nothing in this class requires either of
        /// them to be set.
        /// </summary>
        private string _OldValue;
        public string OldValue
        {
            get { return _OldValue; }
            set { SetProperty(ref _OldValue, value); }
        }

        private string _NewValue;
        public string NewValue
        {
            get { return _NewValue; }
            set { SetProperty(ref _NewValue, value); }
        }

    }
}
