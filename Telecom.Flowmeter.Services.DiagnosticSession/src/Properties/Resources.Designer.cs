namespace Telecom.Flowmeter.Services.DiagnosticSession.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Services.DiagnosticSession.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string ErrorCreatingSession {
            get {
                return ResourceManager.GetString("ErrorCreatingSession", resourceCulture);
            }
        }

        public static string ExportFileNotSpecified {
            get {
                return ResourceManager.GetString("ExportFileNotSpecified", resourceCulture);
            }
        }

        public static string NoSessionDataFound {
            get {
                return ResourceManager.GetString("NoSessionDataFound", resourceCulture);
            }
        }

        public static string NoSessionSpecified {
            get {
                return ResourceManager.GetString("NoSessionSpecified", resourceCulture);
            }
        }
    }
}
