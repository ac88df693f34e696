/*
 * Backs the operation panel button, whose command asks the region manager to show the settings
 * view in the main content region.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Telecom.Flowmeter.Modules.Settings.Views;

namespace Telecom.Flowmeter.Modules.Settings.ViewModels
{
    public class OperationPanelViewModel : BindableBase
    {
        private readonly IRegionManager _regionManager;
        private readonly IEventAggregator _eventAggregator;

        public OperationPanelViewModel(IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            _regionManager = regionManager;
            _eventAggregator = eventAggregator;
            NavigateCommand = new DelegateCommand(NavigateExecute);
        }

        private void NavigateExecute()
        {
            // The target is the view's type name, which matches the name under which SettingModule
            // registers SettingsView for navigation.
            _regionManager.RequestNavigate("MainContentMiddleRegion", typeof(SettingsView).Name);
        }

        public DelegateCommand NavigateCommand { get; private set; }
    }
}
