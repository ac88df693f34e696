// Stand-in for LiveCharts.Wpf (not served): a chart that draws each series of its Series as a
// plain WPF polyline (a row series as horizontal bars) scaled to the data, and redraws when series,
// values or single values change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using LiveCharts.Configurations;
using LiveCharts.Definitions.Series;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// The real LiveCharts chart shows axes with labels, hover tooltips and animations by default;
    /// this stub draws only the series shapes, scaled to the data.
    /// </summary>
    public class CartesianChart : FrameworkElement
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(
            nameof(Series), typeof(SeriesCollection), typeof(CartesianChart),
            new PropertyMetadata(null, (d, e) => ((CartesianChart)d).Invalidate()));

        private static readonly Brush[] Palette =
        {
            Brushes.SteelBlue, Brushes.OrangeRed, Brushes.ForestGreen, Brushes.DarkOrange,
            Brushes.MediumPurple, Brushes.Teal, Brushes.Crimson, Brushes.Goldenrod
        };

        private const double Pad = 8;
        private readonly Canvas _canvas = new Canvas { ClipToBounds = true };
        private readonly List<Action> _unsubscribe = new List<Action>();
        private bool _pending;

        public CartesianChart()
        {
            AddVisualChild(_canvas);
            SizeChanged += (s, e) => Invalidate();
            // As the real chart: series declared in XAML go into this collection, and the chart is never 0 high.
            SetCurrentValue(SeriesProperty, new SeriesCollection());
            SetCurrentValue(MinHeightProperty, 50d);
        }

        public SeriesCollection Series
        {
            get => (SeriesCollection)GetValue(SeriesProperty);
            set => SetValue(SeriesProperty, value);
        }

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

        /// <summary>Redraws once on the dispatcher, however many changes arrive before it runs.</summary>
        private void Invalidate()
        {
            if (_pending)
                return;
            _pending = true;
            Dispatcher.BeginInvoke(new Action(Redraw), DispatcherPriority.Render);
        }

        private void OnChanged(object sender, EventArgs e) => Invalidate();

        private void Subscribe()
        {
            foreach (var action in _unsubscribe)
                action();
            _unsubscribe.Clear();

            var series = Series;
            if (series == null)
                return;

            series.CollectionChanged += OnCollectionChanged;
            _unsubscribe.Add(() => series.CollectionChanged -= OnCollectionChanged);

            foreach (var view in series)
            {
                if (view is LineSeries line)
                {
                    line.Changed += OnChanged;
                    _unsubscribe.Add(() => line.Changed -= OnChanged);
                    // A logical child of the chart, so that a series declared in XAML binds to the chart's DataContext.
                    if (line.Parent == null)
                        AddLogicalChild(line);
                }

                var values = view?.Values;
                if (values == null)
                    continue;

                values.CollectionChanged += OnCollectionChanged;
                _unsubscribe.Add(() => values.CollectionChanged -= OnCollectionChanged);
                foreach (var item in values.OfType<INotifyPropertyChanged>())
                {
                    item.PropertyChanged += OnItemChanged;
                    _unsubscribe.Add(() => item.PropertyChanged -= OnItemChanged);
                }
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Invalidate();

        private void OnItemChanged(object sender, PropertyChangedEventArgs e) => Invalidate();

        private void Redraw()
        {
            _pending = false;
            Subscribe();
            _canvas.Children.Clear();

            var series = Series;
            if (series == null)
                return;

            // Points of every series, in data coordinates; a NaN point breaks its line.
            var lines = series.Select(view => GetPoints(view, series.Configuration)).ToList();
            var all = lines.SelectMany(p => p).Where(IsFinite).ToList();
            if (all.Count == 0)
                return;

            double minX = all.Min(p => p.X), maxX = all.Max(p => p.X);
            double minY = all.Min(p => p.Y), maxY = all.Max(p => p.Y);
            // Bars start at zero, and the outer rows keep half a row clear.
            if (series.Any(view => view is RowSeries)) { minX = Math.Min(minX, 0); maxX = Math.Max(maxX, 0); minY -= 0.5; maxY += 0.5; }
            if (maxX == minX) { minX -= 1; maxX += 1; }
            if (maxY == minY) { minY -= 1; maxY += 1; }

            double width = Math.Max(0, ActualWidth - 2 * Pad);
            double height = Math.Max(0, ActualHeight - 2 * Pad);
            Point ToScreen(Point p) => new Point(
                Pad + (p.X - minX) / (maxX - minX) * width,
                Pad + (maxY - p.Y) / (maxY - minY) * height);

            for (int i = 0; i < lines.Count; i++)
            {
                var view = series[i] as LineSeries;
                // The colour always comes from this palette by series position, because this
                // stub's series has no Stroke property, unlike the real LineSeries, whose Stroke
                // sets the line colour.
                var stroke = Palette[i % Palette.Length];
                if (view is RowSeries)
                {
                    foreach (var p in lines[i].Where(IsFinite))
                    {
                        Point from = ToScreen(new Point(0, p.Y)), to = ToScreen(p);
                        _canvas.Children.Add(new Line { X1 = from.X, Y1 = from.Y, X2 = to.X, Y2 = to.Y, Stroke = stroke, StrokeThickness = 0.6 * height / (maxY - minY) });
                    }
                    continue;
                }
                foreach (var segment in Split(lines[i]))
                {
                    var screen = new PointCollection(segment.Select(ToScreen));
                    // This stub draws an area only when Fill is set and not fully transparent,
                    // while the real LineSeries fills under its line by default with a translucent
                    // shade of its colour.
                    if (view?.Fill != null && !(view.Fill is SolidColorBrush solid && solid.Color.A == 0) && screen.Count > 1)
                    {
                        var area = new PointCollection(screen)
                        {
                            new Point(screen[screen.Count - 1].X, Pad + height),
                            new Point(screen[0].X, Pad + height)
                        };
                        _canvas.Children.Add(new Polygon { Points = area, Fill = view.Fill });
                    }

                    _canvas.Children.Add(new Polyline { Points = screen, Stroke = stroke, StrokeThickness = 2 });

                    if (view?.PointGeometry != null)
                    {
                        foreach (var p in screen)
                        {
                            var marker = new Path { Data = view.PointGeometry, Stretch = Stretch.Fill, Width = 8, Height = 8, Stroke = stroke, Fill = Brushes.White };
                            Canvas.SetLeft(marker, p.X - 4);
                            Canvas.SetTop(marker, p.Y - 4);
                            _canvas.Children.Add(marker);
                        }
                    }
                }
            }
        }

        private static List<Point> GetPoints(ISeriesView view, object mapper)
        {
            var points = new List<Point>();
            IList values = view?.Values;
            if (values == null)
                return points;

            for (int i = 0; i < values.Count; i++)
            {
                DefaultMapper.Map(mapper, values[i], i, out var x, out var y);
                // A row series lays its values along X, one row per value.
                points.Add(view is RowSeries ? new Point(y, x) : new Point(x, y));
            }

            // Drawn in the order of the values, as the series holds them.
            return points;
        }

        private static bool IsFinite(Point p) =>
            !double.IsNaN(p.X) && !double.IsInfinity(p.X) && !double.IsNaN(p.Y) && !double.IsInfinity(p.Y);

        private static IEnumerable<List<Point>> Split(List<Point> points)
        {
            var segment = new List<Point>();
            foreach (var p in points)
            {
                if (IsFinite(p))
                {
                    segment.Add(p);
                    continue;
                }
                if (segment.Count > 0)
                    yield return segment;
                segment = new List<Point>();
            }
            if (segment.Count > 0)
                yield return segment;
        }
    }
}
