namespace Telecom.Flowmeter.Modules.MeasuringPointsConfig.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.MeasuringPointsConfig.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        public static string ErrorsSaving => ResourceManager.GetString("ErrorsSaving", resourceCulture);
        public static string ModuleTitle => ResourceManager.GetString("ModuleTitle", resourceCulture);
        public static string ParametersError => ResourceManager.GetString("ParametersError", resourceCulture);
        public static string SavedSuccessfully => ResourceManager.GetString("SavedSuccessfully", resourceCulture);
    }
}
