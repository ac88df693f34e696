/*
 * A WPF content control that holds the state a busy overlay needs: whether it is busy, the text to
 * show and the overlay's opacity. Each is a dependency property, so it can be bound or styled. Its
 * look comes from a default style keyed on this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Design.Controls
{
    public class BusyPanel : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty;
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty OverlayOpacityProperty;

        static BusyPanel()
        {
            // These are registered without metadata, so the defaults are false, null and 0.0, and
            // OverlayOpacity stays 0 until a style or binding sets it.
            IsBusyProperty = DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(BusyPanel));
            TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(BusyPanel));
            OverlayOpacityProperty = DependencyProperty.Register(nameof(OverlayOpacity), typeof(double), typeof(BusyPanel));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BusyPanel), new FrameworkPropertyMetadata(typeof(BusyPanel)));
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public double OverlayOpacity
        {
            get => (double)GetValue(OverlayOpacityProperty);
            set => SetValue(OverlayOpacityProperty, value);
        }
    }
}
