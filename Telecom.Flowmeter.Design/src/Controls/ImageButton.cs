/*
 * Extends the WPF Button with three DataTemplate dependency properties for the normal, mouse-over
 * and pressed states, adding no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Design.Controls
{
    public class ImageButton : Button
    {

        public DataTemplate ImageSourcePressed
        {
            get
            {
                // The as cast yields null when the property is unset or holds something other than
                // a DataTemplate.
                return GetValue(ImageSourcePressedProperty) as DataTemplate;
            }
            set
            {
                // XAML and bindings call SetValue directly and skip this setter, so logic added
                // here would not always run.
                SetValue(ImageSourcePressedProperty, value);
            }
        }

        public DataTemplate ImageSourceMouseOver
        {
            get
            {
                return GetValue(ImageSourceMouseOverProperty) as DataTemplate;
            }
            set
            {
                SetValue(ImageSourceMouseOverProperty, value);
            }
        }

        public DataTemplate ImageSource
        {
            get
            {
                return GetValue(ImageSourceProperty) as DataTemplate;
            }
            set
            {
                SetValue(ImageSourceProperty, value);
            }
        }

        /// <summary>
        /// Registered without metadata, so the default is null and no change callback runs; the
        /// name string must match the CLR property name.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
              DependencyProperty.Register("ImageSource",
                                        typeof(DataTemplate),
                                        typeof(ImageButton));

        public static readonly DependencyProperty ImageSourceMouseOverProperty =
              DependencyProperty.Register("ImageSourceMouseOver",
                          typeof(DataTemplate),
                          typeof(ImageButton));

        public static readonly DependencyProperty ImageSourcePressedProperty =
            DependencyProperty.Register("ImageSourcePressed",
                typeof(DataTemplate),
                typeof(ImageButton));
    }
}
