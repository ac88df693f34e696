/*
 * Bindable link that gives, for one firmware, the default value of one unit of measure. It stores
 * the firmware, the unit and the chosen unit value, each as an id plus a model.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Единица измерения по умолчанию для версии прошивки.
    /// </summary>
    public class UnitsDefaultModel : BaseModel
    {
        private int _FirmWareId;
        public int FirmWareId
        {
            get { return _FirmWareId; }
            set { SetProperty(ref _FirmWareId, value); }
        }

        private FirmWareModel _FirmWare;
        public FirmWareModel FirmWare
        {
            get { return _FirmWare; }
            set { SetProperty(ref _FirmWare, value); }
        }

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

        /// <summary>
        /// Required here, unlike UnitsModeModel.UnitsValueId. Nothing in this class checks that the
        /// chosen UnitsValue belongs to the same unit as UnitsId.
        /// </summary>
        private int _UnitsValueId;
        public int UnitsValueId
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
