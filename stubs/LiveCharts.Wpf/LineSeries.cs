// Stand-in for LiveCharts.Wpf (not served): a line series; CartesianChart draws it as a polyline
// through its values.
using System;
using System.Windows;
using System.Windows.Media;
using LiveCharts.Definitions.Series;

namespace LiveCharts.Wpf
{
    public class LineSeries : FrameworkElement, ISeriesView
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(string), typeof(LineSeries));
        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register(
            nameof(Values), typeof(IChartValues), typeof(LineSeries));
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            nameof(Fill), typeof(Brush), typeof(LineSeries));
        public static readonly DependencyProperty LineSmoothnessProperty = DependencyProperty.Register(
            nameof(LineSmoothness), typeof(double), typeof(LineSeries));
        public static readonly DependencyProperty PointGeometryProperty = DependencyProperty.Register(
            nameof(PointGeometry), typeof(Geometry), typeof(LineSeries));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public IChartValues Values
        {
            get => (IChartValues)GetValue(ValuesProperty);
            set => SetValue(ValuesProperty, value);
        }

        /// <summary>Fills the area between the line and the bottom of the chart; null or transparent draws no area.</summary>
        public Brush Fill
        {
            get => (Brush)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        /// <summary>Kept for the caller; this stand-in always draws straight segments.</summary>
        public double LineSmoothness
        {
            get => (double)GetValue(LineSmoothnessProperty);
            set => SetValue(LineSmoothnessProperty, value);
        }

        /// <summary>Marker drawn at each point; null draws none.</summary>
        public Geometry PointGeometry
        {
            get => (Geometry)GetValue(PointGeometryProperty);
            set => SetValue(PointGeometryProperty, value);
        }

        /// <summary>Raised when any property changes, so the chart redraws.</summary>
        internal event EventHandler Changed;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
