/*
 * Two selectors choose a DataTemplate by resource key, looking the key up from the container
 * element. DeviceSettingsTemplateSelector matches the item's exact view-model type.
 * InterfaceTemplateSelector chooses by head type, board version and, for version 3, device group.
 * Both fall back to the base selection when the item or container is not of the expected kind.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.DataTemplateSelectors
{
    using System.Windows;
    using System.Windows.Controls;

    using BusinessAccess.Enums;

    using Dialogs;
    using Dialogs.AnalogIn;
    using Dialogs.AnalogOut;
    using Dialogs.Ethernet;
    using Dialogs.PulseOut;
    using Dialogs.Serial;

    using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Interfaces;

    internal class DeviceSettingsTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            if (item is BaseSettingsViewModel && element != null)
            {
                // Exact type comparison, so a subclass of these view models matches none of the
                // branches and falls through to the base selector.
                var type = item.GetType();
                if (type == typeof(AnalogInSettingsViewModel))
                {
                    // FindResource searches the element's resources and its ancestors and throws
                    // if the key is absent; the as cast gives null if the resource is not a
                    // DataTemplate.
                    return element.FindResource("DeviceSettingsTemplateAnalogIn") as DataTemplate;
                }
                else if (type == typeof(AnalogOutSettingsViewModel))
                {
                    return element.FindResource("DeviceSettingsTemplateAnalogOut") as DataTemplate;
                }
                else if (type == typeof(PulseOutSettingsViewModel))
                {
                    return element.FindResource("DeviceSettingsTemplatePulseOut") as DataTemplate;
                }
                else if (type == typeof(SerialSettingsViewModel))
                {
                    return element.FindResource("DeviceSettingsTemplateSerial") as DataTemplate;
                }
                else if (type == typeof(EthernetSettingsViewModel))
                {
                    return element.FindResource("DeviceSettingsTemplateEthernet") as DataTemplate;
                }
            }

            return base.SelectTemplate(item, container);
        }
    }

    internal class InterfaceTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;
            var vm = item as PanelInterfaceViewModel;

            if (vm != null && element != null)
            {
                // For this head type only board version 1 has its own template; every other
                // version, including unknown ones, uses BigHeadVersion2.
                if (vm.HeadType == HeadTypeEnum.Telecom_Flow_LF)
                {
                    if (vm.BoardVersion == 1)
                    {
                        return element.FindResource("BigHeadVersion1") as DataTemplate;
                    }

                    return element.FindResource("BigHeadVersion2") as DataTemplate;
                }

                switch (vm.BoardVersion)
                {
                    case 1:
                        return element.FindResource("SmallHeadVersion1") as DataTemplate;
                    case 2:
                        return element.FindResource("SmallHeadVersion2") as DataTemplate;
                    case 3:
                        // Version 3 is the only version whose template also depends on the device
                        // group.
                        if (vm.groupCode == DeviceGroupEnum.TelecomFlowI_MultiOutput_Coriolis)
                        {
                            return element.FindResource("SmallHeadVersion3Coriolis") as DataTemplate;
                        }

                        return element.FindResource("SmallHeadVersion3") as DataTemplate;
                    case 4:
                        return element.FindResource("SmallHeadVersion4") as DataTemplate;
                    case 5:
                        return element.FindResource("SmallHeadVersion5") as DataTemplate;
                    case 7:
                        return element.FindResource("SmallHeadVersion7") as DataTemplate;
                    // Catches 0, 6 and anything above 7; for example BoardVersion 6 falls back to
                    // SmallHeadVersion1.
                    default:
                        return element.FindResource("SmallHeadVersion1") as DataTemplate;
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
