/*
 * Extends Button with one ImageSource dependency property, which holds a DataTemplate rather than
 * an image, so a style can bind to a template set per button.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Design.Controls
{
    public class LinkButton : Button
    {
        public DataTemplate ImageSource
        {
            get
            {
                return (DataTemplate)GetValue(ImageSourceProperty);
            }
            set
            {
                SetValue(ImageSourceProperty, value);
            }
        }

        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(DataTemplate), typeof(LinkButton));
    }
}
