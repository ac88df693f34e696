/*
 * View model of the analog module page; it passes the container and the localized module title to
 * UnloadableViewModel.
 */
using Unity;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.Analog.Properties;

namespace Telecom.Flowmeter.Modules.Analog.ViewModels
{
    class AnalogViewModel : UnloadableViewModel
    {
        public AnalogViewModel(IUnityContainer container) : base(container, Resources.ModuleTitle)
        {
        }
    }
}
