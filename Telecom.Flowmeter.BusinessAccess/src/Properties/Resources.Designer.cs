namespace Telecom.Flowmeter.BusinessAccess.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("Telecom.Flowmeter.BusinessAccess.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string Aborted {
            get {
                return ResourceManager.GetString("Aborted", resourceCulture);
            }
        }

        internal static string Canceled {
            get {
                return ResourceManager.GetString("Canceled", resourceCulture);
            }
        }

        internal static string Completed {
            get {
                return ResourceManager.GetString("Completed", resourceCulture);
            }
        }

        internal static string DataRetrievalError {
            get {
                return ResourceManager.GetString("DataRetrievalError", resourceCulture);
            }
        }

        internal static string ErrorCreatingObjects {
            get {
                return ResourceManager.GetString("ErrorCreatingObjects", resourceCulture);
            }
        }

        internal static string ErrorGettingAllRecords {
            get {
                return ResourceManager.GetString("ErrorGettingAllRecords", resourceCulture);
            }
        }

        internal static string ErrorGettingObject {
            get {
                return ResourceManager.GetString("ErrorGettingObject", resourceCulture);
            }
        }

        internal static string InProcess {
            get {
                return ResourceManager.GetString("InProcess", resourceCulture);
            }
        }

        internal static string InvalidUserData {
            get {
                return ResourceManager.GetString("InvalidUserData", resourceCulture);
            }
        }
    }
}
