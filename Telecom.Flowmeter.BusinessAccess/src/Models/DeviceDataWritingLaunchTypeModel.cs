/*
 * Pairs a display name with a DeviceDataWritingLaunchTypeEnum code for one launch-type lookup
 * entry. Both setters go through the inherited SetProperty under their own property name, so
 * change handling stays in BaseModel.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public sealed class DeviceDataWritingLaunchTypeModel : BaseModel
    {

        string _Name;
        DeviceDataWritingLaunchTypeEnum _Code;
        public string Name
        {
            get { return this._Name; }
            set { SetProperty(ref _Name, value, nameof(Name)); }
        }
        public DeviceDataWritingLaunchTypeEnum Code
        {
            get { return this._Code; }
            set { SetProperty(ref _Code, value, nameof(Code)); }
        }
    }
}
