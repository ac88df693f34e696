/*
 * Edits a table of up to 15 piecewise-linear calibration points, shows them on a chart and moves
 * them to and from the device. The points live in a private ObservableCollection. Its default
 * collection view sorts them by InstanceSampleX, and every change to that view renumbers the
 * points and rebuilds the chart series in sorted order. Changes to the collection itself switch
 * CanUserAddRows at the 15-point limit. Points come in through ReadFromDevice or from
 * tab-separated clipboard text, and WriteToDevice sends the sorted points with a nonzero X back to
 * the device.
 */
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Definitions.Series;
using LiveCharts.Wpf;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Extensions;
using Telecom.Flowmeter.Modules.AirCalibration.Models;
using Telecom.Flowmeter.Modules.AirCalibration.Properties;
using Telecom.Flowmeter.Modules.AirCalibration.Services;
using Telecom.Flowmeter.Modules.AirCalibration.ViewModels;
using Telecom.Flowmeter.Services.Notification;
using System.Windows;
using System.Globalization;
using System.Windows.Media;

namespace Telecom.Flowmeter.Modules.AirCalibration.GasUltraSonic
{

    internal sealed class PieceWiseLinearCalibrationReverseViewModel : BindableBase, IDisposable, ICalibrationViewModel
    {
        #region Constants

        /// <summary>
        /// Upper bound on points: limits clipboard pastes, rows a user may add and points taken
        /// from a device read.
        /// </summary>
        const ushort MAX_COUNT_CALIBRATION_POINTS = 15;

        #endregion Constants

        #region Data members

        private readonly INotificationService _notificationService;
        private readonly PieceWiseLinearCalibrationReverseDeviceManager _deviceManager;

        private LiveCharts.ChartValues<CalibrationPoint> _chartValues;
        private SeriesCollection _Series;
        private ICollectionView _CalibrationPointsView;
        private DelegateCommand _GetPointsFromClipboard;
        private DeviceGroupEnum _GroupName;
        private string _Header1;
        private string _Header2;
        private bool _IsVisibleHeader;
        private bool _CanUserAddRows = true;

        #endregion Data members

        #region Constructors

        public PieceWiseLinearCalibrationReverseViewModel(PieceWiseLinearCalibrationReverseDeviceManager deviceManager,
                                                   INotificationService notificationService)
        {
            _deviceManager = deviceManager;
            _notificationService = notificationService;       

            // Must run before the collection and view exist, because the view's change handler
            // fills _chartValues.
            InitChart();
            

            CalibrationPoints = new ObservableCollection<CalibrationPoint>();
            // Subscribed before any point is added, so CanUserAddRows follows every Add, Remove
            // and Reset.
            CalibrationPoints.CollectionChanged += CalibrationPoints_CollectionChanged;


            // For an ObservableCollection WPF returns a ListCollectionView; the view handler and
            // WriteToDevice cast to that type.
            CalibrationPointsView = CollectionViewSource.GetDefaultView(CalibrationPoints);
            // Sorting by X makes both the chart line and the point numbering run left to right by
            // X.
            CalibrationPointsView.SortDescriptions.Add(new SortDescription(nameof(CalibrationPoint.InstanceSampleX), ListSortDirection.Ascending));
            CalibrationPointsView.CollectionChanged += CalibrationPointsView_CollectionChanged;

            GetPointsFromClipboard = new DelegateCommand(InsertDataFromClipboard);
           
            // Headers and IsVisibleHeader are assigned only for the GasUltraSonic group; for other
            // groups the headers stay null and IsVisibleHeader stays false.
            _GroupName = deviceManager.GetConnectedGroupName();
            if (_GroupName == DeviceGroupEnum.GasUltraSonic)
            {
                _Header1 = Resources.LabelCalibrationInstance;
                _Header2 = Resources.LabelCalibrationMeasure;
                IsVisibleHeader = true;
            }
            if (_GroupName == DeviceGroupEnum.GasUltraSonic)
            {
                _Header1 = Resources.LabelFlowRate;
                _Header2 = Resources.LabelCalibrationDeviation;
                IsVisibleHeader = false;
            }
        }

        #endregion Constructors

        #region Methods

        public void Dispose()
        {
            // Detaching both handlers stops the collection and the view from calling back into
            // this instance.
            CalibrationPoints.CollectionChanged -= CalibrationPoints_CollectionChanged;
            CalibrationPointsView.CollectionChanged -= CalibrationPointsView_CollectionChanged;
            CalibrationPointsView = null;
            CalibrationPoints = null;
        }

        private void InsertDataFromClipboard()
        {
           string dtaText;
           // In the ru-RU culture only dots become commas. Other cultures turn both commas and
           // dots into their own decimal separator, so values pasted with either separator still
           // parse; in en-US, for example, 1,5 becomes 1.5.
           if (CultureInfo.CurrentCulture.Name == "ru-RU") 
            { 
              dtaText = Clipboard.GetText(TextDataFormat.UnicodeText).Replace('.', ',');
            } 
           else 
            { 
              var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
              dtaText = Clipboard.GetText(TextDataFormat.UnicodeText).Replace(",", separator).Replace(".", separator);
            }
           
           // Splits the text into rows on carriage return and drops rows that are exactly a
           // newline plus a tab. The newline left at the start of each later row is removed by the
           // Trim below, so 1.5\t2\r\n3\t4 gives two rows.
           string [] splitedDta = dtaText.Trim().Split('\r').Where(x=> x!="\n\t").ToArray();
           string [] splitedTmp;
           // More than 15 rows, or a single row, leaves the existing points untouched.
           if (splitedDta.Length > MAX_COUNT_CALIBRATION_POINTS || splitedDta.Length == 1) return;

           // Clearing raises Reset, which re-enables row adding before the new points arrive.
           CalibrationPoints.Clear();
           int i = 0;
           foreach (var item in splitedDta)
            {
             double j = 0;
             double dummy = 0;
             splitedTmp = splitedDta[i].Trim().Split('\t');
             int tmpLen = splitedTmp.Length;
             // Rows without exactly two tab-separated fields are skipped. A field that fails to
             // parse becomes 0, because TryParse sets its output to zero on failure.
             if (tmpLen == 2) {
                Double.TryParse(splitedTmp[0], NumberStyles.Number, CultureInfo.CurrentCulture, out j);
                Double.TryParse(splitedTmp[1], NumberStyles.Number, CultureInfo.CurrentCulture, out dummy);
                CalibrationPoints.Add(new CalibrationPoint(j, dummy, _deviceManager.GetConnectedGroupName()));
               }  
             i++;
          }
        }

        private void InitChart()
        {
            _chartValues = new ChartValues<CalibrationPoint>();

            // The chart plots CalculatedDeviation against InstanceSampleX; MeasureSampleY is not
            // drawn directly.
            CartesianMapper<CalibrationPoint> mapper = Mappers.Xy<CalibrationPoint>()
               .X(e => e.InstanceSampleX)
               .Y(e => e.CalculatedDeviation);

            Series = new SeriesCollection(mapper);
            var lineSeries = new LineSeries
            {
                LineSmoothness = 0,
                Fill = Brushes.Transparent,
                Title = Resources.ChartAxisYTitlePieceWise,
                Values = _chartValues
            };
            Series.Add(lineSeries);
            
            YFormatter = value => value.ToString("0.00");

        }

        private void CalibrationPointsView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Each view change rebuilds the chart from scratch and numbers the points from 1 in
            // sorted order, e.g. X values 5, 2, 9 get numbers 2, 1, 3.
            ListCollectionView collectionView = sender as ListCollectionView;
            int number = 1;
            if (collectionView != null)
            {
                _chartValues.Clear();

                foreach (var pointItem in collectionView)
                {
                    CalibrationPoint calibrationPoint = pointItem as CalibrationPoint;
                    if (calibrationPoint != null)
                    {
                        calibrationPoint.Number = number;
                        _chartValues.Add(calibrationPoint);
                        number++;
                    };
                }
            }
        }

        private void CalibrationPoints_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add, Remove and Reset are handled, and other actions leave CanUserAddRows as it
            // is. Adding the 15th point disables row adding, and dropping below 15 enables it
            // again.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (CalibrationPoints.Count >= MAX_COUNT_CALIBRATION_POINTS)
                    {
                        CanUserAddRows = false;
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Reset:
                    if (CalibrationPoints.Count < MAX_COUNT_CALIBRATION_POINTS)
                    {
                        CanUserAddRows = true;
                    }
                    break;
            }
        }


        public async Task<bool> ReadFromDevice()
        {
            // Without ConfigureAwait(false) the continuation returns to the captured context, so
            // when this is called from the UI thread the bound collection is changed on that
            // thread.
            var readResult = await _deviceManager.ReadRegisters();
            if (readResult.IsSuccess)
            {
                // On success the old points are replaced; on failure they are kept and only an
                // error is shown.
                CalibrationPoints.Clear();
                UpdateViewModel(readResult.Result);
            }

            if (!readResult.IsSuccess)
            {
                _notificationService.ShowError(string.Format(Resources.MessageErrorRequestData, Resources.Calibration), true);
            }

            return readResult.IsSuccess;
        }

        public async Task<bool> WriteToDevice()
        {
            var lst = CalibrationPointsView as ListCollectionView;
            // The query reads the sorted view lazily and runs again for the count check, the loop
            // and CountCalibrationPoints; points whose X is 0 are left out.
            var template = lst.OfType<CalibrationPoint>().Where(e => e.InstanceSampleX != 0);

           
            // With no usable points the user is asked to confirm. Any answer but Yes cancels,
            // while Yes writes an empty table with a count of 0.
            if (template.Count() == 0 && MessageBox.Show(Resources.MessageEmptyCountPoints, Resources.TitleConfirmWriteAction, MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation) != MessageBoxResult.Yes)
            {
                return false;
            }

            var dto = new PieceWiseLinearCalibrationReverseDeviceManager.Dto();
            int slot = 1;
            foreach (var calibrationPoint in template)
            {
                // The slot index is the point's position in the filtered list, so slots stay
                // contiguous from 1 even when a zero point is dropped from the middle.
                dto.SetPointValue(slot++, calibrationPoint.InstanceSampleX, calibrationPoint.MeasureSampleY);
            }
            // The count equals the number of filled slots, e.g. 4 points with one at X 0 give
            // slots 1 to 3 and a count of 3.
            dto.CountCalibrationPoints = (ushort)template.Count();

            var writeResult = await _deviceManager.WriteRegisters(dto,true).ConfigureAwait(false);
            if (!writeResult)
            {
                _notificationService.ShowError(string.Format(Resources.MessageErrorWriteData, Resources.Calibration), true);
            }
            return writeResult;
        }

        private void UpdateViewModel(PieceWiseLinearCalibrationReverseDeviceManager.Dto readResult)
        {
            // A device count above 15 is cut to 15, so a count of 20 reads slots 1 to 15. Indices
            // are 1-based, like the slots WriteToDevice fills.
            var numberCalibrationPoints = Math.Min(readResult.CountCalibrationPoints, MAX_COUNT_CALIBRATION_POINTS);

            for (int index = 1; index <= numberCalibrationPoints; index++)
            {
                // Each Add also fires the view handler, so the chart and numbering are rebuilt
                // once per point.
                CalibrationPoints.Add(new CalibrationPoint(readResult.GetInstanceValue(index), readResult.GetMeasureValue(index), _deviceManager.GetConnectedGroupName()));
            }
        }
        #endregion Methods

        #region Properties

        public SeriesCollection Series
        {
            get => _Series;
            private set => SetProperty(ref _Series, value);
        }

        public ICollectionView CalibrationPointsView
        {
            get => _CalibrationPointsView;
            set => SetProperty(ref _CalibrationPointsView, value);
        }

       
        /// <summary>
        /// Private list that holds the points; the UI reaches them only through
        /// CalibrationPointsView.
        /// </summary>
        private ObservableCollection<CalibrationPoint> CalibrationPoints { get; set; }

        public bool CanUserAddRows
        {
            get => _CanUserAddRows;
            set => SetProperty(ref _CanUserAddRows, value);
        }

        public DelegateCommand GetPointsFromClipboard
        {
            get => _GetPointsFromClipboard;
            private set => SetProperty(ref _GetPointsFromClipboard, value);
        }

        public Func<double, string> YFormatter { get; private set; }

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
        #endregion Properties
    }
}
