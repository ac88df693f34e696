/*
 * Records whether one user may read and may write one register profile rather than a single
 * register. The user and the profile are each held as an Id and as a loaded model, set
 * independently, and every setter goes through SetProperty.
 */
namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public class PermissionProfileModel : BaseModel
    {
 
        /// <summary>
        /// Read and Write are separate flags, both false by default, so a new profile permission
        /// grants nothing until one of them is set.
        /// </summary>
        bool _Read;
        bool _Write;
        int _UserId;
        int _RegisterProfileId;
        UserModel _User;
        RegisterProfileModel _RegisterProfile;
        public RegisterProfileModel RegisterProfile
        {
            get { return this._RegisterProfile; }
            set { SetProperty(ref _RegisterProfile, value, nameof(RegisterProfile)); }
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
        public int RegisterProfileId
        {
            get { return this._RegisterProfileId; }
            set { SetProperty(ref _RegisterProfileId, value, nameof(RegisterProfileId)); }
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
