namespace Telecom.Flowmeter.Modules.Analog.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.Analog.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        public static string CalibrationParameters => ResourceManager.GetString("CalibrationParameters", resourceCulture);
        public static string ChangePassword => ResourceManager.GetString("ChangePassword", resourceCulture);
        public static string DetectedDuringDevice => ResourceManager.GetString("DetectedDuringDevice", resourceCulture);
        public static string FailedRestore => ResourceManager.GetString("FailedRestore", resourceCulture);
        public static string LabelSettings => ResourceManager.GetString("LabelSettings", resourceCulture);
        public static string MessageConfirmWriteAction => ResourceManager.GetString("MessageConfirmWriteAction", resourceCulture);
        public static string MessageConfirmWriteWithReconnectAction => ResourceManager.GetString("MessageConfirmWriteWithReconnectAction", resourceCulture);
        public static string MessageErrorRequestData => ResourceManager.GetString("MessageErrorRequestData", resourceCulture);
        public static string MessageExchangeError => ResourceManager.GetString("MessageExchangeError", resourceCulture);
        public static string MessageExchangeSuccess => ResourceManager.GetString("MessageExchangeSuccess", resourceCulture);
        public static string MessageReconnectFailed => ResourceManager.GetString("MessageReconnectFailed", resourceCulture);
        public static string MessageSaveDatabaseFailed => ResourceManager.GetString("MessageSaveDatabaseFailed", resourceCulture);
        public static string MessageWrongCalibrationCoeff => ResourceManager.GetString("MessageWrongCalibrationCoeff", resourceCulture);
        public static string ModuleTitle => ResourceManager.GetString("ModuleTitle", resourceCulture);
        public static string NoConfirmationDevice => ResourceManager.GetString("NoConfirmationDevice", resourceCulture);
        public static string NoResponseDevice => ResourceManager.GetString("NoResponseDevice", resourceCulture);
        public static string OutputModeOperating => ResourceManager.GetString("OutputModeOperating", resourceCulture);
        public static string OutputModeSleep => ResourceManager.GetString("OutputModeSleep", resourceCulture);
        public static string OutputModeTesting => ResourceManager.GetString("OutputModeTesting", resourceCulture);
        public static string PasswordHasChanged => ResourceManager.GetString("PasswordHasChanged", resourceCulture);
        public static string PasswordNotChanged => ResourceManager.GetString("PasswordNotChanged", resourceCulture);
        public static string TextCalibrationRollbackFailed => ResourceManager.GetString("TextCalibrationRollbackFailed", resourceCulture);
        public static string TextCalibrationSuccess => ResourceManager.GetString("TextCalibrationSuccess", resourceCulture);
        public static string TextCalibrationWarning => ResourceManager.GetString("TextCalibrationWarning", resourceCulture);
        public static string TitleCalibration => ResourceManager.GetString("TitleCalibration", resourceCulture);
        public static string TitleConfirmWriteAction => ResourceManager.GetString("TitleConfirmWriteAction", resourceCulture);
        public static string TitleError => ResourceManager.GetString("TitleError", resourceCulture);
        public static string TitleInformation => ResourceManager.GetString("TitleInformation", resourceCulture);
        public static string TitleSlaveConfigure => ResourceManager.GetString("TitleSlaveConfigure", resourceCulture);
        public static string TitleUartConfigure => ResourceManager.GetString("TitleUartConfigure", resourceCulture);
        public static string TitleWarning => ResourceManager.GetString("TitleWarning", resourceCulture);
        public static string UartParityEven => ResourceManager.GetString("UartParityEven", resourceCulture);
        public static string UartParityNone => ResourceManager.GetString("UartParityNone", resourceCulture);
        public static string UartParityOdd => ResourceManager.GetString("UartParityOdd", resourceCulture);
        public static string UartStopBitsOne => ResourceManager.GetString("UartStopBitsOne", resourceCulture);
        public static string UartStopBitsTwo => ResourceManager.GetString("UartStopBitsTwo", resourceCulture);
        public static string Unknown => ResourceManager.GetString("Unknown", resourceCulture);
        public static string ValidOldPassword => ResourceManager.GetString("ValidOldPassword", resourceCulture);
    }
}
