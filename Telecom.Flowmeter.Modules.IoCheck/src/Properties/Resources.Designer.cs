namespace Telecom.Flowmeter.Modules.IoCheck.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.IoCheck.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        public static string AnalogIn => ResourceManager.GetString("AnalogIn", resourceCulture);
        public static string AnalogOut => ResourceManager.GetString("AnalogOut", resourceCulture);
        public static string AutomaticShutdown => ResourceManager.GetString("AutomaticShutdown", resourceCulture);
        public static string CompletedSuccessfully => ResourceManager.GetString("CompletedSuccessfully", resourceCulture);
        public static string Ethernet => ResourceManager.GetString("Ethernet", resourceCulture);
        public static string ExecutedWithError => ResourceManager.GetString("ExecutedWithError", resourceCulture);
        public static string MessageConfirmWriteAction => ResourceManager.GetString("MessageConfirmWriteAction", resourceCulture);
        public static string MessageDeviceSettingsReadFail => ResourceManager.GetString("MessageDeviceSettingsReadFail", resourceCulture);
        public static string MessageDeviceSettingsWriteFail => ResourceManager.GetString("MessageDeviceSettingsWriteFail", resourceCulture);
        public static string MessageRegistersForPortNumberIsNotDefined => ResourceManager.GetString("MessageRegistersForPortNumberIsNotDefined", resourceCulture);
        public static string PulseIn => ResourceManager.GetString("PulseIn", resourceCulture);
        public static string PulseInStateHigh => ResourceManager.GetString("PulseInStateHigh", resourceCulture);
        public static string PulseInStateLow => ResourceManager.GetString("PulseInStateLow", resourceCulture);
        public static string PulseOut => ResourceManager.GetString("PulseOut", resourceCulture);
        public static string SensorNotResponded => ResourceManager.GetString("SensorNotResponded", resourceCulture);
        public static string SensorResponded => ResourceManager.GetString("SensorResponded", resourceCulture);
        public static string Serial => ResourceManager.GetString("Serial", resourceCulture);
        public static string TestModeActivated => ResourceManager.GetString("TestModeActivated", resourceCulture);
        public static string TestModeDeactivated => ResourceManager.GetString("TestModeDeactivated", resourceCulture);
        public static string TestModeNotActivated => ResourceManager.GetString("TestModeNotActivated", resourceCulture);
        public static string TitleConfirmWriteAction => ResourceManager.GetString("TitleConfirmWriteAction", resourceCulture);
        public static string VariableDensity => ResourceManager.GetString("VariableDensity", resourceCulture);
        public static string VariableFixedFrequency => ResourceManager.GetString("VariableFixedFrequency", resourceCulture);
        public static string VariableMassFlow => ResourceManager.GetString("VariableMassFlow", resourceCulture);
        public static string VariableMolarMass => ResourceManager.GetString("VariableMolarMass", resourceCulture);
        public static string VariablePressure => ResourceManager.GetString("VariablePressure", resourceCulture);
        public static string VariableTemperature => ResourceManager.GetString("VariableTemperature", resourceCulture);
        public static string VariableTotalMass => ResourceManager.GetString("VariableTotalMass", resourceCulture);
        public static string VariableVoG => ResourceManager.GetString("VariableVoG", resourceCulture);
        public static string VariableVoS => ResourceManager.GetString("VariableVoS", resourceCulture);
        public static string VariableVolumeFlowNormalized => ResourceManager.GetString("VariableVolumeFlowNormalized", resourceCulture);
        public static string VariableVolumeFlowOperating => ResourceManager.GetString("VariableVolumeFlowOperating", resourceCulture);
    }
}
