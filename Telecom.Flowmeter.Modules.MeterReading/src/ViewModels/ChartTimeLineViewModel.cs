/*
 * Runs the chart timeline window: it lists the chart series available for the connected device's
 * group, passes the chosen series to a PlotViewModel, and lets the user change and save the chart
 * colours. Nothing is built in the constructor; assigning MainWindow creates the plot model and
 * then fills the series list. That order is needed because selecting a series calls into the plot
 * model. Colours are kept in the settings service under one key. They are edited in a
 * ChangeColorsViewModel dialog, saved when that dialog closes with a true result, and then pushed
 * to the plot model.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Telecom.Flowmeter.Modules.MeterReading.Models;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Prism.Mvvm;
using Prism.Commands;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.Modules.MeterReading.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Modules.MeterReading.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Unity;
using NLog;
using Telecom.Flowmeter.Modules.MeterReading.Views;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels
{
    /// <summary>
    /// ViewModel для view: Views/ChartTimeLineView.xaml
    /// </summary>
    internal class ChartTimeLineViewModel : BindableBase, IDisposable
    {
        #region Fields.
        private ObservableCollection<Models.ComboBoxItem> _Charts;
        private Models.ComboBoxItem _SelectedChart;

        private PlotViewModel _PlotModel;

        private IModbus _modbusService;
        private IDialogService _dialogService;
        private IUnitsService _unitsService;
        private IUnityContainer _container;

        private DelegateCommand _ChangeColorsCommand;

        private ISettingsService _settingsService;
        /// <summary>
        /// Settings key for the saved colour array, used by both GetDefaultColors and
        /// SaveDefaultColors.
        /// </summary>
        private const string DEFAULT_COLORS = "DefaultColors";

        // Logger Service.
        private ILogger _logger;
        #endregion Fields.

        #region CTOR.
        /// <summary>
        /// Only stores the services. PlotModel and Charts stay null until MainWindow is assigned,
        /// so Dispose, IsTopMost and colour changes need MainWindow set first.
        /// </summary>
        public ChartTimeLineViewModel(IUnityContainer container,
                                    IModbus modbusService,
                                    IUnitsService unitsService,
                                    IDialogService dialogService,
                                    ISettingsService settingsService,
                                    ILogger logger)
        {
            _dialogService = dialogService;
            _container = container;
            _settingsService = settingsService;
            _logger = logger;

            _modbusService = modbusService;
            _unitsService = unitsService;

            #region Commands.
            ChangeColorsCommand = new DelegateCommand(ChangeColorsExecute);
            #endregion Commands.
        }
        #endregion CTOR.

        #region Events
        /// <summary>
        /// Opens the colour dialog over the timeline window with the current colours, either saved
        /// or default, and blocks until it closes.
        /// </summary>
        private void ChangeColorsExecute()
        {
            Window defaultColorWindow = new Window()
            {
                Owner = _MainWindow,
                Title = "Цвет графиков",
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Style = Application.Current.Resources["PopupWindowNormalStyle"] as Style
            };
            defaultColorWindow.DataContext = new ChangeColorsViewModel(defaultColorWindow, GetDefaultColors());
            defaultColorWindow.Content = new ChangeColorsView();

            #region Закрытие окна.
            // The dialog view model's Dispose has already run by now, but it clears only its
            // window, so OxyColors can still be read here.
            defaultColorWindow.Closed += (object d, EventArgs e) =>
            {
                var result = defaultColorWindow.DialogResult;
                // DialogResult is a nullable bool; only an explicit true, set by Accept, saves the
                // colours, and Cancel or a plain close leaves them as they are.
                if (result == true)
                {
                    var context = defaultColorWindow.DataContext as ChangeColorsViewModel;
                    if (context == null)
                        return;

                    SaveDefaultColors(context.OxyColors);
                }
            };
            #endregion Закрытие окна.

            defaultColorWindow.ShowDialog();
        }
        /// <summary>
        /// Turns each colour's Brush into its string form, stores the array in settings, and gives
        /// the same array to the plot model so open charts use it without a reload.
        /// </summary>
        private void SaveDefaultColors(System.Collections.Generic.IEnumerable<OxyColorModel> colors)
        {
            if (colors == null)
                return;

            string[] strColors = colors.Select(d => d.Brush.ToString()).ToArray();

            _settingsService.WriteRegister(DEFAULT_COLORS, strColors);

            PlotModel.SetDefaultColors(strColors);
        }
        /// <summary>
        /// Returns the saved colour array, or this eight-entry list when nothing is stored under
        /// the key. The plot model also receives this method as a delegate, so it reads the same
        /// source.
        /// </summary>
        private string[] GetDefaultColors()
        {
            return _settingsService.ReadRegister<string[]>(DEFAULT_COLORS, new string[]
            {
                "#7C4075",
                "#FF00AA",
                "#9000FF",
                "#0400FF",
                "#0099FF",
                "#00F6FF",
                "#00FF65",
                "#FFAE00"
            });
        }

        /// <summary>
        /// Builds the series list from the connected device's group, so a device must be connected.
        /// Every list starts with the None entry; the gas ultrasonic group adds ten series, liquid
        /// ultrasonic adds six, gas Pitot adds two, and any other group gets only None.
        /// </summary>
        private void GetChartsItemSource()
        {
            var deviceGroup = _modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup;

            Charts = new ObservableCollection<Models.ComboBoxItem>
                    {
                        new Models.ComboBoxItem(SeriesTypeEnum.None, Resources.Empty),
                    };

            if (deviceGroup.Code == DeviceGroupEnum.GasUltraSonic)
            {
                Charts.AddRange(new[]
                {
                    new Models.ComboBoxItem(SeriesTypeEnum.VolumeFlowActualCondition, Resources.VolumeFlowActualCondition),
                    new Models.ComboBoxItem(SeriesTypeEnum.VolumeFlowNormalCondition, Resources.VolumeFlowNormalCondition),
                    new Models.ComboBoxItem(SeriesTypeEnum.AvgGasOfSpeed, Resources.AvgGasVelocity),
                    new Models.ComboBoxItem(SeriesTypeEnum.GasOfSpeed, Resources.GasOfSpeed),
                    new Models.ComboBoxItem(SeriesTypeEnum.AvgSoundOfSpeed, Resources.AvgSoundOfSpeed),
                    new Models.ComboBoxItem(SeriesTypeEnum.SoundOfSpeed, Resources.SoundOfSpeed),
                    new Models.ComboBoxItem(SeriesTypeEnum.TemperatureAndPressure, Resources.PressureTemperature),
                    new Models.ComboBoxItem(SeriesTypeEnum.Performance, Resources.Performance),
                    new Models.ComboBoxItem(SeriesTypeEnum.AvgPerformance, Resources.AvgPerformance),
                    new Models.ComboBoxItem(SeriesTypeEnum.AutomaticGainControl, Resources.AGCTitle),
                });
            }
            if (deviceGroup.Code == DeviceGroupEnum.LiquidUltraSonic)
            {
                Charts.AddRange(new[]
                {
                    new Models.ComboBoxItem(SeriesTypeEnum.SoundOfSpeed, Resources.SoundOfSpeed),
                    new Models.ComboBoxItem(SeriesTypeEnum.AvgSoundOfSpeed, Resources.AvgSoundOfSpeed),
                    new Models.ComboBoxItem(SeriesTypeEnum.VolumeFlowActualCondition, Resources.VolumeFlowActualCondition),
                    new Models.ComboBoxItem(SeriesTypeEnum.VolumeFlowNormalCondition, Resources.VolumeFlowNormalCondition),
                    new Models.ComboBoxItem(SeriesTypeEnum.TemperatureAndPressure, Resources.PressureTemperature),
                    new Models.ComboBoxItem(SeriesTypeEnum.AvgPerformance, Resources.AvgPerformance),
                });
            }
            if (deviceGroup.Code == DeviceGroupEnum.GasPitot)
            {
                Charts.AddRange(new[]
                {
                    new Models.ComboBoxItem(SeriesTypeEnum.TemperatureAndPressure, Resources.PressureTemperature),
                    new Models.ComboBoxItem(SeriesTypeEnum.AvgPerformance, Resources.AvgPerformance),
                });
            }

            // Always finds an item, because None is added first; setting it also sends None to the
            // plot model through the SelectedChart setter.
            SelectedChart = Charts.First(d => d.SeriesType == SeriesTypeEnum.None);
        }
        #endregion Events

        #region IDisposable.
        /// <summary>
        /// PlotModel exists only after MainWindow has been set.
        /// </summary>
        public void Dispose()
        {
            PlotModel.Dispose();
            _MainWindow = null;
        }
        #endregion IDisposable.

        private void SelectedChartChanged()
        {
            PlotModel.ChartChanged(SelectedChart.SeriesType);
        }

        #region Properties.
        private bool _IsTopMost;
        public bool IsTopMost
        {
            get { return _IsTopMost; }
            set
            {
                // Topmost is applied to the timeline window itself, so this setter needs
                // MainWindow already assigned.
                SetProperty(ref _IsTopMost, value);
                MainWindow.Topmost = IsTopMost;
            }
        }

        public DelegateCommand ChangeColorsCommand
        {
            get { return _ChangeColorsCommand; }
            set { SetProperty<DelegateCommand>(ref _ChangeColorsCommand, value); }
        }
        
        public Models.ComboBoxItem SelectedChart
        {
            get { return _SelectedChart; }
            set
            {
                // SelectedChartChanged runs on every assignment, even when the item is unchanged
                // and no PropertyChanged is raised, so the plot is told the series again.
                SetProperty<Models.ComboBoxItem>(ref _SelectedChart, value);
                SelectedChartChanged();
            }
        }
        public ObservableCollection<Models.ComboBoxItem> Charts
        {
            get { return _Charts; }
            set { SetProperty<ObservableCollection<Models.ComboBoxItem>>(ref _Charts, value); }
        }

        public PlotViewModel PlotModel
        {
            get { return _PlotModel; }
            set { SetProperty<PlotViewModel>(ref _PlotModel, value); }
        }

        private Window _MainWindow;
        public Window MainWindow
        {
            get { return _MainWindow; }
            set
            {
                _MainWindow = value;
                // Replaces the plot model on each assignment and passes GetDefaultColors as a
                // delegate, so it reads the current saved colours when it needs them.
                PlotModel = new PlotViewModel(_modbusService, _unitsService, MainWindow, GetDefaultColors);
                
                // Runs after PlotModel is set, because the selection made inside calls
                // PlotModel.ChartChanged.
                GetChartsItemSource();
            }
        }
        #endregion Properties.
    }
}
