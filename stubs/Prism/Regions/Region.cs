// Stand-in for Prism (not served): Prism.Regions regions: the views a region holds, which of them are active, and its navigation.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Prism.Regions
{
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    public interface IRegion
    {
        string Name { get; set; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        IRegionNavigationService NavigationService { get; }

        void Add(object view);

        /// <summary>Adds a view under a name that is unique in the region.</summary>
        void Add(object view, string viewName);

        /// <summary>Takes the view out of the region; a view that the region does not hold is ignored.</summary>
        void Remove(object view);

        void RemoveAll();

        /// <summary>The view added under this name, or null.</summary>
        object GetView(string viewName);

        void Activate(object view);

        void Deactivate(object view);
    }

    /// <summary>
    /// Holds views in the order they were added. Activating or deactivating a view sets IsActive
    /// on the view and on its view model where they are <see cref="IActiveAware"/>.
    /// </summary>
    public class Region : IRegion
    {
        private readonly ObservableCollection<object> _views = new ObservableCollection<object>();
        private readonly ObservableCollection<object> _activeViews = new ObservableCollection<object>();
        private readonly Dictionary<string, object> _named = new Dictionary<string, object>();
        private IRegionNavigationService _navigationService;

        public Region()
        {
            Views = new ViewsCollection(_views);
            ActiveViews = new ViewsCollection(_activeViews);
        }

        public string Name { get; set; }

        public IViewsCollection Views { get; }

        public IViewsCollection ActiveViews { get; }

        internal RegionManager RegionManager { get; set; }

        public IRegionNavigationService NavigationService => _navigationService ?? (_navigationService = new RegionNavigationService(this));

        public void Add(object view) => Add(view, null);

        public virtual void Add(object view, string viewName)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            if (viewName != null)
            {
                if (_named.ContainsKey(viewName))
                    throw new InvalidOperationException($"The region '{Name}' already holds a view named '{viewName}'.");
                _named.Add(viewName, view);
            }
            _views.Add(view);
        }

        public void Remove(object view)
        {
            if (view == null || !_views.Contains(view)) return;
            Deactivate(view);
            foreach (var name in _named.Where(n => n.Value == view).Select(n => n.Key).ToList())
                _named.Remove(name);
            _views.Remove(view);
        }

        public void RemoveAll()
        {
            foreach (var view in _views.ToList())
                Remove(view);
        }

        public object GetView(string viewName) => _named.TryGetValue(viewName, out var view) ? view : null;

        public virtual void Activate(object view)
        {
            if (!_views.Contains(view))
                throw new ArgumentException($"The region '{Name}' does not hold the view.", nameof(view));
            if (_activeViews.Contains(view)) return;
            _activeViews.Add(view);
            SetIsActive(view, true);
        }

        public void Deactivate(object view)
        {
            if (!_activeViews.Remove(view)) return;
            SetIsActive(view, false);
        }

        private static void SetIsActive(object view, bool isActive)
        {
            foreach (var target in ViewAndViewModel(view))
                if (target is IActiveAware activeAware)
                    activeAware.IsActive = isActive;
        }

        /// <summary>The view, then its DataContext (a WPF element's view model) when that is another object.</summary>
        internal static IEnumerable<object> ViewAndViewModel(object view)
        {
            yield return view;
            var dataContext = view.GetType().GetProperty("DataContext")?.GetValue(view);
            if (dataContext != null && dataContext != view)
                yield return dataContext;
        }

        private class ViewsCollection : ReadOnlyObservableCollection<object>, IViewsCollection
        {
            public ViewsCollection(ObservableCollection<object> list) : base(list)
            {
            }
        }
    }

    /// <summary>A region whose views are all active: each view is activated when it is added.</summary>
    public class AllActiveRegion : Region
    {
        public override void Add(object view, string viewName)
        {
            base.Add(view, viewName);
            Activate(view);
        }
    }

    /// <summary>A region with at most one active view: activating a view deactivates the others.</summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            foreach (var active in ActiveViews.Where(v => v != view).ToList())
                Deactivate(active);
            base.Activate(view);
        }
    }
}
