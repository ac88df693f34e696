/*
 * Computes a height for a Grid that sits directly inside a UserControl by walking up the visual
 * tree to find the enclosing UserControl, ScrollContentPresenter, ContentControl and
 * ContentPresenter. The result is the scroller's height, minus the ContentControl's top and bottom
 * margins, minus the part of the UserControl that the presenter does not cover. Whenever a needed
 * element is missing or anything throws, the first binding value comes back unchanged, so the
 * binding keeps its previous height. The upward search starts at the source's parent, never at the
 * source itself.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;

    internal sealed class ConverterObjectToHeight : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Read before the try, so the values array must have at least one element; this value
            // is the fallback for every failed path.
            var current = values[0];

            try
            {
                var myGrid = values[1] as Grid;
                // Only a Grid whose logical Parent is a UserControl is measured; any other second
                // value leaves the height unchanged.
                if (myGrid == null || !(myGrid.Parent is UserControl))
                {
                    return current;
                }

                var parentWrapper = this.VisualUpwardSearch<UserControl>(myGrid);
                if (parentWrapper == null)
                {
                    return current;
                }

                var scroller = this.VisualUpwardSearch<ScrollContentPresenter>(parentWrapper);
                if (scroller == null)
                {
                    return current;
                }

                // Neither contentControl nor pres is null-checked; a missing one throws
                // NullReferenceException, which the catch turns into the fallback value.
                var contentControl = this.VisualUpwardSearch<ContentControl>(parentWrapper);

                var pres = this.VisualUpwardSearch<ContentPresenter>(myGrid);

                // Height of the UserControl not covered by the presenter, e.g. a 500-high
                // UserControl around a 400-high presenter gives 100.
                var notScrollerHeight = parentWrapper.ActualHeight - pres.ActualHeight;

                // Continuing the example, a 600-high scroller and a ContentControl with 10 top and
                // 10 bottom margin gives 600 - 10 - 10 - 100 = 480.
                var needAdd4Y = scroller.ActualHeight - contentControl.Margin.Top - contentControl.Margin.Bottom - notScrollerHeight;
                return needAdd4Y;
            }
            catch (Exception)
            {
                return current;
            }
        }

        /// <summary>
        /// One-way only; any attempt to push a height back through the binding throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the nearest ancestor of type T, or null when the root is reached or the source
        /// is null.
        /// </summary>
        public T VisualUpwardSearch<T>(DependencyObject source) where T : FrameworkElement
        {
            if (source == null)
            {
                return default(T);
            }

            while (true)
            {
                source = VisualTreeHelper.GetParent(source);

                if (source != null && !(source is T))
                {
                    continue;
                }

                break;
            }

            return source as T;
        }

        /// <summary>
        /// Looks only at direct children, not deeper, and returns the first one of type T; children
        /// that are not FrameworkElements are skipped.
        /// </summary>
        public T VisualDownwardSearch<T>(DependencyObject source) where T : FrameworkElement
        {
            var childrenCount = VisualTreeHelper.GetChildrenCount(source);

            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(source, i) as FrameworkElement;

                if (child == null)
                {
                    continue;
                }

                if (child is T)
                {
                    return (T)child;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Sums each direct child's ActualHeight plus its top and bottom margin, e.g. two children
        /// 20 high with 5 margin on each side give 60.
        /// </summary>
        public double GetHeightOfChildren(FrameworkElement element)
        {
            double height = 0;
            var childrenCount = VisualTreeHelper.GetChildrenCount(element);

            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i) as FrameworkElement;
                if (child == null)
                {
                    continue;
                }

                height += child.ActualHeight;
                height += child.Margin.Top;
                height += child.Margin.Bottom;
            }

            return height;
        }
    }
}
