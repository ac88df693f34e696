namespace Telecom.Flowmeter.Services.Modbus.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Services.Modbus.Properties.Resources", typeof(Resources).Assembly);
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
        
        public static string AuthorisationError {
            get {
                return ResourceManager.GetString("AuthorisationError", resourceCulture);
            }
        }
        
        public static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }
        
        public static string ChangingRegNotPossible {
            get {
                return ResourceManager.GetString("ChangingRegNotPossible", resourceCulture);
            }
        }
        
        public static string ConnectionAborted {
            get {
                return ResourceManager.GetString("ConnectionAborted", resourceCulture);
            }
        }
        
        public static string ConnectionNotAvailable {
            get {
                return ResourceManager.GetString("ConnectionNotAvailable", resourceCulture);
            }
        }
        
        public static string DataTypeNotSupported {
            get {
                return ResourceManager.GetString("DataTypeNotSupported", resourceCulture);
            }
        }
        
        public static string DateOutRange {
            get {
                return ResourceManager.GetString("DateOutRange", resourceCulture);
            }
        }
        
        public static string DeviceFirmwareVersionNotFound {
            get {
                return ResourceManager.GetString("DeviceFirmwareVersionNotFound", resourceCulture);
            }
        }
        
        public static string DeviceNotConnected {
            get {
                return ResourceManager.GetString("DeviceNotConnected", resourceCulture);
            }
        }
        
        public static string DeviceNotFound {
            get {
                return ResourceManager.GetString("DeviceNotFound", resourceCulture);
            }
        }
        
        public static string ErrorCreatingRequestBody {
            get {
                return ResourceManager.GetString("ErrorCreatingRequestBody", resourceCulture);
            }
        }
        
        public static string ErrorImpossibleWriteInextricably {
            get {
                return ResourceManager.GetString("ErrorImpossibleWriteInextricably", resourceCulture);
            }
        }
        
        public static string ErrorOpeningPort {
            get {
                return ResourceManager.GetString("ErrorOpeningPort", resourceCulture);
            }
        }
        
        public static string ErrorReadingRangeRegisters {
            get {
                return ResourceManager.GetString("ErrorReadingRangeRegisters", resourceCulture);
            }
        }
        
        public static string ErrorReadingRegisters {
            get {
                return ResourceManager.GetString("ErrorReadingRegisters", resourceCulture);
            }
        }
        
        public static string ErrorWritingFile {
            get {
                return ResourceManager.GetString("ErrorWritingFile", resourceCulture);
            }
        }
        
        public static string ErrorWritingRegistersPreparedDataInvalid {
            get {
                return ResourceManager.GetString("ErrorWritingRegistersPreparedDataInvalid", resourceCulture);
            }
        }
        
        public static string FileSizeExceeds {
            get {
                return ResourceManager.GetString("FileSizeExceeds", resourceCulture);
            }
        }
        
        public static string FileUpload {
            get {
                return ResourceManager.GetString("FileUpload", resourceCulture);
            }
        }
        
        public static string FirmWareMultiple4 {
            get {
                return ResourceManager.GetString("FirmWareMultiple4", resourceCulture);
            }
        }
        
        public static string FirmwareNotFound {
            get {
                return ResourceManager.GetString("FirmwareNotFound", resourceCulture);
            }
        }
        
        public static string FirmwareUpgradeError {
            get {
                return ResourceManager.GetString("FirmwareUpgradeError", resourceCulture);
            }
        }
        
        public static string IdentityIncorrect {
            get {
                return ResourceManager.GetString("IdentityIncorrect", resourceCulture);
            }
        }
        
        public static string MapNotMatch {
            get {
                return ResourceManager.GetString("MapNotMatch", resourceCulture);
            }
        }
        
        public static string MeasurePoint {
            get {
                return ResourceManager.GetString("MeasurePoint", resourceCulture);
            }
        }
        
        public static string MessageErrorSelectEntryWhenSessionClosed {
            get {
                return ResourceManager.GetString("MessageErrorSelectEntryWhenSessionClosed", resourceCulture);
            }
        }
        
        public static string NewDevice {
            get {
                return ResourceManager.GetString("NewDevice", resourceCulture);
            }
        }
        
        public static string NoSessionData {
            get {
                return ResourceManager.GetString("NoSessionData", resourceCulture);
            }
        }
        
        public static string NotPermission {
            get {
                return ResourceManager.GetString("NotPermission", resourceCulture);
            }
        }
        
        public static string NotRights {
            get {
                return ResourceManager.GetString("NotRights", resourceCulture);
            }
        }
        
        public static string NotValidPattern {
            get {
                return ResourceManager.GetString("NotValidPattern", resourceCulture);
            }
        }
        
        public static string OperationAbortedUser {
            get {
                return ResourceManager.GetString("OperationAbortedUser", resourceCulture);
            }
        }
        
        public static string PasswordLength {
            get {
                return ResourceManager.GetString("PasswordLength", resourceCulture);
            }
        }
        
        public static string PortNotAvailable {
            get {
                return ResourceManager.GetString("PortNotAvailable", resourceCulture);
            }
        }
        
        public static string ReadError {
            get {
                return ResourceManager.GetString("ReadError", resourceCulture);
            }
        }
        
        public static string RegisterNotFound {
            get {
                return ResourceManager.GetString("RegisterNotFound", resourceCulture);
            }
        }
        
        public static string RegisterTypeUshort {
            get {
                return ResourceManager.GetString("RegisterTypeUshort", resourceCulture);
            }
        }
        
        public static string Row {
            get {
                return ResourceManager.GetString("Row", resourceCulture);
            }
        }
        
        public static string SensorDataMissing {
            get {
                return ResourceManager.GetString("SensorDataMissing", resourceCulture);
            }
        }
        
        public static string SessionNotSupported {
            get {
                return ResourceManager.GetString("SessionNotSupported", resourceCulture);
            }
        }
        
        public static string TEnumeratedType {
            get {
                return ResourceManager.GetString("TEnumeratedType", resourceCulture);
            }
        }
        
        public static string Timeout {
            get {
                return ResourceManager.GetString("Timeout", resourceCulture);
            }
        }
        
        public static string UnexpectedError {
            get {
                return ResourceManager.GetString("UnexpectedError", resourceCulture);
            }
        }
        
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        public static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        public static string UpdateConfigurator {
            get {
                return ResourceManager.GetString("UpdateConfigurator", resourceCulture);
            }
        }
        
        public static string UpdateFirmwareInDatabase {
            get {
                return ResourceManager.GetString("UpdateFirmwareInDatabase", resourceCulture);
            }
        }
        
        public static string UpdateSoftware {
            get {
                return ResourceManager.GetString("UpdateSoftware", resourceCulture);
            }
        }
            
        public static string UzsName {
            get {
                return ResourceManager.GetString("UzsName", resourceCulture);
            }
        }
    }
}
