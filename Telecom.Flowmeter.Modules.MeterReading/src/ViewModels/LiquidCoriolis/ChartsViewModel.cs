/*
 * Adds nothing to BaseChartsViewModel; its constructor only passes the Unity container and the
 * Modbus service on to it.
 */
using Telecom.Flowmeter.Services.Modbus;

using Unity;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.LiquidCoriolis
{
    internal class ChartsViewModel : BaseChartsViewModel
    {
        public ChartsViewModel(IUnityContainer container, IModbus modbusService) : base(container, modbusService)
        {
        }
    }
}
