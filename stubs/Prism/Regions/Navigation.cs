// Stand-in for Prism (not served): Prism.Regions navigation: moving a region to a view named by its registration.
using System;
using System.Linq;
using Prism.Ioc;
using Prism.Navigation;

namespace Prism.Regions
{
    public class NavigationParameters : ParametersBase, INavigationParameters
    {
    }

    public class NavigationContext
    {
        public NavigationContext(IRegionNavigationService navigationService, Uri uri, NavigationParameters parameters)
        {
            NavigationService = navigationService;
            Uri = uri;
            Parameters = parameters;
        }

        public IRegionNavigationService NavigationService { get; }

        /// <summary>The navigation target, a relative URI holding the name it was requested by.</summary>
        public Uri Uri { get; }

        public NavigationParameters Parameters { get; }
    }

    public class RegionNavigationEventArgs : EventArgs
    {
        public RegionNavigationEventArgs(NavigationContext navigationContext)
        {
            NavigationContext = navigationContext;
        }

        public NavigationContext NavigationContext { get; }
    }

    /// <summary>A view or view model that takes part in region navigation.</summary>
    public interface INavigationAware
    {
        /// <summary>Whether this existing view can be shown for the request instead of a new one.</summary>
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedTo(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    public interface IRegionNavigationService
    {
        IRegion Region { get; }

        event EventHandler<RegionNavigationEventArgs> Navigated;

        void RequestNavigate(string target, NavigationParameters navigationParameters);
    }

    public class RegionNavigationService : IRegionNavigationService
    {
        private readonly Region _region;

        public RegionNavigationService(Region region)
        {
            _region = region;
        }

        public IRegion Region => _region;

        public event EventHandler<RegionNavigationEventArgs> Navigated;

        /// <summary>
        /// Tells the active views they are left, reuses a held view of the target's type name that
        /// accepts the request (or builds the view registered under that name through the container
        /// and adds it), activates it, tells it it is shown, and raises Navigated.
        /// </summary>
        public void RequestNavigate(string target, NavigationParameters navigationParameters)
        {
            var context = new NavigationContext(this, new Uri(target, UriKind.Relative), navigationParameters ?? new NavigationParameters());
            foreach (var active in _region.ActiveViews.ToList())
                ForNavigationAware(active, n => n.OnNavigatedFrom(context));

            var view = _region.Views.FirstOrDefault(v => (v.GetType().Name == target || v.GetType().FullName == target) && AcceptsNavigation(v, context));
            if (view == null)
            {
                if (_region.RegionManager == null)
                    throw new InvalidOperationException($"The region '{_region.Name}' is not in a region manager.");
                view = _region.RegionManager.Container.Resolve(typeof(object), target);
                _region.Add(view);
            }
            _region.Activate(view);
            ForNavigationAware(view, n => n.OnNavigatedTo(context));
            Navigated?.Invoke(this, new RegionNavigationEventArgs(context));
        }

        private static bool AcceptsNavigation(object view, NavigationContext context)
            => Regions.Region.ViewAndViewModel(view).OfType<INavigationAware>().All(n => n.IsNavigationTarget(context));

        private static void ForNavigationAware(object view, Action<INavigationAware> action)
        {
            foreach (var navigationAware in Regions.Region.ViewAndViewModel(view).OfType<INavigationAware>())
                action(navigationAware);
        }
    }
}
