// Stand-in for OxyPlot.Wpf (not served): shows an OxyPlot.Core PlotModel by drawing each visible
// series' points as a plain WPF polyline, scaled to the series' axes; it redraws whenever the
// model is invalidated. No tracker, zoom rectangle or mouse handling.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace OxyPlot.Wpf
{
    public class PlotView : FrameworkElement, IPlotView
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(
            nameof(Model), typeof(PlotModel), typeof(PlotView),
            new PropertyMetadata(null, (d, e) => ((PlotView)d).OnModelChanged((PlotModel)e.OldValue, (PlotModel)e.NewValue)));

        private readonly Canvas _canvas = new Canvas { ClipToBounds = true };
        private readonly object _sync = new object();
        private bool _pending;
        private bool _updateData;

        public PlotView()
        {
            AddVisualChild(_canvas);
            SizeChanged += (s, e) => InvalidatePlot(false);
        }

        public PlotModel Model
        {
            get => (PlotModel)GetValue(ModelProperty);
            set => SetValue(ModelProperty, value);
        }

        public PlotModel ActualModel => Model;

        Model IView.ActualModel => Model;

        /// <summary>
        /// Always null here, unlike OxyPlot, where a default PlotController is supplied when none
        /// is set. As a result, no mouse, key or touch input ever reaches the model.
        /// </summary>
        public IController ActualController => null;

        public OxyRect ClientArea => new OxyRect(0, 0, ActualWidth, ActualHeight);

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _canvas;

        protected override Size MeasureOverride(Size availableSize)
        {
            _canvas.Measure(availableSize);
            return new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _canvas.Arrange(new Rect(finalSize));
            return finalSize;
        }

        private void OnModelChanged(PlotModel oldModel, PlotModel newModel)
        {
            ((IPlotModel)oldModel)?.AttachPlotView(null);
            ((IPlotModel)newModel)?.AttachPlotView(this);
            InvalidatePlot(true);
        }

        /// <summary>Updates the model and redraws once on the dispatcher; the caller may be on any thread.</summary>
        public void InvalidatePlot(bool updateData = true)
        {
            lock (_sync)
            {
                _updateData |= updateData;
                if (_pending)
                    return;
                _pending = true;
            }
            Dispatcher.BeginInvoke(new Action(Redraw), DispatcherPriority.Render);
        }

        private void Redraw()
        {
            bool updateData;
            lock (_sync)
            {
                updateData = _updateData;
                _updateData = _pending = false;
            }

            _canvas.Children.Clear();
            var model = Model;
            if (model == null)
                return;

            var lines = new List<(PointCollection Points, Color Color, double Thickness)>();
            lock (model.SyncRoot)
            {
                ((IPlotModel)model).Update(updateData);
                _canvas.Background = ToBrush(model.Background);

                // Only visible DataPointSeries are drawn, each as bare polylines. Unlike OxyPlot,
                // which renders the whole model, no axes, titles, legends, markers, labels or
                // other series types appear, and any series that is not a LineSeries is stroked
                // black at thickness 1.
                foreach (var series in model.Series.OfType<DataPointSeries>().Where(s => s.IsVisible))
                {
                    var line = series as LineSeries;
                    var color = line != null ? line.ActualColor : OxyColors.Black;
                    var thickness = line?.StrokeThickness ?? 1;
                    foreach (var segment in Segments(series))
                        lines.Add((segment, ToColor(color), thickness));
                }
            }

            foreach (var (points, color, thickness) in lines)
                _canvas.Children.Add(new Polyline { Points = points, Stroke = new SolidColorBrush(color), StrokeThickness = thickness });
        }

        /// <summary>The series' points on screen, split where a point is not a number.</summary>
        private IEnumerable<PointCollection> Segments(DataPointSeries series)
        {
            var segment = new PointCollection();
            foreach (var p in series.Points)
            {
                if (double.IsNaN(p.X) || double.IsNaN(p.Y) || double.IsInfinity(p.X) || double.IsInfinity(p.Y))
                {
                    if (segment.Count > 0)
                        yield return segment;
                    segment = new PointCollection();
                    continue;
                }
                segment.Add(new Point(Scale(p.X, series.XAxis, ActualWidth, false), Scale(p.Y, series.YAxis, ActualHeight, true)));
            }
            if (segment.Count > 0)
                yield return segment;
        }

        /// <summary>Linear position of a value along the axis' shown range; with no axis range the value is used as is.</summary>
        private static double Scale(double value, Axis axis, double length, bool vertical)
        {
            if (axis == null || !(axis.ActualMaximum > axis.ActualMinimum))
                return value;
            var share = (value - axis.ActualMinimum) / (axis.ActualMaximum - axis.ActualMinimum);
            if (axis.IsReversed)
                share = 1 - share;
            return vertical ? (1 - share) * length : share * length;
        }

        private static Color ToColor(OxyColor color) => Color.FromArgb(color.A, color.R, color.G, color.B);

        private static Brush ToBrush(OxyColor color) => color.IsUndefined() ? null : new SolidColorBrush(ToColor(color));

        public void HideTracker()
        {
        }

        public void ShowTracker(TrackerHitResult trackerHitResult)
        {
        }

        public void SetClipboardText(string text)
        {
            Clipboard.SetText(text);
        }

        /// <summary>
        /// Empty in this stub, whereas OxyPlot changes the control's mouse cursor to match
        /// cursorType.
        /// </summary>
        public void SetCursorType(CursorType cursorType)
        {
        }

        public void HideZoomRectangle()
        {
        }

        public void ShowZoomRectangle(OxyRect rectangle)
        {
        }
    }
}
