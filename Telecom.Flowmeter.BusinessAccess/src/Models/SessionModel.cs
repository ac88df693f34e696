/*
 * Bindable record of a user's session with a device: the user and the device, when the session
 * began and possibly ended, a description, the connection mode and, for viewing, its list of
 * events. User and device are each held both as an id and as a model, and the setters keep no link
 * between the two.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Сеанс работы пользователя с прибором.
    /// </summary>
    public class SessionModel : BaseModel
    {
        private int _UserId;
        public int UserId
        {
            get { return _UserId; }
            set { SetProperty(ref _UserId, value); }
        }

        private UserModel _User;
        public UserModel User
        {
            get { return _User; }
            set { SetProperty(ref _User, value); }
        }

        private int _DeviceId;
        public int DeviceId
        {
            get { return _DeviceId; }
            set { SetProperty(ref _DeviceId, value); }
        }

        private DeviceModel _Device;
        public DeviceModel Device
        {
            get { return _Device; }
            set { SetProperty(ref _Device, value); }
        }

        private DateTimeOffset _BeginDate;
        public DateTimeOffset BeginDate
        {
            get { return _BeginDate; }
            set { SetProperty(ref _BeginDate, value); }
        }

        /// <summary>
        /// EndDate is nullable while BeginDate is required, so a session can be recorded without an
        /// end.
        /// </summary>
        private DateTimeOffset? _EndDate;
        public DateTimeOffset? EndDate
        {
            get { return _EndDate; }
            set { SetProperty(ref _EndDate, value); }
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { SetProperty(ref _Description, value); }
        }

        /// <summary>
        /// An ObservableCollection, so adding or removing events raises CollectionChanged on the
        /// collection itself. PropertyChanged on the session fires only when a different collection
        /// is assigned.
        /// </summary>
        private ObservableCollection<SessionDetailModel> _SessionDetails;
        /// <summary>
        /// События сеанса, загруженные для просмотра (в БД хранятся отдельно).
        /// </summary>
        public ObservableCollection<SessionDetailModel> SessionDetails
        {
            get { return _SessionDetails; }
            set { SetProperty(ref _SessionDetails, value); }
        }

        private ConnectionModeEnum _ConnectionMode;
        public ConnectionModeEnum ConnectionMode
        {
            get { return _ConnectionMode; }
            set { SetProperty(ref _ConnectionMode, value); }
        }

    }
}
