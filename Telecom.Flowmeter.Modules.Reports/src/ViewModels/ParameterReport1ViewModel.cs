/*
 * Builds the data behind a device parameter report. On construction it reads registers from the
 * connected flowmeter through the Modbus service and turns them into small lists of row objects,
 * each exposed as a bindable property. Init runs the whole read in a fixed order: first it fills a
 * string cache of formatted register text, then the LCD code-to-label map, then each section
 * builder, several of which read from that cache instead of the device. Register reads go through
 * two helpers that turn any failure into an empty string or a default value, so an unreadable
 * register shows up as a blank cell or a zero value instead of stopping the report. Some sections
 * hold fixed text rather than device values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Printing;
using System.Windows;
using System.Windows.Input;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Units;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Tables;
using Prism.Mvvm;
using Telecom.Flowmeter.Modules.Reports.Models;
using Table = MigraDoc.DocumentObjectModel.Tables.Table;
using Telecom.Flowmeter.Modules.Reports.Properties;

namespace Telecom.Flowmeter.Modules.Reports.ViewModels
{
    /// <summary>
    /// All data is gathered once, from the constructor. Nothing in the class reads the device again
    /// afterwards, so refreshing the report takes a new instance.
    /// </summary>
    internal class ParameterReport1ViewModel : BindableBase
    {
       #region Attributes
        /// <summary>
        /// Each list below backs one report section. Most hold a single row; the log configuration
        /// list holds six and each calibration list fifteen. A list stays null if Init stops before
        /// its builder runs.
        /// </summary>
        public List<DataLogs> _DataLogs;
        private List<LogsConfig> _LogsConfig;
        private List<LCDdisplay> _LCDdisplay;
        private List<LCDpage1> _LCDpage1;
        private List<LCDpage2> _LCDpage2;
        private List<StatusUsers> _StatusUsers;
        private List<Adjustment> _Adjustment;
        private List<Adjustment1> _Adjustment1;
        private List<Reynold> _Reynold;
        private List<Reynold1> _Reynold1;
        /// <summary>
        /// These four lists reuse the two-field DataLogs row as a generic pair of cells, and
        /// GetDataLogs decides what each Parameter and Value cell holds.
        /// </summary>
        private List<DataLogs> _AccauntingTimeInfo;
        private List<DataLogs> _DataArchive1;
        private List<DataLogs> _DataArchive2;
        private List<DataLogs> _DataArchive3;
        /// <summary>
        /// Both calibration lists use the same Calibration row shape, with Point numbered 1 to 15.
        /// </summary>
        private List<Calibration> _CalibrationForward;
        private List<Calibration> _CalibrationReverse;

        private IUnitsService _unitsService;
        /// <summary>
        /// Maps the numeric code the device stores for an LCD page line to its localized label.
        /// When built, codes 0 to 23 are defined.
        /// </summary>
        private Dictionary<ushort, string> LCDParameters;
        /// <summary>
        /// Supplies the connected device, its register list, the connection type and the signed-in
        /// user. Every device read in the class goes through it.
        /// </summary>
        private IModbus _modbusService;
        /// <summary>
        /// Cache of formatted register text, keyed by the enum member's name. CreateDictionary
        /// fills it once and GetParameter(string) reads it back. An entry whose read failed still
        /// exists, with an empty value.
        /// </summary>
        private Dictionary<string, string> Parameter;
        #endregion

        #region Constructor 

        /// <summary>
        /// All reads happen synchronously inside this call, so constructing the view model blocks
        /// its caller until every register has been read.
        /// </summary>
        public ParameterReport1ViewModel(IModbus modbus, IUnitsService unitsService)
        {
            _modbusService = modbus;
            _unitsService = unitsService;
            // The dictionary has to exist before Init runs so that CreateDictionary has somewhere
            // to add entries.
            Parameter = new Dictionary<string, string>();
            Parameter=new Dictionary<string, string>();
            // Init must come after both services and the dictionary are assigned, since every
            // builder reads through them.
            Init();
           
        }
        #endregion


        /// <summary>
        /// Reads one register from the device and returns it as text. The register is matched on
        /// both code and prefix; with the default null prefix, only registers whose prefix is null
        /// match. No match, an unresolved type, a failed read or a failed conversion all end in the
        /// catch and give an empty string.
        /// </summary>
        private string GetParameterValue(RegisterCodeEnum code, string format = "", string prefix = null)
        {
            try
            {
                // FirstOrDefault returns null when nothing matches, and the dereference on the
                // next line then throws into the catch.
                var register = _modbusService.ConnectedDevice.Registers
                                                                       .FirstOrDefault(x => x.RegisterCode?.Code == code && x.RegisterCodePrefix == prefix);
                // Type.GetType returns null, without throwing, for a type name it cannot resolve;
                // that null is what the converter then receives.
                var type = Type.GetType(register.RegisterType.Code);
                // ReadHoldingRegister is handed the register object itself, and the conversion
                // below uses that same object's Value.
                _modbusService.ReadHoldingRegister(register);
                // format is passed straight to the converter. GetLCDDisplay passes "D" for the
                // language register; every other caller uses the empty default.
                return ModbusConverter.ConvertToString1(register.Value, type, format);
            }
            catch(Exception)
            { return ""; }
        }
        /// <summary>
        /// Typed counterpart, used where arithmetic or a lookup key is needed. It issues no read of
        /// its own: it converts whatever Value the register from GetRegisterByCode carries. Any
        /// failure gives default(T), so an unreadable numeric register yields 0 and cannot be told
        /// apart from a real zero.
        /// </summary>
        private T GetParameter<T>(RegisterCodeEnum parameter)
        { try 
            {
                if(typeof(T) != null){
                    // Convert1 returns an object that the cast unboxes to T. If the boxed result
                    // is not a T, the cast throws and the catch returns the default.
                    return (T)ModbusConverter.Convert1(_modbusService.GetRegisterByCode(parameter).Value, typeof(T));
                }
                  return default(T);
            } catch (Exception)
            {
                return default(T);
            }
        }




        /// <summary>
        /// Reads every register for the adjustment, Reynolds and calibration sections and stores
        /// each formatted result under the enum member's name. Dictionary.Add throws on a duplicate
        /// key, so this method must run only once per instance, against the dictionary created in
        /// the constructor. A throw here would abort Init before any section is built.
        /// </summary>
        private void CreateDictionary()
        {
            // Each Add makes its own device read through GetParameterValue, so this step costs one
            // read per key, eighty-four in all.
            Parameter.Add("AdjustmentAdjustQmin", GetParameterValue(RegisterCodeEnum.AdjustmentAdjustQmin));
            Parameter.Add("AdjustmentAdjustQmax", GetParameterValue(RegisterCodeEnum.AdjustmentAdjustQmax));
            Parameter.Add("AdjustmentTestPressure", GetParameterValue(RegisterCodeEnum.AdjustmentTestPressure));
            Parameter.Add("AdjustmentTestTemperature", GetParameterValue(RegisterCodeEnum.AdjustmentTestTemperature));
            Parameter.Add("AdjustmentMinOperatingPressure", GetParameterValue(RegisterCodeEnum.AdjustmentMinOperatingPressure));
            Parameter.Add("AdjustmentMaxOperatingPressure", GetParameterValue(RegisterCodeEnum.AdjustmentMaxOperatingPressure));
            // The Reynolds entries are consumed by GetReynold and GetReynold1.
            Parameter.Add("ReynoldFlowPTconfig", GetParameterValue(RegisterCodeEnum.ReynoldFlowPTconfig));
            Parameter.Add("FlowCutoff", GetParameterValue(RegisterCodeEnum.FlowCutoff));
            Parameter.Add("ReynoldCCmedium0", GetParameterValue(RegisterCodeEnum.ReynoldCCmedium0));
            Parameter.Add("ReynoldCCmedium1", GetParameterValue(RegisterCodeEnum.ReynoldCCmedium1));
            Parameter.Add("ReynoldCCmedium2", GetParameterValue(RegisterCodeEnum.ReynoldCCmedium2));
            Parameter.Add("ReynoldCCmedium3", GetParameterValue(RegisterCodeEnum.ReynoldCCmedium3));
            Parameter.Add("ReynoldCClinearization0", GetParameterValue(RegisterCodeEnum.ReynoldCClinearization0));
            Parameter.Add("ReynoldCClinearization1", GetParameterValue(RegisterCodeEnum.ReynoldCClinearization1));
            Parameter.Add("ReynoldCClinearization2", GetParameterValue(RegisterCodeEnum.ReynoldCClinearization2));
            Parameter.Add("ReynoldCClinearization3", GetParameterValue(RegisterCodeEnum.ReynoldCClinearization3));
            Parameter.Add("ReynoldCClinearization4", GetParameterValue(RegisterCodeEnum.ReynoldCClinearization4));
            Parameter.Add("ReynoldCClinearization5", GetParameterValue(RegisterCodeEnum.ReynoldCClinearization5));
            // Forward points 1 to 15 and their deviations are cached here, although
            // GetCalibrationForward reads its numbers again with GetParameter<T>. The reverse
            // blocks below hold only twelve points each.
            Parameter.Add("QcalibrationForwardX1", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX1));
            Parameter.Add("QcalibrationForwardX2", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX2));
            Parameter.Add("QcalibrationForwardX3", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX3));
            Parameter.Add("QcalibrationForwardX4", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX4));
            Parameter.Add("QcalibrationForwardX5", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX5));
            Parameter.Add("QcalibrationForwardX6", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX6));
            Parameter.Add("QcalibrationForwardX7", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX7));
            Parameter.Add("QcalibrationForwardX8", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX8));
            Parameter.Add("QcalibrationForwardX9", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX9));
            Parameter.Add("QcalibrationForwardX10", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX10));
            Parameter.Add("QcalibrationForwardX11", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX11));
            Parameter.Add("QcalibrationForwardX12", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX12));
            Parameter.Add("QcalibrationForwardX13", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX13));
            Parameter.Add("QcalibrationForwardX14", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX14));
            Parameter.Add("QcalibrationForwardX15", GetParameterValue(RegisterCodeEnum.QcalibrationForwardX15));
            Parameter.Add("CalibrationForwardDeviationPoint1", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint1));
            Parameter.Add("CalibrationForwardDeviationPoint2", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint2));
            Parameter.Add("CalibrationForwardDeviationPoint3", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint3));
            Parameter.Add("CalibrationForwardDeviationPoint4", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint4));
            Parameter.Add("CalibrationForwardDeviationPoint5", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint5));
            Parameter.Add("CalibrationForwardDeviationPoint6", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint6));
            Parameter.Add("CalibrationForwardDeviationPoint7", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint7));
            Parameter.Add("CalibrationForwardDeviationPoint8", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint8));
            Parameter.Add("CalibrationForwardDeviationPoint9", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint9));
            Parameter.Add("CalibrationForwardDeviationPoint10", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint10));
            Parameter.Add("CalibrationForwardDeviationPoint11", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint11));
            Parameter.Add("CalibrationForwardDeviationPoint12", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint12));
            Parameter.Add("CalibrationForwardDeviationPoint13", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint13));
            Parameter.Add("CalibrationForwardDeviationPoint14", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint14));
            Parameter.Add("CalibrationForwardDeviationPoint15", GetParameterValue(RegisterCodeEnum.CalibrationForwardDeviationPoint15));
            // The reverse entries are read by GetCalibrationReverse, which copies this text into
            // its rows unchanged.
            Parameter.Add("CalibrationReverseQwc_QmaxPoint1", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwc_QmaxPoint1));
            Parameter.Add("CalibrationReverseQwc_QmaxPoint2", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwc_QmaxPoint2));
            Parameter.Add("CalibrationReverseQwc_QmaxPoint3", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwc_QmaxPoint3));
            Parameter.Add("CalibrationReverseQwc_QmaxPoint4", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwc_QmaxPoint4));
            Parameter.Add("CalibrationReverseQwc_QmaxPoint5", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwc_QmaxPoint5));
            Parameter.Add("CalibrationReverseQwc_QmaxPoint6", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwc_QmaxPoint6));
            Parameter.Add("CalibrationReverseQwc_QmaxPoint7", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwc_QmaxPoint7));
            Parameter.Add("CalibrationReverseQwc_QmaxPoint8", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwc_QmaxPoint8));
            Parameter.Add("CalibrationReverseQwc_QmaxPoint9", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwc_QmaxPoint9));
            Parameter.Add("CalibrationReverseQwc_QmaxPoint10", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwc_QmaxPoint10));
            Parameter.Add("CalibrationReverseQwc_QmaxPoint11", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwc_QmaxPoint11));
            Parameter.Add("CalibrationReverseQwc_QmaxPoint12", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwc_QmaxPoint12));
            Parameter.Add("CalibrationReverseQwcPoint1", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwcPoint1));
            Parameter.Add("CalibrationReverseQwcPoint2", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwcPoint2));
            Parameter.Add("CalibrationReverseQwcPoint3", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwcPoint3));
            Parameter.Add("CalibrationReverseQwcPoint4", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwcPoint4));
            Parameter.Add("CalibrationReverseQwcPoint5", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwcPoint5));
            Parameter.Add("CalibrationReverseQwcPoint6", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwcPoint6));
            Parameter.Add("CalibrationReverseQwcPoint7", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwcPoint7));
            Parameter.Add("CalibrationReverseQwcPoint8", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwcPoint8));
            Parameter.Add("CalibrationReverseQwcPoint9", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwcPoint9));
            Parameter.Add("CalibrationReverseQwcPoint10", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwcPoint10));
            Parameter.Add("CalibrationReverseQwcPoint11", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwcPoint11));
            Parameter.Add("CalibrationReverseQwcPoint12", GetParameterValue(RegisterCodeEnum.CalibrationReverseQwcPoint12));
            Parameter.Add("CalibrationReverseDeviationPoint1", GetParameterValue(RegisterCodeEnum.CalibrationReverseDeviationPoint1));
            Parameter.Add("CalibrationReverseDeviationPoint2", GetParameterValue(RegisterCodeEnum.CalibrationReverseDeviationPoint2));
            Parameter.Add("CalibrationReverseDeviationPoint3", GetParameterValue(RegisterCodeEnum.CalibrationReverseDeviationPoint3));
            Parameter.Add("CalibrationReverseDeviationPoint4", GetParameterValue(RegisterCodeEnum.CalibrationReverseDeviationPoint4));
            Parameter.Add("CalibrationReverseDeviationPoint5", GetParameterValue(RegisterCodeEnum.CalibrationReverseDeviationPoint5));
            Parameter.Add("CalibrationReverseDeviationPoint6", GetParameterValue(RegisterCodeEnum.CalibrationReverseDeviationPoint6));
            Parameter.Add("CalibrationReverseDeviationPoint7", GetParameterValue(RegisterCodeEnum.CalibrationReverseDeviationPoint7));
            Parameter.Add("CalibrationReverseDeviationPoint8", GetParameterValue(RegisterCodeEnum.CalibrationReverseDeviationPoint8));
            Parameter.Add("CalibrationReverseDeviationPoint9", GetParameterValue(RegisterCodeEnum.CalibrationReverseDeviationPoint9));
            Parameter.Add("CalibrationReverseDeviationPoint10", GetParameterValue(RegisterCodeEnum.CalibrationReverseDeviationPoint10));
            Parameter.Add("CalibrationReverseDeviationPoint11", GetParameterValue(RegisterCodeEnum.CalibrationReverseDeviationPoint11));
            Parameter.Add("CalibrationReverseDeviationPoint12", GetParameterValue(RegisterCodeEnum.CalibrationReverseDeviationPoint12));
        }



        /// <summary>
        /// Returns cached text from CreateDictionary. A key that was never added throws
        /// KeyNotFoundException, which is caught and gives an empty string, so a misspelt key shows
        /// as a blank cell, just like a failed register read.
        /// </summary>
        private string GetParameter(string Key)
        {
            try
            {
                return Parameter[Key];
            }
            catch (Exception)
            {
                return "";
            }
        }




        /// <summary>
        /// Runs the section builders in an order that matters. CreateDictionary must fill the cache
        /// before GetAdjustment, GetAdjustment1, GetReynold, GetReynold1 and GetCalibrationReverse
        /// read it. SetParametersLCD must build the LCD map before GetLCDpage1 and GetLCDpage2 look
        /// codes up in it.
        /// </summary>
        private void Init()
        {
            // An exception from any step skips every later step and is swallowed, leaving those
            // section lists null.
            try
            {
                // The wait cursor covers the whole run of blocking reads.
                Mouse.OverrideCursor = Cursors.Wait;
                CreateDictionary();
                SetParametersLCD();
                GetDataLogs();
                GetLogConfig();
                GetLCDDisplay();
                GetLCDpage1();
                GetLCDpage2();
                GetStatusUsers();
                GetAdjustment();
                GetAdjustment1();
                GetReynold();
                GetReynold1();
                GetCalibrationForward();
                GetCalibrationReverse();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Reset in finally so the normal cursor returns whether the steps finish or are
                // cut short by an exception.
                Mouse.OverrideCursor = null;
            }
        }



        /// <summary>
        /// LCDParameters is filled only for an online connection to a gas ultrasonic device. For any
        /// other connection type, or for a liquid ultrasonic or liquid Coriolis device, it stays
        /// null. LCDParameter then catches the failed lookup, and the page lines come out empty.
        /// </summary>
        private void SetParametersLCD()
        {
            // Any connection type other than OnLine returns here, before ConnectedDevice is
            // touched.
            if (_modbusService.ConnectionType != ConnectionTypeEnum.OnLine)
            {
                return;
            }

            // The chain from ConnectedDevice down to DeviceGroup.Code is dereferenced with no null
            // checks; a null link throws into Init's catch.
            switch (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code)
            {
                case DeviceGroupEnum.GasUltraSonic:
                    LCDParameters = ParametersGasUltraSound();
                    break;
                case DeviceGroupEnum.LiquidUltraSonic:
                // The liquid groups leave the map null without raising an error, so their page
                // lines come out blank while the rest of Init carries on.
                case DeviceGroupEnum.LiquidCoriolis:
                    break;
                // An unlisted group throws. Init catches it, so GetDataLogs and every later
                // builder never run for that device, and their lists stay null.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Fills the time row, the accounting row and three archive rows. Reads go through
        /// GetParameter&lt;T&gt;, so a failed read contributes 0 instead of an exception.
        /// </summary>
        private void GetDataLogs()
        {


            // CurrentTime is read as a uint and converted to a date. ToLongTimeString formats it
            // in the current culture, so the text differs between locales.
            var myTime=ModbusConverter.ConvertToDate(GetParameter<uint>(RegisterCodeEnum.CurrentTime)).ToLongTimeString();
            var myTime1=ModbusConverter.ConvertToDate(GetParameter<uint>(RegisterCodeEnum.CurrentTime)).ToLongTimeString();
            // Each total comes from GetTotalVolume, which adds the values of the two registers it
            // is given and returns the sum as text.
            var myTotalVolume=GetTotalVolume(RegisterCodeEnum.TotalVolumeOcPos, RegisterCodeEnum.TotalVolumeOcPos);
            var myErrorVolume=GetTotalVolume(RegisterCodeEnum.TotalVolumeErrNcPos, RegisterCodeEnum.TotalVolumeErrNcPos);
            var myAdjustT=GetTotalVolume(RegisterCodeEnum.TotalVolumeOcNeg, RegisterCodeEnum.TotalVolumeOcNeg);
            var myAdjustE=GetTotalVolume(RegisterCodeEnum.TotalVolumeErrNcNeg, RegisterCodeEnum.TotalVolumeErrNcNeg);
            var myMechanicalT=GetParameterValue(RegisterCodeEnum.TotalVolumeOcPos);
			var myMechanicalE=GetParameterValue(RegisterCodeEnum.TotalVolumeOcNeg);
			
            _DataLogs = new List<DataLogs> { new DataLogs { Parameter = myTime,Value=myTime1 } };
            // The accounting-time row holds fixed "0.0" text, not a device value.
            _AccauntingTimeInfo = new List<DataLogs> { new DataLogs { Parameter = "0.0",Value="0.0" } };
            // The Parameter cell takes the Pos total and the Value cell the Neg total, the same
            // order as the direction labels in the third archive row.
            _DataArchive1 = new List<DataLogs> { new DataLogs { Parameter = myTotalVolume,Value=myAdjustT } };
            _DataArchive2 = new List<DataLogs> { new DataLogs { Parameter = myErrorVolume,Value=myAdjustE } };
            // The third archive row holds only the localized direction labels from resources, with
            // no device values.
            _DataArchive3 = new List<DataLogs> { new DataLogs { Parameter = Resources.DirectionPos,Value=Resources.DirectionNeg} };

        }


		
		
		/// <summary>
		/// Both reads go through GetParameter&lt;double&gt;, which never throws, so a failed read
		/// adds 0. For example, 1250.5 and 0.25 give "1250.75", with the decimal separator of the
		/// current culture.
		/// </summary>
		private string GetTotalVolume(RegisterCodeEnum TotalVolumme ,RegisterCodeEnum ErrorTotalVolume)
		{
		   try
		   {
		          
			       double totalVolume = GetParameter<double>(TotalVolumme );
			       double errorVolume = GetParameter<double>(ErrorTotalVolume);
			       return (totalVolume+errorVolume).ToString();
		     
			     
		    } catch (Exception)
            { return ""; }
		}
		
		
        /// <summary>
        /// Fixed content, not read from the device: six log entries, of which only the diagnostic
        /// archive entry is marked on.
        /// </summary>
        private void GetLogConfig()
        {
            _LogsConfig = new List<LogsConfig> { new LogsConfig { LogConfig = Resources.EventLogStopping,IsOn=false }, 
            new LogsConfig { LogConfig = Resources.ParameterLogStopping,IsOn=false},new LogsConfig { LogConfig = Resources.MetrologyLogStopping,IsOn=false}, 
            new LogsConfig { LogConfig = Resources.DiagnosticArchiveStopping,IsOn=true}, new LogsConfig { LogConfig = Resources.DataArchive1Stopping,IsOn=false}, 
            new LogsConfig { LogConfig = Resources.DataArchive2Stopping,IsOn=false}  };
        }
		
		
		
        private void GetLCDDisplay()
        {

			
            // The language register is read with format "D". The text "0" maps to RU; any other
            // text, including the empty string from a failed read, maps to En.
            var language = GetParameterValue(RegisterCodeEnum.LcdInt_Language, "D");
            _LCDdisplay = new List<LCDdisplay>{new LCDdisplay()
            {
                // Region and date-time format are fixed literals, not device values.
                LCD_Language = (language == "0") ? "RU" : "En",
                LCD_Region = "",
                LCD_DateTimeFormat = "hh:mm DD.MM.YY"
            }};
            
        }
		
		
        /// <summary>
        /// The counter is fixed text, and each line is the label for the code stored in a page
        /// configuration register. With the gas map, a stored 21 gives the temperature label, a
        /// failed read gives 0 and so the undefined label, and a code above 23 gives an empty line.
        /// </summary>
        private void GetLCDpage1()
        {
			
            _LCDpage1 = new List<LCDpage1>{new LCDpage1()
            {
                LCD_Page1Counter = "0.0" ,
                LCD_Page1Line1 = LCDParameter(GetParameter<UInt16>(RegisterCodeEnum.Page1ConfigLine1)),
                LCD_Page1Line2 =LCDParameter(GetParameter<UInt16>(RegisterCodeEnum.Page1ConfigLine3))
            }};
        }

        /// <summary>
        /// Built the same way as GetLCDpage1, from the page-two configuration registers.
        /// </summary>
        private void GetLCDpage2()
        {
			
            _LCDpage2 = new List<LCDpage2>{new LCDpage2()
            {
                LCD_Page2Counter = "0.0" ,
                LCD_Page2Line1 =LCDParameter(GetParameter<UInt16>(RegisterCodeEnum.Page2ConfigLine1)),
                LCD_Page2Line2 = LCDParameter(GetParameter<UInt16>(RegisterCodeEnum.Page2ConfigLine3)),
            }};
        }


        /// <summary>
        /// EnableUser is the application's signed-in user from the authentication service, while
        /// Name is the Windows user logged on to the machine. A null link in the CurrentUser chain
        /// throws into Init's catch, which skips every later builder.
        /// </summary>
        private void GetStatusUsers()
        {
			
            _StatusUsers = new List<StatusUsers> { new StatusUsers { EnableUser = _modbusService.AuthService.CurrentUser.Identity.User.Name,isOn=true,Name=GetUserName() } };
        }

        /// <summary>
        /// Queries WMI for the logged-on user of the local computer. First throws if the query
        /// returns no object, and an empty UserName property comes back as null through the cast.
        /// </summary>
        private string GetUserName()
        {
            ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT UserName FROM Win32_ComputerSystem");
            // Get runs the query, and Cast turns the untyped result collection into one that
            // LINQ's First can read.
            return (string)query.Get().Cast<ManagementBaseObject>().First()["UserName"];

        }

        /// <summary>
        /// Reads only from the cache, so every cell is the device's own formatted text, or blank if
        /// that register could not be read.
        /// </summary>
        private void GetAdjustment()
        { _Adjustment = new List<Adjustment> { new Adjustment { CutOffFlow = GetParameter("FlowCutoff"),AdjustQmin= GetParameter("AdjustmentAdjustQmin"), 
                AdjustQmax=GetParameter("AdjustmentAdjustQmax"),TestPressure= GetParameter("AdjustmentTestPressure"),TestTemperature=GetParameter("AdjustmentTestTemperature"),
            } };
           
        }


        private void GetAdjustment1()
        {
            // AdjustMode, FixedTemperature and FixedPressure are literals; only the two operating
            // pressure limits come from the device cache.
            _Adjustment1 = new List<Adjustment1> { new Adjustment1 { AdjustMode ="1",FixedTemperature="20",
                FixedPressure="max", MinOperatingPressure=GetParameter("AdjustmentMinOperatingPressure"),MaxOperatingPressure=GetParameter("AdjustmentMaxOperatingPressure"),
            } };
        }

        private void GetReynold()
        {
            // The flow PT configuration and the four medium coefficients are copied as cached
            // text, with no arithmetic.
            _Reynold = new List<Reynold> { new Reynold { FlowPTConfig = GetParameter("ReynoldFlowPTconfig"),CCMedium0=GetParameter("ReynoldCCmedium0"),
                CCMedium1=GetParameter("ReynoldCCmedium1"),CCMedium2=GetParameter("ReynoldCCmedium2"),CCMedium3=GetParameter("ReynoldCCmedium3"),
            } };
        }

        private void GetReynold1()
        {
            // The six linearization coefficients are copied as cached text, with no arithmetic.
            _Reynold1 = new List<Reynold1> { new Reynold1 { CCLinearization0 =GetParameter("ReynoldCClinearization0"),CCLinearization1=GetParameter("ReynoldCClinearization1"),
                CCLinearization2=GetParameter("ReynoldCClinearization2"),CCLinearization3=GetParameter("ReynoldCClinearization3"),CCLinearization4=GetParameter("ReynoldCClinearization4"),CCLinearization5=GetParameter("ReynoldCClinearization5"),
            } };
        }

        /// <summary>
        /// Unlike the other sections, this one computes its columns from raw numbers. For point n,
        /// Q is Xn, Q_Qmax is Xn as a percentage of the QP register, and Deviation is the
        /// percentage difference between Xn and its deviation register X(n+15). For example, X1 =
        /// 100, qmax = 400 and X16 = 99.5 give Q_Qmax "25.00" and Deviation "0.500".
        /// </summary>
        private void GetCalibrationForward()
        {
			
			
            // QP is read as a float and widened to double. If the read fails it is 0, and
            // floating-point division by zero does not throw, so every Q_Qmax becomes the
            // culture's infinity text, or NaN where the point is also 0.
            double qmax =GetParameter<float>(RegisterCodeEnum.QP);
            
            // X1 to X15 are the forward flow points, in point order.
            double X1 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX1);
            double X2 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX2);
            double X3 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX3);
            double X4 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX4);
            double X5 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX5);
            double X6 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX6);
            double X7 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX7);
            double X8 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX8);
            double X9 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX9);
            double X10 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX10);
            double X11 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX11);
            double X12 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX12);
            double X13 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX13);
            double X14 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX14);
            double X15 =GetParameter<double>(RegisterCodeEnum.QcalibrationForwardX15);
            // X16 to X30 are the deviation registers for points 1 to 15, in the same order as the
            // flow points.
            double X16 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint1);
            double X17 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint2);
            double X18 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint3);
            double X19 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint4);
            double X20 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint5);
            double X21 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint6);
            double X22 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint7);
            double X23 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint8);
            double X24 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint9);
            double X25 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint10);
            double X26 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint11);
            double X27 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint12);
            double X28 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint13);
            double X29 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint14);
            double X30 =GetParameter<double>(RegisterCodeEnum.CalibrationForwardDeviationPoint15);
            // Each row formats Q_Qmax with two decimals and Deviation with three, while Q uses the
            // default ToString. A point stored as 0 gives NaN or infinity text in its Deviation
            // cell.
            _CalibrationForward = new List<Calibration>
            {
                new Calibration()
                {
                    // Point numbers are literal text, 1 to 15 in list order.
                    Point = "1",
                    Q_Qmax = $"{X1 / qmax * 100:0.00}",
                    Q = X1.ToString(),
                    Deviation = $"{(X1-X16)/X1*100:0.000}"
                },
                new Calibration()
                {
                    Point = "2",
                    Q_Qmax = $"{X2 / qmax * 100:0.00}",
                    Q = X2.ToString(),
                    Deviation =$"{(X2-X17)/X2*100:0.000}"
                },
                new Calibration()
                {
                    Point = "3",
                     Q_Qmax = $"{X3 / qmax * 100:0.00}",
                     Q = X3.ToString(),
                     Deviation = $"{(X3-X18)/X3*100:0.000}"
                },
                new Calibration()
                {
                    Point = "4",
                     Q_Qmax = $"{X4 / qmax * 100:0.00}",
                     Q = X4.ToString(),
                     Deviation = $"{(X4-X19)/X4*100:0.000}"
                },
                new Calibration()
                {
                    Point = "5",
                     Q_Qmax = $"{X5 / qmax * 100:0.00}",
                     Q = X5.ToString(),
                     Deviation =$"{(X5-X20)/X5*100:0.000}"
                },
                new Calibration()
                {
                    Point = "6",
                     Q_Qmax = $"{X6 / qmax * 100:0.00}",
                     Q = X6.ToString(),
                     Deviation = $"{(X6-X21)/X6*100:0.000}"
                },
                new Calibration()
                {
                    Point = "7",
                    Q_Qmax = $"{X7 / qmax * 100:0.00}",
                    Q = X7.ToString(),
                    Deviation = $"{(X7-X22)/X7*100:0.000}"
                },
                new Calibration()
                {
                    Point = "8",
                     Q_Qmax = $"{X8 / qmax * 100:0.00}",
                     Q = X8.ToString(),
                     Deviation = $"{(X8-X23)/X8*100:0.000}"
                },
                new Calibration()
                {
                    Point = "9",
                     Q_Qmax = $"{X9 / qmax * 100:0.00}",
                     Q = X9.ToString(),
                     Deviation = $"{(X9-X24)/X9*100:0.000}"
                },
                 new Calibration()
                {
                    Point = "10",
                     Q_Qmax = $"{X10 / qmax * 100:0.00}",
                     Q = X10.ToString(),
                     Deviation = $"{(X10-X25)/X10*100:0.000}"
                },
                 new Calibration()
                {
                    Point = "11",
                     Q_Qmax = $"{X11 / qmax * 100:0.00}",
                     Q = X11.ToString(),
                     Deviation = $"{(X11-X26)/X11*100:0.000}"
                },
                new Calibration()
                {
                    Point = "12",
                    Q_Qmax = $"{X12 / qmax * 100:0.00}",
                    Q = X12.ToString(),
                    Deviation = $"{(X12-X27)/X12*100:0.000}"
                },
                new Calibration()
                {
                    Point = "13",
                     Q_Qmax = $"{X13 / qmax * 100:0.00}",
                     Q = X13.ToString(),
                     Deviation =$"{(X13-X28)/X13*100:0.000}"
                },
                new Calibration()
                {
                    Point = "14",
                     Q_Qmax = $"{X14 / qmax * 100:0.00}",
                     Q = X14.ToString(),
                     Deviation = $"{(X14-X29)/X14*100:0.000}"
                },
                new Calibration()
                {
                    Point = "15",
                     Q_Qmax = $"{X15 / qmax * 100:0.00}",
                     Q = X15.ToString(),
                     Deviation = $"{(X15-X30)/X15*100:0.000}"

                }
            };
        }
        /// <summary>
        /// Unlike the forward table, the reverse rows are not recomputed. Q_Qmax, Q and Deviation
        /// are the device's own formatted text from CreateDictionary, and an unreadable register
        /// shows as blank. The device keeps twelve reverse points, so rows 13 to 15 stay blank.
        /// </summary>
        private void GetCalibrationReverse()
        {
			
            // Rows 1 to 12 take point n's three cells from the cached keys ending in n.
            _CalibrationReverse = new List<Calibration>
            {
                new Calibration()
                {
                    Point = "1",
                    Q_Qmax = GetParameter("CalibrationReverseQwc_QmaxPoint1"),
                    Q = GetParameter("CalibrationReverseQwcPoint1"),
                    Deviation =GetParameter("CalibrationReverseDeviationPoint1")
                },
                new Calibration()
                {
                    Point = "2",
                   Q_Qmax = GetParameter("CalibrationReverseQwc_QmaxPoint2"),
                    Q = GetParameter("CalibrationReverseQwcPoint2"),
                    Deviation =GetParameter("CalibrationReverseDeviationPoint2")
                },
                new Calibration()
                {
                    Point = "3",
                    Q_Qmax = GetParameter("CalibrationReverseQwc_QmaxPoint3"),
                    Q = GetParameter("CalibrationReverseQwcPoint3"),
                    Deviation =GetParameter("CalibrationReverseDeviationPoint3")
                },
                new Calibration()
                {
                    Point = "4",
                     Q_Qmax =GetParameter("CalibrationReverseQwc_QmaxPoint4"),
                     Q = GetParameter("CalibrationReverseQwcPoint4"),
                     Deviation =GetParameter("CalibrationReverseDeviationPoint4")
                },
                new Calibration()
                {
                    Point = "5",
                     Q_Qmax =GetParameter("CalibrationReverseQwc_QmaxPoint5"),
                     Q = GetParameter("CalibrationReverseQwcPoint5"),
                     Deviation = GetParameter("CalibrationReverseDeviationPoint5")
                },
                new Calibration()
                {
                    Point = "6",
                     Q_Qmax = GetParameter("CalibrationReverseQwc_QmaxPoint6"),
                     Q = GetParameter("CalibrationReverseQwcPoint6"),
                     Deviation = GetParameter("CalibrationReverseDeviationPoint6")
                },
                new Calibration()
                {
                    Point = "7",
                    Q_Qmax = GetParameter("CalibrationReverseQwc_QmaxPoint7"),
                    Q = GetParameter("CalibrationReverseQwcPoint7"),
                    Deviation = GetParameter("CalibrationReverseDeviationPoint7")
                },
                new Calibration()
                {
                    Point = "8",
                     Q_Qmax = GetParameter("CalibrationReverseQwc_QmaxPoint8"),
                     Q = GetParameter("CalibrationReverseQwcPoint8"),
                     Deviation = GetParameter("CalibrationReverseDeviationPoint8")
                },
                new Calibration()
                {
                    Point = "9",
                     Q_Qmax = GetParameter("CalibrationReverseQwc_QmaxPoint9"),
                     Q = GetParameter("CalibrationReverseQwcPoint9"),
                     Deviation = GetParameter("CalibrationReverseDeviationPoint9")
                },
                 new Calibration()
                {
                    Point = "10",
                     Q_Qmax =GetParameter("CalibrationReverseQwc_QmaxPoint10"),
                     Q = GetParameter("CalibrationReverseQwcPoint10"),
                     Deviation = GetParameter("CalibrationReverseDeviationPoint10")
                },
                 new Calibration()
                {
                    Point = "11",
                     Q_Qmax = GetParameter("CalibrationReverseQwc_QmaxPoint11"),
                     Q = GetParameter("CalibrationReverseQwcPoint11"),
                     Deviation = GetParameter("CalibrationReverseDeviationPoint11")
                },
                new Calibration()
                {
                    Point = "12",
                    Q_Qmax =GetParameter("CalibrationReverseQwc_QmaxPoint12"),
                    Q = GetParameter("CalibrationReverseQwcPoint12"),
                    Deviation = GetParameter("CalibrationReverseDeviationPoint12")
                },
                new Calibration()
                {
                    Point = "13",
                     Q_Qmax = "",
                     Q = "",
                     Deviation = ""
                },
                new Calibration()
                {
                    Point = "14",
                     Q_Qmax = "",
                     Q = "",
                     Deviation = ""
                },
                new Calibration()
                {
                    Point = "15",
                     Q_Qmax = "",
                     Q = "",
                     Deviation = ""
                }
            };
        }

        /// <summary>
        /// Builds a fresh map on each call. Codes 0 to 23 are contiguous, each maps to a localized
        /// resource label, and 0 is the undefined entry. Only SetParametersLCD calls it, for gas
        /// ultrasonic devices.
        /// </summary>
        private Dictionary<ushort, string> ParametersGasUltraSound()
        {
            return new Dictionary<ushort, string>
            {
                {0, Resources.DevParamUndefined},
                {1, Resources.DevParamTotalVolumeOcPos},
                {2, Resources.DevParamTotalVolumeOcNeg},
                {3, Resources.DevParamTotalVolumeErrOcPos},
                {4, Resources.DevParamTotalVolumeErrOcNeg},
                {5, Resources.DevParamTotalVolumeNcPos},
                {6, Resources.DevParamTotalVolumeNcNeg},
                {7, Resources.DevParamTotalVolumeErrNcPos},
                {8, Resources.DevParamTotalVolumeErrNcNeg},
                {9, Resources.DevParamTotalMassPos},
                {10, Resources.DevParamTotalMassNeg},
                {11, Resources.DevParamTotalMassErrPos},
                {12, Resources.DevParamTotalMassErrNeg},
                {13, Resources.DevParamVolumeOc},
                {14, Resources.DevParamVolumeNc},
                {15, Resources.DevParamVoG},
                {16, Resources.DevParamVoS},
                {17, Resources.DevParamMolarMass},
                {18, Resources.DevParamMass},
                {19, Resources.DevParamDensityOc},
                {20, Resources.DevParamDensityNc},
                {21, Resources.DevParamTemperature},
                {22, Resources.DevParamPressure},
                {23, Resources.DevParamCompressibility},
            };
        }

        /// <summary>
        /// Turns a stored line code into its label. A code outside 0 to 23 throws
        /// KeyNotFoundException inside the try and gives an empty string.
        /// </summary>
        private string LCDParameter(ushort parameter)
        {
            try
            {

                return LCDParameters[parameter].ToString();
            }
            catch (Exception)
            {
                return "";
            }

        }
        #region Accessors


        /// <summary>
        /// Setters go through Prism's SetProperty, which assigns the backing field and raises
        /// PropertyChanged only when the new value differs. Init writes the backing fields
        /// directly, so no notification fires during construction; the lists are already in place
        /// before any binding can read this instance.
        /// </summary>
        public List<DataLogs> DataLogs
        {
            get { return _DataLogs; }
            set { SetProperty(ref _DataLogs, value); }
        }
        public List<LogsConfig> LogsConfig
        {
            get { return _LogsConfig; }
            set { SetProperty(ref _LogsConfig, value); }
        }
        public List<LCDdisplay> LCDdisplay
        {
            get { return _LCDdisplay; }
            set { SetProperty(ref _LCDdisplay, value); }
        }
        public List<LCDpage1> LCDpage1
        {
            get { return _LCDpage1; }
            set { SetProperty(ref _LCDpage1, value); }
        }

        public List<LCDpage2> LCDpage2
        {
            get { return _LCDpage2; }
            set { SetProperty(ref _LCDpage2, value); }
        }
        public List<StatusUsers> StatusUsers
        {
            get { return _StatusUsers; }
            set { SetProperty(ref _StatusUsers, value); }
        }

        public List<Adjustment> Adjustment
        {
            get { return _Adjustment; }
            set { SetProperty(ref _Adjustment, value); }
        }

        public List<Adjustment1> Adjustment1
        {
            get { return _Adjustment1; }
            set { SetProperty(ref _Adjustment1, value); }
        }
        public List<Reynold> Reynold
        {
            get { return _Reynold; }
            set { SetProperty(ref _Reynold, value); }
        }
        public List<Reynold1> Reynold1
        {
            get { return _Reynold1; }
            set { SetProperty(ref _Reynold1, value); }
        }

        /// <summary>
        /// The accounting and archive properties share the DataLogs row type; GetDataLogs sets what
        /// each cell holds.
        /// </summary>
        public List<DataLogs> AccauntingTimeInfo
        {
            get { return _AccauntingTimeInfo; }
            set { SetProperty(ref _AccauntingTimeInfo, value); }
        }
        public List<DataLogs> DataArchive1
        {
            get { return _DataArchive1; }
            set { SetProperty(ref _DataArchive1, value); }
        }
        public List<DataLogs> DataArchive2
        {
            get { return _DataArchive2; }
            set { SetProperty(ref _DataArchive2, value); }
        }
        public List<DataLogs> DataArchive3
        {
            get { return _DataArchive3; }
            set { SetProperty(ref _DataArchive3, value); }
        }
        /// <summary>
        /// Replacing a list through this setter notifies the view, but changing rows inside the
        /// existing list does not, because List&lt;T&gt; raises no change events.
        /// </summary>
        public List<Calibration> CalibrationForward
        {
            get { return _CalibrationForward; }
            set { SetProperty(ref _CalibrationForward, value); }
        }
        public List<Calibration> CalibrationReverse
        {
            get { return _CalibrationReverse; }
            set { SetProperty(ref _CalibrationReverse, value); }
        }
        #endregion
    }
}
