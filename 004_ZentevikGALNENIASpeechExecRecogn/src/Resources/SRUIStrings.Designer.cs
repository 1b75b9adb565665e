namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources {
    /// <summary>The texts of the recognition and correction windows.</summary>
    internal class SRUIStrings {
        private static global::System.Resources.ResourceManager resourceMan;

        internal SRUIStrings() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources.SRUIStrings", typeof(SRUIStrings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string CORRECTION_PROCESS_DOCUMENT {
            get { return ResourceManager.GetString("CORRECTION_PROCESS_DOCUMENT", Culture); }
        }

        internal static string ERROR_LM_ADAPT_SAVE_DOCUMENT {
            get { return ResourceManager.GetString("ERROR_LM_ADAPT_SAVE_DOCUMENT", Culture); }
        }

        internal static string ERROR_PROCESS_DOCUMENT {
            get { return ResourceManager.GetString("ERROR_PROCESS_DOCUMENT", Culture); }
        }

        internal static string MESSAGE_ERROR_DRAGON_PROFILE_INVALID_CHECK_GENERAL_SETTINGS {
            get { return ResourceManager.GetString("MESSAGE_ERROR_DRAGON_PROFILE_INVALID_CHECK_GENERAL_SETTINGS", Culture); }
        }

        internal static string MESSAGE_EXPORT_FILE_ALREADY_EXISTS {
            get { return ResourceManager.GetString("MESSAGE_EXPORT_FILE_ALREADY_EXISTS", Culture); }
        }

        internal static string TEXT_CHANGE_EXPORT_PATH {
            get { return ResourceManager.GetString("TEXT_CHANGE_EXPORT_PATH", Culture); }
        }

        internal static string TEXT_CHANGE_EXPORT_PATH_DESCRIPTION {
            get { return ResourceManager.GetString("TEXT_CHANGE_EXPORT_PATH_DESCRIPTION", Culture); }
        }

        internal static string TEXT_DO_NOT_EXPORT {
            get { return ResourceManager.GetString("TEXT_DO_NOT_EXPORT", Culture); }
        }

        internal static string TEXT_DO_NOT_EXPORT_DESCRIPTION {
            get { return ResourceManager.GetString("TEXT_DO_NOT_EXPORT_DESCRIPTION", Culture); }
        }

        internal static string TEXT_INITIALIZING_DICT_STATE_CHANGE {
            get { return ResourceManager.GetString("TEXT_INITIALIZING_DICT_STATE_CHANGE", Culture); }
        }

        internal static string TEXT_INITIALIZING_ONLINE_RECORDER {
            get { return ResourceManager.GetString("TEXT_INITIALIZING_ONLINE_RECORDER", Culture); }
        }

        internal static string TEXT_INITIALIZING_PLAYBACK {
            get { return ResourceManager.GetString("TEXT_INITIALIZING_PLAYBACK", Culture); }
        }

        internal static string TEXT_INITIALIZING_TRAIN_PROFILE {
            get { return ResourceManager.GetString("TEXT_INITIALIZING_TRAIN_PROFILE", Culture); }
        }

        internal static string TEXT_LM_ADAPT_FAILED_GENERIC {
            get { return ResourceManager.GetString("TEXT_LM_ADAPT_FAILED_GENERIC", Culture); }
        }

        internal static string TEXT_LM_ADAPT_PROGRESS {
            get { return ResourceManager.GetString("TEXT_LM_ADAPT_PROGRESS", Culture); }
        }

        internal static string TEXT_OPENING_DRAGON_DICTATION {
            get { return ResourceManager.GetString("TEXT_OPENING_DRAGON_DICTATION", Culture); }
        }

        internal static string TEXT_OPENING_DRAGON_PROFILE {
            get { return ResourceManager.GetString("TEXT_OPENING_DRAGON_PROFILE", Culture); }
        }

        internal static string TEXT_OPENING_SOMETHING {
            get { return ResourceManager.GetString("TEXT_OPENING_SOMETHING", Culture); }
        }

        internal static string TEXT_OVERWRITE_FILE {
            get { return ResourceManager.GetString("TEXT_OVERWRITE_FILE", Culture); }
        }

        internal static string TEXT_OVERWRITE_FILE_DESCRIPTION {
            get { return ResourceManager.GetString("TEXT_OVERWRITE_FILE_DESCRIPTION", Culture); }
        }

        internal static string TEXT_PROFILE_BACKUP_PROGRESS {
            get { return ResourceManager.GetString("TEXT_PROFILE_BACKUP_PROGRESS", Culture); }
        }

        internal static string TEXT_PUT_DOCUMENT_CONTENT_TO_THE_CLIPBOARD {
            get { return ResourceManager.GetString("TEXT_PUT_DOCUMENT_CONTENT_TO_THE_CLIPBOARD", Culture); }
        }

        internal static string TEXT_SAVE_AS_AN_RTF_FILE {
            get { return ResourceManager.GetString("TEXT_SAVE_AS_AN_RTF_FILE", Culture); }
        }

        internal static string TEXT_SAVE_AS_A_DOC_FILE {
            get { return ResourceManager.GetString("TEXT_SAVE_AS_A_DOC_FILE", Culture); }
        }

        internal static string TEXT_SAVING {
            get { return ResourceManager.GetString("TEXT_SAVING", Culture); }
        }

        internal static string TEXT_SPEECHEXEC_CORRECTION_FILENAMES {
            get { return ResourceManager.GetString("TEXT_SPEECHEXEC_CORRECTION_FILENAMES", Culture); }
        }

        internal static string TEXT_SPEECHEXEC_RECOGNITION_FILENAMES {
            get { return ResourceManager.GetString("TEXT_SPEECHEXEC_RECOGNITION_FILENAMES", Culture); }
        }

        internal static string TEXT_STOPPING_DRAGON_OPERATION {
            get { return ResourceManager.GetString("TEXT_STOPPING_DRAGON_OPERATION", Culture); }
        }

        internal static string TEXT_STOPPING_RECORD {
            get { return ResourceManager.GetString("TEXT_STOPPING_RECORD", Culture); }
        }

        internal static string TEXT_VOCABULARY_EXTENSION_IN_PROGRESS {
            get { return ResourceManager.GetString("TEXT_VOCABULARY_EXTENSION_IN_PROGRESS", Culture); }
        }

        internal static string TITLE_INITIALIZING_OFFLINE_RECOGNITION {
            get { return ResourceManager.GetString("TITLE_INITIALIZING_OFFLINE_RECOGNITION", Culture); }
        }

        internal static string TITLE_LM_ADAPTATION {
            get { return ResourceManager.GetString("TITLE_LM_ADAPTATION", Culture); }
        }

        internal static string TITLE_LM_ADAPT_FAILED {
            get { return ResourceManager.GetString("TITLE_LM_ADAPT_FAILED", Culture); }
        }

        internal static string TITLE_PROFILE_BACKUP_FAILED {
            get { return ResourceManager.GetString("TITLE_PROFILE_BACKUP_FAILED", Culture); }
        }

        internal static string TITLE_PROFILE_BACKUP_PROGRESS {
            get { return ResourceManager.GetString("TITLE_PROFILE_BACKUP_PROGRESS", Culture); }
        }

        internal static string TITLE_PROFILE_CLEANUP_FAILED {
            get { return ResourceManager.GetString("TITLE_PROFILE_CLEANUP_FAILED", Culture); }
        }

        internal static string TITLE_VOCABULARY_EXTENSION {
            get { return ResourceManager.GetString("TITLE_VOCABULARY_EXTENSION", Culture); }
        }

        internal static string TITLE_VOCABULARY_EXTENSION_FAILED {
            get { return ResourceManager.GetString("TITLE_VOCABULARY_EXTENSION_FAILED", Culture); }
        }

        internal static string WARNING_NO_PRINTERS_INSTALLED {
            get { return ResourceManager.GetString("WARNING_NO_PRINTERS_INSTALLED", Culture); }
        }
    

        internal static string TITLE_FIND {
            get { return ResourceManager.GetString("TITLE_FIND", Culture); }
        }

        internal static string TEXT_FIND_WHAT {
            get { return ResourceManager.GetString("TEXT_FIND_WHAT", Culture); }
        }

        internal static string TEXT_MATCH_CASE {
            get { return ResourceManager.GetString("TEXT_MATCH_CASE", Culture); }
        }

        internal static string TEXT_FIND_NEXT {
            get { return ResourceManager.GetString("TEXT_FIND_NEXT", Culture); }
        }

        internal static string MESSAGE_TEXT_NOT_FOUND {
            get { return ResourceManager.GetString("MESSAGE_TEXT_NOT_FOUND", Culture); }
        }

        internal static string TITLE_CORRECTION_FINISH {
            get { return ResourceManager.GetString("TITLE_CORRECTION_FINISH", Culture); }
        }

        internal static string TEXT_CORRECTION_FINISHED {
            get { return ResourceManager.GetString("TEXT_CORRECTION_FINISHED", Culture); }
        }

        internal static string TEXT_EXPORT_DOCUMENT {
            get { return ResourceManager.GetString("TEXT_EXPORT_DOCUMENT", Culture); }
        }

        internal static string TEXT_DO_NOT_SHOW_AGAIN {
            get { return ResourceManager.GetString("TEXT_DO_NOT_SHOW_AGAIN", Culture); }
        }

        internal static string BUTTON_OK {
            get { return ResourceManager.GetString("BUTTON_OK", Culture); }
        }

        internal static string BUTTON_CANCEL {
            get { return ResourceManager.GetString("BUTTON_CANCEL", Culture); }
        }
    }
}
