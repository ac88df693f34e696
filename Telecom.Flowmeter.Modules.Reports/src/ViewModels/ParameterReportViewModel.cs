/*
 * Reads a flowmeter's settings over Modbus and turns them into the rows of a parameter report
 * shown in WPF. The constructor ends by calling Init. Init first has CreateDictionary read each
 * register and store its text under a string key, then runs the table builders in a fixed order.
 * Each builder looks its cells up by key and appends rows to one observable collection that the
 * view binds to. GetParametersRays reads the path configuration register and sets the shared
 * layout state: column headings, per-column width and path visibility. Most failed reads become
 * empty strings or default values, so one bad register blanks a cell.
 */
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.Reports.Models;
using Telecom.Flowmeter.Modules.Reports.Models.ParameterReport;
using Telecom.Flowmeter.Modules.Reports.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.Reports.ViewModels
{
    /// <summary>
    /// BindableBase supplies SetProperty, which stores the new value and raises PropertyChanged
    /// only when it differs from the old one. Every bindable property in this class therefore
    /// notifies the view only on a real change, and writing a backing field directly notifies
    /// nothing.
    /// </summary>
    internal class ParameterReportViewModel : BindableBase
    {
        /// <summary>
        /// Backing collections for the report tables, one per table. Each Get method called from
        /// Init appends rows to exactly one of them and none of them is ever cleared, so their
        /// contents grow with every builder run on the same instance.
        /// </summary>
        ObservableCollection<BasicDeviceInfoItem> _DeviceInfo;
        /// <summary>
        /// Holds a single row whose text is the station name. GetModelName fills it from the same
        /// dictionary key that the device-info table uses.
        /// </summary>
        ObservableCollection<ModelName> _ModelName;
        /// <summary>
        /// From here on the backing collections are public fields as well as the stores behind the
        /// same-named properties. Adding through the field or through the property reaches the same
        /// collection object, and the view sees each add through CollectionChanged.
        /// </summary>
        public ObservableCollection<MeterBody> _MeterBody;
        public ObservableCollection<VolumeCounter> _VolumeCounter;
        public ObservableCollection<ProcessParameters> _ProcessParameters;
        public ObservableCollection<PressureHART> _PressureHART;
        public ObservableCollection<TemperatureHART> _TemperatureHART;
        /// <summary>
        /// The plural MetersBody table holds the per-path length, angle and weight rows. The
        /// singular MeterBody field above holds the one row of body dimensions. The two names
        /// differ by a single letter, so check which one a change targets.
        /// </summary>
        public ObservableCollection<MetersBody> _MetersBody;
        /// <summary>
        /// The tables whose names end in 1_4 carry eight path cells per row in Rays1_1 to Rays1_4
        /// and Rays2_1 to Rays2_4. These cells sit under the headings Column1Name to Column8Name.
        /// </summary>
        public ObservableCollection<UltrasonicSensors1_4> _UltrasonicSensors1_4;
        public ObservableCollection<SignalsModel1_4> _SignalsModel1_4;
        public ObservableCollection<SignalProcessingUnit1_4> _SignalProcessingUnit1_4;
        public ObservableCollection<PathCompConditions1_4> _PathCompConditions1_4;
        /// <summary>
        /// Holds the default and range rows, whose eight cells are named Ray1 to Ray8 rather than
        /// Rays1_x and Rays2_x. The view heads these cells with the ColumnNameRay properties.
        /// </summary>
        public ObservableCollection<PathCompConditions> _PathCompConditions;
        /// <summary>
        /// Holds one row of four summary values with no per-path cells, filled by
        /// GetPathFailCompensation.
        /// </summary>
        public ObservableCollection<PathFailCompensation> _PathFailCompensation;
        /// <summary>
        /// Cache of display strings keyed by fixed names. It is filled once by CreateDictionary and
        /// read through GetParameter(string).
        /// </summary>
        Dictionary<string, string> Parameter;
        /// <summary>
        /// Backing text for the eight Rays headings. SetColumnNameDirect writes all eight, and
        /// SetColumnNameCross2 and SetColumnNameCross4 overwrite a prefix of them. Any heading a
        /// layout does not touch keeps its last text.
        /// </summary>
        private string _Column1Name;
        private string _Column2Name;
        private string _Column3Name;
        private string _Column4Name;
        private string _Column5Name;
        private string _Column6Name;
        private string _Column7Name;
        private string _Column8Name;
        /// <summary>
        /// Backing text for the ColumnNameRay headings. The only writer is SetColumnNameDirect,
        /// which always gives them the digits 1 to 8, so they read the same under every
        /// configuration.
        /// </summary>
        private string _ColumnNameRay1;
        private string _ColumnNameRay2;
        private string _ColumnNameRay3;
        private string _ColumnNameRay4;
        private string _ColumnNameRay5;
        private string _ColumnNameRay6;
        private string _ColumnNameRay7;
        private string _ColumnNameRay8;
        /// <summary>
        /// The widest layout has eight paths. The visibility array and the default headings have
        /// one entry for each.
        /// </summary>
        const int TotalRays = 8;
        /// <summary>
        /// Created once in the constructor with TotalRays elements. Later code in this class writes
        /// its elements but never assigns a new array, so the reference exposed through
        /// IsVisibleRay stays the same for the life of the view model.
        /// </summary>
        bool[] _isVisibleRay;
        /// <summary>
        /// The field starts false. The constructor writes true to it directly, so that change
        /// raises no PropertyChanged.
        /// </summary>
        bool _IsBusy;
        /// <summary>
        /// Total width shared by the shown path columns. The per-column width is this value divided
        /// by the path count.
        /// </summary>
        const double WidthColumnDefault = 560;
        /// <summary>
        /// Holds the width of one shown path column, in the same units as WidthColumnDefault. For
        /// example, five shown paths give 560 / 5 = 112.
        /// </summary>
        double _WidthColumns;
        /// <summary>
        /// These values are used both as configuration identifiers and, through Take in
        /// GetParametersRays, as path counts.
        /// </summary>
        const int Path1Direct = 0x1;
        /// <summary>
        /// Path1Direct, Path2Direct and Path4Direct equal their own path counts, so Take in
        /// GetParametersRays keeps one, two or four paths for them.
        /// </summary>
        const int Path2Direct = 0x2;
        const int Path4Direct = 0x4;
        const int Path2Cross = 0x5;
        const int Path4Cross = 0x6;
        /// <summary>
        /// Path8Cross equals TotalRays, so this layout can show every path column, and
        /// GetParametersRays gives it the direct headings 1-1 to 2-4.
        /// </summary>
        const int Path8Cross = 0x8;
        /// <summary>
        /// The device connection behind every read. GetParameterValue with a prefix searches
        /// ConnectedDevice.Registers and reads from the device. The other lookups go through
        /// GetRegisterByCode or DeviceProperties and use the register's current Value.
        /// </summary>
        IModbus _modbusService;
        /// <summary>
        /// Used only by BusyIndicatorShow and BusyIndicatorHide. It is assigned after the
        /// constructor's GetParametersRays call, which does not need it.
        /// </summary>
        private IBusyIndicatorService _busyIndicatorService;
        public IPath Path { get; set; }
        /// <summary>
        /// The order here matters. GetParametersRays runs before Parameter and the collections
        /// exist, and it has already set the headings and the width. The loop below then makes
        /// every path column visible again, line 85 resets the width to the default, and
        /// SetColumnNameDirect overwrites any cross headings. The real values are applied again
        /// only when Init reaches GetMetersBody.
        /// </summary>
        public ParameterReportViewModel(IModbus modbusService, INotificationService notificationService, IBusyIndicatorService busyIndicatorService)
        {
            // Written to the field, so no PropertyChanged is raised while the object is still
            // being built and nothing can be bound yet.
            _IsBusy = true;
            // Must be assigned before GetParametersRays below, because that call reads the path
            // configuration register and the first measuring point through this service.
            _modbusService = modbusService;
            // All elements start false. The loop below turns them on until GetMetersBody narrows
            // them to the configured path count.
            _isVisibleRay = new bool[TotalRays];
            // Called at this point only for its side effects on the headings and the width. The
            // returned paths are not used here.
            GetParametersRays();
            // Shows all eight path columns until GetMetersBody narrows them to the configured path
            // count.
            for (int i = 0; i < TotalRays; i++)
            {
                _isVisibleRay[i] = true;
            }
            // Assigns the field, not the property, so no notification is raised. A view bound
            // afterwards still reads this value through WidthColumns until GetMetersBody sets it
            // again.
            _WidthColumns = WidthColumnDefault;
            // Must exist before Init, because CreateDictionary adds to it and every
            // GetParameter(string) lookup reads from it.
            Parameter = new Dictionary<string, string>();
            // Sets the direct headings first, so that columns the cross layouts do not rename
            // still have text.
            SetColumnNameDirect();
            // Stored for BusyIndicatorShow and BusyIndicatorHide. The constructor itself never
            // shows an indicator.
            _busyIndicatorService = busyIndicatorService;
            // Every builder in Init appends to one of these collections, so all fourteen are
            // created before Init runs. Their order here does not matter, because none of them
            // depends on another.
            _DeviceInfo = new ObservableCollection<BasicDeviceInfoItem>();
            _ModelName = new ObservableCollection<ModelName>();
            _MeterBody = new ObservableCollection<MeterBody>();
            _VolumeCounter = new ObservableCollection<VolumeCounter>();
            _ProcessParameters = new ObservableCollection<ProcessParameters>();
            _PressureHART = new ObservableCollection<PressureHART>();
            _TemperatureHART = new ObservableCollection<TemperatureHART>();
            _MetersBody = new ObservableCollection<MetersBody>();
            _UltrasonicSensors1_4 = new ObservableCollection<UltrasonicSensors1_4>();
            _SignalsModel1_4 = new ObservableCollection<SignalsModel1_4>();
            _SignalProcessingUnit1_4 = new ObservableCollection<SignalProcessingUnit1_4>();
            _PathCompConditions1_4 = new ObservableCollection<PathCompConditions1_4>();
            _PathCompConditions = new ObservableCollection<PathCompConditions>();
            _PathFailCompensation = new ObservableCollection<PathFailCompensation>();
            // Reads every register from the device synchronously on the constructing thread, so
            // building this view model blocks until all reads finish or fail.
            Init();
        }
        /// <summary>
        /// Reads every reported register once and caches its display string under a fixed key. The
        /// Get methods look values up only by these keys, so renaming a key here means renaming it
        /// at its lookup as well. Dictionary.Add throws ArgumentException when a key is already
        /// present, so this method can run only once on a given dictionary.
        /// </summary>
        private void CreateDictionary()
        {
            // Each GetParameterValue call here finds the register and reads it from the device in
            // turn, so building the dictionary costs one Modbus read per entry, done in sequence
            // on the calling thread.
            Parameter.Add("IdentificationDeviceTag", GetParameterValue(RegisterCodeEnum.IdentificationDeviceTag));
            Parameter.Add("IdentificationDeviceDescription", GetParameterValue(RegisterCodeEnum.IdentificationDeviceDescription));
            Parameter.Add("IdentificationStationName", GetParameterValue(RegisterCodeEnum.IdentificationStationName));
            // The key says SerialNumber but the register is Identification_DeviceSN. Trace lookups
            // by key, because builders never name register codes for these entries.
            Parameter.Add("IdentificationSerialNumber", GetParameterValue(RegisterCodeEnum.Identification_DeviceSN));
            Parameter.Add("IdentificationSerialElectronics", GetParameterValue(RegisterCodeEnum.IdentificationSerialElectronics));
            Parameter.Add("IdentificationSerialMeterbody", GetParameterValue(RegisterCodeEnum.IdentificationSerialMeterbody));
            Parameter.Add("IdentificationCompany", GetParameterValue(RegisterCodeEnum.IdentificationCompany));
            Parameter.Add("IdentificationAddress", GetParameterValue(RegisterCodeEnum.IdentificationAddress));
            Parameter.Add("IdentificationZipCode", GetParameterValue(RegisterCodeEnum.IdentificationZipCode));
            Parameter.Add("IdentificationCountry", GetParameterValue(RegisterCodeEnum.IdentificationCountry));
            // The "X" format renders the number as uppercase hexadecimal, for example 255 becomes
            // "0xFF". If the read fails, the value is just "0x", because the lookup returns an
            // empty string that is still prefixed.
            Parameter.Add("IdentificationAdjustCRC", "0x" + GetParameterValue(RegisterCodeEnum.IdentificationAdjustCRC, "X"));
            Parameter.Add("IdentificationParameterCRC", "0x" + GetParameterValue(RegisterCodeEnum.IdentificationParameterCRC, "X"));
            // ExactDiameter and the first three ModelName entries feed the body-dimension row in
            // GetMeterBody. The three totalizer resolutions feed GetVolumeCounter.
            Parameter.Add("ExactDiameter", GetParameterValue(RegisterCodeEnum.ExactDiameter));
            Parameter.Add("ModelNamePipeDiameter", GetParameterValue(RegisterCodeEnum.ModelNamePipeDiameter));
            Parameter.Add("ModelNameCcDiameterPress", GetParameterValue(RegisterCodeEnum.ModelNameCcDiameterPress));
            Parameter.Add("ModelNameCcDiameterTemp", GetParameterValue(RegisterCodeEnum.ModelNameCcDiameterTemp));
            Parameter.Add("ModelNameTotalizerResolution", GetParameterValue(RegisterCodeEnum.ModelNameTotalizerResolution));
            Parameter.Add("ModelNameTotalizerNormResolution", GetParameterValue(RegisterCodeEnum.ModelNameTotalizerNormResolution));
            Parameter.Add("ModelNameTotalizerMassResolution", GetParameterValue(RegisterCodeEnum.ModelNameTotalizerMassResolution));
            // These three process values fill the single row built by GetProcessParameters, in the
            // same order as here.
            Parameter.Add("ProcessParametersPtupdatecycle", GetParameterValue(RegisterCodeEnum.ProcessParametersPtupdatecycle));
            Parameter.Add("ProcessParametersDesignPressure", GetParameterValue(RegisterCodeEnum.ProcessParametersDesignPressure));
            Parameter.Add("ProcessParametersAtmosphericPressure", GetParameterValue(RegisterCodeEnum.ProcessParametersAtmosphericPressure));
            // Latitude and longitude are stored as separate strings. GetDeviceInfo joins them with
            // a comma into one cell.
            Parameter.Add("GPSLatitude", GetParameterValue(RegisterCodeEnum.GPSLatitude));
            Parameter.Add("GPSLongitude", GetParameterValue(RegisterCodeEnum.GPSLongitude));
            Parameter.Add("MetrologyCRC", "0x" + GetParameterValue(RegisterCodeEnum.MetrologyCRC, "X"));
            // The key drops the Identification prefix of its register code. GetDeviceInfo shows
            // this value in the third device-info row.
            Parameter.Add("FirmWareCRC", "0x" + GetParameterValue(RegisterCodeEnum.Identification_FirmWareCRC, "X"));
            // Shown in the pressure row as its serial. GetPressureHART reads it by this key, not
            // by register code.
            Parameter.Add("ProcessParametersPressurePelmelioSerial", GetParameterValue(RegisterCodeEnum.ProcessParameters_PressurePelmelioSerial));
            // Weight keys use a pair index and a position index. For example, 2_3 lands in the
            // seventh path column through Rays2_3 in GetMetersBody.
            Parameter.Add("MeterBodyPathsWeight1_1", GetParameterValue(RegisterCodeEnum.MeterBodyPathsWeight1_1));
            Parameter.Add("MeterBodyPathsWeight1_2", GetParameterValue(RegisterCodeEnum.MeterBodyPathsWeight1_2));
            Parameter.Add("MeterBodyPathsWeight1_3", GetParameterValue(RegisterCodeEnum.MeterBodyPathsWeight1_3));
            Parameter.Add("MeterBodyPathsWeight1_4", GetParameterValue(RegisterCodeEnum.MeterBodyPathsWeight1_4));
            Parameter.Add("MeterBodyPathsWeight2_1", GetParameterValue(RegisterCodeEnum.MeterBodyPathsWeight2_1));
            Parameter.Add("MeterBodyPathsWeight2_2", GetParameterValue(RegisterCodeEnum.MeterBodyPathsWeight2_2));
            Parameter.Add("MeterBodyPathsWeight2_3", GetParameterValue(RegisterCodeEnum.MeterBodyPathsWeight2_3));
            Parameter.Add("MeterBodyPathsWeight2_4", GetParameterValue(RegisterCodeEnum.MeterBodyPathsWeight2_4));
            // Serial keys for the A and B transducer sets. Each set has two pairs of four, filling
            // Rays1_1 to Rays2_4 of one row in GetUltrasonicSensors1_4.
            Parameter.Add("UltrasonicSensorsSerialA1_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA1_1));
            Parameter.Add("UltrasonicSensorsSerialA1_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA1_2));
            Parameter.Add("UltrasonicSensorsSerialA1_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA1_3));
            Parameter.Add("UltrasonicSensorsSerialA1_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA1_4));
            Parameter.Add("UltrasonicSensorsSerialA2_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA2_1));
            Parameter.Add("UltrasonicSensorsSerialA2_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA2_2));
            Parameter.Add("UltrasonicSensorsSerialA2_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA2_3));
            Parameter.Add("UltrasonicSensorsSerialA2_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA2_4));
            Parameter.Add("UltrasonicSensorsSerialB1_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB1_1));
            Parameter.Add("UltrasonicSensorsSerialB1_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB1_2));
            Parameter.Add("UltrasonicSensorsSerialB1_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB1_3));
            Parameter.Add("UltrasonicSensorsSerialB1_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB1_4));
            Parameter.Add("UltrasonicSensorsSerialB2_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB2_1));
            Parameter.Add("UltrasonicSensorsSerialB2_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB2_2));
            Parameter.Add("UltrasonicSensorsSerialB2_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB2_3));
            Parameter.Add("UltrasonicSensorsSerialB2_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB2_4));
            // Length A is one tabular register, and the prefix picks the row. Row1 to Row4 fill
            // path columns 1-1 to 1-4, and Row5 to Row8 fill 2-1 to 2-4.
            Parameter.Add("UltrasonicSensorsLenghtA1_1", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row1"));
            Parameter.Add("UltrasonicSensorsLenghtA1_2", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row2"));
            Parameter.Add("UltrasonicSensorsLenghtA1_3", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row3"));
            Parameter.Add("UltrasonicSensorsLenghtA1_4", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row4"));
            Parameter.Add("UltrasonicSensorsLenghtA2_1", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row5"));
            Parameter.Add("UltrasonicSensorsLenghtA2_2", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row6"));
            Parameter.Add("UltrasonicSensorsLenghtA2_3", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row7"));
            Parameter.Add("UltrasonicSensorsLenghtA2_4", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row8"));
            // Length B follows the same row-to-column mapping as Length A, but it uses its own
            // tabular register.
            Parameter.Add("UltrasonicSensorsLenghtB1_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensors_LenghtB, "", "Row1"));
            Parameter.Add("UltrasonicSensorsLenghtB1_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensors_LenghtB, "", "Row2"));
            Parameter.Add("UltrasonicSensorsLenghtB1_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensors_LenghtB, "", "Row3"));
            Parameter.Add("UltrasonicSensorsLenghtB1_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensors_LenghtB, "", "Row4"));
            Parameter.Add("UltrasonicSensorsLenghtB2_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensors_LenghtB, "", "Row5"));
            Parameter.Add("UltrasonicSensorsLenghtB2_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensors_LenghtB, "", "Row6"));
            Parameter.Add("UltrasonicSensorsLenghtB2_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensors_LenghtB, "", "Row7"));
            Parameter.Add("UltrasonicSensorsLenghtB2_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensors_LenghtB, "", "Row8"));
            // Time offsets, time differences and the period entries below follow the same
            // pair-and-position key scheme as the serials. Each block of eight feeds one table
            // row.
            Parameter.Add("UltrasonicSensorsTimeOffset1_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeOffset1_1));
            Parameter.Add("UltrasonicSensorsTimeOffset1_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeOffset1_2));
            Parameter.Add("UltrasonicSensorsTimeOffset1_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeOffset1_3));
            Parameter.Add("UltrasonicSensorsTimeOffset1_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeOffset1_4));
            Parameter.Add("UltrasonicSensorsTimeOffset2_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeOffset2_1));
            Parameter.Add("UltrasonicSensorsTimeOffset2_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeOffset2_2));
            Parameter.Add("UltrasonicSensorsTimeOffset2_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeOffset2_3));
            Parameter.Add("UltrasonicSensorsTimeOffset2_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeOffset2_4));
            Parameter.Add("UltrasonicSensorsTimeDifference1_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeDifference1_1));
            Parameter.Add("UltrasonicSensorsTimeDifference1_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeDifference1_2));
            Parameter.Add("UltrasonicSensorsTimeDifference1_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeDifference1_3));
            Parameter.Add("UltrasonicSensorsTimeDifference1_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeDifference1_4));
            Parameter.Add("UltrasonicSensorsTimeDifference2_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeDifference2_1));
            Parameter.Add("UltrasonicSensorsTimeDifference2_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeDifference2_2));
            Parameter.Add("UltrasonicSensorsTimeDifference2_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeDifference2_3));
            Parameter.Add("UltrasonicSensorsTimeDifference2_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsTimeDifference2_4));
            Parameter.Add("UltrasonicSensorsPeriodsA1_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsA1_1));
            Parameter.Add("UltrasonicSensorsPeriodsA1_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsA1_2));
            Parameter.Add("UltrasonicSensorsPeriodsA1_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsA1_3));
            Parameter.Add("UltrasonicSensorsPeriodsA1_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsA1_4));
            Parameter.Add("UltrasonicSensorsPeriodsA2_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsA2_1));
            Parameter.Add("UltrasonicSensorsPeriodsA2_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsA2_2));
            Parameter.Add("UltrasonicSensorsPeriodsA2_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsA2_3));
            Parameter.Add("UltrasonicSensorsPeriodsA2_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsA2_4));
            Parameter.Add("UltrasonicSensorsPeriodsB1_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsB1_1));
            Parameter.Add("UltrasonicSensorsPeriodsB1_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsB1_2));
            Parameter.Add("UltrasonicSensorsPeriodsB1_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsB1_3));
            Parameter.Add("UltrasonicSensorsPeriodsB1_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsB1_4));
            Parameter.Add("UltrasonicSensorsPeriodsB2_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsB2_1));
            Parameter.Add("UltrasonicSensorsPeriodsB2_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsB2_2));
            Parameter.Add("UltrasonicSensorsPeriodsB2_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsB2_3));
            Parameter.Add("UltrasonicSensorsPeriodsB2_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsPeriodsB2_4));
            // Gain, brake divider, pre-time and post-period entries come from registers named per
            // path. The Frequency, Periods, BreakPeriods and BreakDelay entries further down come
            // from tabular registers selected by row prefix instead.
            Parameter.Add("SignalModelsGainInit1_1", GetParameterValue(RegisterCodeEnum.SignalModelsGainInit1_1));
            Parameter.Add("SignalModelsGainInit1_2", GetParameterValue(RegisterCodeEnum.SignalModelsGainInit1_2));
            Parameter.Add("SignalModelsGainInit1_3", GetParameterValue(RegisterCodeEnum.SignalModelsGainInit1_3));
            Parameter.Add("SignalModelsGainInit1_4", GetParameterValue(RegisterCodeEnum.SignalModelsGainInit1_4));
            Parameter.Add("SignalModelsGainInit2_1", GetParameterValue(RegisterCodeEnum.SignalModelsGainInit2_1));
            Parameter.Add("SignalModelsGainInit2_2", GetParameterValue(RegisterCodeEnum.SignalModelsGainInit2_2));
            Parameter.Add("SignalModelsGainInit2_3", GetParameterValue(RegisterCodeEnum.SignalModelsGainInit2_3));
            Parameter.Add("SignalModelsGainInit2_4", GetParameterValue(RegisterCodeEnum.SignalModelsGainInit2_4));
            Parameter.Add("SignalModelsBrakeDiv1_1", GetParameterValue(RegisterCodeEnum.SignalModelsBrakeDiv1_1));
            Parameter.Add("SignalModelsBrakeDiv1_2", GetParameterValue(RegisterCodeEnum.SignalModelsBrakeDiv1_2));
            Parameter.Add("SignalModelsBrakeDiv1_3", GetParameterValue(RegisterCodeEnum.SignalModelsBrakeDiv1_3));
            Parameter.Add("SignalModelsBrakeDiv1_4", GetParameterValue(RegisterCodeEnum.SignalModelsBrakeDiv1_4));
            Parameter.Add("SignalModelsBrakeDiv2_1", GetParameterValue(RegisterCodeEnum.SignalModelsBrakeDiv2_1));
            Parameter.Add("SignalModelsBrakeDiv2_2", GetParameterValue(RegisterCodeEnum.SignalModelsBrakeDiv2_2));
            Parameter.Add("SignalModelsBrakeDiv2_3", GetParameterValue(RegisterCodeEnum.SignalModelsBrakeDiv2_3));
            Parameter.Add("SignalModelsBrakeDiv2_4", GetParameterValue(RegisterCodeEnum.SignalModelsBrakeDiv2_4));
            Parameter.Add("SignalModelsPreTimeInitA1_1", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitA1_1));
            Parameter.Add("SignalModelsPreTimeInitA1_2", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitA1_2));
            Parameter.Add("SignalModelsPreTimeInitA1_3", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitA1_3));
            Parameter.Add("SignalModelsPreTimeInitA1_4", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitA1_4));
            Parameter.Add("SignalModelsPreTimeInitA2_1", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitA2_1));
            Parameter.Add("SignalModelsPreTimeInitA2_2", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitA2_2));
            Parameter.Add("SignalModelsPreTimeInitA2_3", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitA2_3));
            Parameter.Add("SignalModelsPreTimeInitA2_4", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitA2_4));
            Parameter.Add("SignalModelsPreTimeInitB1_1", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitB1_1));
            Parameter.Add("SignalModelsPreTimeInitB1_2", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitB1_2));
            Parameter.Add("SignalModelsPreTimeInitB1_3", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitB1_3));
            Parameter.Add("SignalModelsPreTimeInitB1_4", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitB1_4));
            Parameter.Add("SignalModelsPreTimeInitB2_1", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitB2_1));
            Parameter.Add("SignalModelsPreTimeInitB2_2", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitB2_2));
            Parameter.Add("SignalModelsPreTimeInitB2_3", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitB2_3));
            Parameter.Add("SignalModelsPreTimeInitB2_4", GetParameterValue(RegisterCodeEnum.SignalModelsPreTimeInitB2_4));
            Parameter.Add("SignalModelsPostPeriods1_1", GetParameterValue(RegisterCodeEnum.SignalModelsPostPeriods1_1));
            Parameter.Add("SignalModelsPostPeriods1_2", GetParameterValue(RegisterCodeEnum.SignalModelsPostPeriods1_2));
            Parameter.Add("SignalModelsPostPeriods1_3", GetParameterValue(RegisterCodeEnum.SignalModelsPostPeriods1_3));
            Parameter.Add("SignalModelsPostPeriods1_4", GetParameterValue(RegisterCodeEnum.SignalModelsPostPeriods1_4));
            Parameter.Add("SignalModelsPostPeriods2_1", GetParameterValue(RegisterCodeEnum.SignalModelsPostPeriods2_1));
            Parameter.Add("SignalModelsPostPeriods2_2", GetParameterValue(RegisterCodeEnum.SignalModelsPostPeriods2_2));
            Parameter.Add("SignalModelsPostPeriods2_3", GetParameterValue(RegisterCodeEnum.SignalModelsPostPeriods2_3));
            Parameter.Add("SignalModelsPostPeriods2_4", GetParameterValue(RegisterCodeEnum.SignalModelsPostPeriods2_4));
            Parameter.Add("SignalModelsDiffractionTme1_1", GetParameterValue(RegisterCodeEnum.SignalModelsDiffractionTme1_1));
            Parameter.Add("SignalModelsDiffractionTme1_2", GetParameterValue(RegisterCodeEnum.SignalModelsDiffractionTme1_2));
            Parameter.Add("SignalModelsDiffractionTme1_3", GetParameterValue(RegisterCodeEnum.SignalModelsDiffractionTme1_3));
            Parameter.Add("SignalModelsDiffractionTme1_4", GetParameterValue(RegisterCodeEnum.SignalModelsDiffractionTme1_4));
            Parameter.Add("SignalModelsDiffractionTme2_1", GetParameterValue(RegisterCodeEnum.SignalModelsDiffractionTme2_1));
            Parameter.Add("SignalModelsDiffractionTme2_2", GetParameterValue(RegisterCodeEnum.SignalModelsDiffractionTme2_2));
            Parameter.Add("SignalModelsDiffractionTme2_3", GetParameterValue(RegisterCodeEnum.SignalModelsDiffractionTme2_3));
            Parameter.Add("SignalModelsDiffractionTme2_4", GetParameterValue(RegisterCodeEnum.SignalModelsDiffractionTme2_4));
            Parameter.Add("SignalProcessingUnitTimeDifferenceHW1_1", GetParameterValue(RegisterCodeEnum.SignalProcessingUnitTimeDifferenceHW1_1));
            Parameter.Add("SignalProcessingUnitTimeDifferenceHW1_2", GetParameterValue(RegisterCodeEnum.SignalProcessingUnitTimeDifferenceHW1_2));
            Parameter.Add("SignalProcessingUnitTimeDifferenceHW1_3", GetParameterValue(RegisterCodeEnum.SignalProcessingUnitTimeDifferenceHW1_3));
            Parameter.Add("SignalProcessingUnitTimeDifferenceHW1_4", GetParameterValue(RegisterCodeEnum.SignalProcessingUnitTimeDifferenceHW1_4));
            Parameter.Add("SignalProcessingUnitTimeDifferenceHW2_1", GetParameterValue(RegisterCodeEnum.SignalProcessingUnitTimeDifferenceHW2_1));
            Parameter.Add("SignalProcessingUnitTimeDifferenceHW2_2", GetParameterValue(RegisterCodeEnum.SignalProcessingUnitTimeDifferenceHW2_2));
            Parameter.Add("SignalProcessingUnitTimeDifferenceHW2_3", GetParameterValue(RegisterCodeEnum.SignalProcessingUnitTimeDifferenceHW2_3));
            Parameter.Add("SignalProcessingUnitTimeDifferenceHW2_4", GetParameterValue(RegisterCodeEnum.SignalProcessingUnitTimeDifferenceHW2_4));
            // The middle index picks the column group in GetPathCompConditions1_4. For example,
            // Low1_2_3 lands in Rays2_3, the seventh column.
            Parameter.Add("PathCompConditionsPathCondLow1_1_1", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondLow1_1_1));
            Parameter.Add("PathCompConditionsPathCondLow1_1_2", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondLow1_1_2));
            Parameter.Add("PathCompConditionsPathCondLow1_1_3", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondLow1_1_3));
            Parameter.Add("PathCompConditionsPathCondLow1_1_4", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondLow1_1_4));
            Parameter.Add("PathCompConditionsPathCondLow1_2_1", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondLow1_2_1));
            Parameter.Add("PathCompConditionsPathCondLow1_2_2", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondLow1_2_2));
            Parameter.Add("PathCompConditionsPathCondLow1_2_3", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondLow1_2_3));
            Parameter.Add("PathCompConditionsPathCondLow1_2_4", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondLow1_2_4));
            Parameter.Add("PathCompConditionsPathCondHigh1_1_1", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondHigh1_1_1));
            Parameter.Add("PathCompConditionsPathCondHigh1_1_2", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondHigh1_1_2));
            Parameter.Add("PathCompConditionsPathCondHigh1_1_3", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondHigh1_1_3));
            Parameter.Add("PathCompConditionsPathCondHigh1_1_4", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondHigh1_1_4));
            Parameter.Add("PathCompConditionsPathCondHigh1_2_1", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondHigh1_2_1));
            Parameter.Add("PathCompConditionsPathCondHigh1_2_2", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondHigh1_2_2));
            Parameter.Add("PathCompConditionsPathCondHigh1_2_3", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondHigh1_2_3));
            Parameter.Add("PathCompConditionsPathCondHigh1_2_4", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondHigh1_2_4));
            // Default and range keys put an underscore before the pair index.
            // GetPathCompConditions maps _1_1 to _1_4 onto Ray1 to Ray4 and _2_1 to _2_4 onto Ray5
            // to Ray8.
            Parameter.Add("PathCompConditionsPathCondDefault_1_1", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondDefault_1_1));
            Parameter.Add("PathCompConditionsPathCondDefault_1_2", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondDefault_1_2));
            Parameter.Add("PathCompConditionsPathCondDefault_1_3", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondDefault_1_3));
            Parameter.Add("PathCompConditionsPathCondDefault_1_4", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondDefault_1_4));
            Parameter.Add("PathCompConditionsPathCondDefault_2_1", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondDefault_2_1));
            Parameter.Add("PathCompConditionsPathCondDefault_2_2", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondDefault_2_2));
            Parameter.Add("PathCompConditionsPathCondDefault_2_3", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondDefault_2_3));
            Parameter.Add("PathCompConditionsPathCondDefault_2_4", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondDefault_2_4));
            Parameter.Add("PathCompConditionsPathCondRange_1_1", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondRange_1_1));
            Parameter.Add("PathCompConditionsPathCondRange_1_2", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondRange_1_2));
            Parameter.Add("PathCompConditionsPathCondRange_1_3", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondRange_1_3));
            Parameter.Add("PathCompConditionsPathCondRange_1_4", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondRange_1_4));
            Parameter.Add("PathCompConditionsPathCondRange_2_1", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondRange_2_1));
            Parameter.Add("PathCompConditionsPathCondRange_2_2", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondRange_2_2));
            Parameter.Add("PathCompConditionsPathCondRange_2_3", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondRange_2_3));
            Parameter.Add("PathCompConditionsPathCondRange_2_4", GetParameterValue(RegisterCodeEnum.PathCompConditionsPathCondRange_2_4));
            // Four single values with no path index. They fill the one PathFailCompensation row.
            Parameter.Add("PathFailCompensationPathCompValid", GetParameterValue(RegisterCodeEnum.PathFailCompensationPathCompValid));
            Parameter.Add("PathFailCompensationPathCompAverWeight", GetParameterValue(RegisterCodeEnum.PathFailCompensationPathCompAverWeight));
            Parameter.Add("PathFailCompensationPathCompClassHi", GetParameterValue(RegisterCodeEnum.PathFailCompensationPathCompClassHi));
            Parameter.Add("PathFailCompensationPathCompClassLo", GetParameterValue(RegisterCodeEnum.PathFailCompensationPathCompClassLo));
            // Path lengths and angles use the same Row1 to Row8 mapping, one row per path.
            Parameter.Add("LenghtRay1", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row1"));
            // LenghtRay1 to LenghtRay8 read the same Lenght rows as the UltrasonicSensorsLenghtA
            // entries above. Each row is therefore read from the device twice, and the two tables
            // show whatever each read returned.
            Parameter.Add("LenghtRay2", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row2"));
            Parameter.Add("LenghtRay3", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row3"));
            Parameter.Add("LenghtRay4", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row4"));
            Parameter.Add("LenghtRay5", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row5"));
            Parameter.Add("LenghtRay6", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row6"));
            Parameter.Add("LenghtRay7", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row7"));
            Parameter.Add("LenghtRay8", GetParameterValue(RegisterCodeEnum.Lenght, "", "Row8"));
            // Angles come from their own tabular register. AngleRay1 to AngleRay8 fill the angle
            // row of GetMetersBody in path order.
            Parameter.Add("AngleRay1", GetParameterValue(RegisterCodeEnum.Angle, "", "Row1"));
            Parameter.Add("AngleRay2", GetParameterValue(RegisterCodeEnum.Angle, "", "Row2"));
            Parameter.Add("AngleRay3", GetParameterValue(RegisterCodeEnum.Angle, "", "Row3"));
            Parameter.Add("AngleRay4", GetParameterValue(RegisterCodeEnum.Angle, "", "Row4"));
            Parameter.Add("AngleRay5", GetParameterValue(RegisterCodeEnum.Angle, "", "Row5"));
            Parameter.Add("AngleRay6", GetParameterValue(RegisterCodeEnum.Angle, "", "Row6"));
            Parameter.Add("AngleRay7", GetParameterValue(RegisterCodeEnum.Angle, "", "Row7"));
            Parameter.Add("AngleRay8", GetParameterValue(RegisterCodeEnum.Angle, "", "Row8"));
            // The signal-model rows from the tabular registers map Row1 to Row4 onto 1-1 to 1-4
            // and Row5 to Row8 onto 2-1 to 2-4.
            Parameter.Add("SignalModelFrequency1_1", GetParameterValue(RegisterCodeEnum.Frequency, "", "Row1"));
            Parameter.Add("SignalModelFrequency1_2", GetParameterValue(RegisterCodeEnum.Frequency, "", "Row2"));
            Parameter.Add("SignalModelFrequency1_3", GetParameterValue(RegisterCodeEnum.Frequency, "", "Row3"));
            Parameter.Add("SignalModelFrequency1_4", GetParameterValue(RegisterCodeEnum.Frequency, "", "Row4"));
            Parameter.Add("SignalModelFrequency2_1", GetParameterValue(RegisterCodeEnum.Frequency, "", "Row5"));
            Parameter.Add("SignalModelFrequency2_2", GetParameterValue(RegisterCodeEnum.Frequency, "", "Row6"));
            Parameter.Add("SignalModelFrequency2_3", GetParameterValue(RegisterCodeEnum.Frequency, "", "Row7"));
            Parameter.Add("SignalModelFrequency2_4", GetParameterValue(RegisterCodeEnum.Frequency, "", "Row8"));
            // Periods, break periods and break delay each read a tabular register with the same
            // row layout as Frequency. Row5 to Row8 fill the second group of four columns.
            Parameter.Add("SignalModelPeriods1_1", GetParameterValue(RegisterCodeEnum.SignalModel_Periods, "", "Row1"));
            Parameter.Add("SignalModelPeriods1_2", GetParameterValue(RegisterCodeEnum.SignalModel_Periods, "", "Row2"));
            Parameter.Add("SignalModelPeriods1_3", GetParameterValue(RegisterCodeEnum.SignalModel_Periods, "", "Row3"));
            Parameter.Add("SignalModelPeriods1_4", GetParameterValue(RegisterCodeEnum.SignalModel_Periods, "", "Row4"));
            Parameter.Add("SignalModelPeriods2_1", GetParameterValue(RegisterCodeEnum.SignalModel_Periods, "", "Row5"));
            Parameter.Add("SignalModelPeriods2_2", GetParameterValue(RegisterCodeEnum.SignalModel_Periods, "", "Row6"));
            Parameter.Add("SignalModelPeriods2_3", GetParameterValue(RegisterCodeEnum.SignalModel_Periods, "", "Row7"));
            Parameter.Add("SignalModelPeriods2_4", GetParameterValue(RegisterCodeEnum.SignalModel_Periods, "", "Row8"));
            Parameter.Add("SignalModelBreakPeriods1_1", GetParameterValue(RegisterCodeEnum.SignalModel_BreakPeriods, "", "Row1"));
            Parameter.Add("SignalModelBreakPeriods1_2", GetParameterValue(RegisterCodeEnum.SignalModel_BreakPeriods, "", "Row2"));
            Parameter.Add("SignalModelBreakPeriods1_3", GetParameterValue(RegisterCodeEnum.SignalModel_BreakPeriods, "", "Row3"));
            Parameter.Add("SignalModelBreakPeriods1_4", GetParameterValue(RegisterCodeEnum.SignalModel_BreakPeriods, "", "Row4"));
            Parameter.Add("SignalModelBreakPeriods2_1", GetParameterValue(RegisterCodeEnum.SignalModel_BreakPeriods, "", "Row5"));
            Parameter.Add("SignalModelBreakPeriods2_2", GetParameterValue(RegisterCodeEnum.SignalModel_BreakPeriods, "", "Row6"));
            Parameter.Add("SignalModelBreakPeriods2_3", GetParameterValue(RegisterCodeEnum.SignalModel_BreakPeriods, "", "Row7"));
            Parameter.Add("SignalModelBreakPeriods2_4", GetParameterValue(RegisterCodeEnum.SignalModel_BreakPeriods, "", "Row8"));
            Parameter.Add("SignalModelBreakDelay1_1", GetParameterValue(RegisterCodeEnum.SignalModel_BreakDelay, "", "Row1"));
            Parameter.Add("SignalModelBreakDelay1_2", GetParameterValue(RegisterCodeEnum.SignalModel_BreakDelay, "", "Row2"));
            Parameter.Add("SignalModelBreakDelay1_3", GetParameterValue(RegisterCodeEnum.SignalModel_BreakDelay, "", "Row3"));
            Parameter.Add("SignalModelBreakDelay1_4", GetParameterValue(RegisterCodeEnum.SignalModel_BreakDelay, "", "Row4"));
            Parameter.Add("SignalModelBreakDelay2_1", GetParameterValue(RegisterCodeEnum.SignalModel_BreakDelay, "", "Row5"));
            Parameter.Add("SignalModelBreakDelay2_2", GetParameterValue(RegisterCodeEnum.SignalModel_BreakDelay, "", "Row6"));
            Parameter.Add("SignalModelBreakDelay2_3", GetParameterValue(RegisterCodeEnum.SignalModel_BreakDelay, "", "Row7"));
            Parameter.Add("SignalModelBreakDelay2_4", GetParameterValue(RegisterCodeEnum.SignalModel_BreakDelay, "", "Row8"));
            // A single value with no per-path row. The PrePeriods table row repeats it in every
            // path column.
            Parameter.Add("SignalModelPeriodsBefore", GetParameterValue(RegisterCodeEnum.PeriodsBefore));

        }
        /// <summary>
        /// Finds the register by code and prefix, reads it from the device, and converts it to
        /// text. A null prefix only matches registers whose prefix is also null. Any failure
        /// returns an empty string, so a report cell is left blank rather than aborting the report.
        /// This includes no matching register, where register is null and the next line throws, as
        /// well as an unknown type name or a failed read.
        /// </summary>
        string GetParameterValue(RegisterCodeEnum code, string format = "", string prefix = null)
        {
            // One try block covers the lookup, the type resolution, the device read and the
            // conversion, so a failure at any of those steps gives the same empty string.
            try
            {
                // Several registers can share one code and differ only by prefix, as the Row1 to
                // Row8 tables do. The null-conditional skips registers without a RegisterCode, and
                // FirstOrDefault returns the first match in list order.
                var register = _modbusService.ConnectedDevice.Registers.FirstOrDefault(x => x.RegisterCode?.Code == code && x.RegisterCodePrefix == prefix);
                // Type.GetType returns null for a name it cannot resolve. Any exception that
                // follows is caught below.
                var type = Type.GetType(register.RegisterType.Code);
                // Refreshes the register's Value from the device before it is converted, so the
                // report shows live values and not cached ones.
                _modbusService.ReadHoldingRegister(register, null);
                // Conversion works on the Value that the read just above refreshed, using the type
                // named by the register itself and the caller's format.
                var a = ModbusConverter.ConvertToString1(register.Value, type, format);
                return a;
            }
            catch
            {
                // The empty string is still stored under its key by CreateDictionary. A failed
                // register therefore yields an empty cell from the dictionary, the same result as
                // a missing key.
                return "";
            }
        }
        /// <summary>
        /// Converts a register's current Value as T without reading it from the device first. When
        /// MP1 is positive, the register is looked up on the first measuring point. Otherwise it is
        /// looked up on the device as a whole. Any failure returns an empty string.
        /// </summary>
        string GetParameterValue<T>(RegisterCodeEnum register, int MP1 = 0, string format = "")
        {
            try
            {
                // Stays null on the device-wide branch. It holds the first measuring point only
                // when MP1 is positive.
                IMeasurePoint MP = null;
                // Only the sign of MP1 matters. Any positive value, whether 1 or 5, picks the
                // first measuring point, and the number itself is never used as an index.
                if (MP1 > 0)
                {
                    // First() throws when the device has no measuring points, and the catch below
                    // turns that into an empty string.
                    MP = _modbusService.DeviceProperties.MeasuringPoints.First();
                    return ModbusConverter.ConvertToString1(_modbusService.GetRegisterByCode(register, MP).Value, typeof(T), format);
                }
                else
                {
                    // No device read happens here. The text reflects the register's Value as last
                    // stored by the service.
                    return ModbusConverter.ConvertToString1(_modbusService.GetRegisterByCode(register).Value, typeof(T), format);
                }
            }
            catch
            {
            }
            // Reached for every exception caught above, whether the lookup, the measuring point or
            // the conversion failed.
            return "";
        }
        /// <summary>
        /// Returns the converted register value, or default(T) when the conversion or the cast
        /// fails. Callers cannot tell a failed read apart from a real zero.
        /// </summary>
        T GetParameter<T>(RegisterCodeEnum parameter)
        {
            // The try covers the register lookup, the conversion and the cast, so any of those
            // failures falls through to the default return.
            try
            {
                if(typeof(T) != null)
                {
                    // The result of Convert1 is cast to T. If it is not already a T, for example
                    // another numeric type boxed for T = ushort, the cast throws
                    // InvalidCastException and lands in the catch.
                    return (T)ModbusConverter.Convert1(_modbusService.GetRegisterByCode(parameter).Value, typeof(T));
                }
            }
            catch
            {

            }
            // For ushort this is 0. GetParametersRays, GetSourcePressureHart and
            // GetSourceTemperatureHart all treat 0 as their own first case, so a failed read looks
            // like a real code 0.
            return default(T);
        }
        /// <summary>
        /// A key that is missing from Parameter yields an empty string rather than
        /// KeyNotFoundException.
        /// </summary>
        string GetParameter(string Key)
        {
            try
            {
                // The catch also covers a null Parameter. Before CreateDictionary runs, the
                // dictionary is empty, so every lookup gives an empty string.
                return Parameter[Key];
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Fills every report table from the device. CreateDictionary must run before the Get
        /// methods, because they read only from Parameter. Each Get method adds rows and never
        /// clears, so calling Init again on the same instance appends duplicate rows.
        /// </summary>
        void Init()
        {
            // An exception in any step skips all the later tables. Whatever rows were already
            // added stay in place.
            try
            {
                // Mouse.OverrideCursor belongs to WPF input, so Init needs the UI thread. Its
                // callers are the constructor and the RunWorkerCompleted handler in StartProcess.
                Mouse.OverrideCursor = Cursors.Wait;
                // Must come first, because every builder after it reads only from Parameter and
                // would otherwise fill its cells with empty strings.
                CreateDictionary();
                // GetDeviceInfo converts the meter date without its own catch, so a failure there
                // ends the try here and leaves every later table empty.
                GetDeviceInfo();
                GetModelName();
                GetMeterBody();
                GetVolumeCounter();
                GetProcessParameters();
                GetPressureHART();
                GetTemperatureHART();
                // GetMetersBody reads the configuration register again and sets column visibility,
                // width and headings. The later per-path tables are shown with those settings.
                GetMetersBody();
                // Calls GetParametersRays once more. A configuration code outside the mapped range
                // throws KeyNotFoundException there, and the catch below then skips every
                // remaining table.
                GetUltrasonicSensors1_4();
                GetSignalsModel1_4();
                GetSignalProcessingUnit1_4();
                GetPathCompConditions1_4();
                GetPathCompConditions();
                // The last builder. Reaching the next step means every table was filled.
                GetPathFailCompensation();
                // The wait cursor is cleared on both the success path and the failure path, so it
                // never stays stuck after an error.
                Mouse.OverrideCursor = null;
            }
            catch
            {
                Mouse.OverrideCursor = null;
            }
        }
        /// <summary>
        /// CreateDictionary runs on a BackgroundWorker thread. When it finishes, Init runs and the
        /// indicator is hidden. RunWorkerCompleted is raised on the synchronization context
        /// captured by RunWorkerAsync, which is the UI thread when StartProcess is called from it,
        /// so Init's cursor changes happen there.
        /// </summary>
        void StartProcess()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += delegate (object o, DoWorkEventArgs ea)
            {
                // DoWork runs on a thread-pool thread, so only the device reads and dictionary
                // adds of CreateDictionary happen off the UI thread.
                CreateDictionary();
            };
            // An exception thrown in DoWork does not reach this handler as a throw.
            // BackgroundWorker stores it in ea.Error, which this handler does not read, so Init
            // still runs.
            worker.RunWorkerCompleted += delegate (object o, RunWorkerCompletedEventArgs ea)
            {
                Init();
                BusyIndicatorHide();
            };
            // Shown before the worker starts, so the indicator covers the whole background read
            // until the completion handler hides it.
            BusyIndicatorShow();
            worker.RunWorkerAsync();
        }
        /// <summary>
        /// Shows a modal wait indicator that the user cannot cancel.
        /// </summary>
        private void BusyIndicatorShow()
        {
            var cts = new System.Threading.CancellationTokenSource();
            // CanCancel = false means the indicator offers no way to stop the work, so it stays up
            // until BusyIndicatorHide runs.
            _busyIndicatorService.Show(new BusyIndicatorWait
            {
                Title = "Waiting",
                CanCancel = false
            });
        }
        /// <summary>
        /// Closes the indicator opened by BusyIndicatorShow. StartProcess calls it after Init in
        /// the completion handler, so it runs whether or not Init filled the tables.
        /// </summary>
        private void BusyIndicatorHide()
        {
            _busyIndicatorService.Hide();
        }
        /// <summary>
        /// Builds six rows with three label-value pairs each: identification, company, and extra
        /// information. Rows 4 to 6 leave the third pair empty.
        /// </summary>
        void GetDeviceInfo()
        {
            // Looked up on the device as a whole, with no device read first. If no register
            // matches, the Value access below throws and Init stops at this builder.
            var Register = _modbusService.GetRegisterByCode(RegisterCodeEnum.Identification_MeterDate);
            var a = GetParameterValue(RegisterCodeEnum.Identification_MeterDateTime, typeof(string), "");
            // The date and the time below are both taken from this single register value, so they
            // always describe the same instant. A failed read throws here, because this method
            // does not catch it, and Init then skips the remaining tables.
            var timeRegister = (uint)ModbusConverter.Convert1(Register.Value, typeof(uint));
            // ToLongDateString and ToLongTimeString follow the current culture, so the date and
            // time text depends on the machine's regional settings.
            var date = Telecom.Flowmeter.Services.Modbus.Extensions.ModbusConverter.ConvertToDate(timeRegister).ToLongDateString();
            var time = Telecom.Flowmeter.Services.Modbus.Extensions.ModbusConverter.ConvertToDate(timeRegister).ToLongTimeString();
            // Each row pairs three caption-value columns, and the captions come from the module's
            // resources. Row order here is the printed order.
            _DeviceInfo.Add(new BasicDeviceInfoItem {
               Parameter = Telecom.Flowmeter.Modules.Reports.Properties.Resources.DeviceTag,
               ValueOfParameter = GetParameter("IdentificationDeviceTag"),
               CompanyInfo = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Company,
               ValueOfCompanyInfo = GetParameter("IdentificationCompany"),
               AddInfo = Telecom.Flowmeter.Modules.Reports.Properties.Resources.MeterDate,
               ValueOfAddInfo = date
            });
            _DeviceInfo.Add(new BasicDeviceInfoItem {
                Parameter = Telecom.Flowmeter.Modules.Reports.Properties.Resources.DeviceDescription,
                ValueOfParameter = GetParameter("IdentificationDeviceDescription"),
                CompanyInfo = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Adress,
                ValueOfCompanyInfo = GetParameter("IdentificationAddress"),
                AddInfo = Telecom.Flowmeter.Modules.Reports.Properties.Resources.MeterTime,
                ValueOfAddInfo = time
            });
            _DeviceInfo.Add(new BasicDeviceInfoItem {
                Parameter = Telecom.Flowmeter.Modules.Reports.Properties.Resources.StationName,
                ValueOfParameter = GetParameter("IdentificationStationName"),
                CompanyInfo = Telecom.Flowmeter.Modules.Reports.Properties.Resources.City,
                ValueOfCompanyInfo = "0",
                AddInfo = Telecom.Flowmeter.Modules.Reports.Properties.Resources.FirmwareCRC1,
                ValueOfAddInfo = GetParameter("FirmWareCRC")
            });
            // The fourth to sixth rows set AddInfo and ValueOfAddInfo to empty strings, so the
            // third column pair prints blank there.
            _DeviceInfo.Add(new BasicDeviceInfoItem {
                Parameter = Telecom.Flowmeter.Modules.Reports.Properties.Resources.SerialDevice,
                ValueOfParameter = GetParameter("IdentificationSerialNumber"),
                CompanyInfo = Telecom.Flowmeter.Modules.Reports.Properties.Resources.ZIPcode,
                ValueOfCompanyInfo = GetParameter("IdentificationZipCode"),
                AddInfo = "",
                ValueOfAddInfo = ""
            }) ;
            _DeviceInfo.Add(new BasicDeviceInfoItem {
                Parameter = Telecom.Flowmeter.Modules.Reports.Properties.Resources.SerialElectronic,
                ValueOfParameter = GetParameter("IdentificationSerialElectronics"),
                CompanyInfo = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Country,
                ValueOfCompanyInfo = GetParameter("IdentificationCountry"),
                AddInfo = "",
                ValueOfAddInfo = ""
            });
            // The GPS cell joins latitude and longitude with a comma. If both reads failed, the
            // cell shows only the comma.
            _DeviceInfo.Add(new BasicDeviceInfoItem {
                Parameter = Telecom.Flowmeter.Modules.Reports.Properties.Resources.SerialMeterbody,
                ValueOfParameter = GetParameter("IdentificationSerialMeterbody"),
                CompanyInfo = Telecom.Flowmeter.Modules.Reports.Properties.Resources.GPS,
                ValueOfCompanyInfo = GetParameter("GPSLatitude") + "," + GetParameter("GPSLongitude"),
                AddInfo = "",
                ValueOfAddInfo = ""
            });
        }
        /// <summary>
        /// Uses the station name as the model name. The same dictionary key also fills the
        /// StationName row of the device-info table.
        /// </summary>
        void GetModelName()
        {
            _ModelName.Add(new ModelName
            {
                ModelName_ = GetParameter("IdentificationStationName")
            });
        }
        /// <summary>
        /// A single row of body dimensions. The serial here reuses the meter-body serial key that
        /// GetDeviceInfo also shows.
        /// </summary>
        void GetMeterBody()
        {
            _MeterBody.Add(new MeterBody
            {
                MeterBody_ = GetParameter("IdentificationSerialMeterbody"),
                Diameter = GetParameter("ExactDiameter"),
                PipeDiameter = GetParameter("ModelNamePipeDiameter"),
                CCDiameterPress = GetParameter("ModelNameCcDiameterPress"),
                CCDiameterTemp = GetParameter("ModelNameCcDiameterTemp")
            });
        }
        /// <summary>
        /// The VolumeCounters caption cell is left empty. The three totalizer resolutions come from
        /// the ModelName dictionary entries.
        /// </summary>
        void GetVolumeCounter()
        {
            _VolumeCounter.Add(new VolumeCounter
            {
                VolumeCounters = "",
                TotalizerResolution = GetParameter("ModelNameTotalizerResolution"),
                TotalizerNormResolution = GetParameter("ModelNameTotalizerNormResolution"),
                TotalizerMassResolution = GetParameter("ModelNameTotalizerMassResolution")
            });
        }
        /// <summary>
        /// The ProcessParameter_ caption cell is left empty. The values come from the three
        /// ProcessParameters keys in CreateDictionary.
        /// </summary>
        void GetProcessParameters()
        {
            _ProcessParameters.Add(new ProcessParameters
            {
                ProcessParameter_ = "",
                PTUpdatecycle = GetParameter("ProcessParametersPtupdatecycle"),
                DesignPressure = GetParameter("ProcessParametersDesignPressure"),
                AtmosphericPressure = GetParameter("ProcessParametersAtmosphericPressure")
            });
        }
        /// <summary>
        /// Builds the single pressure row. The source, the interface and the gain all come from
        /// GetSourcePressureHart.
        /// </summary>
        void GetPressureHART()
        {

            // Read from the first measuring point, because the second argument is greater than
            // zero.
            var Pressure = GetParameterValue<float>(RegisterCodeEnum.SignalProcessingUnit_BasicPressureDevice1_1, 1);
            // The connection code and the constant come from the registers' current Value through
            // GetParameter<T> and GetParameterValue<T>, not from the dictionary filled at the
            // start of Init.
            var Model = GetSourcePressureHart();
            // Address, source and gain all come from the ReturnParam built above, and the serial
            // comes from the dictionary. With a constant source, the address and gain cells are
            // empty.
            _PressureHART.Add(new PressureHART
            {
                PressureHARTAddr = Model.Value1,
                PressureELGASSerial = GetParameter("ProcessParametersPressurePelmelioSerial"),
                PressureSource = Model.Parameter,
                PressureAdjustOffset = "0",
                PressureAdjustGain = Model.Value2
            });
        }
        /// <summary>
        /// Builds the single temperature row. The measured temperature from the first measuring
        /// point fills the serial column.
        /// </summary>
        void GetTemperatureHART()
        {
            // The value is read from the first measuring point. With no measuring points, or on a
            // failed conversion, it is an empty string, and the serial cell prints blank.
            var Temperature = GetParameterValue<float>(RegisterCodeEnum.SignalProcessingUnit_TemperatureDeviceMain1_1, 1);
            var Model = GetSourceTemperatureHart();
            // Offset and gain are empty strings in this row. With a constant source, Value1 is
            // empty too, so the address cell is blank.
            _TemperatureHART.Add(new TemperatureHART
            {
                TemperatureHARTAddr = (Model.Value1),
                TemperatureELGASSerial = Temperature,
                TemperatureSource = Model.Parameter,
                TemperatureAdjustOffset = "",
                TemperatureAdjustGain = ""
            });
        }
        /// <summary>
        /// Turns the temperature connection code into a source label and an interface number. Code
        /// 0 and any unknown code show a constant value with no interface number. Codes 1 and 2 map
        /// to interfaces 1 and 2.
        /// </summary>
        ReturnParam GetSourceTemperatureHart()
        {
            // A failed read gives 0, which falls into the constant-value branch.
            var typeConnect = GetParameter<ushort>(RegisterCodeEnum.SignalProcessingUnit_TemperatureMainConnect1_1);

            var Param = "";
            // Stays empty on the constant-value branches, so a constant source has no interface
            // number.
            var Value1 = "";
            // For example, code 2 gives the Interface2 label with Value1 set to 2. Code 7 falls to
            // the default branch and gives the constant-value label with Value1 empty.
            switch (typeConnect)
            {
                case 0:
                    Param = Resources.ConstantValue;
                    break;
                case 1:
                    Param = Resources.Interface1;
                    Value1 = "1";
                    break;
                case 2:
                    Param = Resources.Interface2;
                    Value1 = "2";
                    break;
                default:
                    Param = Resources.ConstantValue;
                    break;
            }
            // Only Parameter and Value1 are set, because the temperature row fills its gain cell
            // with an empty string itself.
            return new ReturnParam
            {
                Parameter = Param,
                Value1 = Value1,
            };
        }
        /// <summary>
        /// Turns the pressure connection code into a source label, an interface number and a gain
        /// value. Odd codes 1 and 3 also carry the pressure constant as Value2. Even codes 2 and 4
        /// use the same interfaces with an empty Value2. Code 0 and any unknown code show a
        /// constant value.
        /// </summary>
        ReturnParam GetSourcePressureHart()
        {
            // A failed read gives 0 through GetParameter<T>, which selects the constant-value
            // branch below.
            var typeConnect = GetParameter<ushort>(RegisterCodeEnum.SignalProcessingUnit_BasicPressureConnect1_1);
            // Read without a measuring-point argument, so the register is looked up on the device
            // as a whole.
            var PressureConstant = GetParameterValue<float>(RegisterCodeEnum.SignalProcessingUnit_BasicPressureConstant1_1);
            var Param = "";
            var Value1 = "";
            var Value2 = "";
            // For example, code 1 gives Interface1, address 1 and the constant text as gain. Code
            // 2 gives the same label and address with an empty gain.
            switch (typeConnect)
            {
                case 0:
                    Param = Resources.ConstantValue;
                    break;
                case 1:
                    Param = Resources.Interface1;
                    Value1 = "1";
                    Value2 = PressureConstant;
                    break;
                case 2:
                    Param = Resources.Interface1;
                    Value1 = "1";
                    break;
                case 3:
                    Param = Resources.Interface2;
                    Value1 = "2";
                    Value2 = PressureConstant;
                    break;
                case 4:
                    Param = Resources.Interface2;
                    Value1 = "2";
                    break;
                // Unknown codes and code 0 give the same result, so the row cannot show which of
                // the two occurred.
                default:
                    Param = Resources.ConstantValue;
                    break;
            }

            return new ReturnParam
            {
                Parameter = Param,
                Value1 = Value1,
                Value2 = Value2,
            };
        }
        /// <summary>
        /// Sets column visibility before building the rows, so only the first N path columns show,
        /// where N is the number of paths GetParametersRays returns.
        /// </summary>
        void GetMetersBody()
        {
            // Reads the configuration register again. As a side effect this also refreshes the
            // headings and WidthColumns before the rows are built.
            var paths = GetParametersRays();
            // Take can return at most eight paths, so this guard always holds for the codes that
            // are mapped.
            if (paths.Count() <= TotalRays)
            {
                // Visits all eight flags, so flags beyond the path count are switched off as well.
                // For example, two paths leave flags 0 and 1 on and flags 2 to 7 off.
                for (int i = 0; i < TotalRays; i++)
                {
                    // Writing single elements does not raise PropertyChanged for IsVisibleRay.
                    // Only assigning a new array through the property does.
                    if(i < paths.Count())
                    {
                        // The array is an IPath[], so Count() here equals its Length, and each
                        // loop pass compares against the same number.
                        _isVisibleRay[i] = true;
                    }
                    else
                    {
                        _isVisibleRay[i] = false;
                    }
                }
            }

            // Each table row covers one quantity for all eight paths. Rays1_x holds paths 1 to 4
            // and Rays2_x holds paths 5 to 8, which matches Row1 to Row8 and the 1-x and 2-x
            // headings.
            _MetersBody.Add(new MetersBody
            {
                MeterBodyPaths = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Length,
                Rays1_1 = GetParameter("LenghtRay1"),
                Rays1_2 = GetParameter("LenghtRay2"),
                Rays1_3 = GetParameter("LenghtRay3"),
                Rays1_4 = GetParameter("LenghtRay4"),
                Rays2_1 = GetParameter("LenghtRay5"),
                Rays2_2 = GetParameter("LenghtRay6"),
                Rays2_3 = GetParameter("LenghtRay7"),
                Rays2_4 = GetParameter("LenghtRay8"),
            });
            // The angle row has the same column layout as the length row: AngleRay1 to AngleRay4
            // go in the first group and AngleRay5 to AngleRay8 in the second.
            _MetersBody.Add(new MetersBody
            {
                MeterBodyPaths = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Angle,
                Rays1_1 = GetParameter("AngleRay1"),
                Rays1_2 = GetParameter("AngleRay2"),
                Rays1_3 = GetParameter("AngleRay3"),
                Rays1_4 = GetParameter("AngleRay4"),
                Rays2_1 = GetParameter("AngleRay5"),
                Rays2_2 = GetParameter("AngleRay6"),
                Rays2_3 = GetParameter("AngleRay7"),
                Rays2_4 = GetParameter("AngleRay8"),
            });
            // Weights use the pair index in their key names. 1_x feeds the first four columns and
            // 2_x feeds the last four.
            _MetersBody.Add(new MetersBody
            {
                MeterBodyPaths = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Weight,
                Rays1_1 = GetParameter("MeterBodyPathsWeight1_1"),
                Rays1_2 = GetParameter("MeterBodyPathsWeight1_2"),
                Rays1_3 = GetParameter("MeterBodyPathsWeight1_3"),
                Rays1_4 = GetParameter("MeterBodyPathsWeight1_4"),
                Rays2_1 = GetParameter("MeterBodyPathsWeight2_1"),
                Rays2_2 = GetParameter("MeterBodyPathsWeight2_2"),
                Rays2_3 = GetParameter("MeterBodyPathsWeight2_3"),
                Rays2_4 = GetParameter("MeterBodyPathsWeight2_4"),
            });
        }
        /// <summary>
        /// Reads the path-configuration register, sets the column headings and the per-column width
        /// from it, and returns the measuring paths to show. It has side effects on the headings
        /// and on WidthColumns every time it runs, and it reads the register from the device again
        /// on each call. The constructor, GetMetersBody, GetUltrasonicSensors1_4 and InitModel all
        /// call it.
        /// </summary>
        IPath[] GetParametersRays()
        {
            // Maps the register's configuration code (0 to 6) to one of the path constants. The
            // constant's numeric value is then used directly as the number of paths to take. For
            // example, code 3 gives Path4Direct = 4, so the first four paths are shown and each
            // column is 560 / 4 = 140 wide. A code outside 0 to 6 has no key here, so the indexer
            // throws KeyNotFoundException, and nothing in this method catches it.
            Dictionary<ushort, ushort> Tube_ = new Dictionary<ushort, ushort>() {
                { 0, 0},
                { 1, Path1Direct },
                { 2, Path2Direct },
                { 3, Path4Direct },
                { 4, Path2Cross },
                { 5, Path4Cross },
                { 6, Path8Cross }
            };
            // GetParameter<T> returns default(ushort) = 0 when the read fails, so a failed read
            // selects code 0 and not an exception.
            var Pipes = GetParameter<ushort>(RegisterCodeEnum.SignalProcessingUnit_ConnectPipeNumber);
            // Pipes is the raw configuration code and Pipe is the mapped path constant. For
            // example, code 4 gives Pipe = Path2Cross = 5, so Take below keeps up to five paths
            // and each column is 560 / 5 = 112 wide.
            var Pipe = Tube_[Pipes];
            // The cross layouts only relabel the first two or four headings. Every other
            // configuration, including code 0, gets the direct headings 1-1 to 2-4.
            switch (Pipe)
            {
                // Path8Cross shares this branch, so the eight-path cross layout gets the same 1-1
                // to 2-4 headings as the direct layouts.
                case Path1Direct:
                case Path2Direct:
                case Path4Direct:
                case Path8Cross:
                    SetColumnNameDirect();
                    break;
                case Path2Cross:
                    SetColumnNameCross2();
                    break;
                case Path4Cross:
                    SetColumnNameCross4();
                    break;
                // Reached for Pipe 0, the mapping of code 0. The headings are direct, and Take
                // below returns no paths.
                default:
                    SetColumnNameDirect();
                    break;
            }
            // Take(Pipe) returns at most Pipe paths and fewer if the first measuring point has
            // fewer. First() throws if the device has no measuring points.
            var paths = _modbusService.DeviceProperties.MeasuringPoints.First().Paths.Take(Pipe).Select(a => a).ToArray();
            // Spreads the fixed total width over the shown path columns, for example 560 / 8 = 70
            // for eight paths. Because this is double division, a zero count produces positive
            // infinity rather than an exception.
            WidthColumns = WidthColumnDefault / paths.Length;
            // GetMetersBody uses the returned array to set column visibility. The constructor,
            // GetUltrasonicSensors1_4 and InitModel discard it and keep only the side effects.
            return paths;
        }

        /// <summary>
        /// Default headings for eight paths. The Column names label the tables that use Rays1_x and
        /// Rays2_x. The ColumnNameRay names label the PathCompConditions table, which uses Ray1 to
        /// Ray8.
        /// </summary>
        void SetColumnNameDirect()
        {
            // Each setter raises PropertyChanged only when its text changes. Repeating this call
            // with the same headings notifies nothing.
            Column1Name = "1-1";
            Column2Name = "1-2";
            Column3Name = "1-3";
            Column4Name = "1-4";
            Column5Name = "2-1";
            Column6Name = "2-2";
            Column7Name = "2-3";
            Column8Name = "2-4";
            ColumnNameRay1 = "1";
            ColumnNameRay2 = "2";
            ColumnNameRay3 = "3";
            ColumnNameRay4 = "4";
            ColumnNameRay5 = "5";
            ColumnNameRay6 = "6";
            ColumnNameRay7 = "7";
            ColumnNameRay8 = "8";
        }

        /// <summary>
        /// Renames only the first two headings. Columns 3 to 8 keep the text they had before.
        /// </summary>
        void SetColumnNameCross2()
        {
            // For example, code 4 runs this method and sets the first heading to 1-1 and the
            // second to 2-1.
            Column1Name = "1-1";
            Column2Name = "2-1";
        }
        /// <summary>
        /// Renames only the first four headings. Columns 5 to 8 keep the text they had before.
        /// </summary>
        void SetColumnNameCross4()
        {
            // For example, code 5 runs this method, and the headings of the first four columns
            // read 1-1, 1-2, 2-1, 2-2.
            Column1Name = "1-1";
            Column2Name = "1-2";
            Column3Name = "2-1";
            Column4Name = "2-2";
        }
        /// <summary>
        /// Refreshes the headings and the width, then returns an empty list whose capacity is one
        /// entry per path.
        /// </summary>
        List<T> InitModel<T>()
        {
            // The returned paths are discarded. The call serves only to refresh the headings and
            // the width, and it reads the register from the device again.
            GetParametersRays();
            // The list holds no elements. Capacity TotalRays only pre-sizes its storage for eight
            // entries.
            return new List<T>(TotalRays);
        }
        /// <summary>
        /// Called here again so the headings and the width match the configuration before the
        /// sensor rows are added.
        /// </summary>
        void GetUltrasonicSensors1_4()
        {
            GetParametersRays();
            // Rows are added in display order, and each row carries its own label from the
            // resources. Changing the order changes the printed table.
            _UltrasonicSensors1_4.Add(new UltrasonicSensors1_4
            {
                UltrasonicSensors = Telecom.Flowmeter.Modules.Reports.Properties.Resources.SerialA,
                Rays1_1 = GetParameter("UltrasonicSensorsSerialA1_1"),
                Rays1_2 = GetParameter("UltrasonicSensorsSerialA1_2"),
                Rays1_3 = GetParameter("UltrasonicSensorsSerialA1_3"),
                Rays1_4 = GetParameter("UltrasonicSensorsSerialA1_4"),
                Rays2_1 = GetParameter("UltrasonicSensorsSerialA2_1"),
                Rays2_2 = GetParameter("UltrasonicSensorsSerialA2_2"),
                Rays2_3 = GetParameter("UltrasonicSensorsSerialA2_3"),
                Rays2_4 = GetParameter("UltrasonicSensorsSerialA2_4"),
            });
            // Same column layout as the A serial row: pair 1 fills columns one to four and pair 2
            // fills five to eight.
            _UltrasonicSensors1_4.Add(new UltrasonicSensors1_4
            {
                UltrasonicSensors = Telecom.Flowmeter.Modules.Reports.Properties.Resources.SerialB,
                Rays1_1 = GetParameter("UltrasonicSensorsSerialB1_1"),
                Rays1_2 = GetParameter("UltrasonicSensorsSerialB1_2"),
                Rays1_3 = GetParameter("UltrasonicSensorsSerialB1_3"),
                Rays1_4 = GetParameter("UltrasonicSensorsSerialB1_4"),
                Rays2_1 = GetParameter("UltrasonicSensorsSerialB2_1"),
                Rays2_2 = GetParameter("UltrasonicSensorsSerialB2_2"),
                Rays2_3 = GetParameter("UltrasonicSensorsSerialB2_3"),
                Rays2_4 = GetParameter("UltrasonicSensorsSerialB2_4"),
            });
            // Length rows read entries that CreateDictionary filled from the tabular Lenght
            // registers by row prefix, so their Row5 to Row8 values land in Rays2_1 to Rays2_4.
            _UltrasonicSensors1_4.Add(new UltrasonicSensors1_4
            {
                UltrasonicSensors = Telecom.Flowmeter.Modules.Reports.Properties.Resources.LengthA,
                Rays1_1 = GetParameter("UltrasonicSensorsLenghtA1_1"),
                Rays1_2 = GetParameter("UltrasonicSensorsLenghtA1_2"),
                Rays1_3 = GetParameter("UltrasonicSensorsLenghtA1_3"),
                Rays1_4 = GetParameter("UltrasonicSensorsLenghtA1_4"),
                Rays2_1 = GetParameter("UltrasonicSensorsLenghtA2_1"),
                Rays2_2 = GetParameter("UltrasonicSensorsLenghtA2_2"),
                Rays2_3 = GetParameter("UltrasonicSensorsLenghtA2_3"),
                Rays2_4 = GetParameter("UltrasonicSensorsLenghtA2_4"),
            });
            _UltrasonicSensors1_4.Add(new UltrasonicSensors1_4
            {
                UltrasonicSensors = Telecom.Flowmeter.Modules.Reports.Properties.Resources.LengthB,
                Rays1_1 = GetParameter("UltrasonicSensorsLenghtB1_1"),
                Rays1_2 = GetParameter("UltrasonicSensorsLenghtB1_2"),
                Rays1_3 = GetParameter("UltrasonicSensorsLenghtB1_3"),
                Rays1_4 = GetParameter("UltrasonicSensorsLenghtB1_4"),
                Rays2_1 = GetParameter("UltrasonicSensorsLenghtB2_1"),
                Rays2_2 = GetParameter("UltrasonicSensorsLenghtB2_2"),
                Rays2_3 = GetParameter("UltrasonicSensorsLenghtB2_3"),
                Rays2_4 = GetParameter("UltrasonicSensorsLenghtB2_4"),
            });
            _UltrasonicSensors1_4.Add(new UltrasonicSensors1_4
            {
                UltrasonicSensors = Telecom.Flowmeter.Modules.Reports.Properties.Resources.TimeOffset,
                Rays1_1 = GetParameter("UltrasonicSensorsTimeOffset1_1"),
                Rays1_2 = GetParameter("UltrasonicSensorsTimeOffset1_2"),
                Rays1_3 = GetParameter("UltrasonicSensorsTimeOffset1_3"),
                Rays1_4 = GetParameter("UltrasonicSensorsTimeOffset1_4"),
                Rays2_1 = GetParameter("UltrasonicSensorsTimeOffset2_1"),
                Rays2_2 = GetParameter("UltrasonicSensorsTimeOffset2_2"),
                Rays2_3 = GetParameter("UltrasonicSensorsTimeOffset2_3"),
                Rays2_4 = GetParameter("UltrasonicSensorsTimeOffset2_4"),
            });
            _UltrasonicSensors1_4.Add(new UltrasonicSensors1_4
            {
                UltrasonicSensors = Telecom.Flowmeter.Modules.Reports.Properties.Resources.TimeDifference,
                Rays1_1 = GetParameter("UltrasonicSensorsTimeDifference1_1"),
                Rays1_2 = GetParameter("UltrasonicSensorsTimeDifference1_2"),
                Rays1_3 = GetParameter("UltrasonicSensorsTimeDifference1_3"),
                Rays1_4 = GetParameter("UltrasonicSensorsTimeDifference1_4"),
                Rays2_1 = GetParameter("UltrasonicSensorsTimeDifference2_1"),
                Rays2_2 = GetParameter("UltrasonicSensorsTimeDifference2_2"),
                Rays2_3 = GetParameter("UltrasonicSensorsTimeDifference2_3"),
                Rays2_4 = GetParameter("UltrasonicSensorsTimeDifference2_4"),
            });
            _UltrasonicSensors1_4.Add(new UltrasonicSensors1_4
            {
                UltrasonicSensors = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Periods,
                Rays1_1 = GetParameter("UltrasonicSensorsPeriodsA1_1"),
                Rays1_2 = GetParameter("UltrasonicSensorsPeriodsA1_2"),
                Rays1_3 = GetParameter("UltrasonicSensorsPeriodsA1_3"),
                Rays1_4 = GetParameter("UltrasonicSensorsPeriodsA1_4"),
                Rays2_1 = GetParameter("UltrasonicSensorsPeriodsA2_1"),
                Rays2_2 = GetParameter("UltrasonicSensorsPeriodsA2_2"),
                Rays2_3 = GetParameter("UltrasonicSensorsPeriodsA2_3"),
                Rays2_4 = GetParameter("UltrasonicSensorsPeriodsA2_4"),
            });
            // This B-set row reuses the Periods caption of the A-set row before it, so the two
            // period rows carry the same label and differ only by position.
            _UltrasonicSensors1_4.Add(new UltrasonicSensors1_4
            {
                UltrasonicSensors = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Periods,
                Rays1_1 = GetParameter("UltrasonicSensorsPeriodsB1_1"),
                Rays1_2 = GetParameter("UltrasonicSensorsPeriodsB1_2"),
                Rays1_3 = GetParameter("UltrasonicSensorsPeriodsB1_3"),
                Rays1_4 = GetParameter("UltrasonicSensorsPeriodsB1_4"),
                Rays2_1 = GetParameter("UltrasonicSensorsPeriodsB2_1"),
                Rays2_2 = GetParameter("UltrasonicSensorsPeriodsB2_2"),
                Rays2_3 = GetParameter("UltrasonicSensorsPeriodsB2_3"),
                Rays2_4 = GetParameter("UltrasonicSensorsPeriodsB2_4"),
            });
        }
        /// <summary>
        /// Builds the signal-model table. Row order here is the printed order.
        /// </summary>
        void GetSignalsModel1_4()
        {
            // The Frequency, Periods, BrakePeriods and BrakeDelay rows read row-prefixed tabular
            // entries. The other rows read per-path named registers, and both kinds use the same
            // eight cells.
            _SignalsModel1_4.Add(new SignalsModel1_4
            {
                SignalModels = Telecom.Flowmeter.Modules.Reports.Properties.Resources.TxFrequency,
                Rays1_1 = GetParameter("SignalModelFrequency1_1"),
                Rays1_2 = GetParameter("SignalModelFrequency1_2"),
                Rays1_3 = GetParameter("SignalModelFrequency1_3"),
                Rays1_4 = GetParameter("SignalModelFrequency1_4"),
                Rays2_1 = GetParameter("SignalModelFrequency2_1"),
                Rays2_2 = GetParameter("SignalModelFrequency2_2"),
                Rays2_3 = GetParameter("SignalModelFrequency2_3"),
                Rays2_4 = GetParameter("SignalModelFrequency2_4"),
            });
            _SignalsModel1_4.Add(new SignalsModel1_4
            {
                SignalModels = Telecom.Flowmeter.Modules.Reports.Properties.Resources.GainInit,
                Rays1_1 = GetParameter("SignalModelsGainInit1_1"),
                Rays1_2 = GetParameter("SignalModelsGainInit1_2"),
                Rays1_3 = GetParameter("SignalModelsGainInit1_3"),
                Rays1_4 = GetParameter("SignalModelsGainInit1_4"),
                Rays2_1 = GetParameter("SignalModelsGainInit2_1"),
                Rays2_2 = GetParameter("SignalModelsGainInit2_2"),
                Rays2_3 = GetParameter("SignalModelsGainInit2_3"),
                Rays2_4 = GetParameter("SignalModelsGainInit2_4"),
            });
            _SignalsModel1_4.Add(new SignalsModel1_4
            {
                SignalModels = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Periods,
                Rays1_1 = GetParameter("SignalModelPeriods1_1"),
                Rays1_2 = GetParameter("SignalModelPeriods1_2"),
                Rays1_3 = GetParameter("SignalModelPeriods1_3"),
                Rays1_4 = GetParameter("SignalModelPeriods1_4"),
                Rays2_1 = GetParameter("SignalModelPeriods2_1"),
                Rays2_2 = GetParameter("SignalModelPeriods2_2"),
                Rays2_3 = GetParameter("SignalModelPeriods2_3"),
                Rays2_4 = GetParameter("SignalModelPeriods2_4"),
            });
            _SignalsModel1_4.Add(new SignalsModel1_4
            {
                SignalModels = Telecom.Flowmeter.Modules.Reports.Properties.Resources.BrakePeriods,
                Rays1_1 = GetParameter("SignalModelBreakPeriods1_1"),
                Rays1_2 = GetParameter("SignalModelBreakPeriods1_2"),
                Rays1_3 = GetParameter("SignalModelBreakPeriods1_3"),
                Rays1_4 = GetParameter("SignalModelBreakPeriods1_4"),
                Rays2_1 = GetParameter("SignalModelBreakPeriods2_1"),
                Rays2_2 = GetParameter("SignalModelBreakPeriods2_2"),
                Rays2_3 = GetParameter("SignalModelBreakPeriods2_3"),
                Rays2_4 = GetParameter("SignalModelBreakPeriods2_4"),
            });
            _SignalsModel1_4.Add(new SignalsModel1_4
            {
                SignalModels = Telecom.Flowmeter.Modules.Reports.Properties.Resources.BrakeDelay,
                Rays1_1 = GetParameter("SignalModelBreakDelay1_1"),
                Rays1_2 = GetParameter("SignalModelBreakDelay1_2"),
                Rays1_3 = GetParameter("SignalModelBreakDelay1_3"),
                Rays1_4 = GetParameter("SignalModelBreakDelay1_4"),
                Rays2_1 = GetParameter("SignalModelBreakDelay2_1"),
                Rays2_2 = GetParameter("SignalModelBreakDelay2_2"),
                Rays2_3 = GetParameter("SignalModelBreakDelay2_3"),
                Rays2_4 = GetParameter("SignalModelBreakDelay2_4"),
            });
            _SignalsModel1_4.Add(new SignalsModel1_4
            {
                SignalModels = Telecom.Flowmeter.Modules.Reports.Properties.Resources.BrakeDiv,
                Rays1_1 = GetParameter("SignalModelsBrakeDiv1_1"),
                Rays1_2 = GetParameter("SignalModelsBrakeDiv1_2"),
                Rays1_3 = GetParameter("SignalModelsBrakeDiv1_3"),
                Rays1_4 = GetParameter("SignalModelsBrakeDiv1_4"),
                Rays2_1 = GetParameter("SignalModelsBrakeDiv2_1"),
                Rays2_2 = GetParameter("SignalModelsBrakeDiv2_2"),
                Rays2_3 = GetParameter("SignalModelsBrakeDiv2_3"),
                Rays2_4 = GetParameter("SignalModelsBrakeDiv2_4"),
            });
            _SignalsModel1_4.Add(new SignalsModel1_4
            {
                SignalModels = Telecom.Flowmeter.Modules.Reports.Properties.Resources.PreTimeInit,
                Rays1_1 = GetParameter("SignalModelsPreTimeInitA1_1"),
                Rays1_2 = GetParameter("SignalModelsPreTimeInitA1_2"),
                Rays1_3 = GetParameter("SignalModelsPreTimeInitA1_3"),
                Rays1_4 = GetParameter("SignalModelsPreTimeInitA1_4"),
                Rays2_1 = GetParameter("SignalModelsPreTimeInitA2_1"),
                Rays2_2 = GetParameter("SignalModelsPreTimeInitA2_2"),
                Rays2_3 = GetParameter("SignalModelsPreTimeInitA2_3"),
                Rays2_4 = GetParameter("SignalModelsPreTimeInitA2_4"),
            });
            // Uses the same PreTimeInit caption as the A-set row before it. This row holds the
            // B-set values.
            _SignalsModel1_4.Add(new SignalsModel1_4
            {
                SignalModels = Telecom.Flowmeter.Modules.Reports.Properties.Resources.PreTimeInit,
                Rays1_1 = GetParameter("SignalModelsPreTimeInitB1_1"),
                Rays1_2 = GetParameter("SignalModelsPreTimeInitB1_2"),
                Rays1_3 = GetParameter("SignalModelsPreTimeInitB1_3"),
                Rays1_4 = GetParameter("SignalModelsPreTimeInitB1_4"),
                Rays2_1 = GetParameter("SignalModelsPreTimeInitB2_1"),
                Rays2_2 = GetParameter("SignalModelsPreTimeInitB2_2"),
                Rays2_3 = GetParameter("SignalModelsPreTimeInitB2_3"),
                Rays2_4 = GetParameter("SignalModelsPreTimeInitB2_4"),
            });
            // The same single value goes into every path column, because the device keeps one
            // setting for all paths.
            _SignalsModel1_4.Add(new SignalsModel1_4
            {
                SignalModels = Telecom.Flowmeter.Modules.Reports.Properties.Resources.PrePeriods,
                Rays1_1 = GetParameter("SignalModelPeriodsBefore"),
                Rays1_2 = GetParameter("SignalModelPeriodsBefore"),
                Rays1_3 = GetParameter("SignalModelPeriodsBefore"),
                Rays1_4 = GetParameter("SignalModelPeriodsBefore"),
                Rays2_1 = GetParameter("SignalModelPeriodsBefore"),
                Rays2_2 = GetParameter("SignalModelPeriodsBefore"),
                Rays2_3 = GetParameter("SignalModelPeriodsBefore"),
                Rays2_4 = GetParameter("SignalModelPeriodsBefore"),
            });
            // Post periods follow the pre-periods row. Unlike that row, each column reads its own
            // per-path key.
            _SignalsModel1_4.Add(new SignalsModel1_4
            {
                SignalModels = Telecom.Flowmeter.Modules.Reports.Properties.Resources.PostPeriods,
                Rays1_1 = GetParameter("SignalModelsPostPeriods1_1"),
                Rays1_2 = GetParameter("SignalModelsPostPeriods1_2"),
                Rays1_3 = GetParameter("SignalModelsPostPeriods1_3"),
                Rays1_4 = GetParameter("SignalModelsPostPeriods1_4"),
                Rays2_1 = GetParameter("SignalModelsPostPeriods2_1"),
                Rays2_2 = GetParameter("SignalModelsPostPeriods2_2"),
                Rays2_3 = GetParameter("SignalModelsPostPeriods2_3"),
                Rays2_4 = GetParameter("SignalModelsPostPeriods2_4"),
            });
            // The last signal-model row. Adding a row after it appends it at the bottom of the
            // printed table.
            _SignalsModel1_4.Add(new SignalsModel1_4
            {
                SignalModels = Telecom.Flowmeter.Modules.Reports.Properties.Resources.DiffractionTime,
                Rays1_1 = GetParameter("SignalModelsDiffractionTme1_1"),
                Rays1_2 = GetParameter("SignalModelsDiffractionTme1_2"),
                Rays1_3 = GetParameter("SignalModelsDiffractionTme1_3"),
                Rays1_4 = GetParameter("SignalModelsDiffractionTme1_4"),
                Rays2_1 = GetParameter("SignalModelsDiffractionTme2_1"),
                Rays2_2 = GetParameter("SignalModelsDiffractionTme2_2"),
                Rays2_3 = GetParameter("SignalModelsDiffractionTme2_3"),
                Rays2_4 = GetParameter("SignalModelsDiffractionTme2_4"),
            });
        }
        /// <summary>
        /// The first row shows fixed path labels rather than register values, so these cells always
        /// read 1-1 to 2-4.
        /// </summary>
        void GetSignalProcessingUnit1_4()
        {
            _SignalProcessingUnit1_4.Add(new SignalProcessingUnit1_4
            {
                SignalProcessingUnit = Telecom.Flowmeter.Modules.Reports.Properties.Resources.TimeOffsetHW,
                Rays1_1 = "1-1",
                Rays1_2 = "1-2",
                Rays1_3 = "1-3",
                Rays1_4 = "1-4",
                Rays2_1 = "2-1",
                Rays2_2 = "2-2",
                Rays2_3 = "2-3",
                Rays2_4 = "2-4",
            });
            // Time differences fill the eight cells under the fixed path labels of the row above,
            // in the same column order.
            _SignalProcessingUnit1_4.Add(new SignalProcessingUnit1_4
            {
                SignalProcessingUnit=Telecom.Flowmeter.Modules.Reports.Properties.Resources.TimeDifferenceHW,
                Rays1_1=GetParameter("SignalProcessingUnitTimeDifferenceHW1_1"),
                Rays1_2=GetParameter("SignalProcessingUnitTimeDifferenceHW1_2"),
                Rays1_3=GetParameter("SignalProcessingUnitTimeDifferenceHW1_3"),
                Rays1_4=GetParameter("SignalProcessingUnitTimeDifferenceHW1_4"),
                Rays2_1=GetParameter("SignalProcessingUnitTimeDifferenceHW2_1"),
                Rays2_2=GetParameter("SignalProcessingUnitTimeDifferenceHW2_2"),
                Rays2_3=GetParameter("SignalProcessingUnitTimeDifferenceHW2_3"),
                Rays2_4=GetParameter("SignalProcessingUnitTimeDifferenceHW2_4"),
            });
        }
        /// <summary>
        /// Path compensation thresholds. Keys 1_1_x fill the first four columns and 1_2_x fill the
        /// last four.
        /// </summary>
        void GetPathCompConditions1_4()
        {
            // The low row comes before the high row. The view prints them in this order.
            _PathCompConditions1_4.Add(new PathCompConditions1_4
            {
                PathCompConditions = Telecom.Flowmeter.Modules.Reports.Properties.Resources.PathCondLow,
                Rays1_1 = GetParameter("PathCompConditionsPathCondLow1_1_1"),
                Rays1_2 = GetParameter("PathCompConditionsPathCondLow1_1_2"),
                Rays1_3 = GetParameter("PathCompConditionsPathCondLow1_1_3"),
                Rays1_4 = GetParameter("PathCompConditionsPathCondLow1_1_4"),
                Rays2_1 = GetParameter("PathCompConditionsPathCondLow1_2_1"),
                Rays2_2 = GetParameter("PathCompConditionsPathCondLow1_2_2"),
                Rays2_3 = GetParameter("PathCompConditionsPathCondLow1_2_3"),
                Rays2_4 = GetParameter("PathCompConditionsPathCondLow1_2_4"),
            });
            // High thresholds use the same column mapping as the low row: 1_1_x fills columns one
            // to four and 1_2_x fills five to eight.
            _PathCompConditions1_4.Add(new PathCompConditions1_4
            {
                PathCompConditions = Telecom.Flowmeter.Modules.Reports.Properties.Resources.PathCondHigh,
                Rays1_1 = GetParameter("PathCompConditionsPathCondHigh1_1_1"),
                Rays1_2 = GetParameter("PathCompConditionsPathCondHigh1_1_2"),
                Rays1_3 = GetParameter("PathCompConditionsPathCondHigh1_1_3"),
                Rays1_4 = GetParameter("PathCompConditionsPathCondHigh1_1_4"),
                Rays2_1 = GetParameter("PathCompConditionsPathCondHigh1_2_1"),
                Rays2_2 = GetParameter("PathCompConditionsPathCondHigh1_2_2"),
                Rays2_3 = GetParameter("PathCompConditionsPathCondHigh1_2_3"),
                Rays2_4 = GetParameter("PathCompConditionsPathCondHigh1_2_4"),
            });
        }
        /// <summary>
        /// This table is headed by ColumnNameRay1 to ColumnNameRay8. The cross layouts do not
        /// rename those headings, so they keep the numbers 1 to 8.
        /// </summary>
        void GetPathCompConditions()
        {
            // Ray1 to Ray4 take the _1_x entries and Ray5 to Ray8 take the _2_x entries, matching
            // the first and second column groups of the other tables.
            _PathCompConditions.Add(new PathCompConditions
            {
                PathCompConditions1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.PathCondDefault,
                Ray1 = GetParameter("PathCompConditionsPathCondDefault_1_1"),
                Ray2 = GetParameter("PathCompConditionsPathCondDefault_1_2"),
                Ray3 = GetParameter("PathCompConditionsPathCondDefault_1_3"),
                Ray4 = GetParameter("PathCompConditionsPathCondDefault_1_4"),
                Ray5 = GetParameter("PathCompConditionsPathCondDefault_2_1"),
                Ray6 = GetParameter("PathCompConditionsPathCondDefault_2_2"),
                Ray7 = GetParameter("PathCompConditionsPathCondDefault_2_3"),
                Ray8 = GetParameter("PathCompConditionsPathCondDefault_2_4"),
            });
            // The range row uses the same Ray mapping as the default row above it.
            _PathCompConditions.Add(new PathCompConditions
            {
                PathCompConditions1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.PathCondRange,
                Ray1 = GetParameter("PathCompConditionsPathCondRange_1_1"),
                Ray2 = GetParameter("PathCompConditionsPathCondRange_1_2"),
                Ray3 = GetParameter("PathCompConditionsPathCondRange_1_3"),
                Ray4 = GetParameter("PathCompConditionsPathCondRange_1_4"),
                Ray5 = GetParameter("PathCompConditionsPathCondRange_2_1"),
                Ray6 = GetParameter("PathCompConditionsPathCondRange_2_2"),
                Ray7 = GetParameter("PathCompConditionsPathCondRange_2_3"),
                Ray8 = GetParameter("PathCompConditionsPathCondRange_2_4"),
            });
        }
        /// <summary>
        /// A single row with no per-path columns.
        /// </summary>
        void GetPathFailCompensation()
        {
            // Each value comes straight from the dictionary. A missing or failed entry prints as
            // an empty cell.
            _PathFailCompensation.Add(new PathFailCompensation
            {
                PathCompValid = GetParameter("PathFailCompensationPathCompValid"),
                //Средний вес компенсации
                PathCompAverWeight = GetParameter("PathFailCompensationPathCompAverWeight"),
                //Верхний порог 
                PathCompClassHi = GetParameter("PathFailCompensationPathCompClassHi"),
                //Нижний порог
                PathCompClassLo = GetParameter("PathFailCompensationPathCompClassLo")
            });
        }
        /// <summary>
        /// Converts the register's current Value using an explicit runtime type. Any failure
        /// returns an empty string.
        /// </summary>
        string GetParameterValue(RegisterCodeEnum code, Type type, string format)
        {
            try
            {
                // No device read happens here. The register's Value is whatever the service last
                // stored, and GetRegisterByCode does the lookup on the device as a whole.
                return ModbusConverter.ConvertToString1(_modbusService.GetRegisterByCode(code).Value, type, format);
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// The identification table binds to this property. Replacing the collection through the
        /// setter raises PropertyChanged, while rows added to the existing collection are reported
        /// through CollectionChanged.
        /// </summary>
        public ObservableCollection<BasicDeviceInfoItem> DeviceInfo1 { 
            get { return _DeviceInfo; } 
            set { SetProperty(ref _DeviceInfo, value); } 
        }

        public ObservableCollection<ModelName> ModelName { 
            get { return _ModelName; } 
            set { SetProperty(ref _ModelName, value); } 
        }

        /// <summary>
        /// Holds the singular body-dimension table. The plural MetersBody property further down
        /// holds the per-path rows.
        /// </summary>
        public ObservableCollection<MeterBody> MeterBody { 
            get { return _MeterBody; } 
            set { SetProperty(ref _MeterBody, value); } 
        }

        public ObservableCollection<VolumeCounter> VolumeCounter { 
            get { return _VolumeCounter; } 
            set { SetProperty(ref _VolumeCounter, value); } 
        }

        public ObservableCollection<ProcessParameters> ProcessParameters { 
            get { return _ProcessParameters; }
            set { SetProperty(ref _ProcessParameters, value); } 
        }

        public ObservableCollection<PressureHART> PressureHART { 
            get { return _PressureHART; } 
            set { SetProperty(ref _PressureHART, value); } 
        }

        public ObservableCollection<TemperatureHART> TemperatureHART { 
            get { return _TemperatureHART; } 
            set { SetProperty(ref _TemperatureHART, value); } 
        }

        /// <summary>
        /// Holds the per-path length, angle and weight rows. Visibility of their eight cells
        /// follows IsVisibleRay.
        /// </summary>
        public ObservableCollection<MetersBody> MetersBody { 
            get { return _MetersBody; } 
            set { SetProperty(ref _MetersBody, value); } 
        }

        public ObservableCollection<UltrasonicSensors1_4> UltrasonicSensors1_4 { 
            get { return _UltrasonicSensors1_4; } 
            set { SetProperty(ref _UltrasonicSensors1_4, value); } 
        }

        public ObservableCollection<SignalsModel1_4> SignalsModel1_4 { 
            get { return _SignalsModel1_4; } 
            set { SetProperty(ref _SignalsModel1_4, value); } 
        }

        public ObservableCollection<SignalProcessingUnit1_4> SignalProcessingUnit1_4 { 
            get { return _SignalProcessingUnit1_4; } 
            set { SetProperty(ref _SignalProcessingUnit1_4, value); } 
        }

        public ObservableCollection<PathCompConditions1_4> PathCompConditions1_4 { 
            get { return _PathCompConditions1_4; } 
            set { SetProperty(ref _PathCompConditions1_4, value); }
        }

        /// <summary>
        /// Holds the default and range table. Its cells are headed by ColumnNameRay1 to
        /// ColumnNameRay8 rather than by Column1Name to Column8Name.
        /// </summary>
        public ObservableCollection<PathCompConditions> PathCompConditions { 
            get { return _PathCompConditions; } 
            set { SetProperty(ref _PathCompConditions, value); } 
        }

        public ObservableCollection<PathFailCompensation> PathFailCompensation { 
            get { return _PathFailCompensation; } 
            set { SetProperty(ref _PathFailCompensation, value); } 
        }

        /// <summary>
        /// Element i controls whether path column i + 1 is shown.
        /// </summary>
        public bool[] IsVisibleRay { 
            // Returns the same array that GetMetersBody writes into. Element changes made there
            // raise no notification through this property.
            get { return _isVisibleRay; } 
            set { SetProperty(ref _isVisibleRay, value); } 
        }
        /// <summary>
        /// The width of each visible path column, recomputed whenever GetParametersRays runs.
        /// </summary>
        public double WidthColumns { 
            // Set through the property by GetParametersRays, so bound columns are notified when
            // the path count changes the width.
            get { return _WidthColumns; } 
            set { SetProperty(ref _WidthColumns, value); }
        }
        /// <summary>
        /// Column1Name to Column8Name head the eight Rays cells. The cross layouts rewrite only
        /// some of them, and the rest keep their previous text.
        /// </summary>
        public string Column1Name {
            get { return _Column1Name; } 
            set { SetProperty(ref _Column1Name, value); }
        }
        public string Column2Name {
            get { return _Column2Name; } 
            set { SetProperty(ref _Column2Name, value); }
        }
        public string Column3Name {
            get { return _Column3Name; } 
            set { SetProperty(ref _Column3Name, value); }
        }
        public string Column4Name {
            get { return _Column4Name; } 
            set { SetProperty(ref _Column4Name, value); }
        }
        public string Column5Name {
            get { return _Column5Name; } 
            set { SetProperty(ref _Column5Name, value); }
        }
        public string Column6Name {
            get { return _Column6Name; } 
            set { SetProperty(ref _Column6Name, value); }
        }
        public string Column7Name {
            get { return _Column7Name; } 
            set { SetProperty(ref _Column7Name, value); }
        }
        public string Column8Name {
            get { return _Column8Name; } 
            set { SetProperty(ref _Column8Name, value); }
        }
        /// <summary>
        /// ColumnNameRay1 to ColumnNameRay8 are set only by SetColumnNameDirect, to the digits 1 to
        /// 8.
        /// </summary>
        public string ColumnNameRay1 {
            get { return _ColumnNameRay1; } 
            set { SetProperty(ref _ColumnNameRay1, value); }
        }
        public string ColumnNameRay2 {
            get { return _ColumnNameRay2; } 
            set { SetProperty(ref _ColumnNameRay2, value); }
        }
        public string ColumnNameRay3 {
            get { return _ColumnNameRay3; } 
            set { SetProperty(ref _ColumnNameRay3, value); }
        }
        public string ColumnNameRay4 {
            get { return _ColumnNameRay4; } 
            set { SetProperty(ref _ColumnNameRay4, value); }
        }
        public string ColumnNameRay5 {
            get { return _ColumnNameRay5; } 
            set { SetProperty(ref _ColumnNameRay5, value); }
        }
        public string ColumnNameRay6 {
            get { return _ColumnNameRay6; } 
            set { SetProperty(ref _ColumnNameRay6, value); }
        }
        public string ColumnNameRay7 {
            get { return _ColumnNameRay7; } 
            set { SetProperty(ref _ColumnNameRay7, value); }
        }
        public string ColumnNameRay8 {
            get { return _ColumnNameRay8; } 
            set { SetProperty(ref _ColumnNameRay8, value); }
        }
        /// <summary>
        /// The constructor sets the backing field to true directly. Assigning through this property
        /// raises PropertyChanged only when the value changes.
        /// </summary>
        public bool IsBusy { get { return _IsBusy ; } set { SetProperty(ref _IsBusy, value); } }
    }
}
