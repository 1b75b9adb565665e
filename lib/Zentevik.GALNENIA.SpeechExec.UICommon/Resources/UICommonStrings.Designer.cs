namespace Zentevik.GALNENIA.SpeechExec.UICommon.Resources {
    /// <summary>The texts shared by the program's windows.</summary>
    public class UICommonStrings {
        private static global::System.Resources.ResourceManager resourceMan;

        internal UICommonStrings() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.UICommon.Resources.UICommonStrings", typeof(UICommonStrings).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string FORM_TITLE_RESET_DEVICE {
            get { return ResourceManager.GetString("FORM_TITLE_RESET_DEVICE", Culture); }
        }

        public static string MESSAGE_RESET_DEVICE_SUCCESSFUL {
            get { return ResourceManager.GetString("MESSAGE_RESET_DEVICE_SUCCESSFUL", Culture); }
        }

        public static string SR_ONLINE_DICTATION_FINISH_OPTION_DoNotExport {
            get { return ResourceManager.GetString("SR_ONLINE_DICTATION_FINISH_OPTION_DoNotExport", Culture); }
        }

        public static string SR_ONLINE_DICTATION_FINISH_OPTION_ExportToClipboard {
            get { return ResourceManager.GetString("SR_ONLINE_DICTATION_FINISH_OPTION_ExportToClipboard", Culture); }
        }

        public static string SR_ONLINE_DICTATION_FINISH_OPTION_ExportToRtf {
            get { return ResourceManager.GetString("SR_ONLINE_DICTATION_FINISH_OPTION_ExportToRtf", Culture); }
        }

        public static string SR_ONLINE_DICTATION_FINISH_OPTION_ExportToDoc {
            get { return ResourceManager.GetString("SR_ONLINE_DICTATION_FINISH_OPTION_ExportToDoc", Culture); }
        }
    }
}
