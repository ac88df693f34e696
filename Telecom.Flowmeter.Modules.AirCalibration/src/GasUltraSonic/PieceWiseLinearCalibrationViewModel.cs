/*
 * Lets the user edit a table of at most 15 calibration points, plot them, and read them from or
 * write them to the connected device. The points live in a private observable collection, and the
 * grid binds to its default view, which is sorted ascending by InstanceSampleX. Every change to
 * the view renumbers the points and refills the chart in sorted order. Changes to the collection
 * itself switch CanUserAddRows at the 15-point limit. The table can be replaced from tab-separated
 * clipboard text, refilled by ReadFromDevice, or sent by WriteToDevice; Dispose nulls both
 * collections, so those calls must come before it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.AirCalibration.Models;
using Telecom.Flowmeter.Modules.AirCalibration.Properties;
using Telecom.Flowmeter.Modules.AirCalibration.Services;
using Telecom.Flowmeter.Services.Notification;
using System.Windows.Media;
using System.Windows.Media.Animation;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;
using LineSeries = LiveCharts.Wpf.LineSeries;
using Prism.Commands;
using Prism.Mvvm;
using Telecom.Flowmeter.Modules.AirCalibration.ViewModels;

namespace Telecom.Flowmeter.Modules.AirCalibration.GasUltraSonic
{
    internal sealed class PieceWiseLinearCalibrationViewModel : BindableBase, IDisposable, ICalibrationViewModel
    {

        #region Fields

        /// <summary>
        /// Caps the table in three places: the 15th added row turns CanUserAddRows off, clipboard
        /// text with more than 15 rows is ignored, and points read from the device are cut to this
        /// count.
        /// </summary>
        private const ushort MAX_COUNT_CALIBRATION_POINTS = 15;
        private readonly INotificationService _notificationService;
        private readonly PieceWiseLinearCalibrationDeviceManager _deviceManager;
        /// <summary>
        /// The chart's data, rebuilt from the sorted view on each view change, so the line follows
        /// X order rather than entry order.
        /// </summary>
        private ChartValues<CalibrationPoint> _chartValues;
        private SeriesCollection _Series;
        private ICollectionView _CalibrationPointsView;
        private bool _CanUserAddRows = true;
        private DelegateCommand _GetPointsFromClipboard;
        private DeviceGroupEnum _GroupName;
        private string _Header1;
        private string _Header2;
        private bool _IsVisibleHeader;

        #endregion

        #region Properties

        /// <summary>
        /// Y-axis labels use two decimals in the current culture, e.g. 1.5 becomes "1.50" or
        /// "1,50".
        /// </summary>
        public Func<double, string> YFormatter { get; private set; }

        public SeriesCollection Series
        {
            get => _Series;
            private set => SetProperty(ref _Series, value);
        }

        /// <summary>
        /// Для связыванием и изменением уставок
        /// </summary>
        public ICollectionView CalibrationPointsView
        {
            get => _CalibrationPointsView;
            set => SetProperty(ref _CalibrationPointsView, value);
        }

        /// <summary>
        /// Коллекция показаний
        /// </summary>
        private ObservableCollection<CalibrationPoint> CalibrationPoints { get; set; }

        /// <summary>
        /// Основное показание можно задать вручную или скопировать их в MS Excel
        /// </summary>
        public bool CanUserAddRows
        {
            get => _CanUserAddRows;
            set => SetProperty(ref _CanUserAddRows, value);
        }

        /// <summary>
        /// Вставка точек из буфера обмена
        /// </summary>
        public DelegateCommand GetPointsFromClipboard
        {
            get => _GetPointsFromClipboard;
            private set => SetProperty(ref _GetPointsFromClipboard, value);
        }

        public DeviceGroupEnum GroupName
        {
            get => _GroupName;
            set => SetProperty(ref _GroupName, value);
        }

        public string Header1
        {
            get => _Header1;
            set => SetProperty(ref _Header1, value);
        }

        public string Header2
        {
            get => _Header2;
            set => SetProperty(ref _Header2, value);
        }

        public bool IsVisibleHeader
        {
            get => _IsVisibleHeader;
            set => SetProperty(ref _IsVisibleHeader, value);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// InitChart runs before the collection and view exist because the view's change handler
        /// writes into _chartValues. Headers are set through their backing fields, so no change
        /// notification is raised for them. Groups other than TESTO and GasUltraSonic leave both
        /// headers null and the header hidden.
        /// </summary>
        public PieceWiseLinearCalibrationViewModel(PieceWiseLinearCalibrationDeviceManager deviceManager,
            INotificationService notificationService)
        {
            _deviceManager = deviceManager;
            _notificationService = notificationService;
            InitChart();

            CalibrationPoints = new ObservableCollection<CalibrationPoint>();
            CalibrationPoints.CollectionChanged += CalibrationPoints_CollectionChanged;

            // The sort description makes every enumeration of this view ascending by
            // InstanceSampleX, and numbering, the chart and WriteToDevice all depend on that
            // order.
            CalibrationPointsView = CollectionViewSource.GetDefaultView(CalibrationPoints);
            CalibrationPointsView.SortDescriptions.Add(new SortDescription(
                nameof(CalibrationPoint.InstanceSampleX),
                ListSortDirection.Ascending));

            CalibrationPointsView.CollectionChanged += CalibrationPointsView_CollectionChanged;

            //Вставка точек УС из буфера обмена
            GetPointsFromClipboard = new DelegateCommand(InsertDataFromClipboard);

            _GroupName = deviceManager.GetConnectedGroupName();
            if (_GroupName == DeviceGroupEnum.TESTO)
            {
                _Header1 = Resources.LabelCalibrationInstance;
                _Header2 = Resources.LabelCalibrationMeasure;
                IsVisibleHeader = true;
            }
            else if (_GroupName == DeviceGroupEnum.GasUltraSonic)
            {
                _Header1 = Resources.LabelFlowRate;
                _Header2 = Resources.LabelCalibrationDeviation;
                IsVisibleHeader = false;
            }
        }

        /// <summary>
        /// Handlers are detached before the references are dropped, because detaching needs the
        /// objects that are about to be set to null.
        /// </summary>
        public void Dispose()
        {
            CalibrationPoints.CollectionChanged -= CalibrationPoints_CollectionChanged;
            CalibrationPointsView.CollectionChanged -= CalibrationPointsView_CollectionChanged;
            CalibrationPointsView = null;
            CalibrationPoints = null;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Вставка точек из буфера обмена
        /// </summary>
        private void InsertDataFromClipboard()
        {
            string[] strings;
            string str;
            // The clipboard text is rewritten to use the culture's decimal separator, so "1.5" and
            // "1,5" both parse. In ru-RU, dots become commas; in other cultures, both commas and
            // dots become the culture's separator.
            if (CultureInfo.CurrentCulture.Name == "ru-RU")
            {
                str = Clipboard.GetText(TextDataFormat.UnicodeText).Replace('.', ',');
            }
            else
            {
                var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                str = Clipboard.GetText(TextDataFormat.UnicodeText).Replace(",", separator).Replace(".", separator);
            }
            
            // Rows are split on '\r' only, so every row after the first starts with '\n', which
            // the Trim in the loop removes. A blank two-cell row, "\n\t", is dropped. Example:
            // "1,0\t2,0\r\n3,0\t4,0\r\n" is trimmed and split into "1,0\t2,0" and "\n3,0\t4,0".
            var arrayPoints = str.Trim().Split('\r').Where(x => x != "\n\t").ToArray();
            int count = arrayPoints.Length;

            // Split always yields at least one element, so an empty clipboard gives one row and
            // returns here too. In that case, and with more than 15 rows, the existing table is
            // kept.
            if (count > MAX_COUNT_CALIBRATION_POINTS || count == 1)
            {
                return;
            }

            // Clear raises Reset, which enables adding rows again. Each Add that follows renumbers
            // the points and redraws the chart through the view.
            CalibrationPoints.Clear();
            
            int ii = 0;
            foreach (var instance in arrayPoints)
            {
                var Y = 0d;
                double X = 0d;
                
                // Rows that do not have exactly two tab-separated cells are skipped. A cell that
                // fails to parse becomes 0, because TryParse sets its out value to 0. The first
                // column goes where UpdateViewModel passes the instance value, and the second
                // where it passes the measure value.
                strings = arrayPoints[ii].Trim().Split('\t');
                if (strings.Length == 2)
                {
                    double.TryParse(strings[0], NumberStyles.Number, CultureInfo.CurrentCulture, out Y);
                    double.TryParse(strings[1], NumberStyles.Number, CultureInfo.CurrentCulture, out X);

                    CalibrationPoints.Add(new CalibrationPoint(Y, X, _deviceManager.GetConnectedGroupName()));
                }
                
                ii++;
            }
        }

        private void InitChart()
        {
            _chartValues = new ChartValues<CalibrationPoint>();

            // Plots X as InstanceSampleX and Y as CalculatedDeviation.
            var mapper = Mappers.Xy<CalibrationPoint>()
                .X(e => e.InstanceSampleX)
                .Y(e => e.CalculatedDeviation);

            Series = new SeriesCollection(mapper)
            {
                new LineSeries
                {
                    // A smoothness of 0 draws straight segments between neighbouring points.
                    LineSmoothness = 0,
                    Fill = Brushes.Transparent,
                    Title = Resources.ChartAxisYTitlePieceWise,
                    Values = _chartValues,
                }
            };

            YFormatter = value => value.ToString("0.00");
        }

        /// <summary>
        /// Points are numbered 1, 2, 3 in sorted order and copied to the chart. Any item that is
        /// not a CalibrationPoint is skipped, and no number is used up for it.
        /// </summary>
        private void CalibrationPointsView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //CollectionView не может предоставить все данные для редактирования    
            var cView = sender as ListCollectionView;

            if (cView == null)
            {
                return;
            }
            // Numbering starts at 1 and follows the sorted view order, not insertion order.
            var i = 1;
            //Заполнение Series значениями из коллекции
            _chartValues.Clear();
            foreach (var item in cView)
            {
                CalibrationPoint model = item as CalibrationPoint;
                if (model == null)
                {
                    continue;
                }

                model.Number = i;
                _chartValues.Add(model);
                i++;
            }
        }

        /// <summary>
        /// Adding the 15th point disables new rows; for example, at a count of 15, removing one
        /// point leaves 14 and enables them again. Replace and Move actions leave the flag
        /// unchanged.
        /// </summary>
        private void CalibrationPoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                {
                    if (CalibrationPoints.Count >= MAX_COUNT_CALIBRATION_POINTS)
                    {
                        CanUserAddRows = false;
                    }

                    break;
                }
                case NotifyCollectionChangedAction.Remove:
                {
                    //После удаления строки возможно добавление новых строк
                    if (CalibrationPoints.Count < MAX_COUNT_CALIBRATION_POINTS)
                    {
                        CanUserAddRows = true;
                    }

                    break;
                }
                case NotifyCollectionChangedAction.Reset:
                {
                    if (CalibrationPoints.Count < MAX_COUNT_CALIBRATION_POINTS)
                    {
                        CanUserAddRows = true;
                    }

                    break;
                }
            }
        }

        #endregion

        #region Device

        /// <summary>
        /// On success, the table is cleared and refilled from the registers. On failure, the table
        /// is left as it was and an error is shown. The returned flag is the read result.
        /// </summary>
        public async Task<bool> ReadFromDevice()
        {
            var readResult = await _deviceManager.ReadRegisters();

            if (readResult.IsSuccess)
            {
                CalibrationPoints.Clear();
                UpdateViewModel(readResult.Result);
            }

            if (!readResult.IsSuccess)
            {
                _notificationService.ShowError(
                    string.Format(Resources.MessageErrorRequestData, Resources.Calibration), true);
            }

            return readResult.IsSuccess;
        }

        public async Task<bool> WriteToDevice()
        {
            // The points come from the sorted view, and any point whose X is exactly 0 is left
            // out, including blank new rows. The query is lazy, so each Count() and the foreach
            // evaluate it again over the current view.
            var notEmptyPoints = (CalibrationPointsView as ListCollectionView)
                .OfType<CalibrationPoint>()
                .Where(e => e.InstanceSampleX != 0);

            // When no point remains, only a Yes answer continues, and the device then receives a
            // count of 0.
            if (notEmptyPoints.Count() == 0)
            {
                var messageBoxResult = MessageBox.Show(
                    Resources.MessageEmptyCountPoints,
                    Resources.TitleConfirmWriteAction,
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Warning);

                if (messageBoxResult != MessageBoxResult.Yes)
                {
                    return false;
                }
            }

            var dto = new PieceWiseLinearCalibrationDeviceManager.Dto();

            // Slots follow the sorted view order. Zero-X rows are skipped, so the non-empty points
            // fill slots 1..count without gaps.
            var slot = 1;
            foreach (var item in notEmptyPoints)
            {
                dto.SetPointValue(slot++, item.InstanceSampleX, item.MeasureSampleY);
            }

            // The count equals the number of slots filled above, so the device reads slots 1 to
            // this count.
            dto.CountCalibrationPoints = (ushort)notEmptyPoints.Count();

            // ConfigureAwait(false) lets the code after the await, including ShowError, run off
            // the UI thread.
            var isSucceded =
                await _deviceManager.WriteRegisters(dto, true)
                    .ConfigureAwait(false);

            if (!isSucceded)
            {
                _notificationService.ShowError(
                    string.Format(Resources.MessageErrorWriteData, Resources.Calibration), true);
            }
            
            return isSucceded;
        }

        private void UpdateViewModel(PieceWiseLinearCalibrationDeviceManager.Dto readResult)
        {
            // The count reported by the device is capped at 15, and the slots are read from 1
            // upward, matching how WriteToDevice fills them.
            var countPoints = Math.Min(readResult.CountCalibrationPoints, MAX_COUNT_CALIBRATION_POINTS);
            for (int i = 1; i <= countPoints; i++)
            {
                CalibrationPoints.Add(
                    new CalibrationPoint(
                        readResult.GetInstanceValue(i), 
                        readResult.GetMeasureValue(i),
                        _deviceManager.GetConnectedGroupName()));
            }
        }


        #endregion
    }
}
