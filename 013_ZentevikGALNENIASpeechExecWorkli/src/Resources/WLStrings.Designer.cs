namespace Zentevik.GALNENIA.SpeechExec.Worklist.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class WLStrings {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal WLStrings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings", typeof(WLStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string AUTO_DISMISS_EXITING_IN_X_SECONDS {
            get {
                return ResourceManager.GetString("AUTO_DISMISS_EXITING_IN_X_SECONDS", resourceCulture);
            }
        }

        internal static string BACKUP_WEBDRIVE_FOLDER_COMPLETED {
            get {
                return ResourceManager.GetString("BACKUP_WEBDRIVE_FOLDER_COMPLETED", resourceCulture);
            }
        }

        internal static string BACKUP_WEBDRIVE_FOLDER_NO_DICTATIONS {
            get {
                return ResourceManager.GetString("BACKUP_WEBDRIVE_FOLDER_NO_DICTATIONS", resourceCulture);
            }
        }

        internal static string BACKUP_WEBDRIVE_FOLDER_RESULT {
            get {
                return ResourceManager.GetString("BACKUP_WEBDRIVE_FOLDER_RESULT", resourceCulture);
            }
        }

        internal static string BACKUP_WEBDRIVE_FOLDER_SELECT_TARGET {
            get {
                return ResourceManager.GetString("BACKUP_WEBDRIVE_FOLDER_SELECT_TARGET", resourceCulture);
            }
        }

        internal static string DBCOL_NAME_CONF_FILE {
            get {
                return ResourceManager.GetString("DBCOL_NAME_CONF_FILE", resourceCulture);
            }
        }

        internal static string DBCOL_NAME_CONF_FILE_PATH {
            get {
                return ResourceManager.GetString("DBCOL_NAME_CONF_FILE_PATH", resourceCulture);
            }
        }

        internal static string DBCOL_NAME_PRG_ID {
            get {
                return ResourceManager.GetString("DBCOL_NAME_PRG_ID", resourceCulture);
            }
        }

        internal static string DBCOL_NAME_WL_DICTLENGTHSECONDS {
            get {
                return ResourceManager.GetString("DBCOL_NAME_WL_DICTLENGTHSECONDS", resourceCulture);
            }
        }

        internal static string DBCOL_NAME_WL_EXTENSION {
            get {
                return ResourceManager.GetString("DBCOL_NAME_WL_EXTENSION", resourceCulture);
            }
        }

        internal static string DBCOL_NAME_WL_FILENAME {
            get {
                return ResourceManager.GetString("DBCOL_NAME_WL_FILENAME", resourceCulture);
            }
        }

        internal static string DBCOL_NAME_WL_FILEPATH {
            get {
                return ResourceManager.GetString("DBCOL_NAME_WL_FILEPATH", resourceCulture);
            }
        }

        internal static string DBCOL_NAME_WL_HASSPECINSTR {
            get {
                return ResourceManager.GetString("DBCOL_NAME_WL_HASSPECINSTR", resourceCulture);
            }
        }

        internal static string DBCOL_NAME_WL_LOCKED {
            get {
                return ResourceManager.GetString("DBCOL_NAME_WL_LOCKED", resourceCulture);
            }
        }

        internal static string DBCOL_NAME_WL_MAIN_DOCUMENT_EXTENSION {
            get {
                return ResourceManager.GetString("DBCOL_NAME_WL_MAIN_DOCUMENT_EXTENSION", resourceCulture);
            }
        }

        internal static string DBCOL_NAME_WL_RESTRICTION {
            get {
                return ResourceManager.GetString("DBCOL_NAME_WL_RESTRICTION", resourceCulture);
            }
        }

        internal static string DBCOL_NAME_WL_UPLOAD_STATE {
            get {
                return ResourceManager.GetString("DBCOL_NAME_WL_UPLOAD_STATE", resourceCulture);
            }
        }

        internal static string DELIVERY_EXTENDED_MAPI {
            get {
                return ResourceManager.GetString("DELIVERY_EXTENDED_MAPI", resourceCulture);
            }
        }

        internal static string DELIVERY_FTP {
            get {
                return ResourceManager.GetString("DELIVERY_FTP", resourceCulture);
            }
        }

        internal static string DELIVERY_LOTUS_NOTES {
            get {
                return ResourceManager.GetString("DELIVERY_LOTUS_NOTES", resourceCulture);
            }
        }

        internal static string DELIVERY_NOVELL_GROUPWISE {
            get {
                return ResourceManager.GetString("DELIVERY_NOVELL_GROUPWISE", resourceCulture);
            }
        }

        internal static string DELIVERY_SIMPLE_MAPI {
            get {
                return ResourceManager.GetString("DELIVERY_SIMPLE_MAPI", resourceCulture);
            }
        }

        internal static string DELIVERY_SMTP_POP {
            get {
                return ResourceManager.GetString("DELIVERY_SMTP_POP", resourceCulture);
            }
        }

        internal static string DELIVERY_STATUS_CANCELED {
            get {
                return ResourceManager.GetString("DELIVERY_STATUS_CANCELED", resourceCulture);
            }
        }

        internal static string DELIVERY_STATUS_DONE {
            get {
                return ResourceManager.GetString("DELIVERY_STATUS_DONE", resourceCulture);
            }
        }

        internal static string DELIVERY_STATUS_ERRORS_OCCURRED {
            get {
                return ResourceManager.GetString("DELIVERY_STATUS_ERRORS_OCCURRED", resourceCulture);
            }
        }

        internal static string DELIVERY_STATUS_FAILED {
            get {
                return ResourceManager.GetString("DELIVERY_STATUS_FAILED", resourceCulture);
            }
        }

        internal static string DELIVERY_STATUS_INPROGRESS {
            get {
                return ResourceManager.GetString("DELIVERY_STATUS_INPROGRESS", resourceCulture);
            }
        }

        internal static string DELIVERY_STEP_CONFIGURING {
            get {
                return ResourceManager.GetString("DELIVERY_STEP_CONFIGURING", resourceCulture);
            }
        }

        internal static string DELIVERY_STEP_DIALUP_CONNECT {
            get {
                return ResourceManager.GetString("DELIVERY_STEP_DIALUP_CONNECT", resourceCulture);
            }
        }

        internal static string DELIVERY_STEP_EMAIL_SENDING {
            get {
                return ResourceManager.GetString("DELIVERY_STEP_EMAIL_SENDING", resourceCulture);
            }
        }

        internal static string DELIVERY_STEP_FINISHED {
            get {
                return ResourceManager.GetString("DELIVERY_STEP_FINISHED", resourceCulture);
            }
        }

        internal static string DELIVERY_STEP_FTP_SENDING {
            get {
                return ResourceManager.GetString("DELIVERY_STEP_FTP_SENDING", resourceCulture);
            }
        }

        internal static string DELIVERY_STEP_OUTBOX_PROCESSING_ERRORS {
            get {
                return ResourceManager.GetString("DELIVERY_STEP_OUTBOX_PROCESSING_ERRORS", resourceCulture);
            }
        }

        internal static string DESCRIPTION_DOWNLOAD_FROM_RECORDER {
            get {
                return ResourceManager.GetString("DESCRIPTION_DOWNLOAD_FROM_RECORDER", resourceCulture);
            }
        }

        internal static string DICT_PROP_CONF_FILE {
            get {
                return ResourceManager.GetString("DICT_PROP_CONF_FILE", resourceCulture);
            }
        }

        internal static string DOCK_PANEL_BUTTON_TOOLTIP_AUTO_HIDE {
            get {
                return ResourceManager.GetString("DOCK_PANEL_BUTTON_TOOLTIP_AUTO_HIDE", resourceCulture);
            }
        }

        internal static string DOCK_PANEL_BUTTON_TOOLTIP_CLOSE {
            get {
                return ResourceManager.GetString("DOCK_PANEL_BUTTON_TOOLTIP_CLOSE", resourceCulture);
            }
        }

        internal static string DOCK_PANEL_CONTEXT_MENU_AUTO_HIDE {
            get {
                return ResourceManager.GetString("DOCK_PANEL_CONTEXT_MENU_AUTO_HIDE", resourceCulture);
            }
        }

        internal static string DOCK_PANEL_CONTEXT_MENU_FLOATING {
            get {
                return ResourceManager.GetString("DOCK_PANEL_CONTEXT_MENU_FLOATING", resourceCulture);
            }
        }

        internal static string DOCK_PANEL_CONTEXT_MENU_HIDE {
            get {
                return ResourceManager.GetString("DOCK_PANEL_CONTEXT_MENU_HIDE", resourceCulture);
            }
        }

        internal static string DOWNLOADING_FILE_X_ELLIPSIS {
            get {
                return ResourceManager.GetString("DOWNLOADING_FILE_X_ELLIPSIS", resourceCulture);
            }
        }

        internal static string DPMDLLIST_CTXITEM_DESEL_ALL {
            get {
                return ResourceManager.GetString("DPMDLLIST_CTXITEM_DESEL_ALL", resourceCulture);
            }
        }

        internal static string DPMDLLIST_CTXITEM_DESEL_HIGHLIGHTED {
            get {
                return ResourceManager.GetString("DPMDLLIST_CTXITEM_DESEL_HIGHLIGHTED", resourceCulture);
            }
        }

        internal static string DPMDLLIST_CTXITEM_SEL_ALL {
            get {
                return ResourceManager.GetString("DPMDLLIST_CTXITEM_SEL_ALL", resourceCulture);
            }
        }

        internal static string DPMDLLIST_CTXITEM_SEL_HIGHLIGHTED {
            get {
                return ResourceManager.GetString("DPMDLLIST_CTXITEM_SEL_HIGHLIGHTED", resourceCulture);
            }
        }

        internal static string DPMDLLIST_CTXITEM_TOGGLE_ALL {
            get {
                return ResourceManager.GetString("DPMDLLIST_CTXITEM_TOGGLE_ALL", resourceCulture);
            }
        }

        internal static string DPMDLLIST_CTXITEM_TOGGLE_HIGHLIGHTED {
            get {
                return ResourceManager.GetString("DPMDLLIST_CTXITEM_TOGGLE_HIGHLIGHTED", resourceCulture);
            }
        }

        internal static string DPM_ABOUT_BOX_INFO {
            get {
                return ResourceManager.GetString("DPM_ABOUT_BOX_INFO", resourceCulture);
            }
        }

        internal static string DPM_DEFAULT_AUTHOR_USAGE_TEXT {
            get {
                return ResourceManager.GetString("DPM_DEFAULT_AUTHOR_USAGE_TEXT", resourceCulture);
            }
        }

        internal static string DPM_DISCONNECTED_NODE_TEXT {
            get {
                return ResourceManager.GetString("DPM_DISCONNECTED_NODE_TEXT", resourceCulture);
            }
        }

        internal static string DPM_MANUAL_PATH_TEXT {
            get {
                return ResourceManager.GetString("DPM_MANUAL_PATH_TEXT", resourceCulture);
            }
        }

        internal static string DPM_NODE_TEXT {
            get {
                return ResourceManager.GetString("DPM_NODE_TEXT", resourceCulture);
            }
        }

        internal static string DPM_ORIGINAL_FILE_NAME {
            get {
                return ResourceManager.GetString("DPM_ORIGINAL_FILE_NAME", resourceCulture);
            }
        }

        internal static string DRAGON_CALL_RESTART_SE {
            get {
                return ResourceManager.GetString("DRAGON_CALL_RESTART_SE", resourceCulture);
            }
        }

        internal static string ERROR_DPM_IS_NOT_CONNECTED {
            get {
                return ResourceManager.GetString("ERROR_DPM_IS_NOT_CONNECTED", resourceCulture);
            }
        }

        internal static string ERROR_DURING_DPM_SYNCHRO {
            get {
                return ResourceManager.GetString("ERROR_DURING_DPM_SYNCHRO", resourceCulture);
            }
        }

        internal static string ERROR_OCCURED_DURING_CONVERSION_WITH_TWO_REASON {
            get {
                return ResourceManager.GetString("ERROR_OCCURED_DURING_CONVERSION_WITH_TWO_REASON", resourceCulture);
            }
        }

        internal static string ErrorConflictResolverOptionSaveAsNewDescription {
            get {
                return ResourceManager.GetString("ErrorConflictResolverOptionSaveAsNewDescription", resourceCulture);
            }
        }

        internal static string FILE_FILTER_DPM_INI_FILES {
            get {
                return ResourceManager.GetString("FILE_FILTER_DPM_INI_FILES", resourceCulture);
            }
        }

        internal static string FORM_TEXT_TAKE_OVER_DICTATION {
            get {
                return ResourceManager.GetString("FORM_TEXT_TAKE_OVER_DICTATION", resourceCulture);
            }
        }

        internal static string FORM_TITLE_CHANGE_ENCRYPTION_KEY {
            get {
                return ResourceManager.GetString("FORM_TITLE_CHANGE_ENCRYPTION_KEY", resourceCulture);
            }
        }

        internal static string FORM_TITLE_CHECKING_FOR_DPM_UPDATES {
            get {
                return ResourceManager.GetString("FORM_TITLE_CHECKING_FOR_DPM_UPDATES", resourceCulture);
            }
        }

        internal static string FORM_TITLE_CHECKING_FOR_SW_UPDATES {
            get {
                return ResourceManager.GetString("FORM_TITLE_CHECKING_FOR_SW_UPDATES", resourceCulture);
            }
        }

        internal static string FORM_TITLE_CHECKING_FOR_UPDATES {
            get {
                return ResourceManager.GetString("FORM_TITLE_CHECKING_FOR_UPDATES", resourceCulture);
            }
        }

        internal static string FORM_TITLE_CHOOSE_CONVERT_TARGET_FORMAT {
            get {
                return ResourceManager.GetString("FORM_TITLE_CHOOSE_CONVERT_TARGET_FORMAT", resourceCulture);
            }
        }

        internal static string FORM_TITLE_CHOOSE_DEVICE_TYPE {
            get {
                return ResourceManager.GetString("FORM_TITLE_CHOOSE_DEVICE_TYPE", resourceCulture);
            }
        }

        internal static string FORM_TITLE_COLUMN_SETTINGS {
            get {
                return ResourceManager.GetString("FORM_TITLE_COLUMN_SETTINGS", resourceCulture);
            }
        }

        internal static string FORM_TITLE_CONFIG_AUTO_REUSED_PROPERTIES {
            get {
                return ResourceManager.GetString("FORM_TITLE_CONFIG_AUTO_REUSED_PROPERTIES", resourceCulture);
            }
        }

        internal static string FORM_TITLE_CONFIG_AUTO_SUBFOLDER_CREATION_PROPERTIES {
            get {
                return ResourceManager.GetString("FORM_TITLE_CONFIG_AUTO_SUBFOLDER_CREATION_PROPERTIES", resourceCulture);
            }
        }

        internal static string FORM_TITLE_CONFIG_BARCODE_TARGET_PROPERTIES {
            get {
                return ResourceManager.GetString("FORM_TITLE_CONFIG_BARCODE_TARGET_PROPERTIES", resourceCulture);
            }
        }

        internal static string FORM_TITLE_CONFIG_RENAME_BY_PROPS {
            get {
                return ResourceManager.GetString("FORM_TITLE_CONFIG_RENAME_BY_PROPS", resourceCulture);
            }
        }

        internal static string FORM_TITLE_CONFIG_USER_LABELS_FOR_RECORDER {
            get {
                return ResourceManager.GetString("FORM_TITLE_CONFIG_USER_LABELS_FOR_RECORDER", resourceCulture);
            }
        }

        internal static string FORM_TITLE_COPY_TO_FOLDER {
            get {
                return ResourceManager.GetString("FORM_TITLE_COPY_TO_FOLDER", resourceCulture);
            }
        }

        internal static string FORM_TITLE_CREATE_NEW_FOLDER {
            get {
                return ResourceManager.GetString("FORM_TITLE_CREATE_NEW_FOLDER", resourceCulture);
            }
        }

        internal static string FORM_TITLE_DICTATE {
            get {
                return ResourceManager.GetString("FORM_TITLE_DICTATE", resourceCulture);
            }
        }

        internal static string FORM_TITLE_DOWNLOAD_FROM_RECORDER {
            get {
                return ResourceManager.GetString("FORM_TITLE_DOWNLOAD_FROM_RECORDER", resourceCulture);
            }
        }

        internal static string FORM_TITLE_EDIT_FOLDER_PROPERTIES {
            get {
                return ResourceManager.GetString("FORM_TITLE_EDIT_FOLDER_PROPERTIES", resourceCulture);
            }
        }

        internal static string FORM_TITLE_ENTERPRISE_MANAGER {
            get {
                return ResourceManager.GetString("FORM_TITLE_ENTERPRISE_MANAGER", resourceCulture);
            }
        }

        internal static string FORM_TITLE_ERROR_TOO_MUCH_DEVICES {
            get {
                return ResourceManager.GetString("FORM_TITLE_ERROR_TOO_MUCH_DEVICES", resourceCulture);
            }
        }

        internal static string FORM_TITLE_IMPORT_TO_FOLDER {
            get {
                return ResourceManager.GetString("FORM_TITLE_IMPORT_TO_FOLDER", resourceCulture);
            }
        }

        internal static string FORM_TITLE_MOVE_TO_FOLDER {
            get {
                return ResourceManager.GetString("FORM_TITLE_MOVE_TO_FOLDER", resourceCulture);
            }
        }

        internal static string FORM_TITLE_PRO_DICTATE {
            get {
                return ResourceManager.GetString("FORM_TITLE_PRO_DICTATE", resourceCulture);
            }
        }

        internal static string FORM_TITLE_PRO_TRANSCRIBE {
            get {
                return ResourceManager.GetString("FORM_TITLE_PRO_TRANSCRIBE", resourceCulture);
            }
        }

        internal static string FORM_TITLE_RENAME_DICTATION {
            get {
                return ResourceManager.GetString("FORM_TITLE_RENAME_DICTATION", resourceCulture);
            }
        }

        internal static string FORM_TITLE_SAVE_AS_NEW_DICTATION {
            get {
                return ResourceManager.GetString("FORM_TITLE_SAVE_AS_NEW_DICTATION", resourceCulture);
            }
        }

        internal static string FORM_TITLE_SYSTEM_ADMIN {
            get {
                return ResourceManager.GetString("FORM_TITLE_SYSTEM_ADMIN", resourceCulture);
            }
        }

        internal static string FORM_TITLE_SYSTEM_INFO {
            get {
                return ResourceManager.GetString("FORM_TITLE_SYSTEM_INFO", resourceCulture);
            }
        }

        internal static string FORM_TITLE_TAKE_OVER_DICTATION {
            get {
                return ResourceManager.GetString("FORM_TITLE_TAKE_OVER_DICTATION", resourceCulture);
            }
        }

        internal static string FORM_TITLE_TRANSCRIBE {
            get {
                return ResourceManager.GetString("FORM_TITLE_TRANSCRIBE", resourceCulture);
            }
        }

        internal static string FORM_TITLE_UPDATE_HAS_BEEN_DOWNLOADED {
            get {
                return ResourceManager.GetString("FORM_TITLE_UPDATE_HAS_BEEN_DOWNLOADED", resourceCulture);
            }
        }

        internal static string FORM_TITLE_USER_ADMIN {
            get {
                return ResourceManager.GetString("FORM_TITLE_USER_ADMIN", resourceCulture);
            }
        }

        internal static string GROUP_DEFINITION_FILE {
            get {
                return ResourceManager.GetString("GROUP_DEFINITION_FILE", resourceCulture);
            }
        }

        internal static string IMPORT_FILE_FILTERS {
            get {
                return ResourceManager.GetString("IMPORT_FILE_FILTERS", resourceCulture);
            }
        }

        internal static string LABEL_ACTIVE_AUTHOR_PROFILE {
            get {
                return ResourceManager.GetString("LABEL_ACTIVE_AUTHOR_PROFILE", resourceCulture);
            }
        }

        internal static string LABEL_ENTER_OLD_ENCRYPTION_KEY {
            get {
                return ResourceManager.GetString("LABEL_ENTER_OLD_ENCRYPTION_KEY", resourceCulture);
            }
        }

        internal static string LABEL_NEW_USER_WIZARD_FOLDER_SETTINGS {
            get {
                return ResourceManager.GetString("LABEL_NEW_USER_WIZARD_FOLDER_SETTINGS", resourceCulture);
            }
        }

        internal static string LABEL_NEW_USER_WIZARD_PENDING_FOLDERS {
            get {
                return ResourceManager.GetString("LABEL_NEW_USER_WIZARD_PENDING_FOLDERS", resourceCulture);
            }
        }

        internal static string LABEL_NEW_USER_WIZARD_USER_NAME_DESCRIPTION_TRANSCRIBE {
            get {
                return ResourceManager.GetString("LABEL_NEW_USER_WIZARD_USER_NAME_DESCRIPTION_TRANSCRIBE", resourceCulture);
            }
        }

        internal static string LABEL_WARNING_EMPTY_OLD_ENCRYPTION_KEY {
            get {
                return ResourceManager.GetString("LABEL_WARNING_EMPTY_OLD_ENCRYPTION_KEY", resourceCulture);
            }
        }

        internal static string LOCAL_NETWORK_TOPNODE_TEXT {
            get {
                return ResourceManager.GetString("LOCAL_NETWORK_TOPNODE_TEXT", resourceCulture);
            }
        }

        internal static string MANDEL_ASK_DELETE_ORIGINAL_DICTATIONS {
            get {
                return ResourceManager.GetString("MANDEL_ASK_DELETE_ORIGINAL_DICTATIONS", resourceCulture);
            }
        }

        internal static string MENUBAR_FLOATING_TEXT {
            get {
                return ResourceManager.GetString("MENUBAR_FLOATING_TEXT", resourceCulture);
            }
        }

        internal static string MESSAGE_ADMINWIZ_CONFIRM_NAVIGATE_BACK_FROM_SETTINGS {
            get {
                return ResourceManager.GetString("MESSAGE_ADMINWIZ_CONFIRM_NAVIGATE_BACK_FROM_SETTINGS", resourceCulture);
            }
        }

        internal static string MESSAGE_ADMINWIZ_INFO_FOR_SW_UPDATE_BUTTONS {
            get {
                return ResourceManager.GetString("MESSAGE_ADMINWIZ_INFO_FOR_SW_UPDATE_BUTTONS", resourceCulture);
            }
        }

        internal static string MESSAGE_ADMINWIZ_INVALID_SETT_FILE {
            get {
                return ResourceManager.GetString("MESSAGE_ADMINWIZ_INVALID_SETT_FILE", resourceCulture);
            }
        }

        internal static string MESSAGE_ADMINWIZ_INVALID_USER_SETT_FILE {
            get {
                return ResourceManager.GetString("MESSAGE_ADMINWIZ_INVALID_USER_SETT_FILE", resourceCulture);
            }
        }

        internal static string MESSAGE_ADMINWIZ_SELECT_USER_SETT_FILE {
            get {
                return ResourceManager.GetString("MESSAGE_ADMINWIZ_SELECT_USER_SETT_FILE", resourceCulture);
            }
        }

        internal static string MESSAGE_APPLICATION_UPDATE_STEPS_EXPLANATION {
            get {
                return ResourceManager.GetString("MESSAGE_APPLICATION_UPDATE_STEPS_EXPLANATION", resourceCulture);
            }
        }

        internal static string MESSAGE_CANNOT_DELETE_FOLDER {
            get {
                return ResourceManager.GetString("MESSAGE_CANNOT_DELETE_FOLDER", resourceCulture);
            }
        }

        internal static string MESSAGE_CHANGE_LICENSING_MODE_RESULT {
            get {
                return ResourceManager.GetString("MESSAGE_CHANGE_LICENSING_MODE_RESULT", resourceCulture);
            }
        }

        internal static string MESSAGE_CHOOSE_DEVICE_TYPE {
            get {
                return ResourceManager.GetString("MESSAGE_CHOOSE_DEVICE_TYPE", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_AUTHOR {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_AUTHOR", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_NO_DESC {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_NO_DESC", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_NO_TITLE_AUTHOR {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_NO_TITLE_AUTHOR", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_NO_TITLE_TRAN {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_NO_TITLE_TRAN", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_TRAN {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_TRAN", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_YES_DESC_AUTHOR {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_YES_DESC_AUTHOR", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_YES_DESC_TRAN {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_YES_DESC_TRAN", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_YES_TITLE {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_YES_TITLE", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_CHANGE_DICT_STATE {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_CHANGE_DICT_STATE", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_CHANGE_LICENSING_MODE {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_CHANGE_LICENSING_MODE", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_COPY_ENCRYPTED_FILES_TP_DPM {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_COPY_ENCRYPTED_FILES_TP_DPM", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_DELETE_DICT {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_DELETE_DICT", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_DELETE_FOLDER {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_DELETE_FOLDER", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_DOWNLOADING_SMART_KEY_LICENSE {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_DOWNLOADING_SMART_KEY_LICENSE", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_DOWNLOAD_SETT_FROM_DPM {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_DOWNLOAD_SETT_FROM_DPM", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_EMPTY_REQ_DICT_PROP_REALLY_CANCEL {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_EMPTY_REQ_DICT_PROP_REALLY_CANCEL", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_LOCALWORKFOLDER_SYNCHRONIZE {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_LOCALWORKFOLDER_SYNCHRONIZE", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_LOG_OFF {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_LOG_OFF", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_MOVE_DICTATIONS_TO_NEW_FOLDER {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_MOVE_DICTATIONS_TO_NEW_FOLDER", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_OVERWRITE_DICT_X {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_OVERWRITE_DICT_X", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_OVERWRITE_DICT_X_WITH_DICT_Y {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_OVERWRITE_DICT_X_WITH_DICT_Y", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_REMOVE_READONLY_FLAG_OF_DICT_BEFORE_CHANGE_STATE {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_REMOVE_READONLY_FLAG_OF_DICT_BEFORE_CHANGE_STATE", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_REMOVE_READONLY_FLAG_OF_DICT_BEFORE_PROCESSING {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_REMOVE_READONLY_FLAG_OF_DICT_BEFORE_PROCESSING", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_REMOVE_READONLY_FLAG_OF_DICT_BEFORE_PROP_EDIT {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_REMOVE_READONLY_FLAG_OF_DICT_BEFORE_PROP_EDIT", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_SENDING_DICTATIONS_MANUALLY_UNENCRYPTED {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_SENDING_DICTATIONS_MANUALLY_UNENCRYPTED", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_SENDING_MORE_DICTATIONS_IN_GROUPS {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_SENDING_MORE_DICTATIONS_IN_GROUPS", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_SWITCH_OFF_AUTO_LOGON {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_SWITCH_OFF_AUTO_LOGON", resourceCulture);
            }
        }

        internal static string MESSAGE_CONFIRM_UPLOADING_SMART_KEY_LICENSE {
            get {
                return ResourceManager.GetString("MESSAGE_CONFIRM_UPLOADING_SMART_KEY_LICENSE", resourceCulture);
            }
        }

        internal static string MESSAGE_DICT_IN_USE_BY_OTHER_USER {
            get {
                return ResourceManager.GetString("MESSAGE_DICT_IN_USE_BY_OTHER_USER", resourceCulture);
            }
        }

        internal static string MESSAGE_DICT_IN_USE_FOR_ADAPTATION {
            get {
                return ResourceManager.GetString("MESSAGE_DICT_IN_USE_FOR_ADAPTATION", resourceCulture);
            }
        }

        internal static string MESSAGE_DICT_SUSP_BY_OTHER_USER {
            get {
                return ResourceManager.GetString("MESSAGE_DICT_SUSP_BY_OTHER_USER", resourceCulture);
            }
        }

        internal static string MESSAGE_DOWNLOAD_SETT_FROM_DPM_IS_DONE {
            get {
                return ResourceManager.GetString("MESSAGE_DOWNLOAD_SETT_FROM_DPM_IS_DONE", resourceCulture);
            }
        }

        internal static string MESSAGE_DPM_DL_NO_FILES_TO_DOWNLOAD {
            get {
                return ResourceManager.GetString("MESSAGE_DPM_DL_NO_FILES_TO_DOWNLOAD", resourceCulture);
            }
        }

        internal static string MESSAGE_DPM_DL_PART_FINISHED {
            get {
                return ResourceManager.GetString("MESSAGE_DPM_DL_PART_FINISHED", resourceCulture);
            }
        }

        internal static string MESSAGE_DPM_FIRMWARE_FILE_COPIED_DISCONNECT_NOW {
            get {
                return ResourceManager.GetString("MESSAGE_DPM_FIRMWARE_FILE_COPIED_DISCONNECT_NOW", resourceCulture);
            }
        }

        internal static string MESSAGE_DPM_UPDATE_CANT_START_REASONS {
            get {
                return ResourceManager.GetString("MESSAGE_DPM_UPDATE_CANT_START_REASONS", resourceCulture);
            }
        }

        internal static string MESSAGE_DPM_UPDATE_STEPS_EXPLANATION {
            get {
                return ResourceManager.GetString("MESSAGE_DPM_UPDATE_STEPS_EXPLANATION", resourceCulture);
            }
        }

        internal static string MESSAGE_DPM_UPLOAD_DS2_FILES_TO_NOT_SUPPORTED_DEVICE {
            get {
                return ResourceManager.GetString("MESSAGE_DPM_UPLOAD_DS2_FILES_TO_NOT_SUPPORTED_DEVICE", resourceCulture);
            }
        }

        internal static string MESSAGE_DS2_TO_DSS_CONVERSION_WARNING {
            get {
                return ResourceManager.GetString("MESSAGE_DS2_TO_DSS_CONVERSION_WARNING", resourceCulture);
            }
        }

        internal static string MESSAGE_ENTERPRISE_LICENSE_X_REMAINING_DAYS {
            get {
                return ResourceManager.GetString("MESSAGE_ENTERPRISE_LICENSE_X_REMAINING_DAYS", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_AD_GROUP_IS_EMPTY {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_AD_GROUP_IS_EMPTY", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_CANNOT_CONVERT_M4A_FILE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_CANNOT_CONVERT_M4A_FILE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_CANNOT_WRITE_NETWORK_FILE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_CANNOT_WRITE_NETWORK_FILE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_CANT_CREATE_ARCHIVE_FOLDER_X {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_CANT_CREATE_ARCHIVE_FOLDER_X", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_CANT_CREATE_SUBFOLDER {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_CANT_CREATE_SUBFOLDER", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_CANT_DELETE_MAIL_ITEM_WHILE_DELIVERY_RUNNING {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_CANT_DELETE_MAIL_ITEM_WHILE_DELIVERY_RUNNING", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_CANT_REMOVE_READ_ONLY_FLAG {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_CANT_REMOVE_READ_ONLY_FLAG", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_CANT_SET_DICT_STATE_ACCESS_DENIED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_CANT_SET_DICT_STATE_ACCESS_DENIED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_CHANGING_DICT_STATE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_CHANGING_DICT_STATE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_CORRUPT_DICT_PROP_CONFIG_FILE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_CORRUPT_DICT_PROP_CONFIG_FILE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DICTATION_CONVERT_FAILED_BECAUSE_IT_IS_LOCKED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DICTATION_CONVERT_FAILED_BECAUSE_IT_IS_LOCKED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DICTATION_OPERATION_FAILED_BECAUSE_IT_HAS_BEEN_UPLOADED_TO_SPEECHDRIVE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DICTATION_OPERATION_FAILED_BECAUSE_IT_HAS_BEEN_UPLOADED_TO_SPEECHDRIVE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DICTATION_OPERATION_FAILED_BECAUSE_IT_IS_BEING_UPLOADED_TO_SPEECHDRIVE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DICTATION_OPERATION_FAILED_BECAUSE_IT_IS_BEING_UPLOADED_TO_SPEECHDRIVE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DICTATION_OPERATION_FAILED_BECAUSE_IT_IS_LOCKED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DICTATION_OPERATION_FAILED_BECAUSE_IT_IS_LOCKED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DICTATION_PROPERTY_SET_FAILED_BECAUSE_IT_IS_LOCKED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DICTATION_PROPERTY_SET_FAILED_BECAUSE_IT_IS_LOCKED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DICTATION_RENAME_FAILED_BECAUSE_IT_IS_LOCKED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DICTATION_RENAME_FAILED_BECAUSE_IT_IS_LOCKED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DICT_STATE_CHANGE_NOT_POSSIBLE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DICT_STATE_CHANGE_NOT_POSSIBLE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DIFFERENT_DEVICE_TYPES_WHEN_TRANSFERRING {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DIFFERENT_DEVICE_TYPES_WHEN_TRANSFERRING", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DPM_DL_DIR_CANNOT_CREATE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DPM_DL_DIR_CANNOT_CREATE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DPM_IS_NOT_CONNECTED_TO_DOWNLOAD_FILES {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DPM_IS_NOT_CONNECTED_TO_DOWNLOAD_FILES", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DPM_MANUAL_DOWNLOAD_NOT_POSSIBLE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DPM_MANUAL_DOWNLOAD_NOT_POSSIBLE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_CHANGE_DOWNLOAD_SETTINGS {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_CHANGE_DOWNLOAD_SETTINGS", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_CHECK_FIRMWARE_UPDATE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_CHECK_FIRMWARE_UPDATE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_CONFIGURE_PIN_PUK {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_CONFIGURE_PIN_PUK", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_RESET_DEVICE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_RESET_DEVICE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_SET_ENCRYPTION_KEY {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_SET_ENCRYPTION_KEY", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_TRANSFER_SETTINGS {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_TRANSFER_SETTINGS", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DPM_NOT_SUPPORT_FIRMWARE_UPDATE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DPM_NOT_SUPPORT_FIRMWARE_UPDATE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DPM_NO_CONNECTED_DEVICE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DPM_NO_CONNECTED_DEVICE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DPM_PIN_PUK_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DPM_PIN_PUK_NOT_SUPPORTED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_DPM_PUK_CANNOT_BE_CHANGED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_DPM_PUK_CANNOT_BE_CHANGED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_ENCRYPTED_DICTATION_CANNOT_BE_CONVERTED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_ENCRYPTED_DICTATION_CANNOT_BE_CONVERTED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_ENCRYPTED_DICTATION_CANNOT_BE_OPENED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_ENCRYPTED_DICTATION_CANNOT_BE_OPENED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_ENCRYPTED_DICTATION_WILL_BE_SKIPPED_AT_CONVERSION {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_ENCRYPTED_DICTATION_WILL_BE_SKIPPED_AT_CONVERSION", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_ENCRYPTION_KEYS_ARE_DIFFERENT {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_ENCRYPTION_KEYS_ARE_DIFFERENT", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_ENCRYPTION_KEY_CANNOT_BE_SET_EMPTY_MASTER_PASSWORD {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_ENCRYPTION_KEY_CANNOT_BE_SET_EMPTY_MASTER_PASSWORD", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_ENTERPRISE_LICENSE_TIMED_OUT {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_ENTERPRISE_LICENSE_TIMED_OUT", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_EXPORT_DPM_SETTINGS_FAILED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_EXPORT_DPM_SETTINGS_FAILED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_FOLDER_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_FOLDER_ALREADY_EXISTS", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_FW_UPDATE_OF_THIRD_PARTY_DEVICE_IS_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_FW_UPDATE_OF_THIRD_PARTY_DEVICE_IS_NOT_SUPPORTED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_MACHINE_ID_IS_EMPTY {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_MACHINE_ID_IS_EMPTY", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_MAIL_SENDING_CANCELED_BECAUSE_QUICKSEND_ACTIVE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_MAIL_SENDING_CANCELED_BECAUSE_QUICKSEND_ACTIVE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_NOT_ALLOWED_FILE_TYPE_FOR_ATTACHED_DOCUMENT {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_NOT_ALLOWED_FILE_TYPE_FOR_ATTACHED_DOCUMENT", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_NO_DEFAULT_MAIL_PROFILE_SET {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_NO_DEFAULT_MAIL_PROFILE_SET", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_NO_DPM_CONNECTED_WHEN_UPLOADING_SETT_TO_DPM {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_NO_DPM_CONNECTED_WHEN_UPLOADING_SETT_TO_DPM", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_NO_FULL_LICENSE_DONGLE_CONNECTED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_NO_FULL_LICENSE_DONGLE_CONNECTED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_NO_RECOVERY_LICENSE_DONGLE_CONNECTED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_NO_RECOVERY_LICENSE_DONGLE_CONNECTED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_SYNCHRONIZATION_FAILED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_SYNCHRONIZATION_FAILED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_TEMP_FOLDER_X_UNAVAILABLE_FOR_NEW_DICTATION {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_TEMP_FOLDER_X_UNAVAILABLE_FOR_NEW_DICTATION", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_THIRD_PARTY_DEVICE_IS_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_THIRD_PARTY_DEVICE_IS_NOT_SUPPORTED", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_TOO_MUCH_DEVICES {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_TOO_MUCH_DEVICES", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_UNARCHIVE_SUSPENDED_FOLDER_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_UNARCHIVE_SUSPENDED_FOLDER_NOT_AVAILABLE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_UNSUPPORTED_CONVERSION_TARGET_FORMAT {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_UNSUPPORTED_CONVERSION_TARGET_FORMAT", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_WHEN_CONVERTING_DICT {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_WHEN_CONVERTING_DICT", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_WHEN_DOWNLOADING_SETT_FROM_DPM {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_WHEN_DOWNLOADING_SETT_FROM_DPM", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_WHEN_TRANSFERRING_USER_NAME_TO_DPM {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_WHEN_TRANSFERRING_USER_NAME_TO_DPM", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_WHEN_UPLOADING_SETT_TO_DPM {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_WHEN_UPLOADING_SETT_TO_DPM", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_WHILE_CLOSING_DICTATION {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_WHILE_CLOSING_DICTATION", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_WHILE_COPYING_FILE_X {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_WHILE_COPYING_FILE_X", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_X_NUMBER_OF_DICTATIONS_CANNOT_BE_ADDED_TO_SR_QUEUE {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_X_NUMBER_OF_DICTATIONS_CANNOT_BE_ADDED_TO_SR_QUEUE", resourceCulture);
            }
        }

        internal static string MESSAGE_ERROR_X_NUMBER_OF_DICTATIONS_CANNOT_BE_ADDED_TO_SR_QUEUE_WITH_CRITERIA_INVOLVED {
            get {
                return ResourceManager.GetString("MESSAGE_ERROR_X_NUMBER_OF_DICTATIONS_CANNOT_BE_ADDED_TO_SR_QUEUE_WITH_CRITERIA_INVOLVED", resourceCulture);
            }
        }

        internal static string MESSAGE_INFO_LICENSE_HAS_BEEN_DOWNLOADED {
            get {
                return ResourceManager.GetString("MESSAGE_INFO_LICENSE_HAS_BEEN_DOWNLOADED", resourceCulture);
            }
        }

        internal static string MESSAGE_INFO_LICENSE_HAS_BEEN_UPLOADED {
            get {
                return ResourceManager.GetString("MESSAGE_INFO_LICENSE_HAS_BEEN_UPLOADED", resourceCulture);
            }
        }

        internal static string MESSAGE_INFO_RESET_NOT_POSSIBLE_PUK_ALREADY_DEFINED {
            get {
                return ResourceManager.GetString("MESSAGE_INFO_RESET_NOT_POSSIBLE_PUK_ALREADY_DEFINED", resourceCulture);
            }
        }

        internal static string MESSAGE_MANUAL_EMAIL_DELIVERY_DONE {
            get {
                return ResourceManager.GetString("MESSAGE_MANUAL_EMAIL_DELIVERY_DONE", resourceCulture);
            }
        }

        internal static string MESSAGE_MANUAL_FTP_DELIVERY_DONE {
            get {
                return ResourceManager.GetString("MESSAGE_MANUAL_FTP_DELIVERY_DONE", resourceCulture);
            }
        }

        internal static string MESSAGE_MASTER_PWD_CHANGED_SYNC_WITH_AUTHOR_PROFILE {
            get {
                return ResourceManager.GetString("MESSAGE_MASTER_PWD_CHANGED_SYNC_WITH_AUTHOR_PROFILE", resourceCulture);
            }
        }

        internal static string MESSAGE_MASTER_PWD_DELETED_SYNC_WITH_AUTHOR_PROFILE {
            get {
                return ResourceManager.GetString("MESSAGE_MASTER_PWD_DELETED_SYNC_WITH_AUTHOR_PROFILE", resourceCulture);
            }
        }

        internal static string MESSAGE_NO_DPM_SW_UPDATE_IS_AVAILABLE {
            get {
                return ResourceManager.GetString("MESSAGE_NO_DPM_SW_UPDATE_IS_AVAILABLE", resourceCulture);
            }
        }

        internal static string MESSAGE_NO_EXEC_SW_UPDATE_IS_AVAILABLE {
            get {
                return ResourceManager.GetString("MESSAGE_NO_EXEC_SW_UPDATE_IS_AVAILABLE", resourceCulture);
            }
        }

        internal static string MESSAGE_SELECTED_DICTATION_HAS_BECOME_UNACCESSIBLE {
            get {
                return ResourceManager.GetString("MESSAGE_SELECTED_DICTATION_HAS_BECOME_UNACCESSIBLE", resourceCulture);
            }
        }

        internal static string MESSAGE_SEND_FOR_TRANSCRIPTION_SERVICE {
            get {
                return ResourceManager.GetString("MESSAGE_SEND_FOR_TRANSCRIPTION_SERVICE", resourceCulture);
            }
        }

        internal static string MESSAGE_SEND_MULTIPLE_DICTATIONS_TO_SPEECHLIVE_VOICE_RECOGNITION {
            get {
                return ResourceManager.GetString("MESSAGE_SEND_MULTIPLE_DICTATIONS_TO_SPEECHLIVE_VOICE_RECOGNITION", resourceCulture);
            }
        }

        internal static string MESSAGE_SITE_LICENSE_X_REMAINING_DAYS {
            get {
                return ResourceManager.GetString("MESSAGE_SITE_LICENSE_X_REMAINING_DAYS", resourceCulture);
            }
        }

        internal static string MESSAGE_SR_ERROR_CANT_CREATE_RECOGNIZER_ENGINES {
            get {
                return ResourceManager.GetString("MESSAGE_SR_ERROR_CANT_CREATE_RECOGNIZER_ENGINES", resourceCulture);
            }
        }

        internal static string MESSAGE_TEXT_REFRESHING_DICTATION_ENTRIES {
            get {
                return ResourceManager.GetString("MESSAGE_TEXT_REFRESHING_DICTATION_ENTRIES", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_CANCEL_PLAYER_RECORDER_IN_WORKFLOW {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_CANCEL_PLAYER_RECORDER_IN_WORKFLOW", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_CHANGING_DICT_STATES {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_CHANGING_DICT_STATES", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_CLOSE_PLAYER_RECORDER_IN_WORKFLOW {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_CLOSE_PLAYER_RECORDER_IN_WORKFLOW", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_CONFIRM_LOG_OFF {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_CONFIRM_LOG_OFF", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_DELETE_DICT_GENERIC {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_DELETE_DICT_GENERIC", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_DELETE_FOLDER_GENERIC {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_DELETE_FOLDER_GENERIC", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_DELIVERY_GENERIC {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_DELIVERY_GENERIC", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_DOWNLOAD_SETT_FROM_DPM {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_DOWNLOAD_SETT_FROM_DPM", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_DPM_DL_BACKUP {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_DPM_DL_BACKUP", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_DPM_DL_GENERIC {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_DPM_DL_GENERIC", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_LOCKED_DICT {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_LOCKED_DICT", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_OVERWRITE_DICT_GENERIC {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_OVERWRITE_DICT_GENERIC", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_READONLY_DICT {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_READONLY_DICT", resourceCulture);
            }
        }

        internal static string MESSAGE_TITLE_UPLOAD_SETT_TO_DPM {
            get {
                return ResourceManager.GetString("MESSAGE_TITLE_UPLOAD_SETT_TO_DPM", resourceCulture);
            }
        }

        internal static string MESSAGE_TRANSFER_USER_NAME_TO_DPM {
            get {
                return ResourceManager.GetString("MESSAGE_TRANSFER_USER_NAME_TO_DPM", resourceCulture);
            }
        }

        internal static string MESSAGE_UPDATING_DPM_DL_DICTATIONS {
            get {
                return ResourceManager.GetString("MESSAGE_UPDATING_DPM_DL_DICTATIONS", resourceCulture);
            }
        }

        internal static string MESSAGE_UPLOAD_SETT_TO_DPM_IS_DONE {
            get {
                return ResourceManager.GetString("MESSAGE_UPLOAD_SETT_TO_DPM_IS_DONE", resourceCulture);
            }
        }

        internal static string MESSAGE_WARNING_AD_TEMPLATE_NOT_ACCESSIBLE {
            get {
                return ResourceManager.GetString("MESSAGE_WARNING_AD_TEMPLATE_NOT_ACCESSIBLE", resourceCulture);
            }
        }

        internal static string MESSAGE_WARNING_ARCHIVED_DICTATIONS_CANNOT_BE_SENT_FOR_SPEECHLIVE_SR {
            get {
                return ResourceManager.GetString("MESSAGE_WARNING_ARCHIVED_DICTATIONS_CANNOT_BE_SENT_FOR_SPEECHLIVE_SR", resourceCulture);
            }
        }

        internal static string MESSAGE_WARNING_ARCHIVED_DICTATIONS_CANNOT_BE_SENT_FOR_TS {
            get {
                return ResourceManager.GetString("MESSAGE_WARNING_ARCHIVED_DICTATIONS_CANNOT_BE_SENT_FOR_TS", resourceCulture);
            }
        }

        internal static string MESSAGE_WARNING_CHANGING_STATE_WILL_CONVERT_DRA_TO_WAV {
            get {
                return ResourceManager.GetString("MESSAGE_WARNING_CHANGING_STATE_WILL_CONVERT_DRA_TO_WAV", resourceCulture);
            }
        }

        internal static string MESSAGE_WARNING_CORRECTION_CANNOT_TAKE_PLACE_ATTACHED_DOCUMENT_MISSING {
            get {
                return ResourceManager.GetString("MESSAGE_WARNING_CORRECTION_CANNOT_TAKE_PLACE_ATTACHED_DOCUMENT_MISSING", resourceCulture);
            }
        }

        internal static string MESSAGE_WARNING_DETACH_CHANGES_DICT_STATE {
            get {
                return ResourceManager.GetString("MESSAGE_WARNING_DETACH_CHANGES_DICT_STATE", resourceCulture);
            }
        }

        internal static string MESSAGE_WARNING_FILE_OPERATION_DESTINATION_FOLDER_UNAVAILABLE {
            get {
                return ResourceManager.GetString("MESSAGE_WARNING_FILE_OPERATION_DESTINATION_FOLDER_UNAVAILABLE", resourceCulture);
            }
        }

        internal static string MNU_EDIT_COPY {
            get {
                return ResourceManager.GetString("MNU_EDIT_COPY", resourceCulture);
            }
        }

        internal static string PROGRESS_TITLE_ARCHIVING {
            get {
                return ResourceManager.GetString("PROGRESS_TITLE_ARCHIVING", resourceCulture);
            }
        }

        internal static string PROGRESS_TITLE_CONVERTING {
            get {
                return ResourceManager.GetString("PROGRESS_TITLE_CONVERTING", resourceCulture);
            }
        }

        internal static string PROGRESS_TITLE_COPYING {
            get {
                return ResourceManager.GetString("PROGRESS_TITLE_COPYING", resourceCulture);
            }
        }

        internal static string PROGRESS_TITLE_DELETING {
            get {
                return ResourceManager.GetString("PROGRESS_TITLE_DELETING", resourceCulture);
            }
        }

        internal static string PROGRESS_TITLE_DOWNLOADING_DPM {
            get {
                return ResourceManager.GetString("PROGRESS_TITLE_DOWNLOADING_DPM", resourceCulture);
            }
        }

        internal static string PROGRESS_TITLE_MOVING {
            get {
                return ResourceManager.GetString("PROGRESS_TITLE_MOVING", resourceCulture);
            }
        }

        internal static string PROGRESS_TITLE_PROCESSING_FOR_IMPORT {
            get {
                return ResourceManager.GetString("PROGRESS_TITLE_PROCESSING_FOR_IMPORT", resourceCulture);
            }
        }

        internal static string PROGRESS_TITLE_PURGING {
            get {
                return ResourceManager.GetString("PROGRESS_TITLE_PURGING", resourceCulture);
            }
        }

        internal static string ROLE_NAME_AUTHOR {
            get {
                return ResourceManager.GetString("ROLE_NAME_AUTHOR", resourceCulture);
            }
        }

        internal static string ROLE_NAME_TRANSCRIPTIONIST {
            get {
                return ResourceManager.GetString("ROLE_NAME_TRANSCRIPTIONIST", resourceCulture);
            }
        }

        internal static string SPEECHMIKE_ABOUT_BOX_INFO {
            get {
                return ResourceManager.GetString("SPEECHMIKE_ABOUT_BOX_INFO", resourceCulture);
            }
        }

        internal static string SPEECHONE_ABOUT_BOX_INFO {
            get {
                return ResourceManager.GetString("SPEECHONE_ABOUT_BOX_INFO", resourceCulture);
            }
        }

        internal static string SPLASH_DELAYING_STARTUP {
            get {
                return ResourceManager.GetString("SPLASH_DELAYING_STARTUP", resourceCulture);
            }
        }

        internal static string SPLASH_INIT_APP_WINDOW {
            get {
                return ResourceManager.GetString("SPLASH_INIT_APP_WINDOW", resourceCulture);
            }
        }

        internal static string SPLASH_INIT_AUDIO_COMPONENTS {
            get {
                return ResourceManager.GetString("SPLASH_INIT_AUDIO_COMPONENTS", resourceCulture);
            }
        }

        internal static string SPLASH_LABEL_SITELIC_INFO {
            get {
                return ResourceManager.GetString("SPLASH_LABEL_SITELIC_INFO", resourceCulture);
            }
        }

        internal static string SPLASH_LOAD_AUDIO_FORMATS {
            get {
                return ResourceManager.GetString("SPLASH_LOAD_AUDIO_FORMATS", resourceCulture);
            }
        }

        internal static string SPLASH_LOAD_FOLDER_INFO {
            get {
                return ResourceManager.GetString("SPLASH_LOAD_FOLDER_INFO", resourceCulture);
            }
        }

        internal static string SPLASH_LOAD_USER_SETTINGS {
            get {
                return ResourceManager.GetString("SPLASH_LOAD_USER_SETTINGS", resourceCulture);
            }
        }

        internal static string SPLASH_REQUESTING_LICENSE {
            get {
                return ResourceManager.GetString("SPLASH_REQUESTING_LICENSE", resourceCulture);
            }
        }

        internal static string SR_EXCL_REASON_ENCRYPTED_FILE {
            get {
                return ResourceManager.GetString("SR_EXCL_REASON_ENCRYPTED_FILE", resourceCulture);
            }
        }

        internal static string SR_EXCL_REASON_SR_NOT_SUPPORTED_FOR_FORMAT {
            get {
                return ResourceManager.GetString("SR_EXCL_REASON_SR_NOT_SUPPORTED_FOR_FORMAT", resourceCulture);
            }
        }

        internal static string SR_EXCL_REASON_UNAVAILABLE_FILE {
            get {
                return ResourceManager.GetString("SR_EXCL_REASON_UNAVAILABLE_FILE", resourceCulture);
            }
        }

        internal static string SR_EXCL_REASON_UNSUPPORTED_AUDIO_FORMAT {
            get {
                return ResourceManager.GetString("SR_EXCL_REASON_UNSUPPORTED_AUDIO_FORMAT", resourceCulture);
            }
        }

        internal static string SUPP_AUDIO_FORMATS_FILE {
            get {
                return ResourceManager.GetString("SUPP_AUDIO_FORMATS_FILE", resourceCulture);
            }
        }

        internal static string SYNCHRONIZE_TASK_DIALOG_CAPTION {
            get {
                return ResourceManager.GetString("SYNCHRONIZE_TASK_DIALOG_CAPTION", resourceCulture);
            }
        }

        internal static string SYNCHRONIZE_TASK_DIALOG_DONT_SYNC_DESCRIPTION {
            get {
                return ResourceManager.GetString("SYNCHRONIZE_TASK_DIALOG_DONT_SYNC_DESCRIPTION", resourceCulture);
            }
        }

        internal static string SYNCHRONIZE_TASK_DIALOG_DONT_SYNC_TITLE {
            get {
                return ResourceManager.GetString("SYNCHRONIZE_TASK_DIALOG_DONT_SYNC_TITLE", resourceCulture);
            }
        }

        internal static string SYNCHRONIZE_TASK_DIALOG_START_SYNC_DESCRIPTION {
            get {
                return ResourceManager.GetString("SYNCHRONIZE_TASK_DIALOG_START_SYNC_DESCRIPTION", resourceCulture);
            }
        }

        internal static string SYNCHRONIZE_TASK_DIALOG_START_SYNC_TITLE {
            get {
                return ResourceManager.GetString("SYNCHRONIZE_TASK_DIALOG_START_SYNC_TITLE", resourceCulture);
            }
        }

        internal static string SYS_DEF_SETTINGS_CONF_FILE {
            get {
                return ResourceManager.GetString("SYS_DEF_SETTINGS_CONF_FILE", resourceCulture);
            }
        }

        internal static string TEXT_AUTHOR_PROFILE_PASSWORD_EXPLANATION {
            get {
                return ResourceManager.GetString("TEXT_AUTHOR_PROFILE_PASSWORD_EXPLANATION", resourceCulture);
            }
        }

        internal static string TEXT_CANCEL {
            get {
                return ResourceManager.GetString("TEXT_CANCEL", resourceCulture);
            }
        }

        internal static string TEXT_CANNOT_DELETE_DICT_FILE_ACCESS_DENIED {
            get {
                return ResourceManager.GetString("TEXT_CANNOT_DELETE_DICT_FILE_ACCESS_DENIED", resourceCulture);
            }
        }

        internal static string TEXT_CANNOT_SYNC_PROFILE_AUTHOR_PIN_LIST_USED {
            get {
                return ResourceManager.GetString("TEXT_CANNOT_SYNC_PROFILE_AUTHOR_PIN_LIST_USED", resourceCulture);
            }
        }

        internal static string TEXT_CREATE_NEW_USERS_FROM_AD_GROUPS {
            get {
                return ResourceManager.GetString("TEXT_CREATE_NEW_USERS_FROM_AD_GROUPS", resourceCulture);
            }
        }

        internal static string TEXT_CREATE_USERS {
            get {
                return ResourceManager.GetString("TEXT_CREATE_USERS", resourceCulture);
            }
        }

        internal static string TEXT_DO_NOT_START_DOWNLOAD {
            get {
                return ResourceManager.GetString("TEXT_DO_NOT_START_DOWNLOAD", resourceCulture);
            }
        }

        internal static string TEXT_DO_NOT_SYNCHRONIZE {
            get {
                return ResourceManager.GetString("TEXT_DO_NOT_SYNCHRONIZE", resourceCulture);
            }
        }

        internal static string TEXT_DO_NOT_TAKE_OVER_DICTATION {
            get {
                return ResourceManager.GetString("TEXT_DO_NOT_TAKE_OVER_DICTATION", resourceCulture);
            }
        }

        internal static string TEXT_DO_NOT_USE_TEMPLATE_USER {
            get {
                return ResourceManager.GetString("TEXT_DO_NOT_USE_TEMPLATE_USER", resourceCulture);
            }
        }

        internal static string TEXT_DPM_ERROR_CODE {
            get {
                return ResourceManager.GetString("TEXT_DPM_ERROR_CODE", resourceCulture);
            }
        }

        internal static string TEXT_DPM_ERROR_CODE_INVALID_CHARACTER {
            get {
                return ResourceManager.GetString("TEXT_DPM_ERROR_CODE_INVALID_CHARACTER", resourceCulture);
            }
        }

        internal static string TEXT_DPM_WILL_SYNC_SP_RECO_PROFILE {
            get {
                return ResourceManager.GetString("TEXT_DPM_WILL_SYNC_SP_RECO_PROFILE", resourceCulture);
            }
        }

        internal static string TEXT_EMAIL_PLACEHOLDER_NOT_SPECIFIED {
            get {
                return ResourceManager.GetString("TEXT_EMAIL_PLACEHOLDER_NOT_SPECIFIED", resourceCulture);
            }
        }

        internal static string TEXT_FOOT_CONTROL_PEDAL_SETTINGS {
            get {
                return ResourceManager.GetString("TEXT_FOOT_CONTROL_PEDAL_SETTINGS", resourceCulture);
            }
        }

        internal static string TEXT_GIVE {
            get {
                return ResourceManager.GetString("TEXT_GIVE", resourceCulture);
            }
        }

        internal static string TEXT_IMPORTED_FILE_ALREADY_EXISTS_NO_CHANGES_DONE {
            get {
                return ResourceManager.GetString("TEXT_IMPORTED_FILE_ALREADY_EXISTS_NO_CHANGES_DONE", resourceCulture);
            }
        }

        internal static string TEXT_KEEPS_CUR_SETTINGS {
            get {
                return ResourceManager.GetString("TEXT_KEEPS_CUR_SETTINGS", resourceCulture);
            }
        }

        internal static string TEXT_LOADING {
            get {
                return ResourceManager.GetString("TEXT_LOADING", resourceCulture);
            }
        }

        internal static string TEXT_NEW_DICTATION_NAME {
            get {
                return ResourceManager.GetString("TEXT_NEW_DICTATION_NAME", resourceCulture);
            }
        }

        internal static string TEXT_NOTHING {
            get {
                return ResourceManager.GetString("TEXT_NOTHING", resourceCulture);
            }
        }

        internal static string TEXT_PRIVACY_POLICY {
            get {
                return ResourceManager.GetString("TEXT_PRIVACY_POLICY", resourceCulture);
            }
        }

        internal static string TEXT_SELECTED_DICTATIONS_WILL_BE_DOWNLOADED_FROM_DPM {
            get {
                return ResourceManager.GetString("TEXT_SELECTED_DICTATIONS_WILL_BE_DOWNLOADED_FROM_DPM", resourceCulture);
            }
        }

        internal static string TEXT_SELECTED_DICTATIONS_WILL_BE_DOWNLOADED_FROM_DPM_TO_WEBDRIVE_FOLDER {
            get {
                return ResourceManager.GetString("TEXT_SELECTED_DICTATIONS_WILL_BE_DOWNLOADED_FROM_DPM_TO_WEBDRIVE_FOLDER", resourceCulture);
            }
        }

        internal static string TEXT_SELECTED_DICTATIONS_WILL_BE_SYNCHED {
            get {
                return ResourceManager.GetString("TEXT_SELECTED_DICTATIONS_WILL_BE_SYNCHED", resourceCulture);
            }
        }

        internal static string TEXT_SELECTED_DICTATIONS_WILL_NOT_BE_SYNCHED {
            get {
                return ResourceManager.GetString("TEXT_SELECTED_DICTATIONS_WILL_NOT_BE_SYNCHED", resourceCulture);
            }
        }

        internal static string TEXT_SEND_FOR_TRANSCRIPTION_SERVICE_NO_EXPLANATION {
            get {
                return ResourceManager.GetString("TEXT_SEND_FOR_TRANSCRIPTION_SERVICE_NO_EXPLANATION", resourceCulture);
            }
        }

        internal static string TEXT_SEND_FOR_TRANSCRIPTION_SERVICE_YES {
            get {
                return ResourceManager.GetString("TEXT_SEND_FOR_TRANSCRIPTION_SERVICE_YES", resourceCulture);
            }
        }

        internal static string TEXT_SEND_FOR_TRANSCRIPTION_SERVICE_YES_EXPLANATION_HIGHLIGHT {
            get {
                return ResourceManager.GetString("TEXT_SEND_FOR_TRANSCRIPTION_SERVICE_YES_EXPLANATION_HIGHLIGHT", resourceCulture);
            }
        }

        internal static string TEXT_SPEECHLIVE_CONNECTION_COMPLETED_SUCCESSFULLY {
            get {
                return ResourceManager.GetString("TEXT_SPEECHLIVE_CONNECTION_COMPLETED_SUCCESSFULLY", resourceCulture);
            }
        }

        internal static string TEXT_SPEECHLIVE_VOICE_RECOGNITION_HELP {
            get {
                return ResourceManager.GetString("TEXT_SPEECHLIVE_VOICE_RECOGNITION_HELP", resourceCulture);
            }
        }

        internal static string TEXT_SPEECHLIVE_VOICE_RECOGNITION_LANGUAGE {
            get {
                return ResourceManager.GetString("TEXT_SPEECHLIVE_VOICE_RECOGNITION_LANGUAGE", resourceCulture);
            }
        }

        internal static string TEXT_SYNCHRONIZE {
            get {
                return ResourceManager.GetString("TEXT_SYNCHRONIZE", resourceCulture);
            }
        }

        internal static string TEXT_SYNCHRONIZE_MANUAL_SELECT_DESCRIPTION {
            get {
                return ResourceManager.GetString("TEXT_SYNCHRONIZE_MANUAL_SELECT_DESCRIPTION", resourceCulture);
            }
        }

        internal static string TEXT_TAKE_OVER_AND_OPEN_LATER {
            get {
                return ResourceManager.GetString("TEXT_TAKE_OVER_AND_OPEN_LATER", resourceCulture);
            }
        }

        internal static string TEXT_TAKE_OVER_AND_OPEN_LATER_DETAILED {
            get {
                return ResourceManager.GetString("TEXT_TAKE_OVER_AND_OPEN_LATER_DETAILED", resourceCulture);
            }
        }

        internal static string TEXT_TAKE_OVER_AND_RESUME_NOW {
            get {
                return ResourceManager.GetString("TEXT_TAKE_OVER_AND_RESUME_NOW", resourceCulture);
            }
        }

        internal static string TEXT_TAKE_OVER_AND_RESUME_NOW_DEATILED {
            get {
                return ResourceManager.GetString("TEXT_TAKE_OVER_AND_RESUME_NOW_DEATILED", resourceCulture);
            }
        }

        internal static string TEXT_THE_PROFILE_HAS_BEEN_SYNCHRONIZED {
            get {
                return ResourceManager.GetString("TEXT_THE_PROFILE_HAS_BEEN_SYNCHRONIZED", resourceCulture);
            }
        }

        internal static string TEXT_TS_MULTI_SPEAKER_HELP {
            get {
                return ResourceManager.GetString("TEXT_TS_MULTI_SPEAKER_HELP", resourceCulture);
            }
        }

        internal static string TEXT_TS_NUMBER_OF_SPEAKERS {
            get {
                return ResourceManager.GetString("TEXT_TS_NUMBER_OF_SPEAKERS", resourceCulture);
            }
        }

        internal static string TEXT_UPDATE_CONSENT_AND_PRIVACY {
            get {
                return ResourceManager.GetString("TEXT_UPDATE_CONSENT_AND_PRIVACY", resourceCulture);
            }
        }

        internal static string TEXT_USE_EXISTING_USER_AS_TEMPLATE {
            get {
                return ResourceManager.GetString("TEXT_USE_EXISTING_USER_AS_TEMPLATE", resourceCulture);
            }
        }

        internal static string TEXT_WITHDRAW {
            get {
                return ResourceManager.GetString("TEXT_WITHDRAW", resourceCulture);
            }
        }

        internal static string TITLE_CHOOSE_DESTINATION_FOLDER {
            get {
                return ResourceManager.GetString("TITLE_CHOOSE_DESTINATION_FOLDER", resourceCulture);
            }
        }

        internal static string TITLE_DPM_SYNCHRONIZATION {
            get {
                return ResourceManager.GetString("TITLE_DPM_SYNCHRONIZATION", resourceCulture);
            }
        }

        internal static string TITLE_SEND_FOR_TRANSCRIPTION_SERVICE {
            get {
                return ResourceManager.GetString("TITLE_SEND_FOR_TRANSCRIPTION_SERVICE", resourceCulture);
            }
        }

        internal static string TITLE_SEND_TO_SPEECHLIVE_VOICE_RECOGNITION {
            get {
                return ResourceManager.GetString("TITLE_SEND_TO_SPEECHLIVE_VOICE_RECOGNITION", resourceCulture);
            }
        }

        internal static string TOOLTIP_RESTRICTION_ALL {
            get {
                return ResourceManager.GetString("TOOLTIP_RESTRICTION_ALL", resourceCulture);
            }
        }

        internal static string TOOLTIP_RESTRICTION_NONE {
            get {
                return ResourceManager.GetString("TOOLTIP_RESTRICTION_NONE", resourceCulture);
            }
        }

        internal static string TOOLTIP_RESTRICTION_NO_DELETE {
            get {
                return ResourceManager.GetString("TOOLTIP_RESTRICTION_NO_DELETE", resourceCulture);
            }
        }

        internal static string TOOLTIP_RESTRICTION_NO_DICT_PROP_EDIT {
            get {
                return ResourceManager.GetString("TOOLTIP_RESTRICTION_NO_DICT_PROP_EDIT", resourceCulture);
            }
        }

        internal static string TOOLTIP_RESTRICTION_NO_SOUND_EDIT {
            get {
                return ResourceManager.GetString("TOOLTIP_RESTRICTION_NO_SOUND_EDIT", resourceCulture);
            }
        }

        internal static string TYPIST_TRAY_DEFAULT_TEXT {
            get {
                return ResourceManager.GetString("TYPIST_TRAY_DEFAULT_TEXT", resourceCulture);
            }
        }

        internal static string USER_CONF_FILE {
            get {
                return ResourceManager.GetString("USER_CONF_FILE", resourceCulture);
            }
        }

        internal static string UploadItemStateInWorklist_NotUploaded {
            get {
                return ResourceManager.GetString("UploadItemStateInWorklist_NotUploaded", resourceCulture);
            }
        }

        internal static string UploadItemStateInWorklist_UploadInProgress {
            get {
                return ResourceManager.GetString("UploadItemStateInWorklist_UploadInProgress", resourceCulture);
            }
        }

        internal static string UploadItemState_Conflicted {
            get {
                return ResourceManager.GetString("UploadItemState_Conflicted", resourceCulture);
            }
        }

        internal static string UploadItemState_NotUploaded {
            get {
                return ResourceManager.GetString("UploadItemState_NotUploaded", resourceCulture);
            }
        }

        internal static string UploadItemState_UploadInProgress {
            get {
                return ResourceManager.GetString("UploadItemState_UploadInProgress", resourceCulture);
            }
        }

        internal static string UploadQueueCancelQuestion {
            get {
                return ResourceManager.GetString("UploadQueueCancelQuestion", resourceCulture);
            }
        }

        internal static string UploadQueueExplanation {
            get {
                return ResourceManager.GetString("UploadQueueExplanation", resourceCulture);
            }
        }

        internal static string UploadQueueNoItemExplanation {
            get {
                return ResourceManager.GetString("UploadQueueNoItemExplanation", resourceCulture);
            }
        }

        internal static string UploadQueueResolveConflict {
            get {
                return ResourceManager.GetString("UploadQueueResolveConflict", resourceCulture);
            }
        }

        internal static string UploadQueueStoppingText {
            get {
                return ResourceManager.GetString("UploadQueueStoppingText", resourceCulture);
            }
        }

        internal static string WARNING_ARE_YOU_WANT_TO_SYNC_DPM {
            get {
                return ResourceManager.GetString("WARNING_ARE_YOU_WANT_TO_SYNC_DPM", resourceCulture);
            }
        }

        internal static string WARNING_CONVERTING_DRA_FILES_IS_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("WARNING_CONVERTING_DRA_FILES_IS_NOT_SUPPORTED", resourceCulture);
            }
        }

        internal static string WARNING_CONVERTING_M4A_FILES_IS_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("WARNING_CONVERTING_M4A_FILES_IS_NOT_SUPPORTED", resourceCulture);
            }
        }

        internal static string WARNING_MAX_NUMBER_OF_DICTS_PER_EMAIL_IS_FIVE {
            get {
                return ResourceManager.GetString("WARNING_MAX_NUMBER_OF_DICTS_PER_EMAIL_IS_FIVE", resourceCulture);
            }
        }

        internal static string WL_ERRORS_FOUND {
            get {
                return ResourceManager.GetString("WL_ERRORS_FOUND", resourceCulture);
            }
        }
    }
}
