/*
 * Chooses a combo box item template by where the item is shown. If the container has a
 * ComboBoxItem ancestor, the item sits in the open drop-down list and gets DropDownTemplate.
 * Otherwise it is the closed box's selection view and gets SelectedTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telecom.Flowmeter.Modules.EventLog.Selectors
{
    public class ComboBoxItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SelectedTemplate { get; set; }
        public DataTemplate DropDownTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var parent = GetVisualParent<ComboBoxItem>(container);

            if (parent == null)
            {
                return SelectedTemplate;
            }
            return DropDownTemplate;
        }

        public static T GetVisualParent<T>(DependencyObject child) where T : Visual
        {
            // The start object is tested first, so a ComboBoxItem container is returned as is. The
            // walk yields null once it passes the root.
            while ((child != null) && !(child is T))
            {
                child = VisualTreeHelper.GetParent(child);
            }

            return child as T;
        }
    }
}
