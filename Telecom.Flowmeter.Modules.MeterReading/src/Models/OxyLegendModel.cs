/*
 * Legend entry that shows or hides one series of a plot. The plot is fetched on demand through a
 * delegate, and the series is matched by Index in the plot's series list. Setting IsVisible pushes
 * the flag to that series and redraws; Dispose drops the delegate, so later changes do nothing.
 */
using OxyPlot;
using Prism.Mvvm;
using System;
using System.Windows.Media;

namespace Telecom.Flowmeter.Modules.MeterReading.Models
{
    class OxyLegendModel : BindableBase, IDisposable
    {
        private SolidColorBrush _ActualColor;
        private string _Title;
        private Func<PlotModel> _getPlot;
        private bool _IsVisible = true;

        public OxyLegendModel(int index, Func<PlotModel> getPlot)
        {
            Index = index;
            _getPlot = getPlot;
        }
        private void CheckedExecute()
        {

        }

        public void Dispose()
        {
            _getPlot = null;
        }

        public bool IsVisible
        {
            get => _IsVisible;
            set
            {
                // VisibleChanged runs on every set, even when the value is unchanged and
                // SetProperty raised nothing.
                SetProperty(ref _IsVisible, value);
                VisibleChanged();
            }
        }

        private void VisibleChanged()
        {
            if (_getPlot == null)
            {
                return;
            }
            var plot = _getPlot();
            if (plot == null)
            {
                return;
            }
            var item = plot.Series[Index];
            if (item == null)
            {
                return;
            }
            item.IsVisible = IsVisible;
            // Passing false redraws the plot without asking the series to refresh their data.
            plot.InvalidatePlot(false);
        }

        public int Index { get; }
        public string Title
        {
            get => _Title;
            set => SetProperty(ref _Title, value);
        }

        public SolidColorBrush ActualColor
        {
            get => _ActualColor;
            set => SetProperty(ref _ActualColor, value);
        }
    }
}
