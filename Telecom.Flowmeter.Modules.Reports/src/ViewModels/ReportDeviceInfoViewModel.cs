/*
 * Builds the tables of a device-information report from the Modbus registers of the connected
 * flowmeter and exposes them as bindable lists. Init drives everything. CreateDictionary first
 * reads each register into the Parameter string map. GetDeviceInfo and the parameter,
 * transducer-serial, counter and meter lists are then filled from that map by key.
 * GetParametersRays reads the path-configuration register to set the column header labels, the
 * column width and which ray columns are visible. Init runs from the constructor and again on
 * every IsActive assignment, and any exception inside it is shown through the notification
 * service.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Telecom.Flowmeter.Modules.Reports.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common;
using Telecom.Flowmeter.Modules.Reports.Properties;

namespace Telecom.Flowmeter.Modules.Reports.ViewModels
{
    /// <summary>
    /// View model for the device-information report page. Its public list properties are rebuilt as
    /// a whole on each Init, and the column properties are rewritten on each GetParametersRays
    /// call.
    /// </summary>
    internal class ReportDeviceInfoViewModel : BindableBase
    {
        #region Fields

        List<BasicDeviceInfoItem> _DeviceInfo;
        List<ParametersDevice> _Parameters;
        List<TransdusersSerialNumbers> _TransducersSerialA;
        List<TransdusersSerialNumbers> _TransducersSerialB;

        List<CounterValues> _CounterValues;
        List<MeterValues> _MeterValues;

        
        private bool _IsTransducer8_16;
        private bool _isActive;
        private IModbus _modbusService;
        private INotificationService _notificationService;
        /// <summary>
        /// String cache of formatted register values, filled by CreateDictionary and read by key
        /// through GetParameter(string). Every list built in Init depends on it being filled first.
        /// </summary>
        private Dictionary<string, string> Parameter;
        private string _Column1Name;
        private string _Column2Name;
        private string _Column3Name;
        private string _Column4Name;
        private string _Column5Name;
        private string _Column6Name;
        private string _Column7Name;
        private string _Column8Name;
        private const int TotalRays = 8;
        /// <summary>
        /// Visibility flags for the ray columns, indexed from 0. GetTransducersSerialA sets the
        /// first N entries to true, where N is the current path count, which never exceeds
        /// TotalRays. Entries are only ever set to true and none are reset, so they keep their
        /// value across later Init calls.
        /// </summary>
        bool[] _isVisibleRay;


        /// <summary>
        /// Total width shared out among the visible ray columns. For example, 4 paths give each
        /// column 560 / 4 = 140.
        /// </summary>
        const double WidthColumnDefault = 560d;

        double _WidthColumns;


        /// <summary>
        /// Path counts produced by the TypeOfPath map in GetParametersRays. Path2Cross (5) and
        /// Path4Cross (6) choose the cross-layout column labels. Every other count uses the direct
        /// labels.
        /// </summary>
        const int Path1Direct = 1;
        const int Path2Direct = 2;
        const int Path4Direct = 4;
        const int Path2Cross = 5;
        const int Path4Cross = 6;
        const int Path8Cross = 8;
        #endregion

        /// <summary>
        /// _isVisibleRay and Parameter are allocated before Init because Init writes into both. A
        /// failure during this first Init is reported through the notification service and does not
        /// stop construction.
        /// </summary>
        public ReportDeviceInfoViewModel(IModbus modbusService, INotificationService notificationService)
        {
            _modbusService = modbusService;
            _notificationService = notificationService;
            _isVisibleRay = new bool[TotalRays];
            Parameter = new Dictionary<string, string>();
            Init();
            
        }

        void ReportDeviceInfoViewModel_IsActiveChanged(object sender, EventArgs e)
        {
            Init();
        }

        /// <summary>
        /// Finds the register whose code matches and whose prefix equals prefix, then formats its
        /// value with format through ModbusConverter. A null prefix matches only registers that
        /// have no prefix. If no register matches, FirstOrDefault gives null and dereferencing it
        /// throws. Any exception, including one from the type lookup or conversion, is swallowed
        /// and the method returns an empty string. A report field is therefore blank, never an
        /// error, when a register is missing.
        /// </summary>
        string GetParameterValue(RegisterCodeEnum code, string format = "", string prefix = null)
        {
            try
            {
                var Register = _modbusService.ConnectedDevice.Registers.FirstOrDefault(a => a.RegisterCode?.Code == code
                &&a.RegisterCodePrefix==prefix);

                // The register's type code is resolved by name with Type.GetType. If the name does
                // not resolve, GetType returns null, and the conversion is expected to fail into
                // the catch.
                var type = Type.GetType(Register.RegisterType.Code);
                return ModbusConverter.ConvertToString1(Register.Value, type, format);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Reads a register by code through GetRegisterByCode, without the prefix filter, and
        /// converts its value to T. Any failure returns default(T), which is 0 for the numeric
        /// types used here. GetParametersRays and the reverse impulse factor depend on that 0.
        /// </summary>
        T GetParameter<T>(RegisterCodeEnum parameter)
        {
            try {
                if (typeof(T) != null) {
                    return (T)_modbusService.GetRegisterByCode(parameter).Value.Convert1(typeof(T));
                }
            }
            catch {

            }

            return default(T);
        }

        /// <summary>
        /// Looks up a cached value by key. A key that was never added makes the indexer throw
        /// KeyNotFoundException, which becomes an empty string. A misspelled key therefore shows as
        /// a blank field, not as an error.
        /// </summary>
        string GetParameter(string Key)
        {
            try
            {
                return Parameter[Key];
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Refills the cache in a fixed order from the device registers. It must run before
        /// anything that reads through GetParameter(string). Exceptions from GetRegime are not
        /// caught in this method, so they abort the fill partway and reach Init's handler.
        /// </summary>
        Dictionary<string, string> CreateDictionary()
        {
            // Clear is required because Init runs many times and Dictionary.Add throws on a
            // duplicate key.
            Parameter.Clear();
            Parameter.Add("IdentificationDeviceTag", GetParameterValue(RegisterCodeEnum.IdentificationDeviceTag));
            Parameter.Add("IdentificationDeviceDescription", GetParameterValue(RegisterCodeEnum.IdentificationDeviceDescription));
            Parameter.Add("IdentificationStationName", GetParameterValue(RegisterCodeEnum.IdentificationStationName));
            Parameter.Add("IdentificationSerialElectronics", GetParameterValue(RegisterCodeEnum.IdentificationSerialElectronics));
            Parameter.Add("IdentificationSerialMeterbody", GetParameterValue(RegisterCodeEnum.IdentificationSerialMeterbody));
            Parameter.Add("IdentificationCompany", GetParameterValue(RegisterCodeEnum.IdentificationCompany));
            Parameter.Add("IdentificationAddress", GetParameterValue(RegisterCodeEnum.IdentificationAddress));
            Parameter.Add("IdentificationZipCode", GetParameterValue(RegisterCodeEnum.IdentificationZipCode));
            Parameter.Add("IdentificationCountry", GetParameterValue(RegisterCodeEnum.IdentificationCountry));
            // The CRC values are formatted with "X" for hexadecimal and given a "0x" prefix. When
            // the register is missing, the stored text is just "0x".
            Parameter.Add("IdentificationAdjustCRC", "0x" + GetParameterValue(RegisterCodeEnum.IdentificationAdjustCRC, "X"));
            Parameter.Add("IdentificationParameterCRC", "0x" + GetParameterValue(RegisterCodeEnum.IdentificationParameterCRC, "X"));
            //Device info
            Parameter.Add("DeviceName", GetParameterValue(RegisterCodeEnum.DeviceName));
            Parameter.Add("SerialNumber", GetParameterValue(RegisterCodeEnum.SerialNumber));
            Parameter.Add("ParameterCRC", GetParameterValue(RegisterCodeEnum.ParameterCRC));
            //Parameters device

            Parameter.Add("DeviceType", GetParameterValue(RegisterCodeEnum.DeviceType));
            Parameter.Add("FirmwareVersion", GetParameterValue(RegisterCodeEnum.FirmwareVersion));
            Parameter.Add("ImpulseFactor", GetParameterValue(RegisterCodeEnum.ImpulseFactor));
            // The reciprocal of the impulse factor is computed in float. For example, a factor of
            // 4 gives "0.25". If the read fails, GetParameter returns 0, and float division by
            // zero gives infinity instead of throwing.
            Parameter.Add("ReverseImpulseFactor", (1f/(float)GetParameter<uint>(RegisterCodeEnum.ImpulseFactor)).ToString());
            Parameter.Add("Diameter", GetParameterValue(RegisterCodeEnum.Diameter));
            Parameter.Add("ModelNamePipeDiameter", GetParameterValue(RegisterCodeEnum.ModelNamePipeDiameter));

            //Counter values
            Parameter.Add("ForwardVolume", GetParameterValue(RegisterCodeEnum.ForwardVolume,"","Mp1"));
            Parameter.Add("ForwardVolumeErr", GetParameterValue(RegisterCodeEnum.ForwardVolumeErr, "", "Mp1"));
            Parameter.Add("ForwardVolumeTotal", GetParameterValue(RegisterCodeEnum.ForwardVolumeTotal, "", "Mp1"));

            Parameter.Add("ReversedVolume", GetParameterValue(RegisterCodeEnum.ReversedVolume, "", "Mp1"));
            Parameter.Add("ReverseVolumeErr", GetParameterValue(RegisterCodeEnum.ReverseVolumeErr, "", "Mp1"));
            Parameter.Add("ReverseVolumeTotal", GetParameterValue(RegisterCodeEnum.ReverseVolumeTotal, "", "Mp1"));


            //Meter
            Parameter.Add("VelocityOfGas", GetParameterValue(RegisterCodeEnum.VelocityOfGas, "", "Mp1"));
            Parameter.Add("SpeedOfSound", GetParameterValue(RegisterCodeEnum.SpeedOfSound, "", "Mp1"));
            Parameter.Add("CorrPressure", GetParameterValue(RegisterCodeEnum.CorrPressure));
            Parameter.Add("CorrTemperature", GetParameterValue(RegisterCodeEnum.CorrTemperature));


            //Process parameters
            Parameter.Add("ProcessParametersPtupdatecycle", GetParameterValue(RegisterCodeEnum.ProcessParametersPtupdatecycle));
            Parameter.Add("ProcessParametersDesignPressure", GetParameterValue(RegisterCodeEnum.ProcessParametersDesignPressure));
            Parameter.Add("ProcessParametersAtmosphericPressure", GetParameterValue(RegisterCodeEnum.ProcessParametersAtmosphericPressure));

            //GPS CORD
            Parameter.Add("GPSLatitude", GetParameterValue(RegisterCodeEnum.GPSLatitude));
            Parameter.Add("GPSLongitude", GetParameterValue(RegisterCodeEnum.GPSLongitude));

            //Other
            Parameter.Add("MetrologyCRC", "0x" + GetParameterValue(RegisterCodeEnum.MetrologyCRC, "X"));
            Parameter.Add("FirmWareCRC", "0x" + GetParameterValue(RegisterCodeEnum.ProgramCRC, "X"));

            Parameter.Add("Stacking", "0x" + GetParameterValue(RegisterCodeEnum.Stacking, "D"));
            // GetRegime reads the register directly and turns it into a localized label, not a raw
            // number.
            Parameter.Add("OperatingRegime", GetRegime());

            Parameter.Add("MinOperatingPressure", GetParameterValue(RegisterCodeEnum.MinABS));
            Parameter.Add("MaxOperatingPressure", GetParameterValue(RegisterCodeEnum.MaxABS));

            //TransducersSerial/A
            Parameter.Add("UltrasonicSensorsSerialA1_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA1_1));
            Parameter.Add("UltrasonicSensorsSerialA1_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA1_2));
            Parameter.Add("UltrasonicSensorsSerialA1_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA1_3));
            Parameter.Add("UltrasonicSensorsSerialA1_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA1_4));
            Parameter.Add("UltrasonicSensorsSerialA2_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA2_1));
            Parameter.Add("UltrasonicSensorsSerialA2_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA2_2));
            Parameter.Add("UltrasonicSensorsSerialA2_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA2_3));
            Parameter.Add("UltrasonicSensorsSerialA2_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialA2_4));
            //TransducersSerial/B
            Parameter.Add("UltrasonicSensorsSerialB1_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB1_1));
            Parameter.Add("UltrasonicSensorsSerialB1_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB1_2));
            Parameter.Add("UltrasonicSensorsSerialB1_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB1_3));
            Parameter.Add("UltrasonicSensorsSerialB1_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB1_4));
            Parameter.Add("UltrasonicSensorsSerialB2_1", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB2_1));
            Parameter.Add("UltrasonicSensorsSerialB2_2", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB2_2));
            Parameter.Add("UltrasonicSensorsSerialB2_3", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB2_3));
            Parameter.Add("UltrasonicSensorsSerialB2_4", GetParameterValue(RegisterCodeEnum.UltrasonicSensorsSerialB2_4));
            Parameter.Add("StatusMeter",GetParameterValue(RegisterCodeEnum.DeviceStatus));
           
           
            return Parameter;
        }

        /// <summary>
        /// Rebuilds every report table. The order matters: CreateDictionary fills the cache, then
        /// the lists read from it. GetParametersRays runs once for PathNumber and once inside
        /// GetTransducersSerialA, and each run rewrites the column names and width. Any exception
        /// stops the rebuild at that point, leaving later lists as they were, and is shown by the
        /// notification service.
        /// </summary>
        void Init()
        {
            try
            {
                CreateDictionary();
                GetDeviceInfo();
                _Parameters = new List<ParametersDevice>()
                {
                    new ParametersDevice()
                    {
                        DeviceType=GetParameter("DeviceType"),
                        PathNumber=GetParametersRays().Count().ToString(),
                        Diameter=GetParameter("Diameter"),
                        PipeDiameter=GetParameter("ModelNamePipeDiameter"),
                        FirmwareVersion=GetParameter("FirmwareVersion"),
                        AdjustMode= "XXXX",
                        ImpulseFactor=GetParameter("ImpulseFactor"),
                        ReverseImpulseFactor=GetParameter("ReverseImpulseFactor"),
                        MinOperatingPressure=GetParameter("MinOperatingPressure"),
                        MaxOperatingPressure=GetParameter("MaxOperatingPressure"),
                        FlowPTConfig="XXXX",
                        Stacking=GetParameter("Stacking"),
                        UnitSystem=Resources.Metric
                    }
                };

                GetTransducersSerialA();
                _CounterValues = new List<CounterValues>()
                {
                    new CounterValues()
                    {
                        ForwardVolume=GetParameter("ForwardVolume"),
                        ForwardVolumeErr=GetParameter("ForwardVolumeErr"),
                        ForwardVolumeTotal=GetParameter("ForwardVolumeTotal"),
                        ReversedVolume=GetParameter("ReversedVolume"),
                        ReverseVolumeErr=GetParameter("ReverseVolumeErr"),
                        ReverseVolumeTotal=GetParameter("ReverseVolumeTotal")
                    }
                };
                _MeterValues = new List<MeterValues>()
                {
                    new MeterValues()
                    {
                        VelocityOfGas=GetParameter("VelocityOfGas"),
                        SpeedOfSound=GetParameter("SpeedOfSound"),
                        CorrPressure=GetParameter("CorrPressure"),
                        CorrTemperature=GetParameter("CorrTemperature"),
                        OperatingRegime=GetParameter("OperatingRegime"),
                        ParameterWriteProtection = "Open",
                        MeterStatus =GetParameter("StatusMeter")=="0"?Resources.StatusValid:Resources.StatusNoValid
                    }
                };
            }
            catch (Exception ex)
            {
                _notificationService.ShowError(ex, true);
            }
        }

        /// <summary>
        /// Marks the first N ray columns visible, where N is the path count, and then builds two
        /// rows of transducer serials, one per side, labelled "А" and "B". Each row carries all
        /// eight ray serials whatever the path count, and the visibility flags decide which of them
        /// show. Because the path count is at most 8, the loop index stays within _isVisibleRay.
        /// </summary>
        void GetTransducersSerialA()
        {
            var paths = GetParametersRays();
            // paths is an array, so Count() here is its length.
            for (int i = 0; i < paths.Count(); i++) {
                _isVisibleRay[i] = true;
            }
            _TransducersSerialA = new List<TransdusersSerialNumbers>()
            {
                new TransdusersSerialNumbers()
                {
                    TransducerSerialNumber="А",
                    Rays1_1=GetParameter("UltrasonicSensorsSerialA1_1"),
                    Rays1_2=GetParameter("UltrasonicSensorsSerialA1_2"),
                    Rays1_3=GetParameter("UltrasonicSensorsSerialA1_3"),
                    Rays1_4=GetParameter("UltrasonicSensorsSerialA1_4"),
                    Rays2_1=GetParameter("UltrasonicSensorsSerialA2_1"),
                    Rays2_2=GetParameter("UltrasonicSensorsSerialA2_2"),
                    Rays2_3=GetParameter("UltrasonicSensorsSerialA2_3"),
                    Rays2_4=GetParameter("UltrasonicSensorsSerialA2_4")
                },
                new TransdusersSerialNumbers()
                {
                    TransducerSerialNumber="B",
                    Rays1_1=GetParameter("UltrasonicSensorsSerialB1_1"),
                    Rays1_2=GetParameter("UltrasonicSensorsSerialB1_2"),
                    Rays1_3=GetParameter("UltrasonicSensorsSerialB1_3"),
                    Rays1_4=GetParameter("UltrasonicSensorsSerialB1_4"),
                    Rays2_1=GetParameter("UltrasonicSensorsSerialB2_1"),
                    Rays2_2=GetParameter("UltrasonicSensorsSerialB2_2"),
                    Rays2_3=GetParameter("UltrasonicSensorsSerialB2_3"),
                    Rays2_4=GetParameter("UltrasonicSensorsSerialB2_4")
                }
            };
        }

        /// <summary>
        /// Builds six rows, each pairing three label/value columns: device identity,
        /// company/location, and meter clock or firmware CRC. The meter clock comes from a uint
        /// seconds counter converted by ModbusConverter.ConvertToDate and formatted with the
        /// current culture's long date and time patterns. This read does not go through the cache
        /// and is not wrapped locally, so a failure here propagates to Init.
        /// </summary>
        void GetDeviceInfo()
        {
            
            // The direct cast to uint assumes Convert1 returns a boxed uint. Any other boxed type
            // throws InvalidCastException, which Init reports.
            var sec = (uint)_modbusService.GetRegisterByCode(RegisterCodeEnum.IdentificationTimeInCounter).Value.Convert1(typeof(uint));
            var date = ModbusConverter.ConvertToDate(sec).ToLongDateString();
            var time = ModbusConverter.ConvertToDate(sec).ToLongTimeString();

            _DeviceInfo = new List<BasicDeviceInfoItem>()
            {
                new BasicDeviceInfoItem()
                {
                    Parameter= Resources.DeviceTag,
                    ValueOfParameter=GetParameter("IdentificationDeviceTag"),
                    CompanyInfo= Resources.Company,
                    ValueOfCompanyInfo=GetParameter("IdentificationCompany"),
                    AddInfo= Resources.MeterDate,
                    ValueOfAddInfo=date
                },
                new BasicDeviceInfoItem()
                {
                    Parameter= Resources.DeviceDescription,
                    ValueOfParameter=GetParameter("IdentificationDeviceDescription"),
                    CompanyInfo= Resources.Adress,
                    ValueOfCompanyInfo=GetParameter("IdentificationAddress"),
                    AddInfo= Resources.MeterTime,
                    ValueOfAddInfo=time
                },
                new BasicDeviceInfoItem()
                {
                    Parameter= Resources.StationName,
                    ValueOfParameter=GetParameter("IdentificationStationName"),
                    CompanyInfo= Resources.City,
                    ValueOfCompanyInfo="0",
                    AddInfo= Resources.FirmwareCRC,
                    ValueOfAddInfo=GetParameter("FirmWareCRC")
                },
                new BasicDeviceInfoItem()
                {
                    Parameter= Resources.SerialDevice,
                    ValueOfParameter=GetParameter("IdentificationSerialElectronics"),
                    CompanyInfo= Resources.ZIPcode ,
                    ValueOfCompanyInfo=GetParameter("IdentificationZipCode"),
                    AddInfo= " ",
                    ValueOfAddInfo=""
                },
                new BasicDeviceInfoItem()
                {
                    Parameter= Resources.SerialElectronic,
                    ValueOfParameter=GetParameter("IdentificationSerialElectronics"),
                    CompanyInfo= Resources.Country,
                    ValueOfCompanyInfo=GetParameter("IdentificationCountry"),
                    AddInfo="",
                    ValueOfAddInfo=""
                },
                new BasicDeviceInfoItem()
                {
                    Parameter= Resources.SerialMeterbody,
                    ValueOfParameter=GetParameter("IdentificationSerialMeterbody"),
                    CompanyInfo=Resources.GPS ,
                    ValueOfCompanyInfo=GetParameter("GPSLatitude")+","+GetParameter("GPSLongitude"),
                    AddInfo="",
                    ValueOfAddInfo=""
                }




            };
        }

        /// <summary>
        /// Converts the running-regime register into a localized label: 0 gives operating, 1
        /// maintenance, 2 calibration and 4 emulation. Any other value, such as 3, gives an empty
        /// string. A failure to read or cast the register is not caught in this method.
        /// </summary>
        string GetRegime()
        {
            switch ((ushort)_modbusService.GetRegisterByCode(RegisterCodeEnum.CommonRuningRegime).Value.Convert1(typeof(UInt16))) {
                case 0:
                    return Resources.Operating;
                    
                case 4:
                    return Resources.Emulation;
                   
                case 1:
                   return Resources.Maintenance;
                    
                case 2:
                    return Resources.Calibration;
                    
                default:
                    return "";
                    
            }
        }

        /// <summary>
        /// Turns the measurement-configuration register into a path count, sets the matching column
        /// labels and width, and returns that many paths from the first measuring point. For
        /// example, register value 4 maps to 5, which is Path2Cross. The cross-2 labels are then
        /// set, the first five paths are taken, and each column gets 560 / path count.
        /// </summary>
        IPath[] GetParametersRays()
        {
            // Maps the register value to a path count: 0→0, 1→1, 2→2, 3→4, 4→5, 5→6 and 6→8. A
            // register value outside 0–6 makes the indexer throw KeyNotFoundException, which Init
            // reports.
            Dictionary<ushort, ushort> TypeOfPath = new Dictionary<ushort, ushort>();
            TypeOfPath.Add((ushort)0, (ushort)0);
            TypeOfPath.Add((ushort)1, (ushort)1);
            TypeOfPath.Add((ushort)2, (ushort)2);
            TypeOfPath.Add((ushort)3, (ushort)4);
            TypeOfPath.Add((ushort)4, (ushort)5);
            TypeOfPath.Add((ushort)5, (ushort)6);
            TypeOfPath.Add((ushort)6, (ushort)8);

            // A failed read returns 0, which maps to 0 paths, so the report shows no ray columns
            // instead of failing.
            var TypeRays =(ushort) GetParameter<UInt16>(RegisterCodeEnum.AddMeasparameter);
           var Rays = TypeOfPath[TypeRays];
            switch (Rays)
            {
                case 0:
                case Path1Direct:
                case Path2Direct:
                case 3:
                case Path4Direct:
                case Path8Cross:
                    SetColumnNameDirect();
                    break;

                // The cross variants set only the first two or four labels. The remaining column
                // names keep whatever an earlier call wrote, or null if nothing was written.
                case Path2Cross:
                    SetColumnNameCross2();
                    break;

                case Path4Cross:
                    SetColumnNameCross4();
                    break;
            }
            // First() throws when the device has no measuring points. Take returns fewer than Rays
            // paths if fewer exist, and the width below uses the actual number taken.
            IPath[] path = _modbusService.DeviceProperties.MeasuringPoints.First().Paths.Take(Rays).Select(a => { return a; }).ToArray();
            // This is double division, so zero paths give an infinite width instead of an
            // exception.
            WidthColumns = WidthColumnDefault / path.Length;
            return path;
        }

        /// <summary>
        /// The direct layout labels all eight columns as two groups of four, 1-1…1-4 and 2-1…2-4,
        /// matching the Rays1_x/Rays2_x serial fields.
        /// </summary>
        void SetColumnNameDirect()
        {
            Column1Name = "1-1";
            Column2Name = "1-2";
            Column3Name = "1-3";
            Column4Name = "1-4";
            Column5Name = "2-1";
            Column6Name = "2-2";
            Column7Name = "2-3";
            Column8Name = "2-4";
        }

        /// <summary>
        /// Sets labels only for the two columns used by the two-path cross layout.
        /// </summary>
        void SetColumnNameCross2()
        {
            Column1Name = "1-1";
            Column2Name = "2-1";
        }
        /// <summary>
        /// Sets labels only for the four columns used by the four-path cross layout, as two pairs.
        /// </summary>
        void SetColumnNameCross4()
        {
            Column1Name = "1-1";
            Column2Name = "1-2";
            Column3Name = "2-1";
            Column4Name = "2-2";
        }
        /// <summary>
        /// Refreshes the column layout as a side effect, then returns an empty list with capacity
        /// for TotalRays items.
        /// </summary>
        List<T> InitModel<T>()
        {
            GetParametersRays();
            return new List<T>(TotalRays);
        }

        /// <summary>
        /// Replacing the array raises change notification. Changing individual elements in place,
        /// as GetTransducersSerialA does, does not.
        /// </summary>
        public bool[] IsVisibleRay
        {
            get { return _isVisibleRay; }
            set { SetProperty(ref _isVisibleRay, value); }
        }

        /// <summary>
        /// Set by GetParametersRays to WidthColumnDefault divided by the number of paths taken.
        /// </summary>
        public double WidthColumns
        {
            get { return _WidthColumns; }
            set { SetProperty(ref _WidthColumns, value); }
        }

        public string Column1Name
        {
            get { return _Column1Name; }
            set { SetProperty(ref _Column1Name, value); }
        }

        public string Column2Name
        {
            get { return _Column2Name; }
            set { SetProperty(ref _Column2Name, value); }
        }

        public string Column3Name
        {
            get { return _Column3Name; }
            set { SetProperty(ref _Column3Name, value); }
        }

        public string Column4Name
        {
            get { return _Column4Name; }
            set { SetProperty(ref _Column4Name, value); }
        }

        public string Column5Name
        {
            get { return _Column5Name; }
            set { SetProperty(ref _Column5Name, value); }
        }
        public string Column6Name
        {
            get { return _Column6Name; }
            set { SetProperty(ref _Column6Name, value); }
        }
        public string Column7Name
        {
            get { return _Column7Name; }
            set { SetProperty(ref _Column7Name, value); }
        }
        public string Column8Name
        {
            get { return _Column8Name; }
            set { SetProperty(ref _Column8Name, value); }
        }

        /// <summary>
        /// Exposes the rows built by GetDeviceInfo.
        /// </summary>
        public List<BasicDeviceInfoItem> DeviceInfo1
        {
            get { return _DeviceInfo; }
            set { SetProperty(ref _DeviceInfo, value); }
        }

        /// <summary>
        /// Holds a single row describing the device configuration, built in Init.
        /// </summary>
        public List<ParametersDevice> Parameters
        {
            get { return _Parameters; }
            set { SetProperty(ref _Parameters, value); }
        }

        /// <summary>
        /// Holds two rows, one per transducer side, built by GetTransducersSerialA.
        /// </summary>
        public List<TransdusersSerialNumbers> TransducersSerialA
        {
            get { return _TransducersSerialA; }
            set { SetProperty(ref _TransducersSerialA, value); }
        }

        public List<TransdusersSerialNumbers> TransducersSerialB
        {
            get { return _TransducersSerialB; }
            set { SetProperty(ref _TransducersSerialB, value); }
        }

        /// <summary>
        /// Holds a single row of forward and reverse volume counters read with the "Mp1" prefix.
        /// </summary>
        public List<CounterValues> CounterValues
        {
            get { return _CounterValues; }
            set { SetProperty(ref _CounterValues, value); }
        }

        /// <summary>
        /// Holds a single row of live meter readings, the regime label and the status text.
        /// </summary>
        public List<MeterValues> MeterValues
        {
            get { return _MeterValues; }
            set { SetProperty(ref _MeterValues, value); }
        }

        public bool IsTransducer8_16
        {
            get { return _IsTransducer8_16; }
            set { SetProperty(ref _IsTransducer8_16, value); }
        }

        /// <summary>
        /// Every assignment rebuilds the whole report, even when the value is unchanged.
        /// SetProperty's result is not checked, and Init runs after the change notification has
        /// been raised.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                SetProperty(ref _isActive, value);
                Init();
            }
        }

        void LoadData()
        {

        }

    }
}
