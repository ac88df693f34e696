using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors.Models;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors
{
    /// <summary>
    /// One row of the corrective factors tab: the module's NewCorrectiveFactorDto under the name
    /// the tabs use, with its caption and the register that holds the factor.
    /// </summary>
    class CorrectiveFactorDto : NewCorrectiveFactorDto
    {
        public CorrectiveFactorDto(string name, WrapperRegister wrapper) : base(name, wrapper)
        {
        }
    }
}
