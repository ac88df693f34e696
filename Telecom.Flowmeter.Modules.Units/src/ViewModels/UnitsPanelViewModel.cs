/*
 * Backs the units button. Its one command asks the region manager to show the units page in the
 * middle content region.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Telecom.Flowmeter.Common;
using Telecom.Flowmeter.Modules.Units.Views;

namespace Telecom.Flowmeter.Modules.Units.ViewModels
{
    /// <summary>The units button: navigates the middle region to the units page.</summary>
    public class UnitsPanelViewModel : BindableBase
    {
        private readonly IRegionManager _regionManager;

        public UnitsPanelViewModel(IRegionManager regionManager)
        {
            _regionManager = regionManager;
            // The target is the view's class name, which is the default name RegisterForNavigation
            // gives the view.
            NavigateCommand = new DelegateCommand(() =>
                _regionManager.RequestNavigate(RegionNames.MainContentMiddleRegion, nameof(UnitsView)));
        }

        public DelegateCommand NavigateCommand { get; }
    }
}
