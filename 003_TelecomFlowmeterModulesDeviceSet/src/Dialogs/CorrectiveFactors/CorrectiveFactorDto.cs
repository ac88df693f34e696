using Prism.Mvvm;
using Telecom.Flowmeter.Common.Models;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors
{
    /// <summary>
    /// One row of the corrective factors tab: its caption and the register that holds the factor.
    /// </summary>
    class CorrectiveFactorDto : BindableBase
    {
        private string _Name;
        private WrapperRegister _Wrapper;

        public CorrectiveFactorDto(string name, WrapperRegister wrapper)
        {
            Name = name;
            Wrapper = wrapper;
        }

        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        public WrapperRegister Wrapper
        {
            get { return _Wrapper; }
            set { SetProperty(ref _Wrapper, value); }
        }
    }
}
