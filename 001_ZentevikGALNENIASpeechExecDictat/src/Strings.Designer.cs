namespace Zentevik.GALNENIA.SpeechExec.DictationPropertyConfigurationUpdater {
    /// <summary>The texts that the window writes to its log.</summary>
    internal class Strings {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.DictationPropertyConfigurationUpdater.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>{0}: the file.</summary>
        internal static string SUCCESS {
            get { return ResourceManager.GetString("SUCCESS", Culture); }
        }

        /// <summary>{0}: the file.</summary>
        internal static string FAIL {
            get { return ResourceManager.GetString("FAIL", Culture); }
        }

        internal static string ADDED_PROPERTY {
            get { return ResourceManager.GetString("ADDED_PROPERTY", Culture); }
        }

        internal static string ADDED_ENUM {
            get { return ResourceManager.GetString("ADDED_ENUM", Culture); }
        }
    }
}
