/*
 * Links one user to one diagnostic message with a flag telling whether that message is shown to
 * the user. Each side is stored both as an id and as a model reference through the inherited
 * SetProperty.
 */
namespace Telecom.Flowmeter.BusinessAccess.Models
{
    // Разрешение диагностического события
    public class EventDiagPermissionModel : BaseModel
    {
        /// <summary>
        /// The ids and the model references are set independently. Assigning User or
        /// EventDiagMessage does not change UserId or EventDiagMessageId, so callers keep each pair
        /// in step themselves.
        /// </summary>
        private int _UserId;
        private int _EventDiagMessageId;
        private UserModel _User;
        private EventDiagMessageModel _EventDiagMessage;
        /// <summary>
        /// The flag belongs to this single user and message pair, so another instance can give the
        /// same message a different visibility for another user.
        /// </summary>
        private bool _Visibility;

        /// <summary>
        /// Ид пользователя
        /// </summary>
        public int UserId
        {
            get { return _UserId; }
            set { SetProperty(ref _UserId, value); }
        }

        /// <summary>
        /// Пользователь
        /// </summary>
        public UserModel User
        {
            get { return _User; }
            set { SetProperty(ref _User, value); }
        }

        /// <summary>
        /// Ид отображаемого диагностического сообщения
        /// </summary>
        public int EventDiagMessageId
        {
            get { return _EventDiagMessageId; }
            set { SetProperty(ref _EventDiagMessageId, value); }
        }

        /// <summary>
        /// Диагностическое сообщение
        /// </summary>
        public EventDiagMessageModel EventDiagMessage
        {
            get { return _EventDiagMessage; }
            set { SetProperty(ref _EventDiagMessage, value); }
        }

        /// <summary>
        /// Отображается ли сообщение для текущего пользователя?
        /// </summary>
        public bool Visibility
        {
            get { return _Visibility; }
            set { SetProperty(ref _Visibility, value); }
        }
    }
}
