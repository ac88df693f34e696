/*
 * Describes one diagnostic message of an event: the bit position it occupies and the group,
 * severity and firmware it belongs to. Each of these links is kept both as an id and as a model
 * reference. It reuses the base class's switching on display mode, but in error-code mode it
 * prefixes the name with the bit position.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    // Диагностическое сообщение события
    public class EventDiagMessageModel : EventBaseModel
    {
        /// <summary>
        /// Besides being stored, the bit position is the number shown in front of the name in
        /// error-code mode.
        /// </summary>
        private int _BitPosition;
        /// <summary>
        /// Each id and its matching model reference are separate fields, and setting one does not
        /// update the other.
        /// </summary>
        private int _EventDiagGroupId;
        private int _EventSeverityId;
        private EventDiagGroupModel _EventDiagGroup;
        private EventSeverityModel _EventSeverity;
        private int _FirmWareId;
        private FirmWareModel _FirmWare;

        /// <summary>
        /// Ид прошивки
        /// </summary>
        public int FirmWareId
        {
            get { return _FirmWareId; }
            set { SetProperty(ref _FirmWareId, value); }
        }

        /// <summary>
        /// Прошивка
        /// </summary>
        public FirmWareModel FirmWare
        {
            get { return _FirmWare; }
            set { SetProperty(ref _FirmWare, value); }
        }

        /// <summary>
        /// Позиция бита
        /// </summary>
        public int BitPosition
        {
            get { return _BitPosition; }
            set { SetProperty(ref _BitPosition, value); }
        }

        /// <summary>
        /// Ид группы события
        /// </summary>
        public int EventDiagGroupId
        {
            get { return _EventDiagGroupId; }
            set { SetProperty(ref _EventDiagGroupId, value); }
        }

        /// <summary>
        /// Группа события
        /// </summary>
        public EventDiagGroupModel EventDiagGroup
        {
            get { return _EventDiagGroup; }
            set { SetProperty(ref _EventDiagGroup, value); }
        }

        /// <summary>
        /// Ид Cеверности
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

        /// <summary>
        /// Отображаемое значение
        /// </summary>
        public override string DisplayText
        {
            get
            {
                // This override gives error codes their bit number. The {0:00} format pads to at
                // least two digits, so BitPosition 5 with Name "E" gives "(05) E", while 123 stays
                // "(123) E". DisplayMode changes still notify DisplayText through the base class's
                // setter.
                switch (DisplayMode)
                {
                    case EventDisplayModeEnum.Messages:
                        return Description;
                    case EventDisplayModeEnum.ErrorCodes:
                        return string.Format("({0:00}) {1}", BitPosition, Name);
                    default:
                        return null;
                }
            }
        }
    }
}
