/*
 * After the element loads, re-measures its parent window, passing the window's current DesiredSize
 * as the available space.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Telecom.Flowmeter.Common.Behaviors
{
    public class ResizeBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Parent is the logical parent, so this applies only when the element is the window's
            // direct content.
            if (AssociatedObject.Parent is Window window)
            {
                window.Measure(window.DesiredSize);
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }
    }
}
