/*
 * Builds one LiveCharts series from a list of Modbus registers and keeps its points in step with
 * the device. The constructor runs Init: a subclass supplies the registers, the first register's
 * system type chooses how each raw value is converted, and values and labels are built in reverse
 * register order. A per-chart scale setting is then loaded from SQLite, or created there, and the
 * handler for the Modbus RegistersRequest event is attached. Later changes to the setting's
 * IsAutoScale or IsAbsolute flags recompute the axis bounds and save them. Dispose detaches both
 * handlers and sets a flag that stops queued updates.
 */
using LiveCharts;
using LiveCharts.Defaults;
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Modules.MeterReading.Views;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels
{
    internal abstract class ChartRowSeriesViewModel : BindableBase, IDisposable
    {
        private ChartValues<ObservableValue> _Values;
        private bool _IsMaximize;
        /// <summary>
        /// Starts true, so the busy indicator shows until Init has finished in the constructor.
        /// </summary>
        private bool _IsBusy = true;
        private string _LabelFormatter;
        private string _AxisXFormat;
        private ChartTypeEnum _Chart;
        private Func<double, string> _AxisXFormatter;
        private IUnitsService _UnitsService;
        private List<string> _Labels;
        private DelegateCommand<object> _MaximizeCommand;
        protected readonly ISqliteAccessService _sqliteAccessService;
        protected readonly IModbus _modbusService;
        protected readonly ILogger _logger;
        private List<RegisterModel> _registers;
        private double _MaxWarLimit;
        private double _MinWarLimit;
        private ChartsScaleSettingModel _ScaleSettings;
        private string _Title;
        private DeviceGroupEnum _CurrentDeviceGroup;
        /// <summary>
        /// Read inside the dispatcher callback, so updates that were queued before Dispose do
        /// nothing once it has run.
        /// </summary>
        private bool _isDispose;

        public ChartRowSeriesViewModel(IModbus modbusService, ISqliteAccessService sqliteAccessService, IUnitsService unitsService, ILogger logger, ChartTypeEnum chart)
        {
            Chart = chart;
            UnitsService = unitsService;
            _sqliteAccessService = sqliteAccessService;
            _modbusService = modbusService;
            _logger = logger;
            // Set before Init, so overrides called from Init can already read the device group; a
            // connected device must exist at construction.
            CurrentDeviceGroup = _modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code;
            // Init calls abstract and virtual members from the base constructor, so overrides run
            // before the derived constructor body and must not depend on fields that body assigns.
            Init();
        }

        /// <summary>
        /// Event for series Values;
        /// </summary>
        public ChartValues<ObservableValue> Values
        {
            get { return _Values; }
            set { SetProperty(ref _Values, value); }
        }

        protected DeviceGroupEnum CurrentDeviceGroup
        {
            get { return _CurrentDeviceGroup; }
            set { _CurrentDeviceGroup = value; }
        }

        public double MinWarLimit
        {
            get { return _MinWarLimit; }
            set { SetProperty(ref _MinWarLimit, value); }
        }

        public double MaxWarLimit
        {
            get { return _MaxWarLimit; }
            set { SetProperty(ref _MaxWarLimit, value); }
        }

        /// <summary>
        /// Undicator show progress request.
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        /// <summary>
        /// Strings for series Labels
        /// </summary>
        public List<string> Labels
        {
            get { return _Labels; }
            private set { SetProperty(ref _Labels, value); }
        }

        /// <summary>
        /// Stays null when there are no registers; the update and series code then match none of
        /// their type branches.
        /// </summary>
        protected Type ChartType { get; private set; }

        protected IUnitsService UnitsService
        {
            get { return _UnitsService; }
            set { _UnitsService = value; }
        }

        public ChartsScaleSettingModel ScaleSettings
        {
            get { return _ScaleSettings; }
            set { SetProperty(ref _ScaleSettings, value); }
        }

        public Func<double, string> AxisXFormatter
        {
            get { return _AxisXFormatter; }
            set { SetProperty(ref _AxisXFormatter, value); }
        }

        public DelegateCommand<object> MaximizeCommand
        {
            get { return _MaximizeCommand; }
            set { SetProperty(ref _MaximizeCommand, value); }
        }

        protected bool IsMaximize
        {
            get { return _IsMaximize; }
            set { SetProperty(ref _IsMaximize, value); }
        }

        private string LabelFormatter
        {
            get { return _LabelFormatter; }
            set { SetProperty(ref _LabelFormatter, value); }
        }

        private string AxisXFormat
        {
            get { return _AxisXFormat; }
            set { SetProperty(ref _AxisXFormat, value); }
        }

        protected ChartTypeEnum Chart
        {
            get { return _Chart; }
            private set { SetProperty(ref _Chart, value); }
        }

        protected List<RegisterModel> Registers
        {
            get { return _registers; }
            set { _registers = value; }
        }

        public string Title
        {
            // Computed lazily by GetTitle on first read; relative scaling later replaces it with
            // "%".
            get { return _Title ?? (_Title = GetTitle()); }
            set { SetProperty(ref _Title, value); }
        }

        /// <summary>
        /// Get the String for Formatter.
        /// </summary>
        /// <returns>String formatter.</returns>
        protected abstract string GetFormatter();

        /// <summary>
        /// Get the String for Title.
        /// </summary>
        /// <returns>Title string.</returns>
        protected abstract string GetTitle();

        public void Dispose()
        {
            _isDispose = true;
            _modbusService.RegistersRequest -= ModbusService_RegistersRequest;

            if (ScaleSettings != null)
            {
                ScaleSettings.PropertyChanged -= ScaleSettings_PropertyChanged;
            }
        }

        /// <summary>
        /// Initialization before show VM View.
        /// </summary>
        private void Init()
        {
            LabelFormatter = GetFormatter();

            GetChartRegisters();

            // With no registers, Values and Labels stay null and no update handler is attached,
            // because StartRequest checks the same count.
            if (Registers.Count > 0)
            {
                GetChartType();
                CreateSeries();
            }

            // GetScaleSetting also attaches the update handler at its end, so updates begin only
            // after the scale setting is in place.
            GetScaleSetting();

            SetWarningLimits();
            MaximizeCommand = new DelegateCommand<object>(MaximizeExecute);

            IsBusy = false;
        }

        protected virtual void SetWarningLimits() { }

        /// <summary>
        /// Maximize Container to Modal Window if didn't get sender or some errors return.
        /// </summary>
        private void MaximizeExecute(object sender)
        {
            if (sender == null)
            {
                return;
            }

            // The flag is set before the formatter is fetched again, so a GetFormatter override
            // can return a different format for the maximized view; the same happens in reverse
            // after the window closes.
            IsMaximize = true;
            LabelFormatter = GetFormatter();

            // The command parameter must be the chart element itself, sitting directly in a Grid;
            // otherwise nothing is moved.
            var grid = VisualTreeHelper.GetParent(sender as DependencyObject) as Grid;
            var senderControl = sender as UIElement;

            if (grid == null || senderControl == null)
            {
                return;
            }

            // The slot is remembered so the element goes back to the same position in the grid.
            var index = grid.Children.IndexOf(senderControl);

            var window = new ModalWindow();
            // The element is removed first because a WPF element can have only one parent and
            // cannot be window content while it is still in the grid.
            grid.Children.Remove(senderControl);

            window.Owner = Application.Current.MainWindow;
            window.Content = senderControl;
            // ShowDialog blocks until the modal window closes, so the lines after it run only once
            // the user leaves the maximized view.
            window.ShowDialog();
            // Clearing the content frees the element so it can be put back into the grid.
            window.Content = null;

            grid.Children.Insert(index, senderControl);

            IsMaximize = false;
            LabelFormatter = GetFormatter();
        }

        /// <summary>
        /// Start request if ship have Registers.
        /// </summary>
        private void StartRequest()
        {
            if (Registers.Count > 0)
            {
                _modbusService.RegistersRequest += ModbusService_RegistersRequest;
            }
        }

        /// <summary>
        /// Get Register model for Chart.
        /// </summary>
        /// <param name="index">Index in Registers.</param>
        /// <param name="count">Registers count.</param>
        protected virtual RegisterModel GetRegister(int index, int count)
        {
            if (Registers == null || Registers.Count == 0)
            {
                return null;
            }

            // Reads the list from the end: with count 4, index 0 gives Registers[3] and index 3
            // gives Registers[0]. This matches the reversed order of Values and Labels, so
            // Values[i] always belongs to this register.
            return Registers[count - 1 - index];
        }

        /// <summary>
        /// Update chart serie values by timer.
        /// </summary>
        protected virtual void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            // Moves the update onto the UI thread, because Values is bound to the chart;
            // Background priority keeps it behind input and rendering work.
            DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                try
                {
                    if (_isDispose)
                    {
                        return;
                    }

                    // Values[i] is indexed by register position, which relies on Values having
                    // been built from the same Registers list in CreateSeries.
                    if (ChartType == typeof(ushort))
                    {
                        for (var i = 0; i < Registers.Count; i++)
                        {
                            Values[i].Value = ExpressionValue(GetRegister(i, Registers.Count).Value.Convert<ushort>());
                        }
                    }
                    else if (ChartType == typeof(uint))
                    {
                        for (var i = 0; i < Registers.Count; i++)
                        {
                            Values[i].Value = ExpressionValue(GetRegister(i, Registers.Count).Value.Convert<uint>());
                        }
                    }
                    else if (ChartType == typeof(float))
                    {
                        for (var i = 0; i < Registers.Count; i++)
                        {
                            Values[i].Value = ExpressionValue(GetRegister(i, Registers.Count).Value.Convert<float>());
                        }
                    }
                    else if (ChartType == typeof(double))
                    {
                        for (var i = 0; i < Registers.Count; i++)
                        {
                            Values[i].Value = ExpressionValue(GetRegister(i, Registers.Count).Value.Convert<double>());
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any conversion or indexing error is logged and swallowed, so one bad update
                    // does not stop later ones.
                    _logger.Error(ex);
                }
            }, System.Windows.Threading.DispatcherPriority.Background);
        }

        protected virtual void SetScaleSettings()
        {
            // Follows the same three-way choice as GetScaleSetting, but it changes the current
            // setting and saves it.
            if (ScaleSettings.IsAutoScale)
            {
                // NaN bounds and step leave LiveCharts to scale the axis from the data.
                ScaleSettings.AxisXMinValue = ScaleSettings.AxisXMaxValue = ScaleSettings.Step = Double.NaN;
            }
            else if (ScaleSettings.IsAbsolute)
            {
                ScaleSettings.AxisXMinValue = ScaleSettings.MinValue;
                ScaleSettings.AxisXMaxValue = ScaleSettings.MaxValue;
                ScaleSettings.Step = GetStep(ScaleSettings.AxisXMinValue, ScaleSettings.AxisXMaxValue);
                Title = GetTitle();
            }
            else
            {
                // Relative mode uses a fixed range of -5 to 5 in steps of 2.5, with "%" as the
                // title.
                ScaleSettings.AxisXMinValue = -5;
                ScaleSettings.AxisXMaxValue = 5;
                ScaleSettings.Step = 2.5;
                Title = "%";
            }

            _sqliteAccessService.ChartsScaleSettings.Update(ScaleSettings);
        }

        private static IEnumerable<T> GetValues<T>(IEnumerable<RegisterModel> registers)
        {
            // Reversed so the last register becomes the first point, matching GetRegister and
            // CreateLabel.
            return registers.Select(d => d.Value.Convert<T>()).Reverse();
        }

        /// <summary>
        /// Identity by default; subclasses can override it to transform each live value before it
        /// is plotted.
        /// </summary>
        protected virtual double ExpressionValue(double currentValue)
        {
            return currentValue;
        }

        private Tuple<double, double> GetLimit()
        {
            try
            {
                // Only the first register with both bounds set supplies the limits; the other
                // registers are ignored.
                var register = Registers.FirstOrDefault(d => d.MinValue != null && d.MaxValue != null);

                if (register == null)
                {
                    return null;
                }

                // Raw bounds are converted to the register's system type first, then to double.
                var min = Convert.ToDouble(ModbusConverter.Convert(register.MinValue, register.RegisterSystemType));
                var max = Convert.ToDouble(ModbusConverter.Convert(register.MaxValue, register.RegisterSystemType));

                if (register.Units == null)
                {
                    return new Tuple<double, double>(min, max);
                }

                // When the register has units, the bounds are converted with the units service so
                // that they match the displayed values.
                min = UnitsService.GetUnitsValue(register.Units.Code, min);
                max = UnitsService.GetUnitsValue(register.Units.Code, max);

                return new Tuple<double, double>(min, max);
            }
            catch
            {
                return null;
            }
        }

        private static double GetStep(double min, double max)
        {
            // Divides the range into five steps, for example 0 to 100 gives a step of 20.
            return (max - min) / 5;
        }

        private void GetScaleSetting()
        {
            var setting = _sqliteAccessService.ChartsScaleSettings.GetByChartType(Chart);

            if (setting == null)
            {
                // A missing setting is created as absolute with fixed bounds; the model returned
                // by Add replaces the local one.
                setting = new ChartsScaleSettingModel(Chart) { IsAutoScale = false, IsAbsolute = true };
                setting = _sqliteAccessService.ChartsScaleSettings.Add(setting);
            }

            var limits = GetLimit();

            if (limits != null)
            {
                // Limits found in the registers overwrite the stored bounds each time the view
                // model is built.
                setting.MinValue = limits.Item1;
                setting.MaxValue = limits.Item2;
            }

            // Equal bounds, for example both 0 when no limits were found, would give a zero-width
            // axis and a zero step, so autoscale is forced instead.
            if (setting.MinValue == setting.MaxValue)
            {
                setting.IsAutoScale = true;
            }

            if (setting.IsAutoScale)
            {
                setting.AxisXMinValue =
                    setting.AxisXMaxValue = setting.Step = Double.NaN;
            }
            else if (setting.IsAbsolute)
            {
                setting.AxisXMinValue = setting.MinValue;
                setting.AxisXMaxValue = setting.MaxValue;
                setting.Step = GetStep(setting.AxisXMinValue, setting.AxisXMaxValue);
                Title = GetTitle();
            }
            else
            {
                setting.AxisXMinValue = -5;
                setting.AxisXMaxValue = 5;
                setting.Step = 2.5;
                Title = "%";
            }

            if (ScaleSettings != null)
            {
                // The handler is removed from any earlier setting so that no setting keeps two
                // handlers.
                ScaleSettings.PropertyChanged -= ScaleSettings_PropertyChanged;
            }

            ScaleSettings = setting;
            ScaleSettings.PropertyChanged += ScaleSettings_PropertyChanged;

            StartRequest();
        }

        private void ScaleSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two mode flags trigger a recompute; the axis values written by
            // SetScaleSettings raise other property names and do not call it again.
            if (e.PropertyName == nameof(ChartsScaleSettingModel.IsAutoScale) ||
                e.PropertyName == nameof(ChartsScaleSettingModel.IsAbsolute))
            {
                SetScaleSettings();
            }
        }

        /// <summary>
        /// Get the first type of response model.
        /// </summary>
        private void GetChartType()
        {
            // The first register's system type drives conversion for every register in the series.
            ChartType = Registers.FirstOrDefault()?.RegisterSystemType;
        }

        /// <summary>
        /// Create serie values.
        /// </summary>
        private void CreateSeries()
        {
            AxisXFormat = GetFormatter();
            // The lambda reads AxisXFormat each time it is called, so it uses the property's
            // current value.
            AxisXFormatter = value => value.ToString(AxisXFormat);

            // A type outside these four leaves Values unset.
            if (ChartType == typeof(ushort))
            {
                Values = new ChartValues<ObservableValue>(GetValues<ushort>(Registers).Select(d => new ObservableValue(Convert.ToDouble(d))));
            }
            else if (ChartType == typeof(uint))
            {
                Values = new ChartValues<ObservableValue>(GetValues<uint>(Registers).Select(d => new ObservableValue(Convert.ToDouble(d))));
            }
            else if (ChartType == typeof(float))
            {
                Values = new ChartValues<ObservableValue>(GetValues<float>(Registers).Select(d => new ObservableValue(Convert.ToDouble(d))));
            }
            else if (ChartType == typeof(double))
            {
                Values = new ChartValues<ObservableValue>(GetValues<double>(Registers).Select(d => new ObservableValue(d)));
            }

            Labels = new List<string>();
            // Labels are added after the list is assigned, in reverse register order, so label i
            // names the register behind Values[i].
            CreateLabel();
        }

        /// <summary>
        /// Create series Label.
        /// </summary>
        protected virtual void CreateLabel()
        {
            foreach (var register in Enumerable.Reverse(Registers))
            {
                // Each label is the numeric register code as text.
                Labels.Add(register.RegisterCode.Code.ToString());
            }
        }

        /// <summary>
        /// Get registers for Watcher.
        /// </summary>
        protected virtual void GetChartRegisters()
        {
            // The base class returns an empty list, so no series or updates exist unless an
            // override fills Registers.
            Registers = new List<RegisterModel>();
        }
    }
}
