/*
 * Describes one firmware: its version number, name, description, register-map CRC and the device
 * types it applies to, each set through the inherited SetProperty. Clone makes a new instance from
 * the scalar members.
 */
using System;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public class FirmWareModel : BaseModel, ICloneable
    {        
        int _Version;
        string _Name;
        string _Description;
        long _MapRegistersCrc;
        DeviceTypeModel[] _DeviceTypes;
        public int Version
        {
            get { return this._Version; }
            set { SetProperty(ref _Version, value, nameof(Version)); }
        }
        public DeviceTypeModel[] DeviceTypes
        {
            get { return this._DeviceTypes;}
            set {SetProperty(ref _DeviceTypes, value, nameof(DeviceTypes));}
        }
        public string Name
        {
            get { return this._Name; }
            set { SetProperty(ref _Name, value, nameof(Name)); }
        }
        public string Description
        {
            get { return this._Description; }
            set { SetProperty(ref _Description, value, nameof(Description)); }
        }
        public long MapRegistersCrc
        {
            get { return this._MapRegistersCrc; }
            set { SetProperty(ref _MapRegistersCrc, value, nameof(MapRegistersCrc)); }
        }

        /// <summary>
        /// Copies Id, Name, Description, MapRegistersCrc and Version, but not DeviceTypes, so the
        /// copy's DeviceTypes is null whatever the source holds. The copied members are strings or
        /// value types, so the copy shares no mutable state with the source.
        /// </summary>
        public object Clone()
        {
            return new FirmWareModel
            {
                Description = this.Description,
                Id = this.Id,
                Name = this.Name,
                MapRegistersCrc = this.MapRegistersCrc,
                Version = this.Version
            };
        }
    }
}
