/*
 * Bindable choice of value for one unit of measure under a UnitsModeEnum mode. The unit and the
 * value are each held as an id plus a model.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Выбранное значение единицы измерения для режима.
    /// </summary>
    public class UnitsModeModel : BaseModel
    {
        private int _UnitsId;
        public int UnitsId
        {
            get { return _UnitsId; }
            set { SetProperty(ref _UnitsId, value); }
        }

        private UnitsModel _Units;
        public UnitsModel Units
        {
            get { return _Units; }
            set { SetProperty(ref _Units, value); }
        }

        private UnitsModeEnum _Mode;
        public UnitsModeEnum Mode
        {
            get { return _Mode; }
            set { SetProperty(ref _Mode, value); }
        }

        /// <summary>
        /// Nullable, so a mode may have no value selected. The id and UnitsValue are set
        /// separately, and the setters do not keep them in step.
        /// </summary>
        private int? _UnitsValueId;
        public int? UnitsValueId
        {
            get { return _UnitsValueId; }
            set { SetProperty(ref _UnitsValueId, value); }
        }

        private UnitsValueModel _UnitsValue;
        public UnitsValueModel UnitsValue
        {
            get { return _UnitsValue; }
            set { SetProperty(ref _UnitsValue, value); }
        }

    }
}
