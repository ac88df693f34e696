namespace Telecom.Flowmeter.Modules.DeviceSettings.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.DeviceSettings.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AbsolutePressureSensor {
            get {
                return ResourceManager.GetString("AbsolutePressureSensor", resourceCulture);
            }
        }

        public static string AbsolutePressureSensorPito {
            get {
                return ResourceManager.GetString("AbsolutePressureSensorPito", resourceCulture);
            }
        }

        public static string AnalogInSensorTypeHart {
            get {
                return ResourceManager.GetString("AnalogInSensorTypeHart", resourceCulture);
            }
        }

        public static string AnalogInSensorTypePressure {
            get {
                return ResourceManager.GetString("AnalogInSensorTypePressure", resourceCulture);
            }
        }

        public static string AnalogInSensorTypeTemperature {
            get {
                return ResourceManager.GetString("AnalogInSensorTypeTemperature", resourceCulture);
            }
        }

        public static string BuiltinSensor {
            get {
                return ResourceManager.GetString("BuiltinSensor", resourceCulture);
            }
        }

        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string ChangeOperativeMode {
            get {
                return ResourceManager.GetString("ChangeOperativeMode", resourceCulture);
            }
        }

        public static string Constant {
            get {
                return ResourceManager.GetString("Constant", resourceCulture);
            }
        }

        public static string CorrectDensityShift {
            get {
                return ResourceManager.GetString("CorrectDensityShift", resourceCulture);
            }
        }

        public static string DataRangeDensityNormalized {
            get {
                return ResourceManager.GetString("DataRangeDensityNormalized", resourceCulture);
            }
        }

        public static string DataRangeDensityOperating {
            get {
                return ResourceManager.GetString("DataRangeDensityOperating", resourceCulture);
            }
        }

        public static string DataRangeMassFlow {
            get {
                return ResourceManager.GetString("DataRangeMassFlow", resourceCulture);
            }
        }

        public static string DataRangeMolarMass {
            get {
                return ResourceManager.GetString("DataRangeMolarMass", resourceCulture);
            }
        }

        public static string DataRangePressure {
            get {
                return ResourceManager.GetString("DataRangePressure", resourceCulture);
            }
        }

        public static string DataRangeTemperature {
            get {
                return ResourceManager.GetString("DataRangeTemperature", resourceCulture);
            }
        }

        public static string DataRangeVoG {
            get {
                return ResourceManager.GetString("DataRangeVoG", resourceCulture);
            }
        }

        public static string DataRangeVoS {
            get {
                return ResourceManager.GetString("DataRangeVoS", resourceCulture);
            }
        }

        public static string DataRangeVolumeFlowNormalized {
            get {
                return ResourceManager.GetString("DataRangeVolumeFlowNormalized", resourceCulture);
            }
        }

        public static string DataRangeVolumeFlowOperating {
            get {
                return ResourceManager.GetString("DataRangeVolumeFlowOperating", resourceCulture);
            }
        }

        public static string DataTokenCustomArchiveEventlogWriteFail {
            get {
                return ResourceManager.GetString("DataTokenCustomArchiveEventlogWriteFail", resourceCulture);
            }
        }

        public static string DeactivatingGPS {
            get {
                return ResourceManager.GetString("DeactivatingGPS", resourceCulture);
            }
        }

        public static string DensityOc {
            get {
                return ResourceManager.GetString("DensityOc", resourceCulture);
            }
        }

        public static string DevParamCompressibility {
            get {
                return ResourceManager.GetString("DevParamCompressibility", resourceCulture);
            }
        }

        public static string DevParamDensity {
            get {
                return ResourceManager.GetString("DevParamDensity", resourceCulture);
            }
        }

        public static string DevParamDensityNc {
            get {
                return ResourceManager.GetString("DevParamDensityNc", resourceCulture);
            }
        }

        public static string DevParamDensityOc {
            get {
                return ResourceManager.GetString("DevParamDensityOc", resourceCulture);
            }
        }

        public static string DevParamMass {
            get {
                return ResourceManager.GetString("DevParamMass", resourceCulture);
            }
        }

        public static string DevParamMolarMass {
            get {
                return ResourceManager.GetString("DevParamMolarMass", resourceCulture);
            }
        }

        public static string DevParamPressure {
            get {
                return ResourceManager.GetString("DevParamPressure", resourceCulture);
            }
        }

        public static string DevParamTempBOI {
            get {
                return ResourceManager.GetString("DevParamTempBOI", resourceCulture);
            }
        }

        public static string DevParamTemperature {
            get {
                return ResourceManager.GetString("DevParamTemperature", resourceCulture);
            }
        }

        public static string DevParamTotalMassErrNeg {
            get {
                return ResourceManager.GetString("DevParamTotalMassErrNeg", resourceCulture);
            }
        }

        public static string DevParamTotalMassErrPos {
            get {
                return ResourceManager.GetString("DevParamTotalMassErrPos", resourceCulture);
            }
        }

        public static string DevParamTotalMassFlow {
            get {
                return ResourceManager.GetString("DevParamTotalMassFlow", resourceCulture);
            }
        }

        public static string DevParamTotalMassNeg {
            get {
                return ResourceManager.GetString("DevParamTotalMassNeg", resourceCulture);
            }
        }

        public static string DevParamTotalMassPos {
            get {
                return ResourceManager.GetString("DevParamTotalMassPos", resourceCulture);
            }
        }

        public static string DevParamTotalVolumeErrNcNeg {
            get {
                return ResourceManager.GetString("DevParamTotalVolumeErrNcNeg", resourceCulture);
            }
        }

        public static string DevParamTotalVolumeErrNcPos {
            get {
                return ResourceManager.GetString("DevParamTotalVolumeErrNcPos", resourceCulture);
            }
        }

        public static string DevParamTotalVolumeErrOcNeg {
            get {
                return ResourceManager.GetString("DevParamTotalVolumeErrOcNeg", resourceCulture);
            }
        }

        public static string DevParamTotalVolumeErrOcPos {
            get {
                return ResourceManager.GetString("DevParamTotalVolumeErrOcPos", resourceCulture);
            }
        }

        public static string DevParamTotalVolumeFlow {
            get {
                return ResourceManager.GetString("DevParamTotalVolumeFlow", resourceCulture);
            }
        }

        public static string DevParamTotalVolumeNcNeg {
            get {
                return ResourceManager.GetString("DevParamTotalVolumeNcNeg", resourceCulture);
            }
        }

        public static string DevParamTotalVolumeNcPos {
            get {
                return ResourceManager.GetString("DevParamTotalVolumeNcPos", resourceCulture);
            }
        }

        public static string DevParamTotalVolumeOcNeg {
            get {
                return ResourceManager.GetString("DevParamTotalVolumeOcNeg", resourceCulture);
            }
        }

        public static string DevParamTotalVolumeOcPos {
            get {
                return ResourceManager.GetString("DevParamTotalVolumeOcPos", resourceCulture);
            }
        }

        public static string DevParamUndefined {
            get {
                return ResourceManager.GetString("DevParamUndefined", resourceCulture);
            }
        }

        public static string DevParamVoG {
            get {
                return ResourceManager.GetString("DevParamVoG", resourceCulture);
            }
        }

        public static string DevParamVoS {
            get {
                return ResourceManager.GetString("DevParamVoS", resourceCulture);
            }
        }

        public static string DevParamVolumeNc {
            get {
                return ResourceManager.GetString("DevParamVolumeNc", resourceCulture);
            }
        }

        public static string DevParamVolumeOc {
            get {
                return ResourceManager.GetString("DevParamVolumeOc", resourceCulture);
            }
        }

        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        public static string ErrorActivatingGPS {
            get {
                return ResourceManager.GetString("ErrorActivatingGPS", resourceCulture);
            }
        }

        public static string ErrorDeactivation {
            get {
                return ResourceManager.GetString("ErrorDeactivation", resourceCulture);
            }
        }

        public static string ErrorDeactivation2 {
            get {
                return ResourceManager.GetString("ErrorDeactivation2", resourceCulture);
            }
        }

        public static string ErrorReadFromDevice {
            get {
                return ResourceManager.GetString("ErrorReadFromDevice", resourceCulture);
            }
        }

        public static string EthernetAddressingModeDynamic {
            get {
                return ResourceManager.GetString("EthernetAddressingModeDynamic", resourceCulture);
            }
        }

        public static string EthernetAddressingModeStatic {
            get {
                return ResourceManager.GetString("EthernetAddressingModeStatic", resourceCulture);
            }
        }

        public static string FailedInstalledMethods {
            get {
                return ResourceManager.GetString("FailedInstalledMethods", resourceCulture);
            }
        }

        public static string FailedReadFromDevice {
            get {
                return ResourceManager.GetString("FailedReadFromDevice", resourceCulture);
            }
        }

        public static string FileTypeGasComposition {
            get {
                return ResourceManager.GetString("FileTypeGasComposition", resourceCulture);
            }
        }

        public static string FileUploadedSuccessfully {
            get {
                return ResourceManager.GetString("FileUploadedSuccessfully", resourceCulture);
            }
        }

        public static string FirmwareDownloadError {
            get {
                return ResourceManager.GetString("FirmwareDownloadError", resourceCulture);
            }
        }

        public static string FirmwareLoadingError {
            get {
                return ResourceManager.GetString("FirmwareLoadingError", resourceCulture);
            }
        }

        public static string FormatIsNoValid {
            get {
                return ResourceManager.GetString("FormatIsNoValid", resourceCulture);
            }
        }

        public static string FractionAr {
            get {
                return ResourceManager.GetString("FractionAr", resourceCulture);
            }
        }

        public static string FractionC2H4 {
            get {
                return ResourceManager.GetString("FractionC2H4", resourceCulture);
            }
        }

        public static string FractionC2H6 {
            get {
                return ResourceManager.GetString("FractionC2H6", resourceCulture);
            }
        }

        public static string FractionC3H8 {
            get {
                return ResourceManager.GetString("FractionC3H8", resourceCulture);
            }
        }

        public static string FractionC4H10i {
            get {
                return ResourceManager.GetString("FractionC4H10i", resourceCulture);
            }
        }

        public static string FractionC4H10n {
            get {
                return ResourceManager.GetString("FractionC4H10n", resourceCulture);
            }
        }

        public static string FractionC5H12i {
            get {
                return ResourceManager.GetString("FractionC5H12i", resourceCulture);
            }
        }

        public static string FractionC5H12n {
            get {
                return ResourceManager.GetString("FractionC5H12n", resourceCulture);
            }
        }

        public static string FractionC6H14 {
            get {
                return ResourceManager.GetString("FractionC6H14", resourceCulture);
            }
        }

        public static string FractionC7H16 {
            get {
                return ResourceManager.GetString("FractionC7H16", resourceCulture);
            }
        }

        public static string FractionC8H18 {
            get {
                return ResourceManager.GetString("FractionC8H18", resourceCulture);
            }
        }

        public static string FractionCH4 {
            get {
                return ResourceManager.GetString("FractionCH4", resourceCulture);
            }
        }

        public static string FractionCO {
            get {
                return ResourceManager.GetString("FractionCO", resourceCulture);
            }
        }

        public static string FractionCO2 {
            get {
                return ResourceManager.GetString("FractionCO2", resourceCulture);
            }
        }

        public static string FractionH2 {
            get {
                return ResourceManager.GetString("FractionH2", resourceCulture);
            }
        }

        public static string FractionH2O {
            get {
                return ResourceManager.GetString("FractionH2O", resourceCulture);
            }
        }

        public static string FractionH2S {
            get {
                return ResourceManager.GetString("FractionH2S", resourceCulture);
            }
        }

        public static string FractionHe {
            get {
                return ResourceManager.GetString("FractionHe", resourceCulture);
            }
        }

        public static string FractionN2 {
            get {
                return ResourceManager.GetString("FractionN2", resourceCulture);
            }
        }

        public static string FractionNH3 {
            get {
                return ResourceManager.GetString("FractionNH3", resourceCulture);
            }
        }

        public static string FractionO2 {
            get {
                return ResourceManager.GetString("FractionO2", resourceCulture);
            }
        }

        public static string GPSActivated {
            get {
                return ResourceManager.GetString("GPSActivated", resourceCulture);
            }
        }

        public static string GPSDeactivated {
            get {
                return ResourceManager.GetString("GPSDeactivated", resourceCulture);
            }
        }

        public static string GPSDeactivatedIndefinitely {
            get {
                return ResourceManager.GetString("GPSDeactivatedIndefinitely", resourceCulture);
            }
        }

        public static string GPSNotDeactivated {
            get {
                return ResourceManager.GetString("GPSNotDeactivated", resourceCulture);
            }
        }

        public static string GPSRegisterNotFound {
            get {
                return ResourceManager.GetString("GPSRegisterNotFound", resourceCulture);
            }
        }

        public static string GaugePressureSensor {
            get {
                return ResourceManager.GetString("GaugePressureSensor", resourceCulture);
            }
        }

        public static string HumidityTypeAbsolute {
            get {
                return ResourceManager.GetString("HumidityTypeAbsolute", resourceCulture);
            }
        }

        public static string HumidityTypeRelative {
            get {
                return ResourceManager.GetString("HumidityTypeRelative", resourceCulture);
            }
        }

        public static string Hydrocarbon {
            get {
                return ResourceManager.GetString("Hydrocarbon", resourceCulture);
            }
        }

        public static string InternalSensor {
            get {
                return ResourceManager.GetString("InternalSensor", resourceCulture);
            }
        }

        public static string InvalidFirmwareFile {
            get {
                return ResourceManager.GetString("InvalidFirmwareFile", resourceCulture);
            }
        }

        public static string KParameter {
            get {
                return ResourceManager.GetString("KParameter", resourceCulture);
            }
        }

        public static string LcdLangEnglish {
            get {
                return ResourceManager.GetString("LcdLangEnglish", resourceCulture);
            }
        }

        public static string LcdLangRussian {
            get {
                return ResourceManager.GetString("LcdLangRussian", resourceCulture);
            }
        }

        public static string LoadingData {
            get {
                return ResourceManager.GetString("LoadingData", resourceCulture);
            }
        }

        public static string MassFlowNegV1 {
            get {
                return ResourceManager.GetString("MassFlowNegV1", resourceCulture);
            }
        }

        public static string MassFlowNegV2 {
            get {
                return ResourceManager.GetString("MassFlowNegV2", resourceCulture);
            }
        }

        public static string MassFlowNegV3 {
            get {
                return ResourceManager.GetString("MassFlowNegV3", resourceCulture);
            }
        }

        public static string MassFlowPosV1 {
            get {
                return ResourceManager.GetString("MassFlowPosV1", resourceCulture);
            }
        }

        public static string MassFlowPosV2 {
            get {
                return ResourceManager.GetString("MassFlowPosV2", resourceCulture);
            }
        }

        public static string MassFlowPosV3 {
            get {
                return ResourceManager.GetString("MassFlowPosV3", resourceCulture);
            }
        }

        public static string MessageChangeDeviceMode {
            get {
                return ResourceManager.GetString("MessageChangeDeviceMode", resourceCulture);
            }
        }

        public static string MessageConfirmWriteAction {
            get {
                return ResourceManager.GetString("MessageConfirmWriteAction", resourceCulture);
            }
        }

        public static string MessageDeviceSettingsWriteFail {
            get {
                return ResourceManager.GetString("MessageDeviceSettingsWriteFail", resourceCulture);
            }
        }

        public static string MessageError {
            get {
                return ResourceManager.GetString("MessageError", resourceCulture);
            }
        }

        public static string MessageOpenFailed {
            get {
                return ResourceManager.GetString("MessageOpenFailed", resourceCulture);
            }
        }

        public static string MessageOpenedSuccessfully {
            get {
                return ResourceManager.GetString("MessageOpenedSuccessfully", resourceCulture);
            }
        }

        public static string MessageRegisterMappingFail {
            get {
                return ResourceManager.GetString("MessageRegisterMappingFail", resourceCulture);
            }
        }

        public static string MessageSaveFailed {
            get {
                return ResourceManager.GetString("MessageSaveFailed", resourceCulture);
            }
        }

        public static string MessageSavedSuccessfully {
            get {
                return ResourceManager.GetString("MessageSavedSuccessfully", resourceCulture);
            }
        }

        public static string MessageSuccess {
            get {
                return ResourceManager.GetString("MessageSuccess", resourceCulture);
            }
        }

        public static string MethodsActivated {
            get {
                return ResourceManager.GetString("MethodsActivated", resourceCulture);
            }
        }

        public static string MethodsNotActivated {
            get {
                return ResourceManager.GetString("MethodsNotActivated", resourceCulture);
            }
        }

        public static string MolarFraction {
            get {
                return ResourceManager.GetString("MolarFraction", resourceCulture);
            }
        }

        public static string NewLocationSaved {
            get {
                return ResourceManager.GetString("NewLocationSaved", resourceCulture);
            }
        }

        public static string NewlocationError {
            get {
                return ResourceManager.GetString("NewlocationError", resourceCulture);
            }
        }

        public static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }

        public static string On {
            get {
                return ResourceManager.GetString("On", resourceCulture);
            }
        }

        public static string OverPressureSensor {
            get {
                return ResourceManager.GetString("OverPressureSensor", resourceCulture);
            }
        }

        public static string ParameterAdaptiveFilter {
            get {
                return ResourceManager.GetString("ParameterAdaptiveFilter", resourceCulture);
            }
        }

        public static string ParameterAdaptiveFilter2 {
            get {
                return ResourceManager.GetString("ParameterAdaptiveFilter2", resourceCulture);
            }
        }

        public static string ParameterAdaptiveFilter3 {
            get {
                return ResourceManager.GetString("ParameterAdaptiveFilter3", resourceCulture);
            }
        }

        public static string ParameterAdaptiveFilter4 {
            get {
                return ResourceManager.GetString("ParameterAdaptiveFilter4", resourceCulture);
            }
        }

        public static string ParameterCalculatingFlowRate {
            get {
                return ResourceManager.GetString("ParameterCalculatingFlowRate", resourceCulture);
            }
        }

        public static string ParameterCompensationMassFlowOfTemperature {
            get {
                return ResourceManager.GetString("ParameterCompensationMassFlowOfTemperature", resourceCulture);
            }
        }

        public static string ParameterForPressureDensity {
            get {
                return ResourceManager.GetString("ParameterForPressureDensity", resourceCulture);
            }
        }

        public static string ParameterMassFlowCompensation {
            get {
                return ResourceManager.GetString("ParameterMassFlowCompensation", resourceCulture);
            }
        }

        public static string ParameterPressureCompensation {
            get {
                return ResourceManager.GetString("ParameterPressureCompensation", resourceCulture);
            }
        }

        public static string ParameterRangePermissible {
            get {
                return ResourceManager.GetString("ParameterRangePermissible", resourceCulture);
            }
        }

        public static string ParameterRangePermissible2 {
            get {
                return ResourceManager.GetString("ParameterRangePermissible2", resourceCulture);
            }
        }

        public static string ParameterRangePermissible3 {
            get {
                return ResourceManager.GetString("ParameterRangePermissible3", resourceCulture);
            }
        }

        public static string ParameterResonanceFrequency {
            get {
                return ResourceManager.GetString("ParameterResonanceFrequency", resourceCulture);
            }
        }

        public static string ParameterTemperatureCompensation2 {
            get {
                return ResourceManager.GetString("ParameterTemperatureCompensation2", resourceCulture);
            }
        }

        public static string Pressure {
            get {
                return ResourceManager.GetString("Pressure", resourceCulture);
            }
        }

        public static string PulseOutFactor {
            get {
                return ResourceManager.GetString("PulseOutFactor", resourceCulture);
            }
        }

        public static string PulseOutMode0 {
            get {
                return ResourceManager.GetString("PulseOutMode0", resourceCulture);
            }
        }

        public static string PulseOutMode1 {
            get {
                return ResourceManager.GetString("PulseOutMode1", resourceCulture);
            }
        }

        public static string PulseOutMode2 {
            get {
                return ResourceManager.GetString("PulseOutMode2", resourceCulture);
            }
        }

        public static string PulseOutMode3 {
            get {
                return ResourceManager.GetString("PulseOutMode3", resourceCulture);
            }
        }

        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }

        public static string SavedSuccessfully {
            get {
                return ResourceManager.GetString("SavedSuccessfully", resourceCulture);
            }
        }

        public static string SavedWithErrors {
            get {
                return ResourceManager.GetString("SavedWithErrors", resourceCulture);
            }
        }

        public static string Screen {
            get {
                return ResourceManager.GetString("Screen", resourceCulture);
            }
        }

        public static string SolverMassCalcInformation {
            get {
                return ResourceManager.GetString("SolverMassCalcInformation", resourceCulture);
            }
        }

        public static string SolverMassCalcMethodHydroCarbon {
            get {
                return ResourceManager.GetString("SolverMassCalcMethodHydroCarbon", resourceCulture);
            }
        }

        public static string SystemModeLoadError {
            get {
                return ResourceManager.GetString("SystemModeLoadError", resourceCulture);
            }
        }

        public static string Temperature {
            get {
                return ResourceManager.GetString("Temperature", resourceCulture);
            }
        }

        public static string TemperatureMedium {
            get {
                return ResourceManager.GetString("TemperatureMedium", resourceCulture);
            }
        }

        public static string TemperatureSensor2 {
            get {
                return ResourceManager.GetString("TemperatureSensor2", resourceCulture);
            }
        }

        public static string TimeBeforeCounterResetV1 {
            get {
                return ResourceManager.GetString("TimeBeforeCounterResetV1", resourceCulture);
            }
        }

        public static string TimeBeforeCounterResetV2 {
            get {
                return ResourceManager.GetString("TimeBeforeCounterResetV2", resourceCulture);
            }
        }

        public static string TimeBeforeCounterResetV3 {
            get {
                return ResourceManager.GetString("TimeBeforeCounterResetV3", resourceCulture);
            }
        }

        public static string TitleAnalogInSettings {
            get {
                return ResourceManager.GetString("TitleAnalogInSettings", resourceCulture);
            }
        }

        public static string TitleAnalogOutSettings {
            get {
                return ResourceManager.GetString("TitleAnalogOutSettings", resourceCulture);
            }
        }

        public static string TitleConfirmWriteAction {
            get {
                return ResourceManager.GetString("TitleConfirmWriteAction", resourceCulture);
            }
        }

        public static string TitleEthernetSettings {
            get {
                return ResourceManager.GetString("TitleEthernetSettings", resourceCulture);
            }
        }

        public static string TitleMessageBoxWarning {
            get {
                return ResourceManager.GetString("TitleMessageBoxWarning", resourceCulture);
            }
        }

        public static string TitleModule {
            get {
                return ResourceManager.GetString("TitleModule", resourceCulture);
            }
        }

        public static string TitlePulseOutSettings {
            get {
                return ResourceManager.GetString("TitlePulseOutSettings", resourceCulture);
            }
        }

        public static string TitleSerialSettings {
            get {
                return ResourceManager.GetString("TitleSerialSettings", resourceCulture);
            }
        }

        public static string TotalFlowRate {
            get {
                return ResourceManager.GetString("TotalFlowRate", resourceCulture);
            }
        }

        public static string TotalMassErrNeg {
            get {
                return ResourceManager.GetString("TotalMassErrNeg", resourceCulture);
            }
        }

        public static string TotalMassErrPos {
            get {
                return ResourceManager.GetString("TotalMassErrPos", resourceCulture);
            }
        }

        public static string TotalMassFlow {
            get {
                return ResourceManager.GetString("TotalMassFlow", resourceCulture);
            }
        }

        public static string TotalMassFlowNeg {
            get {
                return ResourceManager.GetString("TotalMassFlowNeg", resourceCulture);
            }
        }

        public static string TotalMassFlowPos {
            get {
                return ResourceManager.GetString("TotalMassFlowPos", resourceCulture);
            }
        }

        public static string TotalMassNeg {
            get {
                return ResourceManager.GetString("TotalMassNeg", resourceCulture);
            }
        }

        public static string TotalMassPos {
            get {
                return ResourceManager.GetString("TotalMassPos", resourceCulture);
            }
        }

        public static string TotalMassPreviousDay {
            get {
                return ResourceManager.GetString("TotalMassPreviousDay", resourceCulture);
            }
        }

        public static string TotalMassToday {
            get {
                return ResourceManager.GetString("TotalMassToday", resourceCulture);
            }
        }

        public static string TotalVolumeErrNcNeg {
            get {
                return ResourceManager.GetString("TotalVolumeErrNcNeg", resourceCulture);
            }
        }

        public static string TotalVolumeErrNcPos {
            get {
                return ResourceManager.GetString("TotalVolumeErrNcPos", resourceCulture);
            }
        }

        public static string TotalVolumeErrOcNeg {
            get {
                return ResourceManager.GetString("TotalVolumeErrOcNeg", resourceCulture);
            }
        }

        public static string TotalVolumeErrOcPos {
            get {
                return ResourceManager.GetString("TotalVolumeErrOcPos", resourceCulture);
            }
        }

        public static string TotalVolumeNcNeg {
            get {
                return ResourceManager.GetString("TotalVolumeNcNeg", resourceCulture);
            }
        }

        public static string TotalVolumeNcPos {
            get {
                return ResourceManager.GetString("TotalVolumeNcPos", resourceCulture);
            }
        }

        public static string TotalVolumeNcPreviousDay {
            get {
                return ResourceManager.GetString("TotalVolumeNcPreviousDay", resourceCulture);
            }
        }

        public static string TotalVolumeNcToday {
            get {
                return ResourceManager.GetString("TotalVolumeNcToday", resourceCulture);
            }
        }

        public static string TotalVolumeOcNeg {
            get {
                return ResourceManager.GetString("TotalVolumeOcNeg", resourceCulture);
            }
        }

        public static string TotalVolumeOcPos {
            get {
                return ResourceManager.GetString("TotalVolumeOcPos", resourceCulture);
            }
        }

        public static string TotalVolumeOcPreviousDay {
            get {
                return ResourceManager.GetString("TotalVolumeOcPreviousDay", resourceCulture);
            }
        }

        public static string TotalVolumeOcToday {
            get {
                return ResourceManager.GetString("TotalVolumeOcToday", resourceCulture);
            }
        }

        public static string UartParityEven {
            get {
                return ResourceManager.GetString("UartParityEven", resourceCulture);
            }
        }

        public static string UartParityNone {
            get {
                return ResourceManager.GetString("UartParityNone", resourceCulture);
            }
        }

        public static string UartParityOdd {
            get {
                return ResourceManager.GetString("UartParityOdd", resourceCulture);
            }
        }

        public static string UartStopBitsOne {
            get {
                return ResourceManager.GetString("UartStopBitsOne", resourceCulture);
            }
        }

        public static string UartStopBitsTwo {
            get {
                return ResourceManager.GetString("UartStopBitsTwo", resourceCulture);
            }
        }

        public static string UnitPressureBar {
            get {
                return ResourceManager.GetString("UnitPressureBar", resourceCulture);
            }
        }

        public static string UnitPressureKgPerSquareCm {
            get {
                return ResourceManager.GetString("UnitPressureKgPerSquareCm", resourceCulture);
            }
        }

        public static string UnitPressureKiloPascal {
            get {
                return ResourceManager.GetString("UnitPressureKiloPascal", resourceCulture);
            }
        }

        public static string UnitPressureMegaPascal {
            get {
                return ResourceManager.GetString("UnitPressureMegaPascal", resourceCulture);
            }
        }

        public static string UnitPressureMilliBar {
            get {
                return ResourceManager.GetString("UnitPressureMilliBar", resourceCulture);
            }
        }

        public static string UnitPressurePascal {
            get {
                return ResourceManager.GetString("UnitPressurePascal", resourceCulture);
            }
        }

        public static string UnitTemperatureCelsius {
            get {
                return ResourceManager.GetString("UnitTemperatureCelsius", resourceCulture);
            }
        }

        public static string UnitTemperatureFahrenheit {
            get {
                return ResourceManager.GetString("UnitTemperatureFahrenheit", resourceCulture);
            }
        }

        public static string UnitTemperatureKelvin {
            get {
                return ResourceManager.GetString("UnitTemperatureKelvin", resourceCulture);
            }
        }

        public static string UnitTemperatureRankine {
            get {
                return ResourceManager.GetString("UnitTemperatureRankine", resourceCulture);
            }
        }

        public static string VelocityOfGas {
            get {
                return ResourceManager.GetString("VelocityOfGas", resourceCulture);
            }
        }

        public static string VolumeFlowNegV1 {
            get {
                return ResourceManager.GetString("VolumeFlowNegV1", resourceCulture);
            }
        }

        public static string VolumeFlowNegV2 {
            get {
                return ResourceManager.GetString("VolumeFlowNegV2", resourceCulture);
            }
        }

        public static string VolumeFlowNegV3 {
            get {
                return ResourceManager.GetString("VolumeFlowNegV3", resourceCulture);
            }
        }

        public static string VolumeFlowNormalCondition {
            get {
                return ResourceManager.GetString("VolumeFlowNormalCondition", resourceCulture);
            }
        }

        public static string VolumeFlowPosV1 {
            get {
                return ResourceManager.GetString("VolumeFlowPosV1", resourceCulture);
            }
        }

        public static string VolumeFlowPosV2 {
            get {
                return ResourceManager.GetString("VolumeFlowPosV2", resourceCulture);
            }
        }

        public static string VolumeFlowPosV3 {
            get {
                return ResourceManager.GetString("VolumeFlowPosV3", resourceCulture);
            }
        }

        public static string VolumeFlowRate {
            get {
                return ResourceManager.GetString("VolumeFlowRate", resourceCulture);
            }
        }

        public static string ZeroDifPressure {
            get {
                return ResourceManager.GetString("ZeroDifPressure", resourceCulture);
            }
        }

        public static string q0UserZero {
            get {
                return ResourceManager.GetString("q0UserZero", resourceCulture);
            }
        }
    }
}
