// Stand-in for Prism (not served): Prism.Regions.RegionManager, the named regions of the program and the views registered for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using CommonServiceLocator;
using Prism.Ioc;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        /// <summary>The region shows a view of this type, built by the container, now if it exists and whenever it is created.</summary>
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

        /// <summary>The region shows the view that the delegate returns (none when it returns null).</summary>
        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);

        void RequestNavigate(string regionName, string source);

        void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters);
    }

    public interface IRegionCollection : IEnumerable<IRegion>, INotifyCollectionChanged
    {
        /// <summary>Throws KeyNotFoundException when no region has this name.</summary>
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);

        /// <summary>Adds a region; one that already has the same name is replaced.</summary>
        void Add(IRegion region);
    }

    public class RegionManager : IRegionManager
    {
        /// <summary>
        /// Set on a control in XAML, makes that control host the region of this name: the adapter
        /// mapped to the control's type builds the region and it joins the program's region manager.
        /// </summary>
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static string GetRegionName(DependencyObject regionTarget) => (string)regionTarget.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject regionTarget, string regionName) => regionTarget.SetValue(RegionNameProperty, regionName);

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var regionName = (string)e.NewValue;
            if (string.IsNullOrEmpty(regionName) || !ServiceLocator.IsLocationProviderSet) return;
            var adapter = ServiceLocator.Current.GetInstance<RegionAdapterMappings>().GetMapping(d.GetType());
            var region = adapter.Initialize(d, regionName);
            ServiceLocator.Current.GetInstance<IRegionManager>().Regions.Add(region);
        }

        private readonly Dictionary<string, List<Func<object>>> _registry = new Dictionary<string, List<Func<object>>>();
        private readonly RegionCollection _regions;

        public RegionManager(IContainerProvider container)
        {
            Container = container;
            _regions = new RegionCollection(this);
        }

        internal IContainerProvider Container { get; }

        public IRegionCollection Regions => _regions;

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
            => RegisterViewWithRegion(regionName, () => Container.Resolve(viewType));

        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            if (!_registry.TryGetValue(regionName, out var factories))
                _registry[regionName] = factories = new List<Func<object>>();
            factories.Add(getContentDelegate);
            if (_regions.ContainsRegionWithName(regionName))
                AddView(_regions[regionName], getContentDelegate);
            return this;
        }

        public void RequestNavigate(string regionName, string source) => RequestNavigate(regionName, source, null);

        /// <summary>Navigates the region to <paramref name="source"/>; nothing happens while the region does not exist.</summary>
        public void RequestNavigate(string regionName, string source, NavigationParameters navigationParameters)
        {
            if (_regions.ContainsRegionWithName(regionName))
                _regions[regionName].NavigationService.RequestNavigate(source, navigationParameters);
        }

        /// <summary>A new region gets the views registered for its name so far.</summary>
        internal void OnRegionAdded(IRegion region)
        {
            if (_registry.TryGetValue(region.Name, out var factories))
                foreach (var factory in factories.ToList())
                    AddView(region, factory);
        }

        private static void AddView(IRegion region, Func<object> factory)
        {
            var view = factory();
            if (view != null)
                region.Add(view);
        }

        private class RegionCollection : IRegionCollection
        {
            private readonly List<IRegion> _items = new List<IRegion>();
            private readonly RegionManager _manager;

            public RegionCollection(RegionManager manager)
            {
                _manager = manager;
            }

            public event NotifyCollectionChangedEventHandler CollectionChanged;

            public IRegion this[string regionName]
                => _items.FirstOrDefault(r => r.Name == regionName)
                   ?? throw new KeyNotFoundException($"The region manager does not contain the region '{regionName}'.");

            public bool ContainsRegionWithName(string regionName) => _items.Any(r => r.Name == regionName);

            public void Add(IRegion region)
            {
                var old = _items.FirstOrDefault(r => r.Name == region.Name);
                if (old != null)
                {
                    _items.Remove(old);
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, old));
                }
                if (region is Region owned) owned.RegionManager = _manager;
                _items.Add(region);
                _manager.OnRegionAdded(region);
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, region));
            }

            public IEnumerator<IRegion> GetEnumerator() => _items.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
