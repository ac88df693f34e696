using Telecom.Flowmeter.Common.ViewModels;
using Unity;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels
{
    /// <summary>
    /// VM for MeterReading control
    /// </summary>
    public class MeterReadingViewModel : UnloadableViewModel
    {
        public MeterReadingViewModel(IUnityContainer container) : base(container)
        {

        }

        /// <summary>
        /// Дисет и удаляет все регионы.
        /// </summary>
        public override void Dispose()
        {
            // Empties the module's display region before the base class disposes, while the region
            // manager is still available.
            RegionManager.Regions["RegionMeterReading"].RemoveAll();
            base.Dispose();
        }
    }
}
