namespace Telecom.Flowmeter.Services.DeviceDataWriting.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Services.DeviceDataWriting.Properties.Resources", typeof(Resources).Assembly);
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

        public static string DateTimeFormat {
            get {
                return ResourceManager.GetString("DateTimeFormat", resourceCulture);
            }
        }

        public static string ErrorExportingFile {
            get {
                return ResourceManager.GetString("ErrorExportingFile", resourceCulture);
            }
        }

        public static string ExitProgramm {
            get {
                return ResourceManager.GetString("ExitProgramm", resourceCulture);
            }
        }

        public static string IncorrectData {
            get {
                return ResourceManager.GetString("IncorrectData", resourceCulture);
            }
        }

        public static string NotFoundFile {
            get {
                return ResourceManager.GetString("NotFoundFile", resourceCulture);
            }
        }

        public static string OutOfMemory {
            get {
                return ResourceManager.GetString("OutOfMemory", resourceCulture);
            }
        }

        public static string RegisterEntryNotFound {
            get {
                return ResourceManager.GetString("RegisterEntryNotFound", resourceCulture);
            }
        }

        public static string Registers {
            get {
                return ResourceManager.GetString("Registers", resourceCulture);
            }
        }

        public static string Sensor {
            get {
                return ResourceManager.GetString("Sensor", resourceCulture);
            }
        }

        public static string SensorData {
            get {
                return ResourceManager.GetString("SensorData", resourceCulture);
            }
        }

        public static string Sensors {
            get {
                return ResourceManager.GetString("Sensors", resourceCulture);
            }
        }

        public static string Sensors2 {
            get {
                return ResourceManager.GetString("Sensors2", resourceCulture);
            }
        }

        public static string TaskAlreadyStarted {
            get {
                return ResourceManager.GetString("TaskAlreadyStarted", resourceCulture);
            }
        }

        public static string Time {
            get {
                return ResourceManager.GetString("Time", resourceCulture);
            }
        }

        public static string WriteRegisters {
            get {
                return ResourceManager.GetString("WriteRegisters", resourceCulture);
            }
        }
    }
}
