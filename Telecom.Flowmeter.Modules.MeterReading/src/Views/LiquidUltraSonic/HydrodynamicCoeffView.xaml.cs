/*
 * Hydrodynamic coefficient chart view; Dispose disposes a disposable view model, then clears
 * DataContext so bindings let go.
 */
using System;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views.LiquidUltraSonic
{
    public partial class HydrodynamicCoeffView : UserControl, IDisposable
    {
        public HydrodynamicCoeffView()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
            (DataContext as IDisposable)?.Dispose();
            DataContext = null;
        }
    }
}
