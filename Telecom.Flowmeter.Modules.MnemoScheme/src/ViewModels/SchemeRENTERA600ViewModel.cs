using Telecom.Flowmeter.Services.Modbus.Models;
using Unity;
using System;

namespace Telecom.Flowmeter.Modules.MnemoScheme.ViewModels
{
    /// <summary>
    /// Scheme for RENTERA600: only the base behaviour applies; polls and unit changes are received but
    /// change nothing on the screen.
    /// </summary>
    class SchemeRENTERA600ViewModel : SchemeBase
    {
        public SchemeRENTERA600ViewModel(IUnityContainer container) : base(container)
        {
        }

        protected override void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
        }

        protected override void UnitsService_UnitsChanged(object sender, EventArgs e)
        {
        }
    }
}
