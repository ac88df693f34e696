namespace Telecom.Flowmeter.Modules.DeviceDataWriting.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Modules.DeviceDataWriting.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        public static string Cancel => ResourceManager.GetString("Cancel", resourceCulture);
        public static string CancelTask => ResourceManager.GetString("CancelTask", resourceCulture);
        public static string DeleteSelectedTasks => ResourceManager.GetString("DeleteSelectedTasks", resourceCulture);
        public static string DeletingTasksError => ResourceManager.GetString("DeletingTasksError", resourceCulture);
        public static string Deletion => ResourceManager.GetString("Deletion", resourceCulture);
        public static string ReportCreationError => ResourceManager.GetString("ReportCreationError", resourceCulture);
        public static string ReportSaved => ResourceManager.GetString("ReportSaved", resourceCulture);
        public static string SavingReport => ResourceManager.GetString("SavingReport", resourceCulture);
        public static string Stop => ResourceManager.GetString("Stop", resourceCulture);
        public static string StopTaskRunning => ResourceManager.GetString("StopTaskRunning", resourceCulture);
        public static string WriteRegisters => ResourceManager.GetString("WriteRegisters", resourceCulture);
    }
}
