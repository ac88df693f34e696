/*
 * Builds a flowmeter report from one block of data read from the device over Modbus, and saves the
 * shown report as a PDF. The constructor creates empty row collections and starts Init. Init waits
 * for ReadDataForReport, which reads the raw bytes, takes a few selector bytes out of them and
 * turns the block into a key-to-text dictionary. Init then calls the table builders, which fill
 * the bound collections with CommonInfo rows. Each builder gets its values through GetValue. The
 * selector bytes and the flagship flag decide which optional tables get any rows.
 * SaveControlToXps3 exports the panel it receives and then reloads the view in the main content
 * region.
 */
using Microsoft.Win32;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;
using Prism.Commands;
using Prism.Regions;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.Modules.Reports.Models.GeneralInfo;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Units;
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using System.Windows;
using System.Windows.Media;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Printing;
using Telecom.Flowmeter.Modules.Reports.Views;
using Telecom.Flowmeter.Modules.Reports.Reader;
using Telecom.Flowmeter.Modules.Reports.Properties;
using Point = System.Windows.Point;
using Telecom.Flowmeter.BusinessAccess.Services.ReadWrite;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Xml.Linq;

namespace Telecom.Flowmeter.Modules.Reports.ViewModels
{
    /// <summary>
    /// View model behind GeneralInfoView. Each public collection is one report table. A table whose
    /// builder is not called stays as the empty collection created in the constructor.
    /// </summary>
    internal class GeneralInfoViewModel : UnloadableViewModel
    {
        // Переменные
        int MethodCalibration = -1;//  804 Метод Калибровки
        /// <summary>
        /// Receives the parsed "IsFlagman" value when it is numeric. SoftTable compares it against
        /// 256 to decide whether to add a second interface row.
        /// </summary>
        int NumInterface = -1;
        /// <summary>
        /// Set from one byte of the raw report, and only when the report has the expected length.
        /// It stays -1 otherwise, and then no interface-specific output table is built unless the
        /// device is a flagship.
        /// </summary>
        int Interface = -1;
        /// <summary>
        /// Copied from the DataReader before the report is read. It is passed to the PDF converter
        /// when the report is saved.
        /// </summary>
        string Serial = "";

        #region Fileds
        // Интерфейс ШИ
        private IModbus _modbus;
        // интерфейс для работы с сообщениями
        private INotificationService notification;      
        /// <summary>
        /// Backing field of the six-column first table. Each row holds three label/value pairs.
        /// </summary>
        private ObservableCollection<CommonInfo> _Parameters; 
        private ObservableCollection<CommonInfo> _Parameters1;  
        private ObservableCollection<CommonInfo> _Ray1;
        private ObservableCollection<CommonInfo> _Ray2;
        private ObservableCollection<CommonInfo> _Ray3;
        private ObservableCollection<CommonInfo> _Ray4;
        private ObservableCollection<CommonInfo> _Ray5;
        private ObservableCollection<CommonInfo> _Ray6;
        private ObservableCollection<CommonInfo> _Ray7;
        private ObservableCollection<CommonInfo> _Ray8;

        /// <summary>
        /// Backing field of the accumulated-flow table. It has a title row, a direction-label row
        /// and three value rows.
        /// </summary>
        private ObservableCollection<CommonInfo> _SumRate;

        private ObservableCollection<CommonInfo> _FlowRate;
        private ObservableCollection<CommonInfo> _FlowRateValue;
        private ObservableCollection<CommonInfo> _Soft;
        private ObservableCollection<CommonInfo> _PulseOut1;

        private ObservableCollection<CommonInfo> _PulseOut2;
        private ObservableCollection<CommonInfo> _AnalogIn1;

        private ObservableCollection<CommonInfo> _AnalogIn2;
        private ObservableCollection<CommonInfo> _AnalogOut1;
        private ObservableCollection<CommonInfo> _Ethernet;
        private ObservableCollection<CommonInfo> _RS485_1;
        private ObservableCollection<CommonInfo> _RS485_2;

        private double _height1;
        /// <summary>
        /// Created anew on every ReadDataForReport call. It is kept in a field but is used only
        /// inside that method.
        /// </summary>
        private DataReader reader;
        /// <summary>
        /// Maps report keys to display text. It is null when reading the report threw an exception,
        /// and in that case Init builds no tables.
        /// </summary>
        private Dictionary<string, string> Dic;
        /// <summary>
        /// Taken from one byte of the raw report. InitRays treats it as a case selector for which
        /// ray tables to fill; it stays 0 when the length check fails.
        /// </summary>
        private int RaysTotal = 0;
        /// <summary>
        /// Set by Init when the parsed "IsFlagman" value is 256 or more. When true, every output
        /// and interface table is built regardless of Interface, and the software table gets
        /// interface rows.
        /// </summary>
        private bool isFlagman = false;
        private IUnityContainer _container;
        #endregion

        #region Propertyes
        /// <summary>
        /// Bound to the save action. The command parameter must be the StackPanel to export.
        /// </summary>
        public ICommand SaveCommand { get; }
        // Общая таблица информации
        public ObservableCollection<CommonInfo> Parameters
        {
            get { return _Parameters; }
            set { SetProperty(ref _Parameters, value); }
        }
        // Общая таблица информации
        public ObservableCollection<CommonInfo> Parameters1
        {
            get { return _Parameters1; }
            set { SetProperty(ref _Parameters1, value); }
        }
        public ObservableCollection<CommonInfo> Ray1
        {
            get { return _Ray1; }
            set { SetProperty(ref _Ray1, value); }
        }
        public ObservableCollection<CommonInfo> Ray2
        {
            get { return _Ray2; }
            set { SetProperty(ref _Ray2, value); }
        }
        public ObservableCollection<CommonInfo> Ray3
        {
            get { return _Ray3; }
            set { SetProperty(ref _Ray3, value); }
        }
        public ObservableCollection<CommonInfo> Ray4
        {
            get { return _Ray4; }
            set { SetProperty(ref _Ray4, value); }
        }
        public ObservableCollection<CommonInfo> Ray5
        {
            get { return _Ray5; }
            set { SetProperty(ref _Ray5, value); }
        }
        public ObservableCollection<CommonInfo> Ray6
        {
            get { return _Ray6; }
            set { SetProperty(ref _Ray6, value); }
        }
        public ObservableCollection<CommonInfo> Ray7
        {
            get { return _Ray7; }
            set { SetProperty(ref _Ray7, value); }
        }
        public ObservableCollection<CommonInfo> Ray8
        {
            get { return _Ray8; }
            set { SetProperty(ref _Ray8, value); }
        }
        // накопительный расход  
        public ObservableCollection<CommonInfo> SumRate
        {
            get { return _SumRate; }
            set { SetProperty(ref _SumRate, value); }
        }

        // Калибровочная характеристика
        public ObservableCollection<CommonInfo> FlowRate
        {
            get { return _FlowRate; }
            set { SetProperty(ref _FlowRate, value); }
        }

        public ObservableCollection<CommonInfo> FlowRateValue
        {
            get { return _FlowRateValue; }
            set { SetProperty(ref _FlowRateValue, value); }
        }

        public ObservableCollection<CommonInfo> Soft
        {
            get { return _Soft; }
            set { SetProperty(ref _Soft, value); }
        }
        public ObservableCollection<CommonInfo> PulseOut1
        {
            get { return _PulseOut1; }
            set { SetProperty(ref _PulseOut1, value); }
        }

        public ObservableCollection<CommonInfo> PulseOut2
        {
            get { return _PulseOut2; }
            set { SetProperty(ref _PulseOut2, value); }
        }

        public ObservableCollection<CommonInfo> AnalogIn1
        {
            get { return _AnalogIn1; }
            set { SetProperty(ref _AnalogIn1, value); }
        }
        public ObservableCollection<CommonInfo> AnalogIn2
        {
            get { return _AnalogIn2; }
            set { SetProperty(ref _AnalogIn2, value); }
        }

        public ObservableCollection<CommonInfo> AnalogOut1
        {
            get { return _AnalogOut1; }
            set { SetProperty(ref _AnalogOut1, value); }
        }

        public ObservableCollection<CommonInfo> Ethernet
        {
            get { return _Ethernet; }
            set { SetProperty(ref _Ethernet, value); }
        }

        public ObservableCollection<CommonInfo> RS485_1
        {
            get { return _RS485_1; }
            set { SetProperty(ref _RS485_1, value); }
        }
        public ObservableCollection<CommonInfo> RS485_2
        {
            get { return _RS485_2; }
            set { SetProperty(ref _RS485_2, value); }
        }

        public double Height1
        {
            get { return _height1; }
            set { SetProperty(ref _height1, value); }
        }
        #endregion    

        #region Constructors
        /// <summary>
        /// Every collection is created before Init runs, because the table builders only call Add
        /// on them. A collection left null would throw as soon as its builder ran.
        /// </summary>
        public GeneralInfoViewModel(IUnityContainer Unity,IModbus modbus, INotificationService Notification) : base(Unity)
        {
            _modbus = modbus;
            _container = Unity;
            notification = Notification;
           
         
            Parameters = new ObservableCollection<CommonInfo>();
            //Справочная характеристика расходомера:
            Parameters1 = new ObservableCollection<CommonInfo>();

            // The eight ray collections start empty. InitRays later swaps some of them for filled
            // collections through their setters.
            Ray1 = new ObservableCollection<CommonInfo>();
            Ray2 = new ObservableCollection<CommonInfo>();
            Ray3 = new ObservableCollection<CommonInfo>();
            Ray4 = new ObservableCollection<CommonInfo>();
            Ray5 = new ObservableCollection<CommonInfo>();
            Ray6 = new ObservableCollection<CommonInfo>();
            Ray7 = new ObservableCollection<CommonInfo>();
            Ray8 = new ObservableCollection<CommonInfo>();


            // Накопительный расход
            SumRate = new ObservableCollection<CommonInfo>();
            // Таблица калибровочной характеристики 
            FlowRate = new ObservableCollection<CommonInfo>();

            FlowRateValue = new ObservableCollection<CommonInfo>();
            // Программное обеспечение
            Soft = new ObservableCollection<CommonInfo>();
            // Параметры выходов Pulse1
            PulseOut1 = new ObservableCollection<CommonInfo>();
            // Параметры выходов Pulse2
            PulseOut2 = new ObservableCollection<CommonInfo>();
            // Параметры выходов AnalogIn_1
            AnalogIn1 = new ObservableCollection<CommonInfo>();
            // Параметры выходов AnalogIn_2
            AnalogIn2 = new ObservableCollection<CommonInfo>();
            // Параметры выходов AnalogOut_1
            AnalogOut1 = new ObservableCollection<CommonInfo>();
            // Параметры Ethernet
            Ethernet = new ObservableCollection<CommonInfo>();
            // Параметры RS-485
            RS485_1 = new ObservableCollection<CommonInfo>();
            RS485_2 = new ObservableCollection<CommonInfo>();

            // инициализация команд
            SaveCommand = new DelegateCommand<StackPanel>(SaveControlToXps3);
            // Инициализация
            Init();
        }

        /// <summary>
        /// Async void, called from the constructor. The code before the first await runs during
        /// construction, and the tables fill only once the device read completes. If Dic comes back
        /// null, every table stays empty.
        /// </summary>
        public async void Init()
        {
            Dic = await ReadDataForReport();
          
            if (Dic!=null)
            {
               
                int i = 0;
                // If the key is missing or not numeric, TryParse sets i to 0. NumInterface then
                // keeps -1 and isFlagman stays false.
                if (int.TryParse(GetValue("IsFlagman"), out i))
                {
                    NumInterface = i;
                }
                // Example: a value of "257" sets isFlagman and later adds both interface rows in
                // SoftTable. A value of "256" sets isFlagman but SoftTable adds only the first
                // interface row.
                if (i >= 256)
                    isFlagman = true;
            
                //1. Общая информация
                Table1Init();
                //2. Справочная характеристика расходомера
                Table2Init();
                // RaysTotal was set inside ReadDataForReport. It is valid here only because the
                // await above has already finished.
                InitRays(RaysTotal);
                //3. Накопительный расход
                AccumulateRate();
                //4. Калибровочная характеристика
                FlowRateTable();
                // MethodCalibration values 1, 2 and 3 add the fifteen-point table. Any other
                // value, including -1 when the length check failed, leaves FlowRateValue empty.
                if(MethodCalibration==1|| MethodCalibration == 2 || MethodCalibration == 3) FlowRateValueTable();
                //7. Программное обеспечение
                SoftTable();
                //Выходы
                if (!isFlagman && ((Interface == 1) || (Interface == 3) || (Interface == 4) || (Interface == 5) || (Interface == 7)) || isFlagman)
                    PulseOut1Table();
                // For a non-flagship device, the tables built per Interface value are: 1 gives
                // PulseOut1, AnalogIn1 and RS485_1; 2 gives AnalogIn1, AnalogOut1 and RS485_1; 3
                // gives PulseOut1, AnalogOut1 and RS485_1; 4 gives PulseOut1, AnalogIn1 and
                // Ethernet; 5 gives PulseOut1, PulseOut2, RS485_1 and RS485_2; 7 gives PulseOut1,
                // AnalogIn1, AnalogOut1 and RS485_1. Other values build none of them. In each
                // condition && binds tighter than ||, so a flagship device passes every test.
                if (!isFlagman && (Interface == 5)|| isFlagman) PulseOut2Table();

                if ((!isFlagman && ((Interface == 1) || (Interface == 2) || (Interface == 4) || (Interface == 7))) || isFlagman)
                    AnalogIn1Table();
                // Runs only for flagship devices, and after AnalogIn1Table, so its rows follow the
                // AnalogIn1 rows.
                if( isFlagman)
                    AnalogIn2Table();

                if ((!isFlagman && ((Interface == 2) || (Interface == 3) || (Interface == 7))) || isFlagman) AnalogOut1Table();
                if (!isFlagman && (Interface == 4) || isFlagman) EthernetTable();
                if ((!isFlagman && ((Interface == 1) || (Interface == 2) || (Interface == 3) || (Interface == 5) || (Interface == 7))) || isFlagman)
                    RS485_1Table();
                if (!isFlagman && (Interface == 5) || isFlagman) RS485_2Table();
            }
        
        }

       
        #endregion

        #region Methods

        #region Tables
        /// <summary>
        /// Four rows with Color 1 and 2 in turn. Every value comes from GetValue under a fixed key.
        /// </summary>
        private void Table1Init()
        {
            Parameters.Add(new CommonInfo() {  Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.IdName, Column2 = GetValue("IdName"),Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Company,Column4= GetValue("Company"),Column5= Telecom.Flowmeter.Modules.Reports.Properties.Resources.FlowMeterDate,Column6=GetValue("Date"),Color=1});
            Parameters.Add(new CommonInfo() {  Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Serial, Column2 = GetValue("Serial"),Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Adress,Column4= GetValue("Address"),Column5= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Time,Column6=GetValue("Time"),Color=2});
            Parameters.Add(new CommonInfo() { Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.SerialBOI, Column2 = GetValue("SerialBOI"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.City, Column4 = GetValue("City"), Column5 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.CheckSum, Column6 = GetValue("CheckSum"), Color = 1 });
            // The fourth row has no third label/value pair, so Column5 and Column6 are set to
            // empty strings.
            Parameters.Add(new CommonInfo() { Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.SerialMP, Column2 = GetValue("SerialMeasure"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Country, Column4 = GetValue("Country"), Column5="",Column6="", Color = 2 });
        }
        /// <summary>
        /// Seven four-column rows, all with Width 300. The first row has Color 11 and carries only
        /// the title in Column1.
        /// </summary>
        private void Table2Init()
        {
            Parameters1.Add(new CommonInfo() { Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.GeneralInfo, Column2 = "", Column3 = "", Column4 = "", Color = 11, Width=300 });
            Parameters1.Add(new CommonInfo() { Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.DeviceType, Column2 = GetValue("DeviceType"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.InnerDiameter, Column4 = GetValue("InnerDiameter"), Color = 1, Width = 300 });
            Parameters1.Add(new CommonInfo() { Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.IdName, Column2 = GetValue("IdName"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.FlowRateMin, Column4 = GetValue("RateMin"), Color = 2, Width = 300 });
            Parameters1.Add(new CommonInfo() { Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.RegisterCardNumber, Column2 = GetValue("NumCardReg"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.PollingFrequency, Column4 = GetValue("FreqQuiz"), Color = 1, Width = 300 });
            Parameters1.Add(new CommonInfo() { Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.InterfaceNumber, Column2 = GetValue("NumInterface"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.MethodicSC, Column4 = GetValue("Methodic"), Color = 2, Width = 300 });
            Parameters1.Add(new CommonInfo() { Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.RayConfig, Column2 = GetValue("ConfigRays"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.MethodMassFlow, Column4 = GetValue("MethodMassFlow"), Color = 1, Width = 300 });
            // The last row fills only the right-hand pair, so the left cells are empty strings.
            Parameters1.Add(new CommonInfo() { Column1 = "", Column2 = "", Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.DensityMethod, Column4 = GetValue("DensityMethodic"), Color = 2, Width = 300 });
        }

        /// <summary>
        /// Returns a new six-row collection for ray i instead of filling an existing one. Every key
        /// is built from the ray number: for i = 2 the lookups are "Ray2Serial1A", "Ray2Frequency",
        /// "Ray2Excitation" and so on. The title row joins the Ray resource text with the number.
        /// </summary>
        private ObservableCollection<CommonInfo> RayInfo(int i)
        {
 return           new ObservableCollection<CommonInfo>() {
                    new CommonInfo() {Column1=Telecom.Flowmeter.Modules.Reports.Properties.Resources.Ray+ i.ToString(),Column2="",Column3="",Column4="",Column5="",Column6="",Color=11},
            new CommonInfo() {  Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.SerialSensorA, Column2 = GetValue($"Ray{i}Serial1A"),Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Frequency,Column4=GetValue($"Ray{i}Frequency"),Column5=Telecom.Flowmeter.Modules.Reports.Properties.Resources.PeriodsExcitement,Column6=GetValue($"Ray{i}Excitation"),Color=1},
            new CommonInfo() {  Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.SerialSensorB, Column2 = GetValue($"Ray{i}Serial1B"),Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Angle_,Column4=GetValue($"Ray{i}Corner"),Column5=Telecom.Flowmeter.Modules.Reports.Properties.Resources.DampingPeriods,Column6=GetValue($"Ray{i}Damping"),Color=2},
            new CommonInfo() {  Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.SensorSizeA, Column2 = GetValue($"Ray{i}SizeA"),Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Lenght_,Column4=GetValue($"Ray{i}Length"),Column5=Telecom.Flowmeter.Modules.Reports.Properties.Resources.Delay,Column6=GetValue($"Ray{i}Delay"),Color=1},
            new CommonInfo() {  Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.SensorSizeB, Column2 =GetValue($"Ray{i}SizeB"),Column3="",Column4="",Column5=Telecom.Flowmeter.Modules.Reports.Properties.Resources.PolaritySignal,Column6=GetValue($"Ray{i}SignalPolar"),Color=2},
            new CommonInfo() {  Column1 ="", Column2 = "",Column3="",Column4="",Column5=Telecom.Flowmeter.Modules.Reports.Properties.Resources.PolarityDampingSignal,Column6=GetValue($"Ray{i}SignalDempf"),Color=1},
        };
        }

        // Накопительный расход
        private void AccumulateRate()
        {
            // All five rows use Width 400 and three columns. The title row with Color 11 comes
            // first, then the forward/reverse column labels.
            SumRate.Add(new CommonInfo() {Width=400, Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.AccumulatedExpense, Column2 = "",Column3="",Color=11});
            SumRate.Add(new CommonInfo() {Width=400, Column1 = "",Column2= Telecom.Flowmeter.Modules.Reports.Properties.Resources.ForwardDirection,Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.ReverseDirection,Color=1});
            // Each value row puts the forward-direction key in Column2 and the reverse-direction
            // key in Column3, under the labels of the previous row.
            SumRate.Add(new CommonInfo() {Width=400, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.VolumeFlowOC, Column2=GetValue("VRateForwardWC"), Column3=GetValue("VRateReverseWC"),Color=2 });
            SumRate.Add(new CommonInfo() {Width=400, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.VolumeFlowSC, Column2=GetValue("VRateForwardSC"), Column3=GetValue("VRateReverseSC"),Color=2 });
            SumRate.Add(new CommonInfo() {Width=400, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.MassFlow, Column2=GetValue("MRateForward"), Column3=GetValue("MRateReverse"),Color=2 });
        }
        // Калибровочная таблица
        private void FlowRateTable()
        {
            // Always built when the dictionary exists. It has a title row and one row pairing the
            // method with the correction factor.
            FlowRate.Add(new CommonInfo() { Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Calibration_,Column2="",Column3="",Column4="",Color=11});          
            FlowRate.Add(new CommonInfo() {  Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Method_,Column2=GetValue("Method"),Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.CalibreCoefficient, Column4=GetValue("CorFactor"),Color=2 });

        }
        // Калибровочная таблица
        private void FlowRateValueTable()
        {
            // Produces 17 rows: this header, fifteen numbered points whose keys end in the point
            // number, and a checksum row. Every row uses Color 1.
            FlowRateValue.Add(new CommonInfo() { Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Point, Column2 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Gage, Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Measured, Column4 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Deviation1, Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "1", Column2 = GetValue("EtalonPoint1"), Column3 = GetValue("MeasuredPoint1"), Column4 = GetValue("Deviation1"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "2", Column2 = GetValue("EtalonPoint2"), Column3 = GetValue("MeasuredPoint2"), Column4 = GetValue("Deviation2"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "3", Column2 = GetValue("EtalonPoint3"), Column3 = GetValue("MeasuredPoint3"), Column4 = GetValue("Deviation3"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "4", Column2 = GetValue("EtalonPoint4"), Column3 = GetValue("MeasuredPoint4"), Column4 = GetValue("Deviation4"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "5", Column2 = GetValue("EtalonPoint5"), Column3 = GetValue("MeasuredPoint5"), Column4 = GetValue("Deviation5"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "6", Column2 = GetValue("EtalonPoint6"), Column3 = GetValue("MeasuredPoint6"), Column4 = GetValue("Deviation6"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "7", Column2 = GetValue("EtalonPoint7"), Column3 = GetValue("MeasuredPoint7"), Column4 = GetValue("Deviation7"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "8", Column2 = GetValue("EtalonPoint8"), Column3 = GetValue("MeasuredPoint8"), Column4 = GetValue("Deviation8"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "9", Column2 = GetValue("EtalonPoint9"), Column3 = GetValue("MeasuredPoint9"), Column4 = GetValue("Deviation9"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "10", Column2 = GetValue("EtalonPoint10"), Column3 = GetValue("MeasuredPoint10"), Column4 = GetValue("Deviation10"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "11", Column2 = GetValue("EtalonPoint11"), Column3 = GetValue("MeasuredPoint11"), Column4 = GetValue("Deviation11"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "12", Column2 = GetValue("EtalonPoint12"), Column3 = GetValue("MeasuredPoint12"), Column4 = GetValue("Deviation12"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "13", Column2 = GetValue("EtalonPoint13"), Column3 = GetValue("MeasuredPoint13"), Column4 = GetValue("Deviation13"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "14", Column2 = GetValue("EtalonPoint14"), Column3 = GetValue("MeasuredPoint14"), Column4 = GetValue("Deviation14"), Color = 1 });
            FlowRateValue.Add(new CommonInfo() { Column1 = "15", Column2 = GetValue("EtalonPoint15"), Column3 = GetValue("MeasuredPoint15"), Column4 = GetValue("Deviation15"), Color = 1 });
            // The closing row sets only Column1 to Column3. Column4 is never assigned here.
            FlowRateValue.Add(new CommonInfo() { Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.ChecksumCalibration, Column2 = GetValue("CheckSummCalibr"), Column3 = "", Color = 1 });
        }
        // Программное обеспечение
        private void SoftTable()
        {
            // Four columns: a title row, a header row, then one row each for the solver, meter and
            // display software, with ID, version and date/time.
            Soft.Add(new CommonInfo() {  Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.IntSoftware,Column2="",Column3="",Column4="",Color=11});
            // The fourth header label is a literal string, while the other labels come from
            // resources.
            Soft.Add(new CommonInfo() {  Column1 = "",Column2= Telecom.Flowmeter.Modules.Reports.Properties.Resources.SoftwareId,Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Version,Column4= "Дата, время",Color=1});
            Soft.Add(new CommonInfo() {  Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Calculator,Column2=GetValue("SolverIDSoft"),Column3=GetValue("SolverVersion"),Column4=GetValue("SolverDateTime"),Color=2});
            Soft.Add(new CommonInfo() {  Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Meter,Column2=GetValue("MeterIDSoft"),Column3=GetValue("MeterVersion"),Column4=GetValue("MeterDateTime"),Color=2});
            Soft.Add(new CommonInfo() {  Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Display,Column2=GetValue("DisplayIDSoft"),Column3=GetValue("DisplayVersion"),Column4=GetValue("DisplayDateTime"),Color=2});
            // Interface software rows appear only for flagship devices. They are appended after
            // the three fixed rows.
            if (isFlagman)
            {
                Soft.Add(new CommonInfo() { Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Interface1, Column2 = GetValue("I1IDSoft"), Column3 = GetValue("I1Version"), Column4 = GetValue("I1DateTime"), Color = 2 });
                // Needs NumInterface strictly above 256. A value of exactly 256 makes the device a
                // flagship but adds only the first interface row.
                if(NumInterface > 256)
                    Soft.Add(new CommonInfo() { Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Interface2, Column2 = GetValue("I2IDSoft"), Column3 = GetValue("I2Version"), Column4 = GetValue("I2DateTime"), Color = 2 });
            }

        }
        // Pulse1 Выходы
        private void PulseOut1Table()
        {
            // Title row plus two value rows, all with Width 300. Each value row pairs a parameter
            // with a factor or a mode with a maximum frequency.
            PulseOut1.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.PulseOut1, Column2 = "", Column3 = "", Column4 = "", Color = 11 });
            PulseOut1.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Parameter, Column2 = GetValue("PulseOut1Param"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.ImpulseFactor, Column4 = GetValue("PulseOut1Factor"), Color = 2 });
            PulseOut1.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Mode, Column2 = GetValue("PulseOut1Mode"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.FrequencyMax, Column4 = GetValue("Pulse1Frequency"), Color = 2 });
        }
        // Pulse2 Выходы
        private void PulseOut2Table()
        {
            // Same layout as PulseOut1Table but reads the PulseOut2 keys.
            PulseOut2.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.PulseOut2, Column2 = "", Column3 = "", Column4 = "", Color = 11 });
            PulseOut2.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Parameter, Column2 = GetValue("PulseOut2Param"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.ImpulseFactor, Column4 = GetValue("PulseOut2Factor"), Color = 2 });
            PulseOut2.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Mode, Column2 = GetValue("PulseOut2Mode"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.FrequencyMax, Column4 = GetValue("Pulse2Frequency"), Color = 2 });
        }

        // Выходы 
        private void AnalogIn1Table()
        {
            // The title row is always added. The rest of the table depends on the channel type
            // text read from the device.
            AnalogIn1.Add(new CommonInfo() {Width=300,Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.AnalogIn,Column2="",Column3="",Column4="",Color=11});
            // Compares the looked-up text with a fixed literal. Any other text, including a null
            // from a missing key, takes the else branch.
            if (GetValue("AIn1Type") == "Цифровой")
            {
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.ChannelType, Column2 = GetValue("AIn1Type"), Column3 = "", Column4 = "", Color = 1 });
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = "", Column2 = "", Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.AddressSensor1, Column4 = GetValue("AIn1Addr1"), Color = 2 });
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = "", Column2 = "", Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.AddressSensor2, Column4 = GetValue("AIn1Addr2"), Color = 2 });
            }
            else
            {
                // This branch adds four rows after the title: type with zero offset, unit with
                // gain, then the low and high limits. The first branch adds three rows: the type,
                // then two sensor addresses.
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.ChannelType, Column2 = GetValue("AIn1Type"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.ZeroOffset, Column4 = GetValue("AIn1Shift0"), Color = 1 });
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.UnitMeasure, Column2 = GetValue("AIn1Unit"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Gain, Column4 = GetValue("AIn1Gain"), Color = 2 });
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.LowLimit, Column2 = GetValue("AIn1Low"), Column3 = "", Column4 = "", Color = 2 });
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.HightLimit, Column2 = GetValue("AIn1Uper"), Column3 = "", Column4 = "", Color = 2 });
            }
        }

        // Выходы 
        private void AnalogIn2Table()
        {
            // Reads the AIn2 keys but appends its rows to AnalogIn1, after the rows AnalogIn1Table
            // already added.
            AnalogIn1.Add(new CommonInfo() { Width = 300, Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.AnalogIn2, Column2 = "", Column3 = "", Column4 = "", Color = 11 });
            // Same test as in AnalogIn1Table, applied to the second channel's type key.
            if (GetValue("AIn2Type") == "Цифровой")
            {
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.ChannelType, Column2 = GetValue("AIn2Type"), Column3 = "", Column4 = "", Color = 1 });
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = "", Column2 = "", Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.AddressSensor1, Column4 = GetValue("AIn2Addr1"), Color = 2 });
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = "", Column2 = "", Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.AddressSensor2, Column4 = GetValue("AIn2Addr2"), Color = 2 });
            }
            else
            {
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.ChannelType, Column2 = GetValue("AIn2Type"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.ZeroOffset, Column4 = GetValue("AIn2Shift0"), Color = 1 });
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.UnitMeasure, Column2 = GetValue("AIn2Unit"), Column3 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.Gain, Column4 = GetValue("AIn2Gain"), Color = 2 });
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.LowLimit, Column2 = GetValue("AIn2Low"), Column3 = "", Column4 = "", Color = 2 });
                AnalogIn1.Add(new CommonInfo() { Width = 300, Column1 = Telecom.Flowmeter.Modules.Reports.Properties.Resources.HightLimit, Column2 = GetValue("AIn2Uper"), Column3 = "", Column4 = "", Color = 2 });
            }
        }
        // Выходы 
        private void AnalogOut1Table()
        {
            // Ten rows with Width 300: a title row, five rows of identification, calibration and
            // tag data, and four variable rows.
            AnalogOut1.Add(new CommonInfo() {Width=300,Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.AnalogOut1,Column2="",Column3="",Column4="",Color=11});
            AnalogOut1.Add(new CommonInfo() {Width=300,Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.ManufacturerID,Column2=GetValue("AOut1IDMan"),Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.ZeroOffset,Column4=GetValue("AOut1Shft0"),Color=2});
            AnalogOut1.Add(new CommonInfo() {Width=300,Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.DeviceType,Column2=GetValue("AOut1Type"),Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Gain,Column4=GetValue("AOut1Gain"),Color=2});
            AnalogOut1.Add(new CommonInfo() {Width=300,Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.DeviceID,Column2=GetValue("AOut1ID"),Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.AlarmLevel,Column4=GetValue("AOut1LvlAlarm"),Color=2});
            AnalogOut1.Add(new CommonInfo() {Width=300,Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.ShortAddress,Column2=GetValue("AOut1ShAdr"),Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.ShortTag,Column4=GetValue("AOut1ShortTag"),Color=2});
            AnalogOut1.Add(new CommonInfo() {Width=300,Column1="",Column2="",Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.LongTag,Column4=GetValue("AOut1LongTag"),Color=2});
            // Column3 joins the low and high keys with a hyphen. For example, "0" and "100" give
            // "0-100". A missing key contributes an empty string, because string concatenation
            // treats null as empty.
            AnalogOut1.Add(new CommonInfo() {Width=300,Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Value1,Column2=GetValue("AOut1Var1"),Column3=GetValue("AOut1VarVal1L")+"-"+GetValue("AOut1VarVal1H"),Column4="",Color=2});
            AnalogOut1.Add(new CommonInfo() {Width=300,Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Value2,Column2=GetValue("AOut1Var2"),Column3=GetValue("AOut1VarVal2L")+"-"+GetValue("AOut1VarVal2H"),Column4="",Color=2});
            AnalogOut1.Add(new CommonInfo() {Width=300,Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Value3,Column2=GetValue("AOut1Var3"),Column3=GetValue("AOut1VarVal3L")+"-"+GetValue("AOut1VarVal3H"),Column4="",Color=2});
            AnalogOut1.Add(new CommonInfo() {Width=300,Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Value4,Column2=GetValue("AOut1Var4"),Column3=GetValue("AOut1VarVal4L")+"-"+GetValue("AOut1VarVal4H"),Column4="",Color=2});
        }
        // Выходы 
        private void EthernetTable()
        {
            // Two columns only. The title and the MAC and IP labels are literal strings, and the
            // port label comes from resources.
            Ethernet.Add(new CommonInfo() {  Column1 = "Ethernet", Column2 = "", Color = 11 });
            Ethernet.Add(new CommonInfo() { Column1 = "MAC-адрес", Column2 = GetValue("EthernetMAC"), Color = 2 });
            Ethernet.Add(new CommonInfo() { Column1 = "IP-адрес", Column2 = GetValue("EthernetIP"), Color = 2 });
            Ethernet.Add(new CommonInfo() { Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Port, Column2 = GetValue("EthernetPort"), Color = 2 });
        }
        // Выходы 
        private void RS485_1Table()
        {
            // Title row plus three rows with Width 300. Each row pairs a link setting on the left
            // with a framing or termination setting on the right.
            RS485_1.Add(new CommonInfo() {  Column1 = "RS-485/1", Column2 = "", Column3 = "", Column4 = "", Color = 11,Width=300 });
            RS485_1.Add(new CommonInfo() { Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Mode, Column2 = GetValue("RS485_1Mode"), Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Bits, Column4 = GetValue("RS485_1Parity"), Color = 2 ,Width=300});
            RS485_1.Add(new CommonInfo() { Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Address, Column2 = GetValue("RS485_1Adr"), Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.StopBits, Column4 = GetValue("RS485_1Stop"), Color = 2 ,Width = 300});
            RS485_1.Add(new CommonInfo() { Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Speed, Column2 = GetValue("RS485_1Speed"), Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.TermResistor, Column4 = GetValue("RS485_1Term"), Color = 2 , Width = 300});
        }

        private void RS485_2Table()
        {
            // Same layout as RS485_1Table but reads the RS485_2 keys.
            RS485_2.Add(new CommonInfo() {  Column1 = "RS-485/2", Column2 = "", Column3 = "", Column4 = "", Color = 11, Width = 300 });
            RS485_2.Add(new CommonInfo() { Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Mode, Column2 = GetValue("RS485_2Mode"), Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Bits, Column4 = GetValue("RS485_2Parity"), Color = 2, Width = 300 });
            RS485_2.Add(new CommonInfo() { Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Address, Column2 = GetValue("RS485_2Adr"), Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.StopBits, Column4 = GetValue("RS485_2Stop"), Color = 2, Width = 300 });
            RS485_2.Add(new CommonInfo() { Column1= Telecom.Flowmeter.Modules.Reports.Properties.Resources.Speed, Column2 = GetValue("RS485_2Speed"), Column3= Telecom.Flowmeter.Modules.Reports.Properties.Resources.TermResistor, Column4 = GetValue("RS485_2Term"), Color = 2, Width = 300 });
        }
        #endregion
        // Чение данные из нового прибора
        private async Task<Dictionary<string, string>> ReadDataForReport()
        {
            // Any exception from the reader, including indexing into a shorter array or a null
            // result, is caught and turned into a null return. Init then builds nothing.
            try
            {
                // A new reader is created on each call, using the injected Modbus and notification
                // services.
                reader = new DataReader(_modbus,notification);
                Serial = reader.Serial;
                byte[] ret = await reader.ReadReportFromDevice();

                // The three selector bytes are read only when the byte count equals twice
                // reader.LenghtReport. Otherwise RaysTotal, MethodCalibration and Interface keep
                // their defaults, but the dictionary is still built from whatever was read.
                if (ret.Length == reader.LenghtReport * 2)
                {
                    // Each selector is one byte taken at a fixed offset in the raw block, so each
                    // holds a value from 0 to 255.
                    RaysTotal = ret[446] ;
                    MethodCalibration = ret[804];
                    Interface = ret[444];
                }
                // The dictionary that GetValue uses for every table cell comes from here.
                return reader.CreateDictionary(ret);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up a report key. When the key is absent, TryGetValue sets temp to null, so the
        /// cell gets null. The catch returns an empty string only if the lookup itself throws, for
        /// example when the key is null.
        /// </summary>
        private string GetValue(string key)
        {
            try
            {
                string temp = "???";
                Dic.TryGetValue(key, out temp);
              
                return temp;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Asks for a PDF file name and, if the user confirms, passes the panel and the serial
        /// number to the converter. The region reload that follows runs whether or not the dialog
        /// was confirmed.
        /// </summary>
        private void SaveControlToXps3(StackPanel stackPanel)
        {
            // The filter allows only .pdf, and AddExtension appends ".pdf" when the typed name has
            // no extension.
            var dialog = new SaveFileDialog
            {
                Filter = "PDF Files (*.pdf)|*.pdf",
                DefaultExt = "pdf",
                AddExtension = true
            };

            
            Size PageSize = new Size(1169, 827);
            StackPanel cloneStackPanel = new StackPanel();
            cloneStackPanel = stackPanel;

            
            // ShowDialog returns a nullable bool, so comparing with true treats both cancel
            // (false) and null as no save.
            if (dialog.ShowDialog() == true)
            {
                StackPanelToPdfConverter converter = new StackPanelToPdfConverter();
                converter.SaveStackPanelAsPdf(cloneStackPanel, dialog.FileName,Serial);
            }
            // Indexing Regions throws if "MainContentMiddleRegion" is not registered with the
            // region manager.
            var region = base.RegionManager.Regions["MainContentMiddleRegion"];
            // Removes the first GeneralInfoView hosted in the region. Region.Remove throws when
            // given null, which happens if no such view is present.
            region.Remove(region.Views.FirstOrDefault(v => v is GeneralInfoView));
            // Registers the view-model type with no lifetime manager, which in Unity means a new
            // instance is resolved each time.
            _container.RegisterType<GeneralInfoViewModel>();
            // Navigates back to GeneralInfoView after the old view has been removed, so the region
            // shows a freshly created view.
            RegionManager.RequestNavigate("MainContentMiddleRegion", "GeneralInfoView");
        }
      
        /// <summary>
        /// Fills ray tables according to a case value rather than counting up to it. Any value
        /// outside 1 to 6, including the default 0, leaves all eight collections empty.
        /// </summary>
        private void InitRays(int Rays)
        {
            switch (Rays)
            {
                // Case 1 fills only Ray1, and cases 2 and 4 fill Ray1 and Ray2.
                case 1:
                    Ray1 = RayInfo(1);
                    break;
                case 2:
                    Ray1 = RayInfo(1);
                    Ray2 = RayInfo(2);
                    break;
                // Cases 3 and 5 both fill Ray1 through Ray4.
                case 3:
                    Ray1 = RayInfo(1);
                    Ray2 = RayInfo(2);
                    Ray3 = RayInfo(3);
                    Ray4 = RayInfo(4);
                    break;
                case 4:
                    Ray1 = RayInfo(1);
                    Ray2 = RayInfo(2);
                    break;
                case 5:
                    Ray1 = RayInfo(1);
                    Ray2 = RayInfo(2);
                    Ray3 = RayInfo(3);
                    Ray4 = RayInfo(4);
                    break;
                // Case 6 is the only case that fills all eight ray tables.
                case 6:
                    Ray1 = RayInfo(1);
                    Ray2 = RayInfo(2);
                    Ray3 = RayInfo(3);
                    Ray4 = RayInfo(4);
                    Ray5 = RayInfo(5);
                    Ray6 = RayInfo(6);
                    Ray7 = RayInfo(7);
                    Ray8 = RayInfo(8);
                    break;
            }
        }
        #endregion
    }
}
