/*
 * Maps a bit position to an event message and a severity, each held both as an id and as a model
 * reference. All values are stored through the inherited SetProperty.
 */
namespace Telecom.Flowmeter.BusinessAccess.Models
{
    // Макет события статуса
    public class EventStatusLayoutModel : BaseModel
    {
        /// <summary>
        /// The bit position is only stored; no range check is made on it here.
        /// </summary>
        private int _BitPosition;
        /// <summary>
        /// The id and the EventMessage reference are separate fields. Code that changes one has to
        /// keep the other in step itself, and the same holds for the severity pair.
        /// </summary>
        private int _EventMessageId;
        private EventMessageModel _EventMessage;
        private int _EventSeverityId;
        private EventSeverityModel _EventSeverity;

        /// <summary>
        /// Позиция бита
        /// </summary>
        public int BitPosition
        {
            get { return _BitPosition; }
            set { SetProperty(ref _BitPosition, value); }
        }

        /// <summary>
        /// Ид Сообщения события
        /// </summary>
        public int EventMessageId
        {
            get { return _EventMessageId; }
            set { SetProperty(ref _EventMessageId, value); }
        }

        /// <summary>
        /// Сообщение события
        /// </summary>
        public EventMessageModel EventMessage
        {
            get { return _EventMessage; }
            set { SetProperty(ref _EventMessage, value); }
        }

        /// <summary>
        /// Ид Cеврерности
        /// </summary>
        public int EventSeverityId
        {
            get { return _EventSeverityId; }
            set { SetProperty(ref _EventSeverityId, value); }
        }

        /// <summary>
        /// Севрерность
        /// </summary>
        public EventSeverityModel EventSeverity
        {
            get { return _EventSeverity; }
            set { SetProperty(ref _EventSeverity, value); }
        }
    }
}
