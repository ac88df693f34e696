/*
 * Extends the event lookup base with a firmware link and an optional numeric Code. The link is
 * kept twice, as FirmWareId and as a FirmWareModel reference, and setting one does not update the
 * other.
 */
namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public class EventMessageModel : EventBaseModel
    {
        int _FirmWareId;
        FirmWareModel _FirmWare;
        /// <summary>
        /// Nullable, so a message entry may carry no code.
        /// </summary>
        int? _Code;
        public int FirmWareId {
            get { return _FirmWareId; }
            set { SetProperty(ref _FirmWareId, value, nameof(FirmWareId)); }
        }
        public FirmWareModel FirmWare {
            get { return _FirmWare; }
            set { SetProperty(ref _FirmWare, value, nameof(FirmWare)); }
        }
        
        public int? Code
        {
            get { return this._Code; }
            set { SetProperty(ref _Code, value, nameof(Code)); }
        }
    }
}
