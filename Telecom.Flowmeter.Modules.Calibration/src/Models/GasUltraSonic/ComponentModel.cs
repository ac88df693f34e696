/*
 * Holds one gas component for editing in a bound list: a display name looked up from the module
 * resources by the Res key, a formula string and a float fraction. Through IEditableObject,
 * BeginEdit saves the fraction, CancelEdit puts it back, and EndEdit fires the fractionChanged
 * callback given to the constructor. SetFraction sets the value and fires the same callback at
 * once.
 */
using Prism.Mvvm;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic
{
    class ComponentModel : BindableBase, IEditableObject
    {
        #region Fields

        private bool _isEdit = false;
        private float _Fraction;
        private float _backupFraction;

        #endregion

        #region Ctor
        public System.Action _fractionChanged;
        public ComponentModel(string res, string formula, System.Action fractionChanged)
        {
            this.Res = res;
            // ResourceManager.GetString returns null when no resource has this key, so Name can be
            // null.
            this.Name = Properties.Resources.ResourceManager.GetString(Res);
            this.Formula = formula;
            this._fractionChanged = fractionChanged;
        }
        #endregion

        #region Public Properties

        public string Res { get; private set; }

        public string Name { get; private set; }

        public string Formula { get; private set; }

        /// <summary>
        /// Setting Fraction directly only raises PropertyChanged; the callback runs only from
        /// SetFraction or EndEdit.
        /// </summary>
        public float Fraction
        {
            get
            {
                return _Fraction;
            }
            set
            {
                SetProperty(ref this._Fraction, value);
            }
        }
        #endregion
        public void SetFraction(float value)
        {
            Fraction = value;
            _fractionChanged?.Invoke();
        }
        #region IEditableObject Members

        public void BeginEdit()
        {
            // A second BeginEdit is ignored, so the backup keeps the value from the first call.
            if (_isEdit)
            {
                return;
            }

            _backupFraction = this.Fraction;
            _isEdit = true;
        }

        public void EndEdit()
        {
            if (!_isEdit)
            {
                return;
            }
            // The callback fires even when the fraction did not change during the edit.
            _fractionChanged?.Invoke();
            _isEdit = false;
            _backupFraction = 0;
        }

        public void CancelEdit()
        {
            if (!_isEdit)
            {
                return;
            }

            // Restoring through the property raises PropertyChanged but does not fire the
            // callback.
            this.Fraction = _backupFraction;
            _isEdit = false;
            _backupFraction = 0;
        }

        #endregion
    }
}
