namespace SpExec.Core.UI.Resources {
    /// <summary>The shared texts of the core UI (help errors, generic titles, shutdown confirmation).</summary>
    public class Strings {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Strings() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SpExec.Core.UI.Resources.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string ERROR_GENERIC_TITLE {
            get { return ResourceManager.GetString("ERROR_GENERIC_TITLE", Culture); }
        }

        public static string ERROR_HELP_FILE_X_CANNOT_BE_FOUND {
            get { return ResourceManager.GetString("ERROR_HELP_FILE_X_CANNOT_BE_FOUND", Culture); }
        }

        public static string WARNING_YOU_NEED_ADMIN_PRIVS {
            get { return ResourceManager.GetString("WARNING_YOU_NEED_ADMIN_PRIVS", Culture); }
        }

        public static string MESSAGE_CONFIRM_SYSTEM_SHUTDOWN {
            get { return ResourceManager.GetString("MESSAGE_CONFIRM_SYSTEM_SHUTDOWN", Culture); }
        }

        public static string MESSAGE_TITLE_CONFIRM_SYSTEM_SHUTDOWN {
            get { return ResourceManager.GetString("MESSAGE_TITLE_CONFIRM_SYSTEM_SHUTDOWN", Culture); }
        }
    }
}
