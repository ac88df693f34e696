namespace Telecom.Flowmeter.Modules.PathDiagnostics.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.PathDiagnostics.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string DataSavedErrors => ResourceManager.GetString("DataSavedErrors", resourceCulture);
        internal static string DiagnosticPath => ResourceManager.GetString("DiagnosticPath", resourceCulture);
        internal static string Error => ResourceManager.GetString("Error", resourceCulture);
        internal static string FiringPeriodNotSet => ResourceManager.GetString("FiringPeriodNotSet", resourceCulture);
        internal static string High => ResourceManager.GetString("High", resourceCulture);
        internal static string Low => ResourceManager.GetString("Low", resourceCulture);
        internal static string NoRegisterOrderFire => ResourceManager.GetString("NoRegisterOrderFire", resourceCulture);
        internal static string Normal => ResourceManager.GetString("Normal", resourceCulture);
        internal static string PathA => ResourceManager.GetString("PathA", resourceCulture);
        internal static string PathAB => ResourceManager.GetString("PathAB", resourceCulture);
        internal static string PathB => ResourceManager.GetString("PathB", resourceCulture);
        internal static string PathBA => ResourceManager.GetString("PathBA", resourceCulture);
        internal static string PathSwitching => ResourceManager.GetString("PathSwitching", resourceCulture);
        internal static string RegisterDataSaved => ResourceManager.GetString("RegisterDataSaved", resourceCulture);
        internal static string RegistersNotFound => ResourceManager.GetString("RegistersNotFound", resourceCulture);
        internal static string SavedSuccessfully => ResourceManager.GetString("SavedSuccessfully", resourceCulture);
        internal static string SensorSetup => ResourceManager.GetString("SensorSetup", resourceCulture);
        internal static string ShootingOrder => ResourceManager.GetString("ShootingOrder", resourceCulture);
        internal static string TemperatureRanges => ResourceManager.GetString("TemperatureRanges", resourceCulture);
        internal static string VeryHigh => ResourceManager.GetString("VeryHigh", resourceCulture);
        internal static string VeryLow => ResourceManager.GetString("VeryLow", resourceCulture);
    }
}
