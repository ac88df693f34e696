/*
 * Keeps Alt-based keystrokes from reaching a TabControl by marking them handled during the
 * tunnelling PreviewKeyDown phase.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace Telecom.Flowmeter.Common.Behaviors
{
    public class DisableAltKeyBehavior : Behavior<TabControl>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
            base.OnDetaching();
        }

        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // && binds tighter than ||, so this matches Tab while left Alt is held, or any Alt key
            // itself; SystemKey is checked because WPF reports Alt combinations as Key.System with
            // the real key in SystemKey.
            bool isAlt = e.Key == Key.Tab && Keyboard.IsKeyDown(Key.LeftAlt) || e.Key == Key.LeftAlt || e.Key == Key.RightAlt || e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt;

            if (isAlt)
            {
                e.Handled = true;
            }
        }
    }
}
