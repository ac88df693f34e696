/*
 * Bindable unit of measure with a display Name and a UnitsEnum Code. Its selectable values are
 * UnitsValueModel records, which point back to it through UnitsId.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Единица измерения (величина) и её код.
    /// </summary>
    public class UnitsModel : BaseModel
    {
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        private UnitsEnum _Code;
        public UnitsEnum Code
        {
            get { return _Code; }
            set { SetProperty(ref _Code, value); }
        }

    }
}
