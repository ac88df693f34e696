/*
 * Plots the recorded history of flowmeter registers as OxyPlot line charts over a shared time
 * axis, reading the points from the Modbus service's history cache. ChartChanged tears down the
 * previous chart and calls one builder per chart type. Each builder adds Y axes and one LineSeries
 * per register found, then FillData attaches the series, fills the legend, zooms the time axis and
 * subscribes to cache changes. Moving the time axis makes LoadData read a padded window from the
 * cache on a background task and refill every series, while cache notifications append, trim or
 * reset points live. UI handlers and that task share the series map and the pending-point buffer
 * under one lock object, and axis 0 of the plot is the time axis that every Skip(1) relies on.
 */
using Prism.Commands;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Prism.Mvvm;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading.Tasks;
using Telecom.Flowmeter.Services.Modbus;
using System.Linq;
using System.Collections.ObjectModel;
using Telecom.Flowmeter.Modules.MeterReading.Models;
using System.Windows;
using Telecom.Flowmeter.Services.Modbus.Cache;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Units;
using Size = System.Windows.Size;
using Telecom.Flowmeter.Modules.MeterReading.Enums;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using OxyPlot.Annotations;
using System.Windows.Interop;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels
{
    /// <summary>
    /// View model behind one chart. It also hooks the owning window's key events, so Dispose must
    /// be called to release them.
    /// </summary>
    internal class PlotViewModel : BindableBase, IDisposable
    {
        #region Properties

        /// <summary>
        /// Legend rows, one per series and in the same order as Plot.Series; each row's index is
        /// used to look up its series.
        /// </summary>
        private ObservableCollection<OxyLegendModel> _Legends;
        private PlotModel _Plot;
        private IModbus _modbusService;
        private IUnitsService _unitsService;
        /// <summary>
        /// Chart currently shown. None means there are no series, no buffer and no cache
        /// subscription.
        /// </summary>
        private SeriesTypeEnum _seriesType = SeriesTypeEnum.None;

        /// <summary>
        /// Time axis. Its values are OxyPlot DateTimeAxis numbers, counted in days.
        /// </summary>
        private DateTimeAxis _axisX;

        private DelegateCommand _GotoStartCommand;
        private DelegateCommand _GotoEndCommand;
        private DelegateCommand _ClearCacheCommand;

        /// <summary>
        /// While true the Y axes cannot be panned; the chart starts locked.
        /// </summary>
        private bool _LockAxysY = true;

        /// <summary>
        /// About 1/24 of a day in DateTimeAxis units, so one hour. It is the widest allowed time
        /// span and the window a double-click zooms to.
        /// </summary>
        private const double HOUR = 0.04166666666424135;

        /// <summary>
        /// One line series per register whose value is plotted; null while no chart is selected.
        /// </summary>
        private Dictionary<RegisterModel, LineSeries> _serieses;
        /// <summary>
        /// History points that arrived while a mouse button was held on the plot. They are replayed
        /// into the series on the next cache Add once updates are allowed again.
        /// </summary>
        private List<IHistoryPoint> _buffer;
        private bool _bufferIsEmpty = true;
        private ICacheService _cacheService;

        /// <summary>
        /// Left limit set by ClearCacheExecute; when null, the cache's own start date is used.
        /// </summary>
        private DateTime? _startDate;

        private bool _IsRealTime = false;
        /// <summary>
        /// Whether markers are currently on, so zoom events switch the marker type only when the
        /// span crosses the threshold.
        /// </summary>
        private bool _canMarker = false;
        /// <summary>
        /// Lets only one LoadData cache read run at a time; axis changes during a read do not start
        /// another.
        /// </summary>
        private bool _isLoading = false;

        private bool _HasChart = false;
        /// <summary>
        /// False while a mouse button is down on the plot; live points are then buffered instead of
        /// added.
        /// </summary>
        private bool _canUpdate = true;

        private bool _IsGridLines = true;

        public PlotModel Plot
        {
            get { return _Plot; }
            set { SetProperty(ref _Plot, value); }
        }

        public bool IsRealTime
        {
            get { return _IsRealTime; }
            set
            {
                // Every set, even one with an unchanged value, re-runs the handler. Setting true
                // jumps the view to the newest data.
                SetProperty(ref _IsRealTime, value);
                IsRealTimeChanged(IsRealTime);
            }
        }

        public bool LockAxysY
        {
            get { return _LockAxysY; }
            set
            {
                SetProperty(ref _LockAxysY, value);
                // Re-applies the pan permission and rezooms every Y axis.
                LockAxysYChanged(LockAxysY);
            }
        }

        public DelegateCommand ClearCacheCommand
        {
            get => _ClearCacheCommand;
            set => SetProperty(ref _ClearCacheCommand, value);
        }

        public DelegateCommand GotoStartCommand
        {
            get => _GotoStartCommand;
            set => SetProperty(ref _GotoStartCommand, value);
        }

        public DelegateCommand GotoEndCommand
        {
            get => _GotoEndCommand;
            set => SetProperty(ref _GotoEndCommand, value);
        }

        public bool HasChart
        {
            get { return _HasChart; }
            set { SetProperty(ref _HasChart, value); }
        }

        public bool IsGridLines
        {
            get { return _IsGridLines; }
            set
            {
                SetProperty(ref _IsGridLines, value);
                GridLinesChanged(IsGridLines);
            }
        }

        public ObservableCollection<OxyLegendModel> Legends
        {
            get { return _Legends; }
            set { SetProperty(ref _Legends, value); }
        }

        #endregion

        #region Constructor

        public PlotViewModel(IModbus modbusService, IUnitsService unitsService, Window window, Func<string[]> defaultColors)
        {
            // Fields are assigned before InitPlot because it reads the default colours and the
            // cache start date.
            _defaultColors = defaultColors;
            _window = window;
            _unitsService = unitsService;
            _modbusService = modbusService;
            _cacheService = modbusService.Cache;
            _syncObject = new object();

            // Holding Ctrl on the window moves zooming from the time axis to the Y axes. Dispose
            // removes these handlers.
            _window.KeyDown += MainWindow_KeyDown;
            _window.KeyUp += MainWindow_KeyUp;

            GotoStartCommand = new DelegateCommand(GotoStartExecute);
            GotoEndCommand = new DelegateCommand(GotoEndExecute);
            ClearCacheCommand = new DelegateCommand(ClearCacheExecute);

            InitPlot();
        }

        #endregion

        #region CreateSeries
        #region Расход объемный фактические условия

        private void GetVolumeFlowActualCondition()
        {
            // First() throws if the device has no measuring points; the same holds for each
            // builder below.
            IMeasurePoint measuringPoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            Plot.Axes.Add(GetAxisY("AxisY", $"{Resources.VolumeFlowRate}, {_unitsService.Captions.FlowRateVolumeCaption.Caption}"));

            // If the device has no such register, the chart still gets its axis but no series.
            RegisterModel register = _modbusService.GetRegisterByCode(RegisterCodeEnum.FlowRateOfValumeFactual, measuringPoint.Code);

            if (register != null)
            {
                // Colour index 0 becomes both the series colour and its Tag, which FillData and
                // SetDefaultColors read back.
                _serieses.Add(register, GetSeries(0, "AxisY", Resources.ConsumptionWC));
            }

            FillData();
        }

        #endregion
        #region Расход объемный нормальные условия

        private void GetVolumeFlowNormalCondition()
        {
            IMeasurePoint measuringPoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            Plot.Axes.Add(GetAxisY("AxisY", $"{Resources.VolumeFlowRate}, {_unitsService.Captions.FlowRateVolumeCaption.Caption}"));

            RegisterModel register = _modbusService.GetRegisterByCode(RegisterCodeEnum.FlowRateOfValumeNormal, measuringPoint.Code);

            if (register != null)
            {
                _serieses.Add(register, GetSeries(0, "AxisY", Resources.ConsumptionNC));
            }

            FillData();
        }

        #endregion
        #region Температура и Давление

        private void GetTemperatureAndPresure()
        {
            IMeasurePoint measuringPoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            // Temperature uses the left axis and pressure a second axis on the right, so each
            // series is scaled on its own axis key.
            Plot.Axes.Add(GetAxisY("AxisY1", $"{Resources.TemperatureTitle}, {_unitsService.Captions.TemperatureCaption.Caption}"));
            Plot.Axes.Add(GetAxisY("AxisY2", $"{Resources.PressureTitle}, {_unitsService.Captions.PressureCaption.Caption}", AxisPosition.Right));

            RegisterModel tRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.Temperature, measuringPoint.Code);
            RegisterModel pRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.Pressure, measuringPoint.Code);

            if (tRegister != null)
            {
                _serieses.Add(tRegister, GetSeries(0, "AxisY1", Resources.TemperatureTitle));
            }

            if(pRegister != null)
            {
                _serieses.Add(pRegister, GetSeries(1, "AxisY2", Resources.PressureTitle));
            }

            FillData();
        }

        #endregion
        #region Усиление сигнала

        private void GetAutomaticGainControl()
        {
            IMeasurePoint measuringPoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            Plot.Axes.Add(GetAxisY("AxisY", $"{Resources.Decibel}"));

            // Each path contributes up to two series: channel A with colour index 0 and channel B
            // with index 1, titled with the path name plus the letter.
            foreach (IPath path in measuringPoint.Paths)
            {
                RegisterModel register1 = _modbusService.GetRegisterByCode(RegisterCodeEnum.SignalAmplificationCanal1, path.Code);
                RegisterModel register2 = _modbusService.GetRegisterByCode(RegisterCodeEnum.SignalAmplificationCanal2, path.Code);

                if (register1 != null)
                {
                    _serieses.Add(register1, GetSeries(0, "AxisY", $"{path.Name}A"));
                }

                if(register2 != null)
                {
                    _serieses.Add(register2, GetSeries(1, "AxisY", $"{path.Name}B"));
                }
            }

            FillData();
        }

        #endregion
        #region Скорость газа средняя по контуру

        private void GetAvgGasSpeed()
        {
            IMeasurePoint measuringPoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            Plot.Axes.Add(GetAxisY("AxisY", $"{Resources.GasOfSpeed}, {_unitsService.Captions.SpeedCaption.Caption}"));

            RegisterModel register = _modbusService.GetRegisterByCode(RegisterCodeEnum.GasOfSpeed, measuringPoint.Code);

            if(register != null)
            {
                _serieses.Add(register, GetSeries(0, "AxisY", Resources.VelocityOfGas));
            }

            FillData();
        }

        #endregion
        #region Скорость газа по лучу

        private void GetGasSpeed()
        {
            IMeasurePoint measuringPoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            // Counts only the registers actually found, so colours run 0, 1, 2 without gaps even
            // if a path lacks the register.
            int serieIndex = 0;

            Plot.Axes.Add(GetAxisY("AxisY", $"{Resources.GasOfSpeed}, {_unitsService.Captions.SpeedCaption.Caption}"));

            foreach(IPath path in measuringPoint.Paths)
            {
                // The register is looked up by path code rather than measuring-point code, giving
                // one value per path.
                RegisterModel register = _modbusService.GetRegisterByCode(RegisterCodeEnum.GasOfSpeed, path.Code);

                if(register != null)
                {
                    _serieses.Add(register, GetSeries(serieIndex, "AxisY", path.Name));
                    serieIndex++;
                }
            }

            FillData();
        }

        #endregion
        #region Скорость звука средняя по контуру

        private void GetAvgSoundSpeed()
        {
            IMeasurePoint measuringPoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            Plot.Axes.Add(GetAxisY("AxisY", $"{Resources.SoundOfSpeed}, {_unitsService.Captions.SpeedCaption.Caption}"));

            RegisterModel register = _modbusService.GetRegisterByCode(RegisterCodeEnum.SoundOfSpeed, measuringPoint.Code);

            if(register != null)
            {
                _serieses.Add(register, GetSeries(0, "AxisY", Resources.SpeedOfSound));
            }

            FillData();
        }

        #endregion
        #region Скорость звука по лучу

        private void GetSoundSpeed()
        {
            IMeasurePoint measuringPoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            int serieIndex = 0;

            Plot.Axes.Add(GetAxisY("AxisY", $"{Resources.SoundOfSpeed}, {_unitsService.Captions.SpeedCaption.Caption}"));

            foreach (IPath path in measuringPoint.Paths)
            {
                RegisterModel register = _modbusService.GetRegisterByCode(RegisterCodeEnum.SoundOfSpeed, path.Code);

                if(register != null)
                {
                    _serieses.Add(register, GetSeries(serieIndex, "AxisY", path.Name));
                    serieIndex++;
                }
            }

            FillData();
        }

        #endregion
        #region Производительность средняя по контуру

        private void GetAvgPerformance()
        {
            IMeasurePoint measuringPoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            Plot.Axes.Add(GetAxisY("AxisY", $"{Resources.Performance}, %"));

            RegisterModel register = _modbusService.GetRegisterByCode(RegisterCodeEnum.Performance, measuringPoint.Code);

            if (register != null)
            {
                _serieses.Add(register, GetSeries(0, "AxisY", Resources.Performance));
            }

            FillData();
        }

        #endregion
        #region Производительность по лучу

        private void GetPerformance()
        {
            IMeasurePoint measuringPoint = _modbusService.DeviceProperties.MeasuringPoints.First();

            int serieIndex = 0;

            Plot.Axes.Add(GetAxisY("AxisY", $"{Resources.Performance}, %"));

            foreach(IPath path in measuringPoint.Paths)
            {
                RegisterModel register = _modbusService.GetRegisterByCode(RegisterCodeEnum.Performance, path.Code);

                if (register != null)
                {
                    // Every path series gets its own colour index, like the other per-path charts,
                    // which count up.
                    _serieses.Add(register, GetSeries(serieIndex, "AxisY", path.Name));
                    serieIndex++;
                }
            }

            FillData();
        }

        #endregion
        #endregion

        #region PlotEvents

        private void MainWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing Ctrl restores the normal mode: the Y axes stop zooming and the time axis
            // zooms again.
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                // Skip(1) leaves out the time axis, which InitPlot adds first and ChartChanged
                // never removes.
                Plot.Axes.Skip(1).AsParallel().ForAll(d =>
                {
                    d.IsZoomEnabled = false;
                });

                _axisX.IsZoomEnabled = true;
            }
        }

        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                Plot.Axes.Skip(1).AsParallel().ForAll(d =>
                {
                    d.IsZoomEnabled = true;
                });

                _axisX.IsZoomEnabled = false;
            }
        }

        private async void AxisX_AxisChanged(object sender, AxisChangedEventArgs e)
        {
            // With no chart selected there are no series or buffer to work on.
            if (_seriesType == SeriesTypeEnum.None)
            {
                return;
            }

            if (e.ChangeType == AxisChangeTypes.Zoom)
            {
                // Visible span in days. 3.0e-3 days is about 4.3 minutes, and below it points get
                // circle markers. Example: zooming from a 10-minute view (about 0.0069) to 3
                // minutes (about 0.0021) turns markers on, and zooming back out turns them off.
                double w = _axisX.ActualMaximum - _axisX.ActualMinimum;
                if (w <= 3.0e-3 && !_canMarker)
                {
                    _serieses.AsParallel().ForAll(d =>
                    {
                        d.Value.MarkerType = MarkerType.Circle;
                    });
                    _canMarker = true;
                }
                else if (w > 3.0e-3 && _canMarker)
                {
                    _serieses.AsParallel().ForAll(d =>
                    {
                        d.Value.MarkerType = MarkerType.None;
                    });
                    _canMarker = false;
                }
                
            }

            // Reloads when nothing has been loaded yet, or when the view reaches or passes either
            // edge of the loaded range. Panning inside the range needs no cache read.
            if (!_loadStart.HasValue || !_loadEnd.HasValue || _axisX.ActualMinimum <= _loadStart || _axisX.ActualMaximum >= _loadEnd)
            {
                // If a read is already running, LoadData returns at once without loading.
                await LoadData(_axisX.ActualMinimum, _axisX.ActualMaximum);
                Plot.InvalidatePlot(true);
            }
        }

        private void Plot_MouseUp(object sender, OxyMouseEventArgs e)
        {
            // Only re-allows updates. Buffered points are flushed on the next cache Add, not here.
            lock (_syncObject)
            {
                _canUpdate = true;
            }
        }

        private void Plot_MouseDown(object sender, OxyMouseDownEventArgs e)
        {
            lock (_syncObject)
            {
                // Live additions are buffered by CacheService_CollectionChanged_Add until the
                // button is released.
                _canUpdate = false;
            }

            // A double-click zooms to one hour centred on the current view. Example: a view from
            // 100.000 to 100.010 days gives mid 100.005 and the range 100.005 ± 0.0208.
            if (e.ClickCount > 1)
            {
                var w = _axisX.ActualMaximum - _axisX.ActualMinimum;
                var mid = _axisX.ActualMinimum + w / 2;
                var minX = mid - HOUR / 2;
                var maxX = mid + HOUR / 2;

                // If the hour would start before the earliest allowed time, the window starts
                // there instead and stays one hour wide.
                if (minX < _axisX.AbsoluteMinimum)
                {
                    minX = _axisX.AbsoluteMinimum;
                    maxX = _axisX.AbsoluteMinimum + HOUR;
                }

                _axisX.Zoom(minX, maxX);

                Plot.Axes.Skip(1).AsParallel().ForAll(d =>
                {
                    d.Zoom(0);
                });

                Plot.InvalidatePlot(false);
            }
        }
        #endregion

        #region Методы кэша
        private void CacheService_CollectionChanged(object sender, NotifyCacheChangedAction<IHistoryPoint> e)
        {
            // Cache events are ignored until the first LoadData has set the loaded range; that
            // load reads them from the cache.
            if (!_loadStart.HasValue || !_loadEnd.HasValue)
                return;

            DateTime start = DateTimeAxis.ToDateTime(_loadStart.Value);
            DateTime end = DateTimeAxis.ToDateTime(_loadEnd.Value);
            // Only items inside the loaded range are passed on. Points outside it are picked up by
            // a later LoadData once the view moves there.
            IEnumerable<IHistoryPoint> items = e.Items.Where(d => d.Created >= start && d.Created <= end);

            if (e.Action == NotifyCacheChangedEnum.Add)
            {
                CacheService_CollectionChanged_Add(items);
            }
            else if (e.Action == NotifyCacheChangedEnum.Remove)
            {
                CacheService_CollectionChanged_Remove(items);
            }
            else if (e.Action == NotifyCacheChangedEnum.Clear)
            {
                // Clear ignores the filtered items and sends the view back to the start.
                CacheService_CollectionChanged_Clear();
            }

            if (IsRealTime)
            {
                // In real-time mode, if the newest cache time is outside the view, the view is
                // moved so that time becomes its left edge, keeping the width.
                double z = DateTimeAxis.ToDouble(_cacheService.EndDate);
                if (z < _axisX.ActualMinimum || z > _axisX.ActualMaximum)
                {
                    ZoomTraceX(z);
                }

                foreach (var a in Plot.Axes)
                {
                    if (_axisX != a)
                    {
                        // A Y axis is rezoomed only when the lowest or highest value plotted so
                        // far lies outside its visible range. While _minY and _maxY are null both
                        // comparisons are false and the axis is left alone. The extremes are
                        // shared by all series, not kept per axis.
                        if (!(_minY < a.ActualMinimum) && !(_maxY > a.ActualMaximum))
                            continue;

                        a.Zoom(0);
                    }
                }
            }

            // Passing true makes OxyPlot refresh its data before redrawing, which the added or
            // removed points need.
            Plot.InvalidatePlot(true);
        }
        #endregion

        #region Дополнительные методы для PlotModel
        /// <summary>
        /// Lock taken by the UI handlers and by the LoadData background task around the series and
        /// the buffer.
        /// </summary>
        private object _syncObject;
        private Window _window;
        /// <summary>
        /// Time range, in DateTimeAxis day units, that the series were last filled for. Null forces
        /// a reload on the next axis change.
        /// </summary>
        double? _loadStart;
        double? _loadEnd;
        /// <summary>
        /// Lowest and highest values passed through GetValue since the chart was selected, across
        /// all series.
        /// </summary>
        double? _minY;
        double? _maxY;
        private Func<string[]> _defaultColors;

        private OxyColor FromHex(string hex)
        {
            // Parses a WPF colour string, such as a hex code, into OxyPlot's colour type;
            // ColorConverter throws on a string it cannot parse.
            return FromColor((Color)ColorConverter.ConvertFromString(hex));
        }

        private Color FromOxyColor(OxyColor color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        private OxyColor FromColor(Color color)
        {
            return OxyColor.FromArgb(color.A, color.R, color.G, color.B);
        }

        public void SetDefaultColors(string[] colors)
        {
            // The caller's colours come first, so series colour indices 0, 1 and so on pick them;
            // three fixed colours follow.
            var c = colors
                .Concat(new[] { "#7C3335", "#337C38", "#FF0400" });

            // The six extra colours that InitPlot appends are not added here, so the list holds
            // the given colours plus three.
            Plot.DefaultColors = c.Select(d => FromHex(d))
                .ToList();

            if (_serieses != null)
            {
                foreach (var a in _serieses)
                {
                    // Each series keeps its colour index in Tag, so recolouring just looks that
                    // index up in the new list.
                    a.Value.Color = Plot.DefaultColors[(int)a.Value.Tag];
                }
            }

            if (Legends != null)
            {
                foreach (var d in Legends)
                {
                    // d.Index is the series' position in Plot.Series, which matches the legend
                    // order built by FillData.
                    d.ActualColor = new SolidColorBrush(FromOxyColor(Plot.DefaultColors[(int)Plot.Series[d.Index].Tag]));
                }
            }

            Plot.InvalidatePlot(false);
        }

        /// <summary>
        /// Builds the same list as SetDefaultColors without assigning it; InitPlot uses it as the
        /// starting palette.
        /// </summary>
        public IList<OxyColor> GetDefaultColors(string[] colors)
        {
            var c = colors
                .Concat(new[] { "#7C3335", "#337C38", "#FF0400" });

            return c.Select(d => FromHex(d))
                .ToList();
        }

        private void LockAxysYChanged(bool value)
        {
            // Pan is allowed on the Y axes only while they are unlocked, and each axis is also
            // rezoomed.
            Plot.Axes.Skip(1).AsParallel().ForAll(d =>
            {
                d.Zoom(0);
                d.IsPanEnabled = !value;
            });

            Plot.InvalidatePlot(false);
        }

        private void IsRealTimeChanged(bool value)
        {
            if (value)
            {
                // Turning real-time off leaves the view where it is.
                GotoEndExecute();
            }
        }

        private void GridLinesChanged(bool state)
        {
            foreach (var axis in Plot.Axes)
            {
                // The time axis is included, since this loops over every axis.
                axis.MajorGridlineStyle = state ? LineStyle.Dot : LineStyle.None;
            }
            Plot.InvalidatePlot(false);
        }

        private void ClearCacheExecute()
        {
            // Only the view limits change: the current left edge becomes the earliest reachable
            // time, and StartDate returns it from now on for the navigation commands.
            _axisX.AbsoluteMinimum = _axisX.ActualMinimum;
            _startDate = DateTimeAxis.ToDateTime(_axisX.ActualMinimum);
        }

        /// <summary>
        /// Earliest time the view may start from: the date set by ClearCacheExecute if any,
        /// otherwise the cache's start date.
        /// </summary>
        private DateTime StartDate()
        {
            if (_startDate.HasValue)
            {
                return _startDate.Value;
            }
            else
            {
                return _cacheService.StartDate;
            }
        }

        private void GotoStartExecute()
        {
            // Keeps the current visible width and moves its left edge to StartDate. Example: a
            // 10-minute view moves to the range from StartDate to StartDate plus 10 minutes.
            double min = _axisX.ActualMinimum;
            double span = _axisX.ActualMaximum - min;

            double newMin = DateTimeAxis.ToDouble(StartDate());
            double lmax = newMin + span;

            // Clearing the loaded range makes the AxisChanged handler raised by the zoom reload
            // the series for the new window.
            _loadStart = null;
            _loadEnd = null;

            _axisX.Zoom(newMin, lmax);

            Plot.Axes
                .Skip(1)
                .ToList()
                .ForEach(d =>
                {
                    d.Zoom(0);
                });

            Plot.InvalidatePlot(false);
        }

        private void GotoEndExecute()
        {
            // Centres the view on the cache's end date, keeping the current width, unless that
            // would start it before StartDate.
            double min = 0;
            double max = 0;

            double precal_min = _axisX.ActualMinimum;
            double mh = _axisX.ActualMaximum - precal_min;

            double half = mh / 2;

            double raw_max = DateTimeAxis.ToDouble(_cacheService.EndDate);
            double raw_min = DateTimeAxis.ToDouble(StartDate());

            // Example: with a width of 10 minutes, half is 5. If the data end only 3 minutes after
            // StartDate, centring would start 2 minutes too early, so the view runs from StartDate
            // to StartDate plus 10 minutes instead.
            if (raw_max - half < raw_min)
            {
                min = raw_min;
                max = raw_min + mh;
            }
            else
            {
                min = raw_max - half;
                max = raw_max + half;
            }

            _loadStart = null;
            _loadEnd = null;

            _axisX.Zoom(min, max);

            // Every axis except the time axis, the same set that Skip(1) selects elsewhere.
            Plot.Axes
                .Where(d => d != _axisX)
                .ToList()
                .ForEach(d =>
                {
                    d.Zoom(0);
                });

            Plot.InvalidatePlot(false);
        }

        private void InitPlot()
        {
            // Needs _cacheService and _defaultColors, which the constructor sets before this call.
            DateTime start = StartDate();

            Legends = new ObservableCollection<OxyLegendModel>();

            // Border and background colours come from application resources. The unboxing cast
            // fails if a resource is missing or is not a Color.
            Plot = new PlotModel()
            {
                DefaultColors = GetDefaultColors(_defaultColors.Invoke()),
                IsLegendVisible = false,
                PlotAreaBorderThickness = new OxyThickness(1),
                PlotAreaBorderColor = FromColor((Color)Application.Current.Resources["LiveCharts.Static.BorderBrush.Color"]),
                Background = FromColor((Color)Application.Current.Resources["LiveCharts.Static.Background.Color"])
            };

            Plot.MouseDown += Plot_MouseDown;
            Plot.MouseUp += Plot_MouseUp;

            // Six more colours are appended after the caller's colours and the three fixed ones,
            // giving higher colour indices for charts with many series.
            Plot.DefaultColors.Add(OxyColor.FromArgb(250, 26, 160, 14));
            Plot.DefaultColors.Add(OxyColor.FromArgb(250, 160, 26, 14));
            Plot.DefaultColors.Add(OxyColor.FromArgb(250, 102, 176, 189));
            Plot.DefaultColors.Add(OxyColor.FromArgb(250, 240, 250, 80));
            Plot.DefaultColors.Add(OxyColor.FromArgb(250, 120, 90, 40));
            Plot.DefaultColors.Add(OxyColor.FromArgb(250, 150, 110, 40));

            // The time axis starts at StartDate and cannot be panned or zoomed before it. Its span
            // is kept between 0.001 day (about 86 seconds) and one hour.
            _axisX = new DateTimeAxis()
            {
                AbsoluteMinimum = DateTimeAxis.ToDouble(start),
                CropGridlines = true,
                MajorGridlineStyle = IsGridLines ? LineStyle.Dot : LineStyle.None,
                MajorGridlineColor = OxyColors.Gray,
                Position = AxisPosition.Bottom,
                TitleColor = FromColor((Color)Application.Current.Resources["LiveCharts.Static.Foreground.Color"]),
                TextColor = FromColor((Color)Application.Current.Resources["LiveCharts.Static.Foreground.Color"]),
                TicklineColor = FromColor((Color)Application.Current.Resources["LiveCharts.Static.Foreground.Color"]),
                MinimumRange = 0.001,
                MaximumRange = HOUR,
                Title = Resources.Time,
                IsPanEnabled = true,
                IsZoomEnabled = true,
                StringFormat = "dd.MM HH:mm",
                Key = "AxisX"
            };

            // AxisChanged drives marker switching and reloading from the cache.
            _axisX.AxisChanged += AxisX_AxisChanged;
            Plot.Axes.Add(_axisX);
        }
        private async Task LoadData(double start, double end)
        {
            // A second call while a read is running returns without loading. The flag is reset in
            // finally, even when the read fails or yields nothing.
            if (_isLoading)
                return;

            _isLoading = true;
            await Task.Run(() =>
            {
                try
                {
                    // Pads the request by half the visible width on each side. Example: a view
                    // from 100.000 to 100.004 days gives zero = 0.002, so the cache is read from
                    // 99.998 to 100.006, and that wider range becomes the loaded range.
                    double zero = (end - start) / 2;

                    double dmin = start - zero;
                    double dmax = end + zero;

                    IHistoryPoint[] points = _cacheService.GetCacheData(DateTimeAxis.ToDateTime(dmin), DateTimeAxis.ToDateTime(dmax));

                    // A null result leaves the series and the loaded range unchanged.
                    if (points == null)
                        return;

                    lock (_syncObject)
                    {
                        // ChartChanged may have switched to no chart while the cache was being
                        // read; the result is then dropped.
                        if (_serieses == null || _buffer == null)
                            return;

                        // Each series is emptied and refilled from the same point array, each
                        // taking only its own register.
                        _serieses.AsParallel().ForAll(series =>
                        {
                            series.Value.Points.Clear();
                            series.Value.Points.AddRange(
                                GetDataPoint(points, series.Key)
                            );
                        });

                        _loadStart = dmin;
                        _loadEnd = dmax;

                        // The buffer is discarded because the series were just rebuilt from the
                        // cache contents.
                        _buffer.Clear();
                        _bufferIsEmpty = true;
                    }
                }
                finally
                {
                    _isLoading = false;
                }
            });
        }

        /// <summary>
        /// Lazily yields one point for each history entry that holds bytes at the register's
        /// address; entries without them are skipped. Each yielded value also updates _minY and
        /// _maxY through GetValue.
        /// </summary>
        private IEnumerable<DataPoint> GetDataPoint(IEnumerable<IHistoryPoint> points, RegisterModel register)
        {
            foreach (IHistoryPoint item in points)
            {
                byte[] bts = HistoryPointModel.GetRegisterCacheModel(item.RegistersCache, register.Address);

                if (bts != null)
                {
                    yield return DateTimeAxis.CreateDataPoint(item.Created, GetValue(bts, register.RegisterSystemType, register.Units));
                }
            }
        }

        /// <summary>
        /// New Y axes follow the current grid and lock settings. Zooming stays off until Ctrl is
        /// pressed.
        /// </summary>
        private LinearAxis GetAxisY(string key, string title, AxisPosition position = AxisPosition.Left)
        {
            return new LinearAxis()
            {
                MajorGridlineStyle = IsGridLines ? LineStyle.Dot : LineStyle.None,
                MajorGridlineColor = OxyColors.Gray,
                Title = title,
                Position = position,
                TitleColor = FromColor((Color)Application.Current.Resources["LiveCharts.Static.Foreground.Color"]),
                TextColor = FromColor((Color)Application.Current.Resources["LiveCharts.Static.Foreground.Color"]),
                TicklineColor = FromColor(
                    (Color)Application.Current.Resources["LiveCharts.Static.Foreground.Color"]),
                IsPanEnabled = !LockAxysY,
                IsZoomEnabled = false,
                Key = key
            };
        }

        /// <summary>
        /// Under the lock, switching charts first removes the cache subscription and clears every
        /// axis except the time axis, plus the series, legend, buffer, loaded range and extremes. A
        /// running LoadData then finds null and drops its result. Selecting the same chart again
        /// rebuilds it.
        /// </summary>
        public void ChartChanged(SeriesTypeEnum seriesType)
        {
            if (_seriesType != SeriesTypeEnum.None)
            {
                lock (_syncObject)
                {
                    _cacheService.CollectionChanged -= CacheService_CollectionChanged;
                    while (Plot.Axes.Count > 1)
                    {
                        Plot.Axes.Remove(Plot.Axes.Last());
                    }

                    Plot.Series.Clear();
                    Legends.Clear();

                    _buffer.Clear();
                    _buffer = null;
                    _bufferIsEmpty = true;

                    _serieses.Clear();
                    _serieses = null;

                    _loadStart = null;
                    _loadEnd = null;
                    _minY = null;
                    _maxY = null;
                }
            }

            // The new type is stored before building, since AxisChanged and the cache handler
            // check it.
            _seriesType = seriesType;

            if (_seriesType != SeriesTypeEnum.None)
            {
                // Fresh collections are created before the builder adds to them.
                _serieses = new Dictionary<RegisterModel, LineSeries>();
                _buffer = new List<IHistoryPoint>();
                HasChart = true;
            }
            else
            {
                HasChart = false;
            }

            switch (seriesType)
            {
                case SeriesTypeEnum.AutomaticGainControl:
                    GetAutomaticGainControl();
                    break;
                case SeriesTypeEnum.GasOfSpeed:
                    GetGasSpeed();
                    break;
                case SeriesTypeEnum.AvgGasOfSpeed:
                    GetAvgGasSpeed();
                    break;
                case SeriesTypeEnum.SoundOfSpeed:
                    GetSoundSpeed();
                    break;
                case SeriesTypeEnum.AvgSoundOfSpeed:
                    GetAvgSoundSpeed();
                    break;
                case SeriesTypeEnum.Performance:
                    GetPerformance();
                    break;
                case SeriesTypeEnum.AvgPerformance:
                    GetAvgPerformance();
                    break;
                case SeriesTypeEnum.TemperatureAndPressure:
                    GetTemperatureAndPresure();
                    break;
                case SeriesTypeEnum.VolumeFlowActualCondition:
                    GetVolumeFlowActualCondition();
                    break;
                case SeriesTypeEnum.VolumeFlowNormalCondition:
                    GetVolumeFlowNormalCondition();
                    break;
                // None, or a type without a builder, only redraws the now empty plot.
                default:
                    Plot.InvalidatePlot(true);
                    break;
            }
        }

        /// <summary>
        /// Legend entries take their colour from the colour index each series was given in
        /// GetSeries. The cache subscription comes last, after the series and
        /// zoom are set.
        /// </summary>
        private void FillData()
        {
            DateTimeAxis.ToDateTime(_axisX.ActualMinimum);
            DateTimeAxis.ToDateTime(_axisX.ActualMaximum);

            int serieIndex = 0;

            // Series and legend rows are added in the same loop, so a legend row's index is its
            // series' position in Plot.Series.
            foreach (var col in _serieses)
            {
                Plot.Series.Add(col.Value);

                Legends.Add(new OxyLegendModel(serieIndex, GetPlotModel)
                {
                    Title = col.Value.Title,
                    ActualColor = new SolidColorBrush(FromOxyColor(Plot.DefaultColors[(int)col.Value.Tag]))
                });

                serieIndex++;
            }

            // The zoom raises AxisChanged, which loads the data for the new window.
            ZoomToEnd();

            _cacheService.CollectionChanged += CacheService_CollectionChanged;
        }

        private PlotModel GetPlotModel()
        {
            return Plot;
        }

        /// <summary>
        /// If the cache spans more than five minutes, shows ten minutes centred on its end;
        /// otherwise shows the first ten minutes from StartDate.
        /// </summary>
        private void ZoomToEnd()
        {
            DateTime start = StartDate();
            DateTime end = _cacheService.EndDate;

            double min = 0;
            double max = 0;

            if (end.Subtract(start).TotalMinutes > 5)
            {
                min = DateTimeAxis.ToDouble(end.AddMinutes(-5));
                max = DateTimeAxis.ToDouble(end.AddMinutes(5));
            }
            else
            {
                min = DateTimeAxis.ToDouble(start);
                max = DateTimeAxis.ToDouble(start.AddMinutes(10));
            }

            _axisX.Zoom(min, max);
        }

        /// <summary>
        /// Moves the view so it starts at the given time, keeping its width.
        /// </summary>
        private void ZoomTraceX(double minValue)
        {
            double w = _axisX.ActualMaximum - _axisX.ActualMinimum;
            _axisX.Zoom(minValue, minValue + w);
        }

        /// <summary>
        /// The colour index is stored in Tag so later recolouring can find it. An index past the
        /// end of DefaultColors throws.
        /// </summary>
        private LineSeries GetSeries(int colorIndex, string keyY, string title)
        {
            return new LineSeries()
            {
                Tag = colorIndex,
                Color = Plot.DefaultColors[colorIndex],
                StrokeThickness = 1,
                CanTrackerInterpolatePoints = true,
                Selectable = false,
                XAxisKey = "AxisX",
                YAxisKey = keyY,
                MarkerType = MarkerType.None,
                MarkerSize = 2,
                Title = title
            };
        }

        /// <summary>
        /// Converts the raw register bytes by the register's system type, then through the units
        /// service when the register has units, and records the result in the running extremes.
        /// </summary>
        private double GetValue(byte[] value, Type type, UnitsModel unitsModel)
        {
            if (unitsModel != null)
            {
                return SaveMinMax(_unitsService.GetUnitsValue(unitsModel.Code, ModbusConverter.Convert<double>(value, type)));
            }
            else
            {
                return SaveMinMax(ModbusConverter.Convert<double>(value, type));
            }
        }

        private double SaveMinMax(double value)
        {
            // The first value seeds both extremes. Example: the values 5, 2 and 9 leave _minY at 2
            // and _maxY at 9.
            if (!_minY.HasValue)
            {
                _minY = value;
            }

            if (!_maxY.HasValue)
            {
                _maxY = value;
            }

            if (value < _minY)
            {
                _minY = value;
            }

            if (value > _maxY)
            {
                _maxY = value;
            }

            return value;
        }

        public void Dispose()
        {
            // The cache handler is subscribed only while a chart is selected.
            if (_seriesType != SeriesTypeEnum.None)
            {
                _cacheService.CollectionChanged -= CacheService_CollectionChanged;
            }

            Plot.Axes.Clear();
            Plot.Series.Clear();

            _serieses?.Clear();

            Plot.MouseDown -= Plot_MouseDown;
            Plot.MouseUp -= Plot_MouseUp;

            _window.KeyDown -= MainWindow_KeyDown;
            _window.KeyUp -= MainWindow_KeyUp;

            // Plot is set to null last, after its handlers are removed.
            _defaultColors = null;
            _window = null;
            _serieses = null;
            Plot = null;
        }

        private void CacheService_CollectionChanged_Add(IEnumerable<IHistoryPoint> points)
        {
            // Count() enumerates the filtered sequence; an empty batch does nothing.
            if (points.Count() == 0)
                return;

            lock (_syncObject)
            {
                // While a mouse button is held, the batch waits in the buffer.
                if (!_canUpdate)
                {
                    AddToBuffer(points);
                }
                else
                {
                    // Вставить то, что в буфере
                    if (!_bufferIsEmpty)
                    {
                        // Buffered points go in before the new batch, so the points keep the order
                        // in which they arrived.
                        FromBuffer();
                    }

                    _serieses.AsParallel().ForAll(series =>
                    {
                        series.Value.Points.AddRange(GetDataPoint(points, series.Key));
                    });
                }
            }
        }

        private void CacheService_CollectionChanged_Remove(IEnumerable<IHistoryPoint> points)
        {
            if (points.Count() == 0)
                return;

            _serieses.AsParallel().ForAll(series =>
            {
                // Each series drops every point at or after the time of the batch's first item;
                // the later items in the batch are not looked at.
                IHistoryPoint first = points.First();
                double credtedD = DateTimeAxis.ToDouble(first.Created);

                series.Value.Points.RemoveAll(d => d.X >= credtedD);
            });
        }

        private void CacheService_CollectionChanged_Clear()
        {
            // Sends the view to StartDate. Because the loaded range is reset there, this reloads
            // from the cache.
            GotoStartExecute();
        }

        /// <summary>
        /// Replays the buffer into every series in arrival order, converting values the same way as
        /// GetDataPoint, and leaves the buffer empty. The caller holds the lock.
        /// </summary>
        private void FromBuffer()
        {
            foreach (var ser in _serieses)
            {
                foreach (var p in _buffer)
                {
                    byte[] bts = HistoryPointModel.GetRegisterCacheModel(p.RegistersCache, ser.Key.Address);
                    if (bts != null)
                    {
                        ser.Value.Points.Add(DateTimeAxis.CreateDataPoint(p.Created, GetValue(bts, ser.Key.RegisterSystemType, ser.Key.Units)));
                    }
                }
            }

            _buffer.Clear();
            _bufferIsEmpty = true;
        }

        /// <summary>
        /// Appends the batch and marks the buffer non-empty; it is called under the lock.
        /// </summary>
        private void AddToBuffer(IEnumerable<IHistoryPoint> historyModel)
        {
            _buffer.AddRange(historyModel);
            if (_bufferIsEmpty)
            {
                _bufferIsEmpty = false;
            }
        }

        #endregion
    }
}
