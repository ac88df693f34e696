/*
 * Bindable corrective-factor entry holding a name, a register wrapper, a description and a default
 * value, each stored through Prism's SetProperty so bound views learn of changes.
 */
using Prism.Mvvm;
using Telecom.Flowmeter.Common.Models;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors.Models
{
    class NewCorrectiveFactorDto : BindableBase
    {
        private string _Name;
        private WrapperRegister _Wrapper;
        private string _Description;
        private float _DefaulValue;

        /// <summary>
        /// Assigns through the property setters rather than the fields; description defaults to an
        /// empty string and default value to zero.
        /// </summary>
        public NewCorrectiveFactorDto(string name, WrapperRegister wrapper, string description = "", float defaultValue = 0)
        {
            Name = name;
            Wrapper = wrapper;
            Description = description;
            DefaultValue = defaultValue;
        }

        public string Name
        {
            get { return _Name; }
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one, as in every setter here.
            set { SetProperty(ref _Name, value); }
        }

        public WrapperRegister Wrapper
        {
            get { return _Wrapper; }
            set { SetProperty(ref _Wrapper, value); }
        }

        public string Description
        {
            get { return _Description; }
            set { SetProperty(ref _Description, value); }
        }

        public float DefaultValue
        {
            get { return _DefaulValue; }
            set { SetProperty(ref _DefaulValue, value); }
        }
    }
}
