namespace Zentevik.GALNENIA.SpeechExec.Worklist.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class WLResources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal WLResources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResources", typeof(WLResources).Assembly);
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

        internal static System.Drawing.Bitmap AddNewFiles {
            get {
                object obj = ResourceManager.GetObject("AddNewFiles", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap BrowseButton {
            get {
                object obj = ResourceManager.GetObject("BrowseButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap BrowseForFolderHotTrack {
            get {
                object obj = ResourceManager.GetObject("BrowseForFolderHotTrack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap BrowseForFolderNormal {
            get {
                object obj = ResourceManager.GetObject("BrowseForFolderNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ColumnDelivery {
            get {
                object obj = ResourceManager.GetObject("ColumnDelivery", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ColumnDictationEncrypted {
            get {
                object obj = ResourceManager.GetObject("ColumnDictationEncrypted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ColumnDictationLocked {
            get {
                object obj = ResourceManager.GetObject("ColumnDictationLocked", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ColumnEditProperties {
            get {
                object obj = ResourceManager.GetObject("ColumnEditProperties", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ColumnMainDocument {
            get {
                object obj = ResourceManager.GetObject("ColumnMainDocument", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ColumnPriority {
            get {
                object obj = ResourceManager.GetObject("ColumnPriority", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ColumnQueuedForRecognition {
            get {
                object obj = ResourceManager.GetObject("ColumnQueuedForRecognition", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ColumnQueuedForSR {
            get {
                object obj = ResourceManager.GetObject("ColumnQueuedForSR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ColumnQueuedForSRBy {
            get {
                object obj = ResourceManager.GetObject("ColumnQueuedForSRBy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ColumnRestriction {
            get {
                object obj = ResourceManager.GetObject("ColumnRestriction", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ColumnSpecialInstructions {
            get {
                object obj = ResourceManager.GetObject("ColumnSpecialInstructions", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ColumnSRDictation {
            get {
                object obj = ResourceManager.GetObject("ColumnSRDictation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Copy {
            get {
                object obj = ResourceManager.GetObject("Copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap DpmDownloadIcon {
            get {
                object obj = ResourceManager.GetObject("DpmDownloadIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FilterAddCriteriaButton {
            get {
                object obj = ResourceManager.GetObject("FilterAddCriteriaButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FilterClearButton {
            get {
                object obj = ResourceManager.GetObject("FilterClearButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FilterSaveButton {
            get {
                object obj = ResourceManager.GetObject("FilterSaveButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderActiveDirectoryDomain {
            get {
                object obj = ResourceManager.GetObject("FolderActiveDirectoryDomain", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderActiveDirectoryDomainController {
            get {
                object obj = ResourceManager.GetObject("FolderActiveDirectoryDomainController", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderActiveDirectoryGroup {
            get {
                object obj = ResourceManager.GetObject("FolderActiveDirectoryGroup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderArchive {
            get {
                object obj = ResourceManager.GetObject("FolderArchive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderArchiveNetworkAccess {
            get {
                object obj = ResourceManager.GetObject("FolderArchiveNetworkAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderArchiveNetworkNoAccess {
            get {
                object obj = ResourceManager.GetObject("FolderArchiveNetworkNoAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderBackup {
            get {
                object obj = ResourceManager.GetObject("FolderBackup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderBackupNetworkAccess {
            get {
                object obj = ResourceManager.GetObject("FolderBackupNetworkAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderBackupNetworkNoAccess {
            get {
                object obj = ResourceManager.GetObject("FolderBackupNetworkNoAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderDownloadIcon {
            get {
                object obj = ResourceManager.GetObject("FolderDownloadIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderDpm {
            get {
                object obj = ResourceManager.GetObject("FolderDpm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderDpm3 {
            get {
                object obj = ResourceManager.GetObject("FolderDpm3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderDTS {
            get {
                object obj = ResourceManager.GetObject("FolderDTS", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderFinish {
            get {
                object obj = ResourceManager.GetObject("FolderFinish", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderFinishNetworkAccess {
            get {
                object obj = ResourceManager.GetObject("FolderFinishNetworkAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderFinishNetworkNoAccess {
            get {
                object obj = ResourceManager.GetObject("FolderFinishNetworkNoAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderGeneral {
            get {
                object obj = ResourceManager.GetObject("FolderGeneral", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderGeneralNetworkAccess {
            get {
                object obj = ResourceManager.GetObject("FolderGeneralNetworkAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderGeneralNetworkNoAccess {
            get {
                object obj = ResourceManager.GetObject("FolderGeneralNetworkNoAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderInbox {
            get {
                object obj = ResourceManager.GetObject("FolderInbox", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderInboxIndented {
            get {
                object obj = ResourceManager.GetObject("FolderInboxIndented", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderInboxNetworkAccess {
            get {
                object obj = ResourceManager.GetObject("FolderInboxNetworkAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderInboxNetworkAccessIndented {
            get {
                object obj = ResourceManager.GetObject("FolderInboxNetworkAccessIndented", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderInboxNetworkNoAccess {
            get {
                object obj = ResourceManager.GetObject("FolderInboxNetworkNoAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderInboxNetworkNoAccessIndented {
            get {
                object obj = ResourceManager.GetObject("FolderInboxNetworkNoAccessIndented", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderLocalWork {
            get {
                object obj = ResourceManager.GetObject("FolderLocalWork", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderOutbox {
            get {
                object obj = ResourceManager.GetObject("FolderOutbox", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderPending {
            get {
                object obj = ResourceManager.GetObject("FolderPending", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderPendingIndented {
            get {
                object obj = ResourceManager.GetObject("FolderPendingIndented", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderPendingNetworkAccess {
            get {
                object obj = ResourceManager.GetObject("FolderPendingNetworkAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderPendingNetworkAccessIndented {
            get {
                object obj = ResourceManager.GetObject("FolderPendingNetworkAccessIndented", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderPendingNetworkNoAccess {
            get {
                object obj = ResourceManager.GetObject("FolderPendingNetworkNoAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderPendingNetworkNoAccessIndented {
            get {
                object obj = ResourceManager.GetObject("FolderPendingNetworkNoAccessIndented", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderSend {
            get {
                object obj = ResourceManager.GetObject("FolderSend", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderSpeechAir {
            get {
                object obj = ResourceManager.GetObject("FolderSpeechAir", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderSuspended {
            get {
                object obj = ResourceManager.GetObject("FolderSuspended", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderSuspendedNetworkAccess {
            get {
                object obj = ResourceManager.GetObject("FolderSuspendedNetworkAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderSuspendedNetworkNoAccess {
            get {
                object obj = ResourceManager.GetObject("FolderSuspendedNetworkNoAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderTemp {
            get {
                object obj = ResourceManager.GetObject("FolderTemp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderTransSuspended {
            get {
                object obj = ResourceManager.GetObject("FolderTransSuspended", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderTransSuspendedIndented {
            get {
                object obj = ResourceManager.GetObject("FolderTransSuspendedIndented", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderTransSuspendedNetworkAccess {
            get {
                object obj = ResourceManager.GetObject("FolderTransSuspendedNetworkAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderTransSuspendedNetworkAccessIndented {
            get {
                object obj = ResourceManager.GetObject("FolderTransSuspendedNetworkAccessIndented", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderTransSuspendedNetworkNoAccess {
            get {
                object obj = ResourceManager.GetObject("FolderTransSuspendedNetworkNoAccess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderTransSuspendedNetworkNoAccessIndented {
            get {
                object obj = ResourceManager.GetObject("FolderTransSuspendedNetworkNoAccessIndented", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap FolderTypistTray {
            get {
                object obj = ResourceManager.GetObject("FolderTypistTray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LicensingCrashRecovery {
            get {
                object obj = ResourceManager.GetObject("LicensingCrashRecovery", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LicensingDongleNotFound {
            get {
                object obj = ResourceManager.GetObject("LicensingDongleNotFound", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LicensingEnterpriseLicenseServer {
            get {
                object obj = ResourceManager.GetObject("LicensingEnterpriseLicenseServer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LicensingLegacyDongle {
            get {
                object obj = ResourceManager.GetObject("LicensingLegacyDongle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LicensingLicenseState30Day {
            get {
                object obj = ResourceManager.GetObject("LicensingLicenseState30Day", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LicensingLicenseStateEmpty {
            get {
                object obj = ResourceManager.GetObject("LicensingLicenseStateEmpty", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LicensingLicenseStateFull {
            get {
                object obj = ResourceManager.GetObject("LicensingLicenseStateFull", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LicensingRecoverySE60 {
            get {
                object obj = ResourceManager.GetObject("LicensingRecoverySE60", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LicensingUsbSmartKey {
            get {
                object obj = ResourceManager.GetObject("LicensingUsbSmartKey", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LicensingUsbSmartKeyProDictate60 {
            get {
                object obj = ResourceManager.GetObject("LicensingUsbSmartKeyProDictate60", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LicensingUsbSmartKeyProTranscribe60 {
            get {
                object obj = ResourceManager.GetObject("LicensingUsbSmartKeyProTranscribe60", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LoadingSmall {
            get {
                object obj = ResourceManager.GetObject("LoadingSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LocalDictations {
            get {
                object obj = ResourceManager.GetObject("LocalDictations", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Locked {
            get {
                object obj = ResourceManager.GetObject("Locked", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap locked_l {
            get {
                object obj = ResourceManager.GetObject("locked_l", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap locked_s {
            get {
                object obj = ResourceManager.GetObject("locked_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_dpm_config_s {
            get {
                object obj = ResourceManager.GetObject("mnu_dpm_config_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_dpm_download_sett_from_device_s {
            get {
                object obj = ResourceManager.GetObject("mnu_dpm_download_sett_from_device_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_dpm_upload_sett_to_device_s {
            get {
                object obj = ResourceManager.GetObject("mnu_dpm_upload_sett_to_device_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_dpm_wizard_s {
            get {
                object obj = ResourceManager.GetObject("mnu_dpm_wizard_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_edit_attach_document_s {
            get {
                object obj = ResourceManager.GetObject("mnu_edit_attach_document_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_edit_change_state_s {
            get {
                object obj = ResourceManager.GetObject("mnu_edit_change_state_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_edit_copy_to_folder_s {
            get {
                object obj = ResourceManager.GetObject("mnu_edit_copy_to_folder_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_edit_delete_dict_s {
            get {
                object obj = ResourceManager.GetObject("mnu_edit_delete_dict_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_edit_detach_document_s {
            get {
                object obj = ResourceManager.GetObject("mnu_edit_detach_document_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_edit_dict_properties_s {
            get {
                object obj = ResourceManager.GetObject("mnu_edit_dict_properties_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_edit_move_to_folder_s {
            get {
                object obj = ResourceManager.GetObject("mnu_edit_move_to_folder_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_edit_open_document_s {
            get {
                object obj = ResourceManager.GetObject("mnu_edit_open_document_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_edit_recall_from_transcription_service_s {
            get {
                object obj = ResourceManager.GetObject("mnu_edit_recall_from_transcription_service_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_edit_rename_dict_s {
            get {
                object obj = ResourceManager.GetObject("mnu_edit_rename_dict_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_edit_send_for_speechlive_speech_recognition_s {
            get {
                object obj = ResourceManager.GetObject("mnu_edit_send_for_speechlive_speech_recognition_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_edit_send_for_transcription_service_s {
            get {
                object obj = ResourceManager.GetObject("mnu_edit_send_for_transcription_service_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_edit_split_dict_s {
            get {
                object obj = ResourceManager.GetObject("mnu_edit_split_dict_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_add_to_speech_recognition_queue_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_add_to_speech_recognition_queue_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_author_dictate_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_author_dictate_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_convert_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_convert_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_create_dictation_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_create_dictation_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_create_dictation_with_sr_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_create_dictation_with_sr_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_create_dnscomf_dictation_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_create_dnscomf_dictation_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_create_sequenced_dictation_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_create_sequenced_dictation_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_decrypt_selected_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_decrypt_selected_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_encrypt_selected_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_encrypt_selected_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_external_speech_recognition_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_external_speech_recognition_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_import_dict_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_import_dict_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_login_l {
            get {
                object obj = ResourceManager.GetObject("mnu_file_login_l", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_logoff_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_logoff_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_move_from_localwork_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_move_from_localwork_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_open_dictation_l {
            get {
                object obj = ResourceManager.GetObject("mnu_file_open_dictation_l", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_open_dictation_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_open_dictation_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_play_spec_instr_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_play_spec_instr_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_play_stop_dict_toggle_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_play_stop_dict_toggle_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_receive_now_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_receive_now_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_send_email_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_send_email_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_send_now_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_send_now_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_send_receive_now_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_send_receive_now_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_sr_top_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_sr_top_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_start_dpm_download_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_start_dpm_download_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_trans_transcribe_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_trans_transcribe_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_upload_ftp_l {
            get {
                object obj = ResourceManager.GetObject("mnu_file_upload_ftp_l", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_file_upload_ftp_s {
            get {
                object obj = ResourceManager.GetObject("mnu_file_upload_ftp_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_folder_backup_entire_webdrivefolder_s {
            get {
                object obj = ResourceManager.GetObject("mnu_folder_backup_entire_webdrivefolder_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_folder_create_sub_folder_s {
            get {
                object obj = ResourceManager.GetObject("mnu_folder_create_sub_folder_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_folder_delete_s {
            get {
                object obj = ResourceManager.GetObject("mnu_folder_delete_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_folder_properties_s {
            get {
                object obj = ResourceManager.GetObject("mnu_folder_properties_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_folder_remove_from_tree_s {
            get {
                object obj = ResourceManager.GetObject("mnu_folder_remove_from_tree_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_folder_rename_s {
            get {
                object obj = ResourceManager.GetObject("mnu_folder_rename_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_help_contents_s {
            get {
                object obj = ResourceManager.GetObject("mnu_help_contents_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_sett_dpm_settings_s {
            get {
                object obj = ResourceManager.GetObject("mnu_sett_dpm_settings_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_sett_folder_settings_s {
            get {
                object obj = ResourceManager.GetObject("mnu_sett_folder_settings_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_sett_general_s {
            get {
                object obj = ResourceManager.GetObject("mnu_sett_general_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_sett_speechair_settings_s {
            get {
                object obj = ResourceManager.GetObject("mnu_sett_speechair_settings_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_sr_settings_s {
            get {
                object obj = ResourceManager.GetObject("mnu_sr_settings_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_sr_start_adaptation_s {
            get {
                object obj = ResourceManager.GetObject("mnu_sr_start_adaptation_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_sr_train_user_s {
            get {
                object obj = ResourceManager.GetObject("mnu_sr_train_user_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_tree_create_general_folder_s {
            get {
                object obj = ResourceManager.GetObject("mnu_tree_create_general_folder_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_tree_create_pending_dictations_folder_s {
            get {
                object obj = ResourceManager.GetObject("mnu_tree_create_pending_dictations_folder_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_tree_dpm_folder_properties_s {
            get {
                object obj = ResourceManager.GetObject("mnu_tree_dpm_folder_properties_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_tree_speechair_folder_properties_s {
            get {
                object obj = ResourceManager.GetObject("mnu_tree_speechair_folder_properties_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_view_carousel_s {
            get {
                object obj = ResourceManager.GetObject("mnu_view_carousel_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_view_edit_filter_l {
            get {
                object obj = ResourceManager.GetObject("mnu_view_edit_filter_l", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_view_edit_filter_s {
            get {
                object obj = ResourceManager.GetObject("mnu_view_edit_filter_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_view_filtered_view_l {
            get {
                object obj = ResourceManager.GetObject("mnu_view_filtered_view_l", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_view_filtered_view_on_l {
            get {
                object obj = ResourceManager.GetObject("mnu_view_filtered_view_on_l", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_view_filtered_view_on_s {
            get {
                object obj = ResourceManager.GetObject("mnu_view_filtered_view_on_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_view_filtered_view_s {
            get {
                object obj = ResourceManager.GetObject("mnu_view_filtered_view_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_view_refresh_actual_folder_s {
            get {
                object obj = ResourceManager.GetObject("mnu_view_refresh_actual_folder_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_view_search_l {
            get {
                object obj = ResourceManager.GetObject("mnu_view_search_l", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap mnu_view_search_s {
            get {
                object obj = ResourceManager.GetObject("mnu_view_search_s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap SpeechAirDownloadIcon {
            get {
                object obj = ResourceManager.GetObject("SpeechAirDownloadIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ToolbarColumnSortAscending {
            get {
                object obj = ResourceManager.GetObject("ToolbarColumnSortAscending", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ToolbarColumnSortDescending {
            get {
                object obj = ResourceManager.GetObject("ToolbarColumnSortDescending", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap WebDriveDictations {
            get {
                object obj = ResourceManager.GetObject("WebDriveDictations", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
