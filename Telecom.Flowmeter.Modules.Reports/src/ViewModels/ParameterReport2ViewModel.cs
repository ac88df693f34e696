/*
 * Reads a connected flowmeter's configuration over Modbus once, when the view model is
 * constructed, and turns it into display rows and visibility flags for a parameter report. The
 * constructor calls Init, which first reads the board version, then fills a string dictionary of
 * formatted register values, then runs one loader per report section. Some loaders take their
 * values from that dictionary and others make typed register reads through GetParameter<T>. The
 * board version read first decides which sections get rows and which visibility flags are set, so
 * it must be loaded before any section loader runs. Each read helper swallows exceptions and falls
 * back to an empty string or a type default, so a register that is missing or fails to read shows
 * up as a blank or zero cell rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Windows.Input;

using PdfSharp.Pdf;
using PdfSharp.Drawing;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;

using Prism.Mvvm;

using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Design.Models;

using Telecom.Flowmeter.Modules.Reports.Models.Tips;


using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;

using Telecom.Flowmeter.Modules.Reports.Models;
using Telecom.Flowmeter.Modules.Reports.Models.ParameterReport2;
using Telecom.Flowmeter.Modules.Reports.Properties;

using MigraDoc.Rendering.Printing;


namespace Telecom.Flowmeter.Modules.Reports.ViewModels
{
    /// <summary>
    /// Exposes each report section as a bindable list, plus one visibility flag per optional
    /// section; all values are fixed once construction finishes.
    /// </summary>
    internal class ParameterReport2ViewModel:BindableBase
    {
        #region Public Properties
        /// <summary>
        /// Public backing fields for the section properties below; the loaders assign them
        /// directly, so those assignments raise no PropertyChanged notification.
        /// </summary>
        public List<IntegratedDiagnostics> _IntegratedDiagnostics;
        public List<IntegratedDiagnostics1> _IntegratedDiagnostics1;
        public List<IntegratedDiagnostics2> _IntegratedDiagnostics2;
        public List<Hart> _Hart;
        public List<Hart1> _Hart1;
        public List<Hart2> _Hart2;
        public ObservableCollection<DigitalOutput> _DigitalOutput;
        public List<Config> _Config;
        public ObservableCollection<AnalogOutput> _AnalogOutput;
        public List<AOConfigs> _AOConfigs;
        public List<SerialInterface> _SerialInterface;
        /// <summary>
        /// Maps report keys to register values already formatted as strings; CreateDictionary fills
        /// it once with Add, so a second fill would throw on the first duplicate key.
        /// </summary>
        public Dictionary<string,string> Parameter;

        /// <summary>
        /// Visibility flags for the optional sections, set by the loaders according to BoardVersion
        /// and read through the isXxxVisible properties.
        /// </summary>
        private bool _isHartVisible;
        private bool _isDOVisible;
        private bool _isAOVisible;
        private bool _isRS485Visible;

        /// <summary>
        /// Raw board version register value widened to int; if the read fails it stays 0, and every
        /// switch on it takes whichever branch 0 selects.
        /// </summary>
        int BoardVersion;
        private IModbus _modbusService;
        #endregion

        #region Constructors
        /// <summary>
        /// All device reads happen synchronously inside Init, so constructing this object blocks
        /// until every register has been read.
        /// </summary>
        public ParameterReport2ViewModel(IModbus modbus)
        { 
            _modbusService = modbus;
            Parameter = new Dictionary<string, string>();

            Init();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Takes the first register in the connected device's list whose code matches and whose
        /// prefix equals prefix; with the default null only unprefixed registers match. It resolves
        /// the register's .NET type from its type code string, reads the register from the device,
        /// and formats the value with format. If no register matches, register is null and the
        /// member access throws, and that exception is caught like any read or conversion failure,
        /// so the caller gets "".
        /// </summary>
        private string GetParameterValue(RegisterCodeEnum code, string format = "",string prefix = null)
        {
            try
            {
                var register = _modbusService.ConnectedDevice.Registers.FirstOrDefault(x => x.RegisterCode != null
                        && x.RegisterCode.Code == code
                        && x.RegisterCodePrefix == prefix);
                var type = Type.GetType(register.RegisterType.Code);
                _modbusService.ReadHoldingRegister(register);
                return ModbusConverter.ConvertToString(register.Value, type, format);
                
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Finds the register through GetRegisterByCode and converts its Value to T; no
        /// ReadHoldingRegister call is made here, unlike GetParameterValue. The cast is an unboxing
        /// cast, so if Convert returns a boxed type other than exactly T it throws and default(T)
        /// comes back: 0 for numeric types, null for string.
        /// </summary>
        private T GetParameter<T>(RegisterCodeEnum parameter)
        {
            try
            {
                if(typeof(T) != null)
                {
                    return (T)ModbusConverter.Convert(_modbusService.GetRegisterByCode(parameter).Value, typeof(T));
                }

            }
            catch
            {
                return default(T);
            }

            return default(T);
        }
        /// <summary>
        /// A key that is not in the dictionary throws KeyNotFoundException, which is caught, so a
        /// misspelled key yields a blank cell rather than an error.
        /// </summary>
        private string GetParameter(string Key)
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
        /// Calls GetParameterValue once per entry, so each register here is read from the device
        /// exactly once. Keys are case-sensitive, and the loaders must use exactly these spellings,
        /// such as "SOSmax" next to "SOSMin".
        /// </summary>
        private void CreateDictionary()
        {

            Parameter.Add("IntegratedDiagnosticsLimitSlopeLo",        GetParameterValue(RegisterCodeEnum.IntegratedDiagnosticsLimitSlopeLo));
            Parameter.Add("IntegratedDiagnosticsLimitSlopeHi",        GetParameterValue(RegisterCodeEnum.IntegratedDiagnosticsLimitSlopeHi));
            Parameter.Add("IntegratedDiagnosticsWinsizeMax",          GetParameterValue(RegisterCodeEnum.IntegratedDiagnosticsWinsizeMax));
            Parameter.Add("IntegratedDiagnosticsWinsizeMin",          GetParameterValue(RegisterCodeEnum.IntegratedDiagnosticsWinsizeMin));
            Parameter.Add("IntegratedDiagnosticsLimitAcceptanceRateGood", GetParameterValue(RegisterCodeEnum.IntegratedDiagnosticsLimitAcceptanceRateGood));
            Parameter.Add("IntegratedDiagnosticsLimitAcceptanceRateFail", GetParameterValue(RegisterCodeEnum.IntegratedDiagnosticsLimitAcceptanceRateFail));
            Parameter.Add("SOSmax",                                   GetParameterValue(RegisterCodeEnum.SosMax));
            Parameter.Add("SOSMin",                                   GetParameterValue(RegisterCodeEnum.SosMin));
            Parameter.Add("IntegratedDiagnosticsLimitPhaseShift",     GetParameterValue(RegisterCodeEnum.IntegratedDiagnosticsLimitPhaseShift));
            Parameter.Add("IntegratedDiagnosticsLimit2ndMax",         GetParameterValue(RegisterCodeEnum.IntegratedDiagnosticsLimit2ndMax));
            Parameter.Add("LimitSNR",                                 GetParameterValue(RegisterCodeEnum.LimitSnr));
            Parameter.Add("LimitVOG",                                 GetParameterValue(RegisterCodeEnum.LimitVog));
            Parameter.Add("HARTPollingAddr",                          GetParameterValue(RegisterCodeEnum.HartPollingAddr));
            Parameter.Add("Field_AnalogOut1AssemblyNumber",           GetParameterValue(RegisterCodeEnum.Field_AnalogOut1AssemblyNumber));
            Parameter.Add("Field_AnalogOut1ShiftCalibration",         GetParameterValue(RegisterCodeEnum.Field_AnalogOut1ShiftCalibration));
            Parameter.Add("Field_AnalogOut1GainCalibration",          GetParameterValue(RegisterCodeEnum.Field_AnalogOut1GainCalibration));

            Parameter.Add("SignalStatusDO1",    GetParameterValue(RegisterCodeEnum.SignalStatusDigitalOutput1)); 
            Parameter.Add("SignalStatusDO2",    GetParameterValue(RegisterCodeEnum.SignalStatusDigitalOutput2));
        } // создание словаря преднастроек
        /// <summary>
        /// BoardVersion is set first because the HART, digital output, analog output and serial
        /// loaders branch on it. An exception that escapes a step skips every step after it, and
        /// the empty catch hides it.
        /// </summary>
        private void Init()
        {
            try
            {
                // OverrideCursor applies to the whole application, so the wait cursor stays up for
                // as long as the blocking reads run.
                Mouse.OverrideCursor = Cursors.Wait;

                GetBoardVersion();
                CreateDictionary();
                GetIntegratedDiagnostics();
                GetIntegratedDiagnostics1();
                GetIntegratedDiagnostics2();
                GetHart();
                GetHart1();
                GetHart2();
                GetDigitalOutput();
                GetConfig();
                GetAnalogOutput();
                GetAOConfigs();
                GetSerialInterface();

                Mouse.OverrideCursor = null;
            }
            catch
            {

            }

        }
        #endregion

        #region Loading Parameter
        private void GetBoardVersion()
        {
            // A failed read returns default(UInt16), so BoardVersion becomes 0.
            BoardVersion = GetParameter<UInt16>(RegisterCodeEnum.BoardVersion);
           
        }
        private void GetIntegratedDiagnostics()
        {
            // Each section is a single-element list, so it has the same list shape as the sections
            // that can hold several rows.
            _IntegratedDiagnostics = new List<IntegratedDiagnostics> 
                                    { new IntegratedDiagnostics
                                        {
                                            LimitSlopeLo =  GetParameter("IntegratedDiagnosticsLimitSlopeLo"),
                                            LimitSlopeHi = GetParameter("IntegratedDiagnosticsLimitSlopeHi"),
                                            WinsizeMax = GetParameter("IntegratedDiagnosticsWinsizeMax"),
                                            WinsizeMin =GetParameter("IntegratedDiagnosticsWinsizeMin"),
                                        } 
                                    };
        }
        private void GetIntegratedDiagnostics1()
        {
            _IntegratedDiagnostics1 = new List<IntegratedDiagnostics1>
                                    { new IntegratedDiagnostics1
                                        {
                                            SOSMax = GetParameter("SOSmax"),
                                            SOSMin = GetParameter("SOSMin"),
                                            LimitAcceptanceRateGood = GetParameter("IntegratedDiagnosticsLimitAcceptanceRateGood"),
                                            LimitAcceptanceRateFail = GetParameter("IntegratedDiagnosticsLimitAcceptanceRateFail"),
                                        }
                                    };
        }
        private void GetIntegratedDiagnostics2()
        {
            _IntegratedDiagnostics2 = new List<IntegratedDiagnostics2>
                                    { new IntegratedDiagnostics2
                                        {
                                            LimitPhaseShift = GetParameter("IntegratedDiagnosticsLimitPhaseShift"),
                                            Limit2ndMax = GetParameter("IntegratedDiagnosticsLimit2ndMax"),
                                            LimitSNR = GetParameter("LimitSNR"),
                                            LimitVOG = GetParameter("LimitVOG"),
                                        }
                                    };
        }
        private void GetHart()
        {

            // Only LiquidDistillery hides the HART section. Every other value shows it, including
            // 0 from a failed read unless 0 equals that enum value.
            switch (BoardVersion)
            {
                case (int)(BoardVersionEnum.LiquidDistillery):
                    isHartVisible = false;
                    break;
                default:
                    isHartVisible = true;
                    break;

            }

            // This row is filled with fixed literal strings rather than register values.
            _Hart = new List<Hart> 
                    { new Hart
                        {
                            HART = "hart",
                            HARTShortTAG = "TAG",
                            HARTLongTAG = "LongTAg",
                            HARTMessage = "Message"

                        } 
                    };
        }
        private void GetHart1()
        {
            
            // HartConfig packs four one-byte variable selectors into one 32-bit value, with PV in
            // the lowest byte. For example, temp = 0x04030201 gives PV 0x01, SV 0x02, TV 0x03 and
            // QV 0x04, and GetConfigValue labels each byte. A failed read gives 0, so all four
            // bytes are 0.
            var temp = GetParameter<UInt32>(RegisterCodeEnum.HartConfig);

            var _PvType = (uint)(temp & 0xff);
            var _SvType = (uint)((temp & 0xff00)>>8);
            var _TvType = (uint)((temp & 0xff0000)>>16);
            var _QvType = (uint)((temp & 0xff000000)>>24);

            _Hart1 = new List<Hart1> 
                    { new Hart1
                        {
                            HARTPVValue = GetConfigValue(_PvType),
                            HARTSVValue = GetConfigValue(_SvType),
                            HARTTVValue = GetConfigValue(_TvType),
                            HARTQVValue = GetConfigValue(_QvType),
                        } 
                    };
        }
        /// <summary>
        /// Maps a HArtMeasurment code to its localized resource label and returns "" for any
        /// unmatched code. GetDigitalOutput and GetConfig also use it for DO signal-status codes,
        /// so those codes are interpreted with the same table.
        /// </summary>
        private string GetConfigValue(uint Value)
        {
            switch (Value)
            {
                case (uint)HArtMeasurment.FlowRateOutputChannel:
                    return Resources.HartRateOC;
                case (uint)HArtMeasurment.FlowRateStandardVelocity:
                    return Resources.HartRateSC;
                case (uint)HArtMeasurment.FlowVelocity:
                    return Resources.HartVelocityGas;
                case (uint)HArtMeasurment.SoundVelocity:
                    return Resources.HartVelocitySound;
                case (uint)HArtMeasurment.MolarMass:
                    return Resources.HartMolarMass;
                case (uint)HArtMeasurment.MassFlowRate:
                    return Resources.HartMassFlow;
                case (uint)HArtMeasurment.DensityChannel:
                    return Resources.HartDensityOC;
                case (uint)HArtMeasurment.DensityStandardCondition:
                    return Resources.HartDensitySO;
                case (uint)HArtMeasurment.Temperature:
                    return Resources.HartTemperature;
                case (uint)HArtMeasurment.Pressure:
                    return Resources.HartPressure;
                case (uint)HArtMeasurment.Switch_DI_0_synchr:
                    return Resources.Test;

                default: return "";
            }
        }
        /// <summary>
        /// The polling address and assembly number come from the dictionary, the assembly number
        /// being taken from the analog output 1 register; the descriptor and date are fixed
        /// literals.
        /// </summary>
        private void GetHart2()
        {
            _Hart2 = new List<Hart2> 
                    { new Hart2
                    {
                    HARTPollingAddr = GetParameter("HARTPollingAddr"),
                    HARTDescriptor = "descriptor",
                    HARTDate = "Date",
                    HARTAssemblyNumber = GetParameter("Field_AnalogOut1AssemblyNumber")
                } 
                    };
        }

        /// <summary>
        /// Builds one row per digital output, with the update-rate code labeled by GetConfigDOValue
        /// and the signal-status code labeled by GetConfigValue.
        /// </summary>
        private void GetDigitalOutput()
        {
            

            // A new collection replaces the field each time, and the caller keeps whatever rows
            // the switch and the check below add.
            _DigitalOutput = new ObservableCollection<DigitalOutput>();

            // The four listed versions get DO1 and DO2 and show the section, and Ultrasonic hides
            // it. Any other value leaves the collection empty and isDOVisible at its previous
            // value, which is false on construction.
            switch (BoardVersion)
            {
                case (int)BoardVersionEnum.OilGas:
                case (int)BoardVersionEnum.AdvWater:
                case (int)BoardVersionEnum.LiquidDistillery:
                case (int)BoardVersionEnum.GasStation:
                    _DigitalOutput.Add(
                        new DigitalOutput
                        {
                            DOUpdateRate = "DO1",
                            ConfigDO = GetConfigDOValue(GetParameter<UInt16>(RegisterCodeEnum.UpdateRateDigitalOutput1)),
                            StatusOfSignal = GetConfigValue(GetParameter<UInt16>(RegisterCodeEnum.SignalStatusDigitalOutput1)),
                            StatusOfSwitching = ""
                        });
                    _DigitalOutput.Add(new DigitalOutput
                    {
                        DOUpdateRate = "DO2",
                        ConfigDO = GetConfigDOValue(GetParameter<UInt16>(RegisterCodeEnum.UpdateRateDigitalOutput2)),
                        StatusOfSignal = GetConfigValue(GetParameter<UInt16>(RegisterCodeEnum.SignalStatusDigitalOutput2)),
                        StatusOfSwitching = ""
                    });
                    isDOVisible = true;
                    break;
                case (int)BoardVersionEnum.Ultrasonic:
                    isDOVisible = false;
                    break;
            }

            // This check runs after the switch, so LiquidDistillery ends up with three rows: DO1,
            // DO2, then a blank DO3.
            if(BoardVersion == (int)BoardVersionEnum.LiquidDistillery)
            {
                _DigitalOutput.Add(new DigitalOutput
                {
                    DOUpdateRate = "DO3",
                    ConfigDO = "",
                    StatusOfSignal = "",
                    StatusOfSwitching =""
                });
            }
        }
        private void GetAOConfigs()
        {
            // A failed read gives 0f, which turns multidrop off; negative correction values also
            // turn it off, and only a strictly positive one turns it on.
            var value = GetParameter<float>(RegisterCodeEnum.CorrectionAiOut1) > 0 ? true : false; //Загружаем данные и проверяем, имеется ли корекция. Если корекция есть, то соответносвенно значение переменной MultidropMode равно True; 

            // The bidirectional output row is always off whatever the device holds.
            _AOConfigs = new List<AOConfigs>
                        {
                            new AOConfigs{AOConfig = Resources.Multidropmode, IsOn = value},
                            new AOConfigs{AOConfig = Resources.BidirectinonalOutput, IsOn = false},
                        };

        } //Загрузка параметров Настройки AO
        /// <summary>
        /// Builds a single row that repeats the DO1 update-rate and signal-status labels; the
        /// switching state is a fixed literal.
        /// </summary>
        private void GetConfig()
        {
            var HARTPollingAddr = GetParameter<UInt16>(RegisterCodeEnum.HartPollingAddr);
            
            _Config = new List<Config>
            {
                new Config
                {
                    ConfigDO = GetConfigDOValue(GetParameter<UInt16>(RegisterCodeEnum.UpdateRateDigitalOutput1)),
                    SignalStatus = GetConfigValue(GetParameter<UInt16>(RegisterCodeEnum.SignalStatusDigitalOutput1)),
                    SwitchingState = "state",
                }
           
            };

        } //Настройки HART и Маркировка DO 
        /// <summary>
        /// Maps a digital output update-rate code to its localized label and returns "" for an
        /// unknown code. Callers pass UInt16 values, which widen to int implicitly.
        /// </summary>
        private string GetConfigDOValue(int Value)
        {
            switch (Value)
            {
                case (int)DigitalOutputEnum.Discretе:
                    return Resources.Discrete;
                case (int)DigitalOutputEnum.ImpulseDependent:
                    return Resources.ImpulseDependent;
                case (int)DigitalOutputEnum.ImpulseIndependent:
                    return Resources.ImpulseIndependent;
                default:
                    return "";
            }
        }
        /// <summary>
        /// Only AdvWater gets an analog output row and shows the section; every other version
        /// leaves the collection empty and hides it.
        /// </summary>
        private void GetAnalogOutput()
        {
            _AnalogOutput = new ObservableCollection<AnalogOutput>();
            switch (BoardVersion)
            {
                case (int)BoardVersionEnum.AdvWater:
                    _AnalogOutput.Add(new AnalogOutput()
                    {
                        AOError = "",
                        AODamping = "",
                        AOValueAt4mA = GetParameter("Field_AnalogOut1ShiftCalibration"),
                        AOValueAt20mA = GetParameter("Field_AnalogOut1GainCalibration")
                    });
                    isAOVisible = true;
                    break;
                default:
                    isAOVisible = false;
                    break;
            }

        }
        private void GetSerialInterface()
        {
            // Register codes per RS485 port, indexed by port number minus one; the loop below
            // reads entries 0..items-1.
            var registers = new List<RS485>
            {
                new RS485 { Config = RegisterCodeEnum.Field_RS485Port1Config, Protocol = RegisterCodeEnum.Field_RS485Port1Protocol, Adress = RegisterCodeEnum.Field_RS485Port1Address, ResponseDelay = RegisterCodeEnum.RS485Converter1ResponseDelay },
                new RS485 { Config = RegisterCodeEnum.Field_RS485Port2Config, Protocol = RegisterCodeEnum.Field_RS485Port2Protocol, Adress = RegisterCodeEnum.Field_RS485Port2Address, ResponseDelay = RegisterCodeEnum.RS485Converter1ResponseDelay },
            };
            _SerialInterface = new List<SerialInterface>();

            int items = 0;

            
            // items is the number of ports reported: 1 for OilGas, Ultrasonic and AdvWater, 2 for
            // LiquidDistillery, and 0 for GasStation or an unknown version. An unknown version
            // also leaves isRS485Visible at its previous value.
            switch (BoardVersion)
            {
                case (int)BoardVersionEnum.OilGas:
                case (int)BoardVersionEnum.Ultrasonic:
                case (int)BoardVersionEnum.AdvWater:
                    items = 1;
                    isRS485Visible = true;
                        break;     
                case (int)BoardVersionEnum.LiquidDistillery:
                    items = 2;
                    isRS485Visible = true;
                    break;
                case (int)BoardVersionEnum.GasStation:
                    isRS485Visible = false;
                            break;
            }

            // items is never more than 2, which matches the two entries in registers; a larger
            // count needs more entries there or the indexing throws.
            for(int i = 0; i < items;i++)
            {
                var Config = GetParameter<UInt16>(registers[i].Config);
                var Protocol = GetParameter<UInt16>(registers[i].Protocol);
                var Adress = GetParameter<UInt16>(registers[i].Adress);
                // String reads return null on failure rather than "". The Modbus ASCII config is
                // the same device-wide register, read again on each pass.
                var ResponseDelay = GetParameter<string>(registers[i].ResponseDelay);
                var ModbusConfig = GetParameter<string>(RegisterCodeEnum.ModbusAsciiConfig);

                SerialInterface item = new SerialInterface()
                {

                    Interface = "RS485-" + (i+1).ToString(),
                    BitProtocol = GetBitProtocol(Config),
                    Baudrate = GetBaudrateRS485(Config),
                    Protocol = GetProtocol(Protocol),
                    ModbusAddress = Adress.ToString(),
                    ResponseDelay = ResponseDelay,
                    ModbusConfig = ModbusConfig
                };

                _SerialInterface.Add(item);

            }

        }

        /// <summary>
        /// Only bits 4–7 of the port config select the baud rate. For example, 0x0013 &amp; 0xF0 is
        /// 0x10, so the low nibble never affects the result. A masked value that matches none of
        /// the enum constants falls back to 115200.
        /// </summary>
        private string GetBaudrateRS485(UInt16 settings)
        {
            int baudrate = 0;
            switch (settings & 0xF0) //проверка бит скорости передачи
            {
                case (int)BaundRate485Enum.Baud1:
                    baudrate = 9600;
                    break;

                case (int)BaundRate485Enum.Baud2:
                    baudrate = 19200;
                    break;

                case (int)BaundRate485Enum.Baud3:
                    baudrate = 38400;
                    break;

                case (int)BaundRate485Enum.Baud4:
                    baudrate = 57600;
                    break;

                case (int)BaundRate485Enum.Baud5:
                    baudrate = 115200;
                    break;

                case (int)BaundRate485Enum.Baud6:
                    baudrate = 128000;
                    break;

                default:
                    baudrate = 115200;
                    break;

            }
            return baudrate.ToString();
        }


        /// <summary>
        /// Bits 0–1 choose the data bits and parity, and bit 2 chooses the stop bits. The result
        /// reads "&lt;data&gt;, &lt;parity&gt;, &lt;stop&gt;"; a value with all three bits clear
        /// gives "8 DataBits, No parity, 1 stop bit" unless an enum constant equals 0. An enum case
        /// can only match if its value fits within its mask, meaning 0–3 for parity and 0 or 4 for
        /// Stop2.
        /// </summary>
        private string GetBitProtocol(UInt16 settings)
        {
            string protocol = "";
            switch (settings & 3) //проверка бит размерности. бит на паритет, а так же бит на размерность стоп-бита
            {
                case (int)ModbusRS485BitEnum.NineBitEven:
                    protocol += "9 DataBits, ";
                    protocol += "Parity, ";
                    break;
      
                case (int)ModbusRS485BitEnum.NineBitOdd:
                    protocol += "9 DataBits, ";
                    protocol += "Odd Parity, ";
                    break;

                default:
                    protocol += "8 DataBits, ";
                    protocol += "No parity, ";
                    break;

            }


            switch (settings & 0x4) // проверка бита стоп-бита
            {
                case (int)ModbusRS485BitEnum.Stop2:
                    protocol += "2 stop bits";
                    break;
          
                default:
                    protocol += "1 stop bit";
                    break;

            }
            return protocol.ToString();
        }
        /// <summary>
        /// Compares the whole register value, not a bit field; an unmatched value returns "".
        /// </summary>
        private string GetProtocol(UInt16 protocol)
        {
            
            string modbus = "";

            switch (protocol)
            {
                case (int)ModbusProtocolEnum.ModbusRTU:
                    modbus = "MODUS_RTU";
                    break;

                case (int)ModbusProtocolEnum.ModbusASCII:
                    modbus = "MODBUS_ASC";
                    break;

                case (int)ModbusProtocolEnum.ModbusTCP:
                    modbus = "MODBUS_TCP";
                    break;
            }


            return modbus;
        }


        
        #endregion

        #region Properties
        /// <summary>
        /// Each setter goes through Prism's SetProperty, which stores the value and raises
        /// PropertyChanged only when the new value differs from the current one.
        /// </summary>
        public List<IntegratedDiagnostics> IntegratedDiagnostics
        {
            get { return _IntegratedDiagnostics; }
            set
            {
                SetProperty(ref _IntegratedDiagnostics, value);
            }
        }
        public List<IntegratedDiagnostics1> IntegratedDiagnostics1
        {
            get { return _IntegratedDiagnostics1; }
            set
            {
                SetProperty(ref _IntegratedDiagnostics1, value);
            }
        }
        public List<IntegratedDiagnostics2> IntegratedDiagnostics2
        {
            get { return _IntegratedDiagnostics2; }
            set
            {
                SetProperty(ref _IntegratedDiagnostics2, value);
            }
        }
        public List<Hart> Hart
        {
            get { return _Hart; }
            set
            {
                SetProperty(ref _Hart, value);
            }
        }
        public List<Hart1> Hart1
        {
            get { return _Hart1; }
            set
            {
                SetProperty(ref _Hart1, value);
            }
        }
        public List<Hart2> Hart2
        {
            get { return _Hart2; }
            set
            {
                SetProperty(ref _Hart2, value);
            }
        }

        public ObservableCollection<DigitalOutput> DigitalOutput
        {
            get { return _DigitalOutput; }
            set
            {
                SetProperty(ref _DigitalOutput, value);
            }
        } //Сигналы дискретных выходов
        public List<Config> Config
        {
            get { return _Config; }
            set
            {
                SetProperty(ref _Config, value);
            }
        }
        public ObservableCollection<AnalogOutput> AnalogOutput
        {
            get { return _AnalogOutput; }
            set
            {
                SetProperty(ref _AnalogOutput, value);
            }
        } // загрузка настроек аналового выхода.
        public List<AOConfigs> AOConfigs
        {
            get { return _AOConfigs; }
            set
            {
                SetProperty(ref _AOConfigs, value);
            }
        } // Параметры аналогового выхода Settings AO;
        public List<SerialInterface> SerialInterface
        {
            get { return _SerialInterface; }
            set
            {
                SetProperty(ref _SerialInterface, value);
            }
        }

        /// <summary>
        /// The loaders set these flags through the properties, so bound views receive change
        /// notifications when the flags are set.
        /// </summary>
        public bool isHartVisible
        {
            get { return _isHartVisible; }
            set { SetProperty(ref _isHartVisible, value); }
        }
        public bool isDOVisible
        {
            get { return _isDOVisible; }
            set { SetProperty(ref _isDOVisible, value); }
        }
        public bool isAOVisible
        {
            get { return _isAOVisible; }
            set { SetProperty(ref _isAOVisible, value); }
        }
        public bool isRS485Visible
        {
            get { return _isRS485Visible; }
            set { SetProperty(ref _isRS485Visible, value); }
        }


        #endregion
    }
}
