/*
 * Code-behind for a user control that does nothing beyond loading the layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver
{
    /// <summary>
    /// Логика взаимодействия для GasPitotUC.xaml
    /// </summary>
    public partial class GasPitotUC : UserControl
    {
        public GasPitotUC()
        {
            // Loads the XAML markup and connects the elements declared there to this instance.
            InitializeComponent();

        }
    }

}
