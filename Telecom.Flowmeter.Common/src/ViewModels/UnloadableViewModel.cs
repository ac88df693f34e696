using System.Linq;
using System.Windows;
using Prism.Regions;
using Unity;

namespace Telecom.Flowmeter.Common.ViewModels
{
    /// <summary>
    /// A screen that is built anew on every visit: navigation never reuses it, and navigating away
    /// takes its view out of the region, where the shell's dispose behaviour releases the view and
    /// this view model.
    /// </summary>
    public abstract class UnloadableViewModel : CommonViewModel, INavigationAware
    {
        protected UnloadableViewModel(IUnityContainer container) : base(container)
        {
        }

        protected UnloadableViewModel(IUnityContainer container, string title) : base(container, title)
        {
        }

        public virtual bool IsNavigationTarget(NavigationContext navigationContext) => false;

        public virtual void OnNavigatedTo(NavigationContext navigationContext)
        {
        }

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
            var region = navigationContext?.NavigationService?.Region;
            if (region == null)
                return;

            foreach (var view in region.Views.OfType<FrameworkElement>().Where(v => ReferenceEquals(v.DataContext, this)).ToList())
            {
                region.Remove(view);
            }
        }
    }
}
