namespace Telecom.Flowmeter.Modules.ZeroSetting.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.ZeroSetting.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string Failure => ResourceManager.GetString("Failure", resourceCulture);
        internal static string Success => ResourceManager.GetString("Success", resourceCulture);
        internal static string FlowRateMassTitle => ResourceManager.GetString("FlowRateMassTitle", resourceCulture);
        internal static string DensityTitle => ResourceManager.GetString("DensityTitle", resourceCulture);
        internal static string TemperatureTitle => ResourceManager.GetString("TemperatureTitle", resourceCulture);
        internal static string ResonantFrequencyTitle => ResourceManager.GetString("ResonantFrequencyTitle", resourceCulture);
        internal static string PhaseDifferenceTitle => ResourceManager.GetString("PhaseDifferenceTitle", resourceCulture);
        internal static string DetectCoil1VoltageTitle => ResourceManager.GetString("DetectCoil1VoltageTitle", resourceCulture);
        internal static string DetectCoil2VoltageTitle => ResourceManager.GetString("DetectCoil2VoltageTitle", resourceCulture);
        internal static string DriveCoilCurrentTitle => ResourceManager.GetString("DriveCoilCurrentTitle", resourceCulture);
        internal static string QualityTitle => ResourceManager.GetString("QualityTitle", resourceCulture);
    }
}
