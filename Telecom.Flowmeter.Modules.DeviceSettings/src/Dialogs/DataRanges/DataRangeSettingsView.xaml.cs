/*
 * Code-behind for a tab item whose layout is defined in XAML; the constructor only loads that
 * markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Tools;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.DataRanges
{
   

    public partial class DataRangeSettingsView : TabItem
    {
        public DataRangeSettingsView()
        {
            InitializeComponent();
        }
    }
}
