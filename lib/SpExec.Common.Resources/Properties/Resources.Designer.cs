namespace SpExec.Common.Resources.Properties {
    /// <summary>The shared texts (validation messages) of the property editors.</summary>
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SpExec.Common.Resources.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string ValidationErrorNumberFormat {
            get { return ResourceManager.GetString("ValidationErrorNumberFormat", Culture); }
        }

        public static string ValidationErrorMinValue {
            get { return ResourceManager.GetString("ValidationErrorMinValue", Culture); }
        }

        public static string ValidationErrorMaxValue {
            get { return ResourceManager.GetString("ValidationErrorMaxValue", Culture); }
        }

        public static string ValidationErrorMaxLength {
            get { return ResourceManager.GetString("ValidationErrorMaxLength", Culture); }
        }

        public static string ValidationErrorMandatory {
            get { return ResourceManager.GetString("ValidationErrorMandatory", Culture); }
        }
    }
}
