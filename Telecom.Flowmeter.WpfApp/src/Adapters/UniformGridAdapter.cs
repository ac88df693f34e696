/*
 * Lets a Prism region be hosted in a UniformGrid by mirroring the region's view collection into
 * the grid's Children, so each view added to the region becomes a grid cell and each removed view
 * leaves the grid, with every view active at once.
 */
using Prism.Regions;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Telecom.Flowmeter.WpfApp.Adapters
{
    public class UniformGridAdapter : RegionAdapterBase<UniformGrid>
    {
        public UniformGridAdapter(IRegionBehaviorFactory factory) : base(factory)
        {
        }

        protected override void Adapt(IRegion region, UniformGrid regionTarget)
        {
            // Only Add and Remove are mirrored; other changes such as Reset leave the grid's
            // children as they are.
            region.Views.CollectionChanged += (s, e) =>
                {
                    if (e.Action == NotifyCollectionChangedAction.Add)
                    {
                        foreach (FrameworkElement element in e.NewItems)
                        {
                            regionTarget.Children.Add(element);
                        }
                    }
                    if (e.Action == NotifyCollectionChangedAction.Remove)
                    {
                        foreach (FrameworkElement element in e.OldItems)
                        {
                            regionTarget.Children.Remove(element);
                        }
                    }
                };
        }

        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }
    }
}
