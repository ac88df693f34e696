// Stand-in for Prism (not served): Prism.Regions adapters: build a region for a control and keep the control showing its views.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Prism.Regions
{
    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        private readonly IRegionBehaviorFactory _regionBehaviorFactory;

        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
            _regionBehaviorFactory = regionBehaviorFactory;
        }

        /// <summary>Builds the region, ties it to the control and attaches the default region behaviors.</summary>
        public IRegion Initialize(T regionTarget, string regionName)
        {
            var region = CreateRegion();
            region.Name = regionName;
            Adapt(region, regionTarget);
            foreach (var key in _regionBehaviorFactory)
            {
                var behavior = _regionBehaviorFactory.CreateFromKey(key);
                behavior.Region = region;
                behavior.Attach();
            }
            return region;
        }

        /// <summary>
        /// A target that is not a T throws InvalidCastException here, and null reaches Adapt; Prism
        /// throws InvalidOperationException and ArgumentNullException.
        /// </summary>
        IRegion IRegionAdapter.Initialize(object regionTarget, string regionName) => Initialize((T)regionTarget, regionName);

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }

    /// <summary>Which adapter builds the regions of which control type (the nearest mapped base type counts).</summary>
    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _mappings = new Dictionary<Type, IRegionAdapter>();

        /// <summary>
        /// A second mapping for a type replaces the first here; Prism throws
        /// InvalidOperationException.
        /// </summary>
        public void RegisterMapping(Type controlType, IRegionAdapter adapter) => _mappings[controlType] = adapter;

        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var type = controlType; type != null; type = type.BaseType)
                if (_mappings.TryGetValue(type, out var adapter))
                    return adapter;
            throw new KeyNotFoundException($"No region adapter is mapped to the type '{controlType}'.");
        }
    }

    /// <summary>A ContentControl shows the one active view; the first view added is activated.</summary>
    public class ContentControlRegionAdapter : RegionAdapterBase<ContentControl>
    {
        public ContentControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        /// <summary>
        /// Prism throws when the control's Content is already set or bound; this stub does not
        /// check.
        /// </summary>
        protected override void Adapt(IRegion region, ContentControl regionTarget)
        {
            region.ActiveViews.CollectionChanged += (s, e) => regionTarget.Content = region.ActiveViews.FirstOrDefault();
            region.Views.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add && !region.ActiveViews.Any())
                    region.Activate(e.NewItems[0]);
            };
        }

        protected override IRegion CreateRegion() => new SingleActiveRegion();
    }

    /// <summary>A Selector (e.g. a TabControl) lists the views; its selection and the active view follow each other.</summary>
    public class SelectorRegionAdapter : RegionAdapterBase<Selector>
    {
        public SelectorRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, Selector regionTarget)
        {
            regionTarget.ItemsSource = region.Views;
            region.ActiveViews.CollectionChanged += (s, e) => regionTarget.SelectedItem = region.ActiveViews.FirstOrDefault();
            region.Views.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add && !region.ActiveViews.Any())
                    region.Activate(e.NewItems[0]);
            };
            regionTarget.SelectionChanged += (s, e) =>
            {
                if (e.OriginalSource != regionTarget) return;
                foreach (var item in e.RemovedItems)
                    if (region.Views.Contains(item)) region.Deactivate(item);
                foreach (var item in e.AddedItems)
                    if (region.Views.Contains(item)) region.Activate(item);
            };
        }

        protected override IRegion CreateRegion() => new SingleActiveRegion();
    }

    /// <summary>An ItemsControl shows all the region's views.</summary>
    public class ItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
    {
        public ItemsControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        /// <summary>
        /// Prism moves items already in the control into the region; this stub does not, so WPF
        /// then throws.
        /// </summary>
        protected override void Adapt(IRegion region, ItemsControl regionTarget) => regionTarget.ItemsSource = region.Views;

        protected override IRegion CreateRegion() => new AllActiveRegion();
    }
}
