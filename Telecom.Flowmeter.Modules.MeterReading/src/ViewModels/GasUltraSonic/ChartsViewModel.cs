/*
 * Adds nothing to BaseChartsViewModel; the Unity container and Modbus service go straight to the
 * base constructor.
 */
using Telecom.Flowmeter.Services.Modbus;
using Unity;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasUltraSonic
{
    internal class ChartsViewModel : BaseChartsViewModel
    {
        public ChartsViewModel(IUnityContainer container, IModbus modbusService) : base(container, modbusService)
        {
        }
    }
}
