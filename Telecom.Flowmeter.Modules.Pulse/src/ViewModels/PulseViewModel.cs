/*
 * Passes the Unity container and the localized ModuleTitle resource to UnloadableViewModel, adding
 * no behaviour of its own.
 */
using Unity;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.Pulse.Properties;

namespace Telecom.Flowmeter.Modules.Pulse.ViewModels
{
    class PulseViewModel : UnloadableViewModel
    {
        public PulseViewModel(IUnityContainer container) : base(container, Resources.ModuleTitle)
        {
        }
    }
}
