using Prism.Regions;
using Unity;

namespace Telecom.Flowmeter.Common.ViewModels
{
    /// <summary>
    /// A screen that stays in its region between visits: navigation reuses it, OnLoad runs on each
    /// arrival (IsLoaded tells whether it ran before) and OnUnLoad on each departure.
    /// </summary>
    public abstract class NotUnloadableViewModel : CommonViewModel, INavigationAware
    {
        private bool _IsLoaded;

        protected NotUnloadableViewModel(IUnityContainer container) : base(container)
        {
        }

        protected NotUnloadableViewModel(IUnityContainer container, string title) : base(container, title)
        {
        }

        /// <summary>
        /// False until the first OnLoad has finished.
        /// </summary>
        public bool IsLoaded
        {
            get => _IsLoaded;
            private set => SetProperty(ref _IsLoaded, value);
        }

        public abstract void OnLoad(NavigationContext navigationContext);

        public abstract void OnUnLoad(NavigationContext navigationContext);

        public virtual bool IsNavigationTarget(NavigationContext navigationContext) => true;

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            OnLoad(navigationContext);
            IsLoaded = true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            OnUnLoad(navigationContext);
        }
    }
}
