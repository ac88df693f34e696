/*
 * Scheme model with no fields or properties of its own. Its poll and units-change overrides are
 * empty, so neither a register poll nor a units change alters anything it holds.
 */
using System;

using Telecom.Flowmeter.Services.Modbus.Models;

using Unity;

namespace Telecom.Flowmeter.Modules.MnemoScheme.ViewModels
{
    internal class SchemeRENTERA700ViewModel : SchemeBase
    {
        #region Конструкторы

        public SchemeRENTERA700ViewModel(IUnityContainer container) : base(container)
        {
        }

        #endregion

        #region Методы

        protected override void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
        }

        protected override void UnitsService_UnitsChanged(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
