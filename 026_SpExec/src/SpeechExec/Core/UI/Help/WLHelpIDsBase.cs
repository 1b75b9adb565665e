namespace SpeechExec.Core.UI.Help
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// This base classes defines all help ids used for various Windows and Dialogs.
    /// IDH = IDentifier for Help
    /// </summary>
    [ComVisible(false)]
    public class WLHelpIDsBase
    {
        #region Main Windows

        /// <summary>
        /// Main topic for whole application
        /// </summary>
        public const int IDH_SPEECHEXEC_WELCOME = 1;

        /// <summary>
        /// SpeechExec Main Window
        /// </summary>
        public const int IDH_SPEECHEXEC_MAIN_WINDOW = 2;

        /// <summary>
        /// Dictation Set - Dictation(s), Name
        /// </summary>
        public const int IDH_SPEECHEXEC_DICTSET_DICTATION_NAME = 3;

        /// <summary>
        /// Dictation Set - Dictation(s), Auto-Convert
        /// </summary>
        public const int IDH_SPEECHEXEC_DICTSET_AUTO_CONVERT = 4;

        /// <summary>
        /// Dictation Set - Dictation Properties
        /// </summary>
        public const int IDH_SPEECHEXEC_DICTSET_DICTATION_PROPERTIES = 5;

        /// <summary>
        /// Dictation Set - Encryption
        /// </summary>
        public const int IDH_SPEECHEXEC_DICTSET_ENCRYPTION = 6;

        /// <summary>
        /// Dictation Set - DPM
        /// </summary>
        public const int IDH_SPEECHEXEC_DICTSET_AUTO_DOWNLOAD_DPM = 7;

        /// <summary>
        /// Dictation Set - Auto download DPM
        /// </summary>
        public const int IDH_SPEECHEXEC_DICTSET_DOWNLOAD_DPM = 63;

        /// <summary>
        /// Dictation Set - Transcription complete
        /// </summary>
        public const int IDH_SPEECHEXEC_DICTSET_TRANSCRIPTION_FINISHED = 8;

        /// <summary>
        /// Dictation Set - Delivery
        /// </summary>
        public const int IDH_SPEECHEXEC_DICTSET_DELIVERY = 9;

        /// <summary>
        /// Dictation Set - User Preferences
        /// </summary>
        public const int IDH_SPEECHEXEC_DICTSET_USER_PREFERENCES = 10;

        /// <summary>
        /// Workset - Purge
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_PURGE = 11;

        /// <summary>
        /// Workset - Send/Receive
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_SEND_RECEIVE = 12;

        /// <summary>
        /// Workset - Email
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_EMAIL = 13;

        /// <summary>
        /// Workset - Ftp
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_FTP = 14;

        /// <summary>
        /// Workset - Dialup
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_DIALUP = 15;

        /// <summary>
        /// Workset - File Operations
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_FILE_OPERATIONS = 16;

        /// <summary>
        /// Workset - Notification
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_NOTIFICATION = 17;

        /// <summary>
        /// Workset - Dictation List
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_DICTATION_LIST = 18;

        /// <summary>
        /// Workset - Keyboard
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_KEYBOARD = 19;

        /// <summary>
        /// Workset - Visibility
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_VISIBILITY = 20;

        /// <summary>
        /// Workset - Folders
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_FOLDERS = 21;

        /// <summary>
        /// Workset - License
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_LICENSE = 22;

        /// <summary>
        /// DPM Settings - Downloading
        /// </summary>
        public const int IDH_SPEECHEXEC_DPMSET_DOWNLOAD = 23;

        /// <summary>
        /// DPM Settings - Path
        /// </summary>
        public const int IDH_SPEECHEXEC_DPMSET_PATH = 24;

        /// <summary>
        /// DPM Settings - Program Options
        /// </summary>
        public const int IDH_SPEECHEXEC_DPMSET_PROGRAM_OPTIONS = 25;

        /// <summary>
        /// Recorder Settings - Recording Options
        /// </summary>
        public const int IDH_SPEECHEXEC_RECSET_OPTIONS = 26;

        /// <summary>
        /// Recorder Settings - Appearance
        /// </summary>
        public const int IDH_SPEECHEXEC_RECSET_APPEARANCE = 27;

        /// <summary>
        /// Recorder Settings - Playback
        /// </summary>
        public const int IDH_SPEECHEXEC_RECSET_PLAYBACK = 28;

        /// <summary>
        /// Recorder Settings - Recording
        /// </summary>
        public const int IDH_SPEECHEXEC_RECSET_RECORDING = 29;

        /// <summary>
        /// Recorder Settings - SpeechMike
        /// </summary>
        public const int IDH_SPEECHMIKE_RECSET_SPEECHMIKE = 30;

        /// <summary>
        /// Recorder Settings - FootControl
        /// </summary>
        public const int IDH_SPEECHEXEC_RECSET_FOOT_CONTROL = 31;

        /// <summary>
        /// Filter Dialog Box
        /// </summary>
        public const int IDH_SPEECHEXEC_FILTER_DIALOG_BOX = 32;

        /// <summary>
        /// DPM Configuration - General
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_CONFIGURATION_GENERAL = 33;

        /// <summary>
        /// DPM Configuration - Advanced
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_CONFIGURATION_ADVANCED = 34;

        /// <summary>
        /// DPM Configuration - Keyword Definition
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_CONFIGURATION_KEYWORD_DEFINITION = 35;

        /// <summary>
        /// DPM Configuration - Keyword options General
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_CONFIGURATION_KEYWORD_OPTIONS_GENERAL = 36;

        /// <summary>
        /// DPM Configuration - Download Settings
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_CONFIGURATION_DOWNLOAD_SETTINGS = 37;

        /// <summary>
        /// DPM Configuration - Protection
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_CONFIGURATION_PROTECTION = 38;

        /// <summary>
        /// DPM Wizard - Welcome
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_WIZARD_WELCOME = 39;

        /// <summary>
        /// DPM Wizard - Download Settings
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_WIZARD_DOWNLOAD_SETTINGS = 40;

        /// <summary>
        /// DPM Wizard - Recording Time
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_WIZARD_RECORDING_TIME = 41;

        /// <summary>
        /// DPM Wizard - Keyword Definition
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_WIZARD_KEYWORD_DEFINITION = 42;

        /// <summary>
        /// DPM Wizard - DPM Buttons
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_WIZARD_DPM_BUTTONS = 43;

        /// <summary>
        /// DPM Wizard - Settings
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_WIZARD_SETTINGS = 44;

        /// <summary>
        /// DPM Wizard - Protection
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_WIZARD_PROTECTION = 45;

        /// <summary>
        /// DPM Wizard - Appearance
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_WIZARD_APPEARANCE = 46;

        /// <summary>
        /// DPM Wizard - Recording Modes and Microphone Sensitivity
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_WIZARD_REC_MODE_MIC_SENSITIVITY = 47;

        /// <summary>
        /// DPM Wizard - File Names
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_WIZARD_FILE_NAMES = 48;

        /// <summary>
        /// DPM Wizard - Finish
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_WIZARD_FINISH = 49;

        /// <summary>
        /// DPM Configuration - Keyword options 9450 only options
        /// </summary>
        public const int IDH_SPEECHEXEC_DPM_CONFIGURATION_KEYWORD_OPTIONS_9450 = 50;

        /// <summary>
        /// Dictation Properties - Overview
        /// </summary>
        public const int IDH_SPEECHEXEC_DICTATION_PROPERTIES_OVERVIEW = 51;

        /// <summary>
        /// Use Case - Folder Operations
        /// </summary>
        public const int IDH_SPEECHEXEC_USECASE_FOLDER_OPERATIONS = 52;

        /// <summary>
        /// Use Case - Dictation Import
        /// </summary>
        public const int IDH_SPEECHEXEC_USECASE_DICTATION_IMPORT = 53;

        /// <summary>
        /// Use Case - Dictation Properties
        /// </summary>
        public const int IDH_SPEECHEXEC_USECASE_DICTATION_PROPERTIES = 54;

        /// <summary>
        /// Use Case - Email Dictation
        /// </summary>
        public const int IDH_SPEECHEXEC_USECASE_EMAIL_DICTATION = 55;

        /// <summary>
        /// Updater - DPM
        /// </summary>
        public const int IDH_SPEECHEXEC_UPDATER_DPM = 56;

        /// <summary>
        /// Updater - Proxy server settings
        /// </summary>
        public const int IDH_SPEECHEXEC_UPDATER_PROXY_SERVER = 57;

        /// <summary>
        /// Updater - SpeechExec
        /// </summary>
        public const int IDH_SPEECHEXEC_UPDATER_SPEECHEXEC = 58;

        /// <summary>
        /// SpeechMagic Producer - How to...
        /// </summary>
        public const int IDH_SPEECHEXEC_SPEECHMAGIC_HOWTO = 59;

        public const int IDH_SPEECHEXEC_SPEECH_RECOGNITION_OVERVIEW = 67;

        #endregion

        #region TranMain Windows

        public const int IDH_SPEECHEXEC_DICTSET_TRAN_ENCRYPTION = 60;
        public const int IDH_SPEECHEXEC_DICTSET_START_TRANSCRIPTION = 61;
        public const int IDH_SPEECHEXEC_DICTSET_TRAN_TRANSCRIPTION_FINISHED = 62;

        #endregion
        //63 == IDH_SPEECHEXEC_DICTSET_DOWNLOAD_DPM

        public const int IDH_SPEECHEXEC_DICTSET_AUTHOR_PROFILE = 70;
        public const int IDH_SPEECHEXEC_DICTSET_TRAN_USER_PREFERENCES = 65;
        public const int IDH_SPEECHEXEC_WORKSET_TRAN_NOTIFICATION = 66;

        #region phase 5 Help

        public const int IDH_SPEECHEXEC_LICENSE_AND_DONGLE = 68;

        public const int IDH_SPEECHEXEC_USECASE_DOWNLOAD_DPM = 69;
        #endregion phase 5 Help

        /// <summary>
        /// Delivery options (Author client only)
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_DELIVERY_OPTIONS = 71;
        /// <summary>
        /// SpeechMik configuration wizard
        /// </summary>
        public const int IDH_SPEECHEXEC_SPEECHMIKE_CONFIGURATION_WIZARD = 72;
        /// <summary>
        /// SpeechMike barcode settings
        /// </summary>
        public const int IDH_SPEECHEXEC_SPEECHMIKE_BARCODE_SETTINGS = 73;
        /// <summary>
        /// Footcontrol - General
        /// </summary>
        public const int IDH_SPEECHEXEC_FOOTCONTROL_GENERAL = 74;
        /// <summary>
        /// Rules - Author profiles
        /// </summary>
        public const int IDH_SPEECHEXEC_RULES_AUTHOR_PROFILES = 75;
        /// <summary>
        /// Rules - Subfolder creation
        /// </summary>
        public const int IDH_SPEECHEXEC_RULES_SUBFOLDER_CREATION = 76;
        /// <summary>
        /// Workset - Startup
        /// </summary>
        public const int IDH_SPEECHEXEC_WORKSET_STARTUP = 77;
        public const int IDH_SPEECHEXEC_DPMSET_DPM_WIZARD = 78;
        public const int IDH_SPEECHEXEC_DPMSET_DPM_SETTINGS = 79;

        public const int IDH_SPEECHEXEC_USECASE_FTP_DICTATION = 80;
        public const int IDH_SPEECHEXEC_DPMSET_DEVICE_SECURITY = 81;
        public const int IDH_SPEECHEXEC_DPM_CONFIGURATION_DISPLAY = 82;
        public const int IDH_SPEECHEXEC_DPM_CONFIGURATION_BUTTON_CONFIGURATION = 83;
        public const int IDH_SPEECHEXEC_DPM_CONFIGURATION_DSS_PRO_ENCRYPTION = 84;
        public const int IDH_SPEECHEXEC_DPMSET_DOWNLOADED_DICTATIONS = 85;
        public const int IDH_SPEECHEXEC_DPMSET_DELIVERY_AFTER_DOWNLOAD = 86;
        public const int IDH_SPEECHEXEC_DPMSET_AUTOMATIC_CONVERSION = 87;
        public const int IDH_SPEECHEXEC_DICTSET_GENERAL_CONFIGURATION = 88;

        public const int IDH_SPEECHEXEC_NEW_USER_WIZARD_WELCOME = 89;
        public const int IDH_SPEECHEXEC_NEW_USER_WIZARD_USER_NAME = 90;
        public const int IDH_SPEECHEXEC_NEW_USER_WIZARD_FOLDER_SETTINGS = 91;
        public const int IDH_SPEECHEXEC_NEW_USER_WIZARD_SELECT_WORKTYPE = 92;
        public const int IDH_SPEECHEXEC_NEW_USER_WIZARD_DPM_WIZARD_SETTING = 93;
        public const int IDH_SPEECHEXEC_NEW_USER_WIZARD_NOTIFICATION = 94;
        public const int IDH_SPEECHEXEC_NEW_USER_WIZARD_ADDITIONAL_INFOS = 95;

        public const int IDH_SPEECHEXEC_USECASE_ENCRYPTING_DICTATIONS = 96;
        public const int IDH_SPEECHEXEC_ENTERPRISE_SETTINGS = 97;
        public const int IDH_SPEECHEXEC_DPM_WIZARD_BARCODE_SETTINGS = 98;
        public const int IDH_SPEECHEXEC_ENTERPRISE_LICENSE = 99;
        public const int IDH_SPEECHEXEC_WORKSET_LAYOUT = 100;
        public const int IDH_SPEECHEXEC_FOOTCONTROL_DEVICE_WIZARD = 101;
        public const int IDH_SPEECHEXEC_RECSET_AUDIO_DEVICE_SETTINGS = 102;
        public const int IDH_SPEECHEXEC_DICTSET_DOCUMENT_LINK = 103;

        public const int IDH_SPEECHEXEC_USECASE_DICTATION_SPLIT = 104;
        public const int IDH_SPEECHEXEC_USECASE_DICTATION_SPLIT_OVERLAP = 105;
        public const int IDH_SPEECHEXEC_NEW_USER_WIZARD_FOOTCONTROL_WIZARD_SETTING = 106;
        
        public const int IDH_SPEECHEXEC_LOGIN = 107;
        public const int IDH_SPEECHEXEC_ENTERPRISE_SYSTEM_VARIABLES = 108;
        public const int IDH_SPEECHEXEC_SR_RECOGNITION_SYSTEM = 109;
        public const int IDH_SPEECHEXEC_SR_RECORDING_FORMAT = 110;
        public const int IDH_SPEECHEXEC_SR_SETTINGS_FOR_DPM_DOWNLOAD = 111;
        public const int IDH_SPEECHEXEC_ENTERPRISE_WAITING_LIST = 112;
        public const int IDH_SPEECHEXEC_WORKSET_LANGUAGE_SETTINGS = 113;
        public const int IDH_SPEECHEXEC_SR_OFFLINE_RECOGNITION = 114;
        public const int IDH_SPEECHEXEC_ENTERPRISE_SEQUENCED_RECORDING = 115;
        public const int IDH_SPEECHEXEC_DPM_CONFIGURATION_DEVICE_SECURITY = 116;
        public const int IDH_SPEECHEXEC_LOCAL_WORK_FOLDER_SYNCHRONIZATION = 117;
        public const int IDH_SPEECHEXEC_SR_TROUBLESHOOTING = 118;
        public const int IDH_SPEECHEXEC_SR_TEMPLATES = 119;
        public const int IDH_SPEECHEXEC_SR_START_ADAPTATION = 120;
        public const int IDH_SPEECHEXEC_SR_START_ADD_UNKNOWN_WORDS = 121;
        public const int IDH_SPEECHEXEC_SR_INTERNAL_TRAINING_INTRO = 122;
        public const int IDH_SPEECHEXEC_SR_INTERNAL_TRAINING_SETUP_DPM_PAGE_1_2 = 123;
        public const int IDH_SPEECHEXEC_SR_INTERNAL_TRAINING_SETUP_DPM_PAGE_3 = 124;
        public const int IDH_SPEECHEXEC_SR_INTERNAL_TRAINING_PROFILE_TRAINING_PAGE_1 = 125;
        public const int IDH_SPEECHEXEC_SR_INTERNAL_TRAINING_PROFILE_TRAINING_PAGE_2 = 126;
        public const int IDH_SPEECHEXEC_SR_INTERNAL_TRAINING_PROFILE_TRAINING_PAGE_3 = 127;
        public const int IDH_SPEECHEXEC_FLEXNET_LICENSE_TROUBLESHOOTING = 128;
        public const int IDH_SPEECHEXEC_FLEXNET_LICENSE_PRODUCT_KEY = 129;
        public const int IDH_SPEECHEXEC_FLEXNET_LICENSE_ACTIVATION_OPTIONS = 130;
        public const int IDH_SPEECHEXEC_FLEXNET_LICENSE_INFORMATION = 131;

        public const int IDH_SPEECHEXEC_WL_TOOLBAR = 132;

        public const int IDH_SPEECHEXEC_SR_CORRECTION_SETTINGS = 133;
        public const int IDH_SPEECHEXEC_WORKSET_ADVANCED = 134;
        public const int IDH_SPEECHEXEC_ENTERPRISE_INTEROPERABILITY = 135;

        public const int IDH_SPEECHEXEC_NERO_AAC_DECODER = 139;

        public const int IDH_SPEECHEXEC_DPM_AND_SPEECHDRIVE = 140;

        public const int IDH_SPEECHEXEC_DPM8000series_WIZARD_OVERVIEW = 141;
        public const int IDH_SPEECHEXEC_DPM8000series_WIZARD_MYRECORDER = 142;
        public const int IDH_SPEECHEXEC_DPM8000series_WIZARD_DISPLAY = 143;
        public const int IDH_SPEECHEXEC_DPM8000series_WIZARD_MIC = 144;
        public const int IDH_SPEECHEXEC_DPM8000series_WIZARD_AUTHOR = 145;
        public const int IDH_SPEECHEXEC_DPM8000series_WIZARD_WORKTYPE = 146;
        public const int IDH_SPEECHEXEC_DPM8000series_WIZARD_DELIVERY = 147;
        public const int IDH_SPEECHEXEC_DPM8000series_WIZARD_SUMMARY = 148;

        public const int IDH_SPEECHEXEC_DPM8000series_CONF_DISPLAY = 149;
        public const int IDH_SPEECHEXEC_DPM8000series_CONF_DOWNLOADING = 150;
        public const int IDH_SPEECHEXEC_DPM8000series_CONF_BUTTONS = 151;
        public const int IDH_SPEECHEXEC_DPM8000series_CONF_KEYWORDS = 152;
        public const int IDH_SPEECHEXEC_DPM8000series_CONF_SECURITY = 153;
        public const int IDH_SPEECHEXEC_DPM8000series_CONF_ADVANCED = 154;
        public const int IDH_SPEECHEXEC_DPM8000series_CONF_BUTTONS_MORERECB= 155;
        public const int IDH_SPEECHEXEC_DPM8000series_CONF_KEYWORDS_SPECBAR= 156;
        public const int IDH_SPEECHEXEC_DPM8000series_CONF_ADVANCED_MORESETTINGS = 157;
        public const int IDH_SPEECHEXEC_DPM8000series_CONF_FOOTCONTROLINFO = 158;

        public const int IDH_SPEECHEXEC_SR_DRAGON_AUTO_SAVE = 165;

        public const int IDH_SPEECHEXEC_MULTI_SPEAKER_TS = 169;
        public const int IDH_SPEECHEXEC_DICTATION_FINISH_OPTIONS = 170;
        public const int IDH_SPEECHEXEC_SR_ADAPTATION = 171;

        public const int IDH_SPEECHEXEC_SPEECHLIVE_VOICE_RECOGNITION = 172;

        public const int IDH_SPEECHEXEC_SPEECHAIR_DOWNLOAD      = 173;
        public const int IDH_SPEECHEXEC_SPEECHAIR_AND_SPEECHLIVE= 174;
        public const int IDH_SPEECHEXEC_SPEECHAIR_DEVICE_CONFIG = 175;
        public const int IDH_SPEECHEXEC_SPEECHAIR_WIZARD_OVERVIEW = 176;
        public const int IDH_SPEECHEXEC_SPEECHAIR_WIZARD_DISPLAY  = 177;
        public const int IDH_SPEECHEXEC_SPEECHAIR_WIZARD_RECORDING= 178;
        public const int IDH_SPEECHEXEC_SPEECHAIR_WIZARD_AUTHOR   = 179;        
        public const int IDH_SPEECHEXEC_SPEECHAIR_WIZARD_WORKTYPE = 180;
        public const int IDH_SPEECHEXEC_SPEECHAIR_WIZARD_DELIVERY = 181;
        public const int IDH_SPEECHEXEC_SPEECHAIR_WIZARD_SUMMARY  = 182;

        public const int IDH_SPEECHEXEC_SR_DRAGON_VOCABULARY      = 183;

        public const int IDH_SPEECHEXEC_NEW_USER_WIZARD_SPEECHLIVE_SETTINGS = 184;

        public const int IDH_SPEECHEXEC_SR_DRAGON_AND_SPEECHLIVE  = 187;

        public const int IDH_SPEECHEXEC_SPEECHONE_DEVICE_CONFIG = 188;
        public const int IDH_SPEECHEXEC_WL_INTERNET_SETTINGS = 196;

        public const int IDH_SPEECHEXEC_SYSTEM_WIZARD_1 = 1;
        public const int IDH_SPEECHEXEC_SYSTEM_WIZARD_2 = 2;
        public const int IDH_SPEECHEXEC_SYSTEM_WIZARD_3 = 3;
        public const int IDH_SPEECHEXEC_WELCOME_SC = 4;
        public const int IDH_SPEECHEXEC_USER_WIZARD_1 = 5;
        public const int IDH_SPEECHEXEC_USER_WIZARD_2 = 6;
        public const int IDH_SPEECHEXEC_USER_WIZARD_3 = 7;
        public const int IDH_SPEECHEXEC_GROUPS_USER_SETTINGS = 8;
        public const int IDH_SPEECHEXEC_GROUPS_GROUP_SETTINGS = 9;
        public const int IDH_SPEECHEXEC_LOGIN_EDIT = 10;
        public const int IDH_SPEECHEXEC_USERREL_EDIT = 11;
        public const int IDH_SPEECHEXEC_DICT_PROP_DICTATION_PROPERTY_DEFINITIONS = 12;
        public const int IDH_SPEECHEXEC_DICT_PROP_GROUP_SPECIFIC_PROPERTY_VALUES = 13;
        public const int IDH_SPEECHEXEC_DICT_PROP_DEFINITIONS_CUSTOM_PROPERTY_ENUM = 14;
        public const int IDH_SPEECHEXEC_DICT_PROP_DEFINITIONS_CUSTOM_PROPERTY_INTEGER = 15;
        public const int IDH_SPEECHEXEC_DICT_PROP_DEFINITIONS_CUSTOM_PROPERTY_STRING = 16;
        public const int IDH_SPEECHEXEC_ACTIVE_DIRECTORY_SYNCHRONIZATION = 17;
        public const int IDH_SPEECHEXEC_CREATE_GROUP_AND_USERS_IN_ACTIVE_DIRECTORY = 18;

        public const int IDH_SPEECHEXEC_AUDIO_SETTINGS = 2;

        public const int IDH_SPEECHRECOGNIZER_WELCOME_PAGE = 1;
        public const int IDH_SPEECHRECOGNIZER_CORRECTION_WINDOW_OVERVIEW_PAGE = 2;
        public const int IDH_SPEECHRECOGNIZER_RECORDER_WINDOW_OVERVIEW_PAGE = 3;
        public const int IDH_SPEECHRECOGNIZER_TEMPLATE_EDITOR_WINDOW_OVERVIEW_PAGE = 4;
        public const int IDH_SPEECHRECOGNIZER_DRAGON_OPTIONS_DIALOG = 5;
        public const int IDH_SPEECHRECOGNIZER_ADAPTATION_ONLINE_ADD_NEW_WORDS = 300;

    };
};
