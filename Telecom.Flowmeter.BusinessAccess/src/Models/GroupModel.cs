/*
 * Models a named group that can sit under a parent group through ParentId and belongs to one
 * firmware, which is held both as FirmWareId and as FirmWare. Items holds members of any type.
 * Clone copies the group and has every item clone itself, so the copy's list can be changed
 * without touching the source's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    public class GroupModel : BaseModel, ICloneable
    {
        /// <summary>
        /// Nullable, so a group whose ParentId is null has no parent group in this model.
        /// </summary>
        int? _ParentId;
        string _Name;
        string _Description;
        /// <summary>
        /// Typed as object, yet Clone casts every entry to ICloneable, so each item placed here
        /// must implement it or cloning throws InvalidCastException.
        /// </summary>
        List<object> _Items;
        int _FirmWareId;
        FirmWareModel _FirmWare;

        public FirmWareModel FirmWare
        {
            get { return _FirmWare; }
            set { SetProperty(ref _FirmWare, value, nameof(FirmWare)); }
        }

        public int FirmWareId
        {
            get { return _FirmWareId; }
            set { SetProperty(ref _FirmWareId, value, nameof(FirmWareId)); }
        }

        public int? ParentId
        {
            get { return this._ParentId; }
            set { SetProperty(ref _ParentId, value, nameof(ParentId)); }
        }
        public  string Name
        {
            get { return this._Name; }
            set { SetProperty(ref _Name, value, nameof(Name)); }
        }
        public string Description
        {
            get { return this._Description;}
            set { SetProperty(ref _Description, value, nameof(Description)); }
        }
        public List<object> Items
        {
            get { return this._Items; }
            set { SetProperty(ref _Items, value, nameof(Items)); }
        }

        /// <summary>
        /// Items is rebuilt from each entry's own Clone, and a null Items stays null in the copy.
        /// FirmWare is copied by reference, so both groups share one FirmWareModel instance.
        /// </summary>
        public object Clone()
        {
            return new GroupModel
            {
                Description = this.Description,
                Id = this.Id, 
                Items =  this.Items?.Select(a => ((ICloneable)a).Clone()).ToList(),
                Name = this.Name, 
                ParentId = this.ParentId,                                                           
                FirmWare = this.FirmWare, 
                FirmWareId = this.FirmWareId
            };
        }
    }
}
