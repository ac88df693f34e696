/*
 * Records whether one user may read and may write one register. The user and the register are each
 * held as an Id and as a loaded model, set independently, and every setter goes through
 * SetProperty.
 */
namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public class PermissionModel : BaseModel
    {
 
        /// <summary>
        /// Read and Write are separate flags, both false by default, so a new permission grants
        /// nothing until one of them is set.
        /// </summary>
        bool _Read;
        bool _Write;
        int _UserId;
        int _RegisterId;
        UserModel _User;
        RegisterModel _Register;
        public RegisterModel Register
        {
            get { return this._Register; }
            set { SetProperty(ref _Register, value, nameof(Register)); }
        }
        public UserModel User
        {
            get { return this._User; }
            set { SetProperty(ref _User, value, nameof(User)); }
        }
        public int UserId
        {
            get { return this._UserId; }
            set { SetProperty(ref _UserId, value, nameof(UserId)); }
        }
        public int RegisterId
        {
            get { return this._RegisterId; }
            set { SetProperty(ref _RegisterId, value, nameof(RegisterId)); }
        }
        public bool Read
        {
            get { return this._Read; }
            set { SetProperty(ref _Read, value, nameof(Read)); }
        }
        public bool Write
        {
            get { return this._Write; }
            set { SetProperty(ref _Write, value, nameof(Write)); }
        }
    }
}
