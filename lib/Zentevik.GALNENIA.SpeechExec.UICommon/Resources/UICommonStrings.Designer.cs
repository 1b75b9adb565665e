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

        public static string DICT_STATE_DICTATION_INPROGRESS {
            get { return ResourceManager.GetString("DICT_STATE_DICTATION_INPROGRESS", Culture); }
        }

        public static string DICT_STATE_DICTATION_SUSPENDED {
            get { return ResourceManager.GetString("DICT_STATE_DICTATION_SUSPENDED", Culture); }
        }

        public static string DICT_STATE_TRANSCRIPTION_PENDING {
            get { return ResourceManager.GetString("DICT_STATE_TRANSCRIPTION_PENDING", Culture); }
        }

        public static string DICT_STATE_TRANSCRIPTION_INPROGRESS {
            get { return ResourceManager.GetString("DICT_STATE_TRANSCRIPTION_INPROGRESS", Culture); }
        }

        public static string DICT_STATE_TRANSCRIPTION_SUSPENDED {
            get { return ResourceManager.GetString("DICT_STATE_TRANSCRIPTION_SUSPENDED", Culture); }
        }

        public static string DICT_STATE_TRANSCRIPTION_FINISHED {
            get { return ResourceManager.GetString("DICT_STATE_TRANSCRIPTION_FINISHED", Culture); }
        }

        public static string DICT_STATE_CORRECTION_PENDING {
            get { return ResourceManager.GetString("DICT_STATE_CORRECTION_PENDING", Culture); }
        }

        public static string DICT_STATE_CORRECTION_INPROGRESS {
            get { return ResourceManager.GetString("DICT_STATE_CORRECTION_INPROGRESS", Culture); }
        }

        public static string DICT_STATE_CORRECTION_SUSPENDED {
            get { return ResourceManager.GetString("DICT_STATE_CORRECTION_SUSPENDED", Culture); }
        }

        public static string DICT_STATE_WAITING_FOR_ADAPTATION {
            get { return ResourceManager.GetString("DICT_STATE_WAITING_FOR_ADAPTATION", Culture); }
        }

        public static string DICT_STATE_ADAPTATION_IN_PROGRESS {
            get { return ResourceManager.GetString("DICT_STATE_ADAPTATION_IN_PROGRESS", Culture); }
        }

        public static string DICT_STATE_QUEUED_FOR_TRANSCRIPTION_SERVICE {
            get { return ResourceManager.GetString("DICT_STATE_QUEUED_FOR_TRANSCRIPTION_SERVICE", Culture); }
        }

        public static string DICT_STATE_TRANSCRIPTION_SERVICE_IN_PROGRESS {
            get { return ResourceManager.GetString("DICT_STATE_TRANSCRIPTION_SERVICE_IN_PROGRESS", Culture); }
        }

        public static string LIST_ITEM_KEEP_STATE_UNCHANGED {
            get { return ResourceManager.GetString("LIST_ITEM_KEEP_STATE_UNCHANGED", Culture); }
        }

        public static string ERROR_FILE_ALREADY_EXISTS {
            get { return ResourceManager.GetString("ERROR_FILE_ALREADY_EXISTS", Culture); }
        }

        public static string ERROR_PIN_CODE_CANNOT_BE_CHANGED_WRONG_PUK_NO_MORE_ATTEMPT {
            get { return ResourceManager.GetString("ERROR_PIN_CODE_CANNOT_BE_CHANGED_WRONG_PUK_NO_MORE_ATTEMPT", Culture); }
        }

        public static string MESSAGE_ENCR_CHANGES_WILL_BE_LOST {
            get { return ResourceManager.GetString("MESSAGE_ENCR_CHANGES_WILL_BE_LOST", Culture); }
        }

        public static string MESSAGE_RESET_DEVICE_WARNING {
            get { return ResourceManager.GetString("MESSAGE_RESET_DEVICE_WARNING", Culture); }
        }

        public static string MESSAGE_RESET_DEVICE_CONFIRMATION {
            get { return ResourceManager.GetString("MESSAGE_RESET_DEVICE_CONFIRMATION", Culture); }
        }

        public static string NEW_FOLDER_DISPLAY_NAME {
            get { return ResourceManager.GetString("NEW_FOLDER_DISPLAY_NAME", Culture); }
        }

        public static string TEXT_CANCELING {
            get { return ResourceManager.GetString("TEXT_CANCELING", Culture); }
        }

        public static string TEXT_COPY_OF {
            get { return ResourceManager.GetString("TEXT_COPY_OF", Culture); }
        }

        public static string TEXT_SHOW_DETAILS {
            get { return ResourceManager.GetString("TEXT_SHOW_DETAILS", Culture); }
        }

        public static string TEXT_HIDE_DETAILS {
            get { return ResourceManager.GetString("TEXT_HIDE_DETAILS", Culture); }
        }

        public static string TEXT_UPDATE_REGISTRATION_INFORMATION {
            get { return ResourceManager.GetString("TEXT_UPDATE_REGISTRATION_INFORMATION", Culture); }
        }

        public static string TITLE_SELECT_VISIBLE_DICTATION_PROPERTIES_WITH_EYE {
            get { return ResourceManager.GetString("TITLE_SELECT_VISIBLE_DICTATION_PROPERTIES_WITH_EYE", Culture); }
        }

        public static string MESSAGE_REQUIRED_PROPERTIES_MISSING {
            get { return ResourceManager.GetString("MESSAGE_REQUIRED_PROPERTIES_MISSING", Culture); }
        }

        public static string MESSAGE_PROBLEMATIC_DIRECTORY_AND_FILE_PROPERTIES {
            get { return ResourceManager.GetString("MESSAGE_PROBLEMATIC_DIRECTORY_AND_FILE_PROPERTIES", Culture); }
        }

        public static string EULA_TEXT {
            get { return ResourceManager.GetString("EULA_TEXT", Culture); }
        }

        public static string EULA_ACCEPT {
            get { return ResourceManager.GetString("EULA_ACCEPT", Culture); }
        }

        public static string EULA_DECLINE {
            get { return ResourceManager.GetString("EULA_DECLINE", Culture); }
        }

        public static string MESSAGE_SERVICE_REQUEST_REFUSED {
            get { return ResourceManager.GetString("MESSAGE_SERVICE_REQUEST_REFUSED", Culture); }
        }

        public static string MESSAGE_INVALID_PRODUCT_KEY {
            get { return ResourceManager.GetString("MESSAGE_INVALID_PRODUCT_KEY", Culture); }
        }

        public static string ERROR_CODE_MUST_BE_DIGITS {
            get { return ResourceManager.GetString("ERROR_CODE_MUST_BE_DIGITS", Culture); }
        }

        public static string ERROR_ONE_REQUIRED_ATTRIBUTE_IS_MISSING {
            get { return ResourceManager.GetString("ERROR_ONE_REQUIRED_ATTRIBUTE_IS_MISSING", Culture); }
        }

        public static string MESSAGE_SELECT_AT_LEAST_A_DAY_FOR_ADAPTATION_SCHEDULE {
            get { return ResourceManager.GetString("MESSAGE_SELECT_AT_LEAST_A_DAY_FOR_ADAPTATION_SCHEDULE", Culture); }
        }

        public static string DBCOL_NAME_FLDR_DISPLAY_NAME {
            get { return ResourceManager.GetString("DBCOL_NAME_FLDR_DISPLAY_NAME", Culture); }
        }

        public static string DBCOL_NAME_FLDR_PATH {
            get { return ResourceManager.GetString("DBCOL_NAME_FLDR_PATH", Culture); }
        }

        public static string DBCOL_NAME_FLDR_ROLE {
            get { return ResourceManager.GetString("DBCOL_NAME_FLDR_ROLE", Culture); }
        }

        public static string TitleInvalidFolderPaths {
            get { return ResourceManager.GetString("TitleInvalidFolderPaths", Culture); }
        }

        public static string INVALID_FOLDER_SETTINGS {
            get { return ResourceManager.GetString("INVALID_FOLDER_SETTINGS", Culture); }
        }

        public static string MESSAGE_CONFIRM_LOCK_ALL_SETTINGS_FOR_USER {
            get { return ResourceManager.GetString("MESSAGE_CONFIRM_LOCK_ALL_SETTINGS_FOR_USER", Culture); }
        }

        public static string MESSAGE_CONFIRM_LOCK_ALL_SETTINGS_FOR_GROUP {
            get { return ResourceManager.GetString("MESSAGE_CONFIRM_LOCK_ALL_SETTINGS_FOR_GROUP", Culture); }
        }

        public static string ROLE_NAME_AUTHOR {
            get { return ResourceManager.GetString("ROLE_NAME_AUTHOR", Culture); }
        }

        public static string ROLE_NAME_TRANS {
            get { return ResourceManager.GetString("ROLE_NAME_TRANS", Culture); }
        }

        public static string LABEL_USE_LOGGED_IN_USERNAME {
            get { return ResourceManager.GetString("LABEL_USE_LOGGED_IN_USERNAME", Culture); }
        }
   

        public static string TEXT_TROUBLESHOOTING {
            get { return ResourceManager.GetString("TEXT_TROUBLESHOOTING", Culture); }
        }
    }
}
