/*
 * Strongly typed access to the RecognitionErrorStrings resources of this assembly. Each property
 * looks up the resource of its own name in the current Culture on every call, through one
 * ResourceManager that is created on first use. All members are static, and the constructor is
 * internal, so no code outside the assembly can create instances.
 */
namespace Zentevik.GALNENIA.SpeechExec.Recognition.Resources {
    /// <summary>The error texts of the speech engine's wrappers.</summary>
    public class RecognitionErrorStrings {
        /// <summary>
        /// Stays null until ResourceManager is first read, and is reused after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        internal RecognitionErrorStrings() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource's full name, or every lookup
                    // finds nothing.
                    resourceMan = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.Recognition.Resources.RecognitionErrorStrings", typeof(RecognitionErrorStrings).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// While this is null, GetString uses the thread's current UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// GetString returns null when the key is missing from the resources.
        /// </summary>
        public static string DRAGON_NOT_INSTALLED {
            get { return ResourceManager.GetString("DRAGON_NOT_INSTALLED", Culture); }
        }

        public static string DRAGON_USER_OPEN_FAILED {
            get { return ResourceManager.GetString("DRAGON_USER_OPEN_FAILED", Culture); }
        }

        public static string PROFILE_BACKUP_FAILED {
            get { return ResourceManager.GetString("PROFILE_BACKUP_FAILED", Culture); }
        }

        public static string PROFILE_RESTORE_FAILED {
            get { return ResourceManager.GetString("PROFILE_RESTORE_FAILED", Culture); }
        }

        public static string ADAPTATION_ADD_WORDS_FAILED {
            get { return ResourceManager.GetString("ADAPTATION_ADD_WORDS_FAILED", Culture); }
        }

        public static string LANGUAGE_MODEL_ADAPTATION_FAILED {
            get { return ResourceManager.GetString("LANGUAGE_MODEL_ADAPTATION_FAILED", Culture); }
        }
   

        public static string DRAGON_CALL_RESTART_SE {
            get { return ResourceManager.GetString("DRAGON_CALL_RESTART_SE", Culture); }
        }

        public static string DRAGON_USER_IS_NOT_CALIBRATED {
            get { return ResourceManager.GetString("DRAGON_USER_IS_NOT_CALIBRATED", Culture); }
        }

        public static string DRAGON_DIALOG_GENERAL_TRAINING {
            get { return ResourceManager.GetString("DRAGON_DIALOG_GENERAL_TRAINING", Culture); }
        }

        public static string DRAGON_GENERAL_TRAINING_IN_PROGRESS {
            get { return ResourceManager.GetString("DRAGON_GENERAL_TRAINING_IN_PROGRESS", Culture); }
        }

        public static string DRAGON_DIALOG_AUDIO_SETUP {
            get { return ResourceManager.GetString("DRAGON_DIALOG_AUDIO_SETUP", Culture); }
        }

        public static string DRAGON_AUDIO_SETUP_IN_PROGRESS {
            get { return ResourceManager.GetString("DRAGON_AUDIO_SETUP_IN_PROGRESS", Culture); }
        }
    }
}
