/*
 * Holds one status lookup entry, a display Name and its DeviceDataWritingStatusEnum Code. Each is
 * written through the inherited SetProperty under its own property name, so change handling stays
 * in BaseModel.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public sealed class DeviceDataWritingStatusModel : BaseModel
    {

        string _Name;
        DeviceDataWritingStatusEnum _Code;
        public string Name
        {
            get { return this._Name; }
            set { SetProperty(ref _Name, value, nameof(Name)); }
        }
        public DeviceDataWritingStatusEnum Code
        {
            get { return this._Code; }
            set { SetProperty(ref _Code, value, nameof(Code)); }
        }
    }
}
