/*
 * Shell view model for the shields module, titled from module resources; disposing it first
 * empties the "RegionShields" region, then runs the base cleanup.
 */
using NLog;
using Prism.Commands;
using Prism.Regions;
using Telecom.Flowmeter.BusinessAccess.Interfaces;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.Shields.Properties;
using Telecom.Flowmeter.Modules.Shields.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.Shields.ViewModels
{
    class ShieldsViewModel : UnloadableViewModel
    {
        public ShieldsViewModel(IUnityContainer container) : base(container, Resources.ModuleTitle)
        {
        }
        public override void Dispose()
        {
            RegionManager.Regions["RegionShields"].RemoveAll();
            base.Dispose();
        }
    }
}
