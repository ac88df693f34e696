namespace Telecom.Flowmeter.Modules.OilCalculator.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.OilCalculator.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string FuelOil => ResourceManager.GetString("FuelOil", resourceCulture);
        internal static string MessageChangeDeviceMode => ResourceManager.GetString("MessageChangeDeviceMode", resourceCulture);
        internal static string NoSelected => ResourceManager.GetString("NoSelected", resourceCulture);
        internal static string Oil => ResourceManager.GetString("Oil", resourceCulture);
        internal static string ReadError => ResourceManager.GetString("ReadError", resourceCulture);
        internal static string WriteSuccess => ResourceManager.GetString("WriteSuccess", resourceCulture);
    }
}
