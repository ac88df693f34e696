/*
 * Picks one of two named DataTemplates for a SetupSensorsViewModel according to its
 * IsExtendedRange flag, looking the key up through the container's resource chain. Any other item,
 * or a container that is not a FrameworkElement, goes to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using Telecom.Flowmeter.Modules.PathDiagnostics.ViewModels;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.DataTemplateSelectors
{
    internal class SetupSensorsTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container is FrameworkElement elemnt)
            {
                if (item is SetupSensorsViewModel viewModel)
                {
                    if (viewModel.IsExtendedRange)
                    {
                        // FindResource throws if neither key is found up the element tree, and the
                        // "as" cast gives null if the resource is not a DataTemplate.
                        return elemnt.FindResource("ExtendedRangeOnDataTemplate") as DataTemplate;
                    }
                    else
                    {
                        return elemnt.FindResource("ExtendedRangeOffDataTemplate") as DataTemplate;
                    }
                }
                else
                {
                    return base.SelectTemplate(item, container);
                }
            }
            else
            {
                return base.SelectTemplate(item, container);
            }
        }
    }
}
