/*
 * Navigation target registered by SecondaryPulseModule; the constructor builds its XAML-declared
 * content.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Pulse.Views
{
    public partial class PulseView : UserControl
    {
        public PulseView()
        {
            InitializeComponent();
        }
    }
}
