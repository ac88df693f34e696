/*
 * Bindable value of a unit of measure: the parent unit as an id plus a model, a name, a string
 * Code, a caption and an optional Formula number.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Значение единицы измерения: название, подпись и множитель пересчёта.
    /// </summary>
    public class UnitsValueModel : BaseModel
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

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        /// <summary>
        /// A string here, while the parent UnitsModel uses a UnitsEnum Code.
        /// </summary>
        private string _Code;
        public string Code
        {
            get { return _Code; }
            set { SetProperty(ref _Code, value); }
        }

        private string _Caption;
        public string Caption
        {
            get { return _Caption; }
            set { SetProperty(ref _Caption, value); }
        }

        /// <summary>
        /// Nullable, and this class only stores it without applying any conversion itself.
        /// </summary>
        private double? _Formula;
        public double? Formula
        {
            get { return _Formula; }
            set { SetProperty(ref _Formula, value); }
        }

    }
}
