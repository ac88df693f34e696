/*
 * Drives the path-diagnostics screen. On construction it creates child view models for signal
 * speed, variable parameters, register summary, polarity and scale/offset. It also builds a path
 * list from the first measuring point, giving each path a forward and a reverse sensor id, and
 * prepares two 226-point waveform series. Each RegistersRequest event, plus one initial pass when
 * online and broadcasting is not playing, reads the waveform for the selected path's forward
 * sensor and then its reverse sensor and copies the samples into the chart series. Developer or
 * service users also get an extended-range register that toggles a filter limiting the path list
 * to paths with Id up to 2.
 */
using LiveCharts;
using LiveCharts.Defaults;
using Prism.Commands;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.PathDiagnostics.Enums;
using Telecom.Flowmeter.Modules.PathDiagnostics.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Unity;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.ViewModels
{
    public class PathDiagnosticsViewModel : UnloadableViewModel
    {
        private RegistersSummaryViewModel _RegistersSummary;
        private VariableParametersViewModel _VariableParameters;
        private PolarityViewModel _Polarity;
        private ScaleAndOffsetViewModel _ScaleAndOffset;
        private HexSignalSpeedViewModel _HexSignalSpeedAB;
        private HexSignalSpeedViewModel _HexSignalSpeedBA;
        private ICollectionView _PathsSourceView;
        private DelegateCommand _ShootingOrderCommand;
        private DelegateCommand _SetupSensorsCommand;
        private WrapperRegister _IsExtendedRangeW;
        private RegisterModel _writeRegister;
        private RegisterModel _readRegister;
        private RegisterModel _ShotOrderR;
        private PathModel _SelectedPath;
        private List<PathModel> _PathsSource;
        private string _HeaderForward;
        private string _HeaderReverse;
        /// <summary>
        /// Starts true and is cleared by the first pass of UpdateDataSensors that finishes without
        /// an exception, even if that pass got no data.
        /// </summary>
        private bool _IsBusyPaths = true;
        private IDialogService _dialogService;
        /// <summary>
        /// Both series hold exactly this many points, and the waveform result is cut to this many
        /// samples.
        /// </summary>
        private const int CountChartPoints = 226;
        private ChartValues<ObservablePoint> _ValuesForward;
        private ChartValues<ObservablePoint> _ValuesReverse;
        private Func<double, string> _XFormatter;


        public PathDiagnosticsViewModel(IUnityContainer container, IDialogService dialogService) :
            base(container, Properties.Resources.DiagnosticPath)
        {
            // Cleared in the finally block of InitAsync, whether initialization succeeds or
            // throws.
            base.IsBusy = true;
            _dialogService = dialogService;
            // Not awaited: the constructor returns at InitAsync's first incomplete await.
            // InitAsync catches and logs its own exceptions.
            InitAsync();
        }

        public override void Dispose()
        {
            // Unsubscribes before the children are disposed, so later request events no longer
            // reach this instance.
            base.ModbusService.RegistersRequest -= ModbusService_RegistersRequest;
            HexSignalSpeedAB.Dispose();
            HexSignalSpeedBA.Dispose();
            ScaleAndOffset.Dispose();
            Polarity.Dispose();
            RegistersSummary.Dispose();
            VariableParameters.Dispose();
            base.Dispose();
        }
        private async Task InitAsync()
        {
            try
            {
                // The children must exist before SelectedPath is first assigned below, because
                // that setter calls PathChanged on each of them.
                HexSignalSpeedAB = new HexSignalSpeedViewModel(
                    ModbusService,
                    NotificationService,
                    RegisterCodeEnum.HexSignalSpeedIncAB,
                    "Signal speed inc AB");
                HexSignalSpeedBA = new HexSignalSpeedViewModel(
                    ModbusService,
                    NotificationService,
                    RegisterCodeEnum.HexSignalSpeedIncBA,
                    "Signal speed inc BA");
                VariableParameters = new VariableParametersViewModel(
                    ModbusService,
                    NotificationService);
                RegistersSummary = new RegistersSummaryViewModel(ModbusService);
                Polarity = new PolarityViewModel(ModbusService, NotificationService, Logger);
                ScaleAndOffset = new ScaleAndOffsetViewModel(ModbusService, NotificationService);
                _PathsSource = new List<PathModel>();

                foreach (var path in ModbusService.DeviceProperties.MeasuringPoints.FirstOrDefault().Paths)
                {
                    // Each path gets two consecutive ids, odd for forward and even for reverse.
                    // For example, path Number 3 gives forwardId 5 and reverseId 6.
                    var doubleNumber = path.Number * 2;
                    byte forwardId = (byte)(doubleNumber - 1);
                    byte reverseId = (byte)doubleNumber;
                    _PathsSource.Add(new PathModel(path, forwardId, reverseId));
                }

                // The view must exist before InitExtendedRange, which may set its Filter.
                PathsSourceView = CollectionViewSource.GetDefaultView(_PathsSource);
                // With no paths, SelectedPath stays null, the children are never told about a
                // path, and SelectedPathChanged returns early.
                if (_PathsSource.Count > 0)
                {
                    SelectedPath = _PathsSource.FirstOrDefault();
                }

                // Axis labels show whole numbers, so 12.0 is shown as "12".
                XFormatter = value => value.ToString("0");
                // The series are filled once with X values 0..225 and Y set to NaN.
                // UpdateDataSensors later overwrites only the Y of these same point objects.
                var range = Enumerable.Range(0, CountChartPoints);
                ValuesForward = new ChartValues<ObservablePoint>(range.Select(e => new ObservablePoint(e, double.NaN)));
                ValuesReverse = new ChartValues<ObservablePoint>(range.Select(e => new ObservablePoint(e, double.NaN)));

                // Any of these lookups may yield null. GetSensorDataAsync then returns null, and
                // CanShootingOrder reports Collapsed when the shot-order register is missing.
                _writeRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.SelectPath);
                _readRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.Waveform);
                _ShotOrderR = ModbusService.GetRegisterByCode(RegisterCodeEnum.ShotOrder);
                ShootingOrderCommand = new DelegateCommand(ShootingOrderExecute);

                InitExtendedRange();


                // Subscribes to RegistersRequest and may run the first chart update before IsBusy
                // is cleared.
                await RegistersSummaryInit();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        public ICollectionView PathsSourceView
        {
            get => _PathsSourceView;
            set
                => SetProperty(ref _PathsSourceView, value);
        }



        private void InitExtendedRange()
        {
            // Only developer or service users get SetupSensorsCommand and IsExtendedRangeW. For
            // everyone else both stay null.
            bool canEditRegister = base.ModbusService.AuthService.IsDeveloper || base.ModbusService.AuthService.IsService;

            if (canEditRegister)
            {
                SetupSensorsCommand = new DelegateCommand(SetupSensorsExecute);
                var register = base.ModbusService.GetRegisterByCode(RegisterCodeEnum.IsExtendedRange);
                IsExtendedRangeW = new WrapperRegister(register);
                IsExtendedRangeW.PropertyChanged += IsExtendedRangeW_PropertyChanged;

                // If extended range is already on, paths with Id above 2 are hidden from the
                // start.
                if (Convert.ToBoolean(IsExtendedRangeW.Value))
                {
                    PathsSourceView.Filter = (e) => ((PathModel)e).Id <= 2;
                }
            }
        }

        /// <summary>
        /// Reacts only to changes of Value. It first writes the new value to the device, then
        /// reapplies or removes the filter whatever the write result was, reports a failed write,
        /// and finally refreshes the view so the filter is evaluated again.
        /// </summary>
        private void IsExtendedRangeW_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                var res = IsExtendedRangeW.Write();

                if (Convert.ToBoolean(IsExtendedRangeW.Value))
                {
                    PathsSourceView.Filter = (item) => ((PathModel)item).Id <= 2;
                    // When no path is selected after filtering, the user is told, and the first
                    // path of the unfiltered list is selected.
                    if (SelectedPath == null)
                    {
                        System.Windows.MessageBox.Show(Properties.Resources.PathSwitching, string.Empty, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        SelectedPath = _PathsSource.FirstOrDefault();
                    }
                }
                else
                {
                    PathsSourceView.Filter = null;
                }
                if (!res.IsSuccess)
                {
                    base.NotificationService.ShowPromise(res);
                }
                PathsSourceView.Refresh();
            }
        }

        /// <summary>
        /// Passes the current extended-range value and the selected path's name to the dialog. On
        /// OK it reloads the variable parameters for the path, if one is set, and then the
        /// polarity.
        /// </summary>
        private void SetupSensorsExecute()
        {
            var para = new DialogParameters();
            para.Add("IsExtendedRange", IsExtendedRangeW.Value);
            para.Add("SelectedPath", SelectedPath.Name);
            _dialogService.ShowDialog("SetupSensorsView", para, async (result) =>
            {
                if (result.Result == ButtonResult.OK)
                {
                    if (SelectedPath.Path != null)
                    {
                        await VariableParameters.UpdateAsync(SelectedPath.Path);
                    }
                    await Polarity.UpdateAsync();
                }
            });
        }
        private void ShootingOrderExecute()
        {
            _dialogService.ShowDialog("ShootingOrderView", null, null);
        }

        /// <summary>
        /// Subscribes first, then reads the waveforms at once only when online and broadcasting is
        /// not playing. Otherwise the charts keep their NaN values until the first
        /// RegistersRequest.
        /// </summary>
        private async Task RegistersSummaryInit()
        {
            ModbusService.RegistersRequest += ModbusService_RegistersRequest;
            if (ModbusService.ConnectionType == ConnectionTypeEnum.OnLine)
            {
                if (!ModbusService.Broadcasting.IsPlay)
                {
                    await UpdateDataSensors();
                }
            }
        }

        /// <summary>
        /// An exception escaping an async void method is raised on the synchronization context
        /// rather than to the event raiser, so it is logged here.
        /// </summary>
        private async void ModbusService_RegistersRequest(Telecom.Flowmeter.Services.Modbus.Models.RegistersRequestModel e)
        {
            try
            {
                await UpdateDataSensors();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private async Task UpdateDataSensors()
        {
            try
            {
                // The sensor ids are taken from SelectedPath at call time, so a path change takes
                // effect on the next update. The forward and reverse reads run one after the
                // other, each passing its own id with the same select-path register.
                var forwardId = SelectedPath?.Sensors.FirstOrDefault(e => e.Direction == DirectionEnum.Forward).Id;
                var forwardPoints = await GetPoints(forwardId.Value);
                var reverseId = SelectedPath?.Sensors.FirstOrDefault(e => e.Direction == DirectionEnum.Reverse).Id;
                var reversePoints = await GetPoints(reverseId.Value);

                // A null result, from missing registers or a failed read, leaves that series
                // holding its previous values, or NaN.
                if (forwardPoints != null)
                {
                    for (int i = 0; i < CountChartPoints; i++)
                    {
                        // Only Y is copied into the existing points, so the collection bound to
                        // the chart is never replaced.
                        ValuesForward[i].Y = forwardPoints[i].Y;
                    }
                }
                if (reversePoints != null)
                {
                    for (int i = 0; i < CountChartPoints; i++)
                    {
                        ValuesReverse[i].Y = reversePoints[i].Y;
                    }
                }
                if (IsBusyPaths)
                {
                    IsBusyPaths = false;
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }


        /// <summary>
        /// After a disconnect, no further RegistersRequest events trigger waveform reads.
        /// </summary>
        protected override void Disconnected()
        {
            base.Disconnected();
            base.ModbusService.RegistersRequest -= ModbusService_RegistersRequest;
        }

        public bool IsBusyPaths
        {
            get => _IsBusyPaths;
            set
                => SetProperty(ref _IsBusyPaths, value);
        }

        public DelegateCommand SetupSensorsCommand
        {
            get => _SetupSensorsCommand;
            set
                => SetProperty(ref _SetupSensorsCommand, value);
        }
        public DelegateCommand ShootingOrderCommand
        {
            get => _ShootingOrderCommand;
            set
                => SetProperty(ref _ShootingOrderCommand, value);
        }

        public PathModel SelectedPath
        {
            get => _SelectedPath;
            set
            {
                // SelectedPathChanged runs on every assignment, even when the value is unchanged,
                // so assigning the same path makes each child re-read.
                SetProperty(ref _SelectedPath, value);
                SelectedPathChanged();
            }
        }


        public string HeaderForward
        {
            get => _HeaderForward;
            set
                => SetProperty(ref _HeaderForward, value);
        }
        public string HeaderReverse
        {
            get => _HeaderReverse;
            set
                => SetProperty(ref _HeaderReverse, value);
        }
        public Func<double, string> XFormatter
        {
            get => _XFormatter;
            set
                => SetProperty(ref _XFormatter, value);
        }

        public PolarityViewModel Polarity
        {
            get => _Polarity;
            set
                => SetProperty(ref _Polarity, value);
        }
        public ScaleAndOffsetViewModel ScaleAndOffset
        {
            get => _ScaleAndOffset;
            set
                => SetProperty(ref _ScaleAndOffset, value);
        }
        public HexSignalSpeedViewModel HexSignalSpeedAB
        {
            get => _HexSignalSpeedAB;
            set
                => SetProperty(ref _HexSignalSpeedAB, value);
        }
        public HexSignalSpeedViewModel HexSignalSpeedBA
        {
            get => _HexSignalSpeedBA;
            set
                => SetProperty(ref _HexSignalSpeedBA, value);
        }
        public VariableParametersViewModel VariableParameters
        {
            get => _VariableParameters;
            set
                => SetProperty(ref _VariableParameters, value);
        }
        public RegistersSummaryViewModel RegistersSummary
        {
            get => _RegistersSummary;
            set
                => SetProperty(ref _RegistersSummary, value);
        }

        public ChartValues<ObservablePoint> ValuesForward
        {
            get => _ValuesForward;
            set
                => SetProperty(ref _ValuesForward, value);
        }
        public ChartValues<ObservablePoint> ValuesReverse
        {
            get => _ValuesReverse;
            set
                => SetProperty(ref _ValuesReverse, value);
        }

        /// <summary>
        /// Each child receives the same IPath, so all panels follow one selected path.
        /// </summary>
        private void SelectedPathChanged()
        {
            if (SelectedPath == null) return;
            HexSignalSpeedAB.PathChanged(SelectedPath.Path);
            HexSignalSpeedBA.PathChanged(SelectedPath.Path);
            RegistersSummary.PathChanged(SelectedPath.Path);
            Polarity.PathChanged(SelectedPath.Path);
            VariableParameters.PathChanged(SelectedPath.Path);
        }

        /// <summary>
        /// Получение Points для графика
        /// </summary>
        private async Task<List<ObservablePoint>> GetPoints(byte sensorId)
        {
            // Each sample becomes a point whose X is its position, so data [-3, 5] gives (0, -3)
            // and (1, 5). A null from GetSensorDataAsync is passed through as null.
            int index = 0;
            var data = await GetSensorDataAsync(sensorId);
            if (data == null) return null;
            var points = new List<ObservablePoint>();
            foreach (var item in data)
            {
                points.Add(new ObservablePoint(index, item));
                index++;
            }
            return points;
        }

        /// <summary>
        /// Получение значений сенсоров
        /// </summary>
        private async Task<sbyte[]> GetSensorDataAsync(byte sensorId)
        {
            if (_writeRegister == null || _readRegister == null)
            {
                return null;
            }

            // The sensor id goes with the select-path register and the waveform register in one
            // combined call.
            var res = await ModbusService.ReadWriteRegisterAsync<byte>(_readRegister, _writeRegister, sensorId);
            if (!res.IsSuccess)
            {
                return null;
            }

            // At most CountChartPoints bytes are kept before ConvertToSByte turns them into signed
            // samples.
            return res
                .Result
                .Take(CountChartPoints)
                .ToArray()
                .ConvertToSByte();
        }

        /// <summary>
        /// Recomputed on each get: hidden when the shot-order register is missing or the connection
        /// is not online.
        /// </summary>
        public Visibility CanShootingOrder
        {
            get
            {
                return _ShotOrderR == null || ModbusService.ConnectionType != ConnectionTypeEnum.OnLine
                ? Visibility.Collapsed
                : Visibility.Visible;
            }
        }

        public WrapperRegister IsExtendedRangeW
        {
            get => _IsExtendedRangeW;
            set
                => SetProperty(ref _IsExtendedRangeW, value);
        }
    }
}
