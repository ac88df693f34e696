namespace Telecom.Flowmeter.Common.Properties {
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

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Telecom.Flowmeter.Common.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up the range message of a number field.
        /// </summary>
        public static string DataTypeNumber => ResourceManager.GetString("DataTypeNumber", resourceCulture);

        /// <summary>
        ///   Looks up the message for a write of invalid values.
        /// </summary>
        public static string IncorrectlyValues => ResourceManager.GetString("IncorrectlyValues", resourceCulture);

        /// <summary>
        ///   Looks up the text shown for a missing value.
        /// </summary>
        public static string Missing => ResourceManager.GetString("Missing", resourceCulture);

        /// <summary>
        ///   Looks up the message for an empty selection.
        /// </summary>
        public static string NoValueSelected => ResourceManager.GetString("NoValueSelected", resourceCulture);

        /// <summary>
        ///   Looks up the hint on the decimal separator.
        /// </summary>
        public static string TheSeparator => ResourceManager.GetString("TheSeparator", resourceCulture);

        /// <summary>
        ///   Looks up the message for an unsupported data type.
        /// </summary>
        public static string UndefinedDataType => ResourceManager.GetString("UndefinedDataType", resourceCulture);
    }
}
