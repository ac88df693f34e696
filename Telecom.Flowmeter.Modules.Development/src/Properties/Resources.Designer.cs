namespace Telecom.Flowmeter.Modules.Development.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.Development.Properties.Resources", typeof(Resources).Assembly);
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

        public static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }

        public static string DefaultValuesLoaded {
            get {
                return ResourceManager.GetString("DefaultValuesLoaded", resourceCulture);
            }
        }

        public static string DefaultValuesNotLoaded {
            get {
                return ResourceManager.GetString("DefaultValuesNotLoaded", resourceCulture);
            }
        }

        public static string PasswordHasChanged {
            get {
                return ResourceManager.GetString("PasswordHasChanged", resourceCulture);
            }
        }

        public static string PasswordNotChanged {
            get {
                return ResourceManager.GetString("PasswordNotChanged", resourceCulture);
            }
        }

        public static string UploadDeviceData {
            get {
                return ResourceManager.GetString("UploadDeviceData", resourceCulture);
            }
        }

        public static string ValidOldPassword {
            get {
                return ResourceManager.GetString("ValidOldPassword", resourceCulture);
            }
        }
    }
}
