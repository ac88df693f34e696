namespace Telecom.Flowmeter.Modules.DeviceRegisters.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.DeviceRegisters.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        public static string ChangeValueDeviceTypeRegister => ResourceManager.GetString("ChangeValueDeviceTypeRegister", resourceCulture);
        public static string ErrorOccurredDuringUpdate => ResourceManager.GetString("ErrorOccurredDuringUpdate", resourceCulture);
        public static string GroupName => ResourceManager.GetString("GroupName", resourceCulture);
        public static string InfoLoadedExternalFile => ResourceManager.GetString("InfoLoadedExternalFile", resourceCulture);
        public static string InfoRegisterGroupCopied => ResourceManager.GetString("InfoRegisterGroupCopied", resourceCulture);
        public static string InfoRegisterGroupReSaved => ResourceManager.GetString("InfoRegisterGroupReSaved", resourceCulture);
        public static string InfoRegisterGroupRenamed => ResourceManager.GetString("InfoRegisterGroupRenamed", resourceCulture);
        public static string InfoRegisterGroupSaved => ResourceManager.GetString("InfoRegisterGroupSaved", resourceCulture);
        public static string RegisterAddressChanged => ResourceManager.GetString("RegisterAddressChanged", resourceCulture);
        public static string SelectRegisters => ResourceManager.GetString("SelectRegisters", resourceCulture);
        public static string Warning => ResourceManager.GetString("Warning", resourceCulture);
    }
}
