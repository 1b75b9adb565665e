/*
 * Defines identifiers that act as keys comparing by a generated string, plus a fixed set of shared
 * static instances. Each instance keeps its base name as LocalizationID. By default it also
 * appends an underscore and a new GUID to form its ID, so two instances built from the same base
 * name are distinct. Equality, hashing and ToString all go through that ID. Only derived classes
 * can store a function type, via setType. The static readonly fields are initialised once, before
 * the class is first used, and are then shared by every caller.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
	internal class FunctionalityID
	{
		/// <summary>
		/// Key used by Equals and GetHashCode; never null, because it is always built by string
		/// concatenation, which treats a null base as empty.
		/// </summary>
		private string m_ID;
		/// <summary>
		/// Base name without the GUID suffix, so instances sharing a base name share this value.
		/// </summary>
		private string m_LocalizationID;
		/// <summary>
		/// Stays at the enum's default value unless a derived constructor calls setType.
		/// </summary>
		private enFunctionalityType m_Type;
		/// <summary>
		/// Shares its base name with MNU_FILE_SEND_NOW, so both have the same LocalizationID, but
		/// their GUID suffixes differ and they never compare equal.
		/// </summary>
		internal static readonly FunctionalityID ICON_FILE_SEND_RECEIVE_NOW = new FunctionalityID("MNU_FILE_SEND_NOW");
		internal static readonly FunctionalityID MNU_FILE_SEND_EMAIL = new FunctionalityID("MNU_FILE_SEND_EMAIL");
		internal static readonly FunctionalityID MNU_FILE_UPLOAD_FTP = new FunctionalityID("MNU_FILE_UPLOAD_FTP");
		internal static readonly FunctionalityID MNU_FILE_EXTERNAL_SPEECH_RECOGNITION = new FunctionalityID("MNU_FILE_EXTERNAL_SPEECH_RECOGNITION");
		internal static readonly FunctionalityID MNU_FILE_PLAY_STOP_DICT_TOGGLE = new FunctionalityID("MNU_FILE_PLAY_STOP_DICT_TOGGLE");
		internal static readonly FunctionalityID MNU_FILE_PLAY_SPEC_INSTR = new FunctionalityID("MNU_FILE_PLAY_SPEC_INSTR");
		internal static readonly FunctionalityID MNU_FILE_CONVERT = new FunctionalityID("MNU_FILE_CONVERT");
		internal static readonly FunctionalityID MNU_FILE_IMPORT_DICT = new FunctionalityID("MNU_FILE_IMPORT_DICT");
		internal static readonly FunctionalityID MNU_FILE_MOVE_FROM_LOCALWORK = new FunctionalityID("MNU_FILE_MOVE_FROM_LOCALWORK");
		internal static readonly FunctionalityID MNU_FILE_START_DPM_DOWNLOAD = new FunctionalityID("MNU_FILE_START_DPM_DOWNLOAD");
		internal static readonly FunctionalityID MNU_FILE_UNARCHIVE_DICTATION = new FunctionalityID("MNU_FILE_UNARCHIVE_DICTATION");
		internal static readonly FunctionalityID MNU_FILE_MINIMIZE_APP = new FunctionalityID("MNU_FILE_MINIMIZE_APP");
		internal static readonly FunctionalityID MNU_FILE_EXIT_APP = new FunctionalityID("MNU_FILE_EXIT_APP");
		internal static readonly FunctionalityID MNU_FILE_OPEN_DICTATION = new FunctionalityID("MNU_FILE_OPEN_DICTATION");
		internal static readonly FunctionalityID MNU_FILE_NEW_DICTATION = new FunctionalityID("MNU_FILE_NEW_DICTATION");
		internal static readonly FunctionalityID MNU_FILE_CONTINUE_DICTATION = new FunctionalityID("MNU_FILE_CONTINUE_DICTATION");
		internal static readonly FunctionalityID MNU_FILE_TRANSCRIBE_DICTATION = new FunctionalityID("MNU_FILE_TRANSCRIBE_DICTATION");
		internal static readonly FunctionalityID MNU_FILE_SEND_NOW = new FunctionalityID("MNU_FILE_SEND_NOW");
		internal static readonly FunctionalityID MNU_EDIT_DELETE_DICT = new FunctionalityID("MNU_EDIT_DELETE_DICT");
		internal static readonly FunctionalityID MNU_EDIT_RENAME_DICT = new FunctionalityID("MNU_EDIT_RENAME_DICT");
		internal static readonly FunctionalityID MNU_EDIT_CUT = new FunctionalityID("MNU_EDIT_CUT");
		internal static readonly FunctionalityID MNU_EDIT_COPY = new FunctionalityID("MNU_EDIT_COPY");
		internal static readonly FunctionalityID MNU_EDIT_PASTE = new FunctionalityID("MNU_EDIT_PASTE");
		internal static readonly FunctionalityID MNU_EDIT_SELECT_ALL = new FunctionalityID("MNU_EDIT_SELECT_ALL");
		internal static readonly FunctionalityID MNU_EDIT_TAKE_OVER_DICTATION = new FunctionalityID("MNU_EDIT_TAKE_OVER_DICTATION");
		internal static readonly FunctionalityID MNU_EDIT_COPY_TO_FOLDER = new FunctionalityID("MNU_EDIT_COPY_TO_FOLDER");
		internal static readonly FunctionalityID MNU_EDIT_MOVE_TO_FOLDER = new FunctionalityID("MNU_EDIT_MOVE_TO_FOLDER");
		internal static readonly FunctionalityID MNU_EDIT_CHANGE_STATE = new FunctionalityID("MNU_EDIT_CHANGE_STATE");
		internal static readonly FunctionalityID MNU_EDIT_DICT_PROPERTIES = new FunctionalityID("MNU_EDIT_DICT_PROPERTIES");
		internal static readonly FunctionalityID MNU_EDIT_SEND_FOR_TRANSCRIPTION_SERVICE = new FunctionalityID("MNU_EDIT_SEND_FOR_TRANSCRIPTION_SERVICE");
		internal static readonly FunctionalityID MNU_EDIT_RECALL_FROM_TRANSCRIPTION_SERVICE = new FunctionalityID("MNU_EDIT_RECALL_FROM_TRANSCRIPTION_SERVICE");
		internal static readonly FunctionalityID MNU_EDIT_SEND_FOR_SPEECHLIVE_SPEECH_RECOGNITION = new FunctionalityID("MNU_EDIT_SEND_FOR_SPEECHLIVE_SPEECH_RECOGNITION");
		internal static readonly FunctionalityID MNU_EDIT_SHOW_DELIVERY_INFO = new FunctionalityID("MNU_EDIT_SHOW_DELIVERY_INFO");
		internal static readonly FunctionalityID MNU_FOLDER_CREATE_SUB_FOLDER = new FunctionalityID("MNU_FOLDER_CREATE_SUB_FOLDER");
		internal static readonly FunctionalityID MNU_FOLDER_REMOVE_FROM_TREE = new FunctionalityID("MNU_FOLDER_REMOVE_FROM_TREE");
		internal static readonly FunctionalityID MNU_FOLDER_DELETE = new FunctionalityID("MNU_FOLDER_DELETE");
		internal static readonly FunctionalityID MNU_FOLDER_RENAME = new FunctionalityID("MNU_FOLDER_RENAME");
		internal static readonly FunctionalityID MNU_FOLDER_PROPERTIES = new FunctionalityID("MNU_FOLDER_PROPERTIES");
		internal static readonly FunctionalityID MNU_TREE_FOLDER_PROPERTIES = new FunctionalityID("MNU_TREE_FOLDER_PROPERTIES");
		internal static readonly FunctionalityID MNU_TREE_REMOVE_FOLDER_FROM_TREE = new FunctionalityID("MNU_TREE_REMOVE_FOLDER_FROM_TREE");
		internal static readonly FunctionalityID MNU_FOLDER_BACKUP_ENTIRE_WEBDRIVEFOLDER = new FunctionalityID("MNU_FOLDER_BACKUP_ENTIRE_WEBDRIVEFOLDER");
		internal static readonly FunctionalityID MNU_DPM_CONFIG = new FunctionalityID("MNU_DPM_CONFIG");
		internal static readonly FunctionalityID MNU_DPM_WIZARD = new FunctionalityID("MNU_DPM_WIZARD");
		internal static readonly FunctionalityID MNU_DPM_UPLOAD_SETT_TO_DEVICE = new FunctionalityID("MNU_DPM_UPLOAD_SETT_TO_DEVICE");
		internal static readonly FunctionalityID MNU_DPM_DOWNLOAD_SETT_FROM_DEVICE = new FunctionalityID("MNU_DPM_DOWNLOAD_SETT_FROM_DEVICE");
		internal static readonly FunctionalityID MNU_DPM_EXPORT_DPM_SETTINGS = new FunctionalityID("MNU_DPM_EXPORT_DPM_SETTINGS");
		internal static readonly FunctionalityID MNU_DPM_IMPORT_DPM_SETTINGS = new FunctionalityID("MNU_DPM_IMPORT_DPM_SETTINGS");
		internal static readonly FunctionalityID MNU_TREE_DPM_FOLDER_PROPERTIES = new FunctionalityID("MNU_TREE_DPM_FOLDER_PROPERTIES");
		internal static readonly FunctionalityID MNU_SETT_GENERAL = new FunctionalityID("MNU_SETT_GENERAL");
		internal static readonly FunctionalityID MNU_SETT_OS_AUDIO_PROPERTIES = new FunctionalityID("MNU_SETT_OS_AUDIO_PROPERTIES");
		internal static readonly FunctionalityID MNU_SETT_FOOTCONTROL_SETTINGS = new FunctionalityID("MNU_SETT_FOOTCONTROL_SETTINGS");
		internal static readonly FunctionalityID MNU_SETT_DPM_SETTINGS = new FunctionalityID("MNU_SETT_DPM_SETTINGS");
		internal static readonly FunctionalityID MNU_SETT_SPEECHMIKE_SETTINGS = new FunctionalityID("MNU_SETT_SPEECHMIKE_SETTINGS");
		internal static readonly FunctionalityID MNU_SETT_FOLDER_SETTINGS = new FunctionalityID("MNU_SETT_FOLDER_SETTINGS");
		internal static readonly FunctionalityID MNU_SETT_SPEECHAIR_SETTINGS = new FunctionalityID("MNU_SETT_SPEECHAIR_SETTINGS");
		internal static readonly FunctionalityID MNU_SETT_SPEECHONE_DEVICE_SETTINGS = new FunctionalityID("MNU_SETT_SPEECHONE_DEVICE_SETTINGS");
		internal static readonly FunctionalityID MNU_VIEW_CAROUSEL = new FunctionalityID("MNU_VIEW_CAROUSEL");
		internal static readonly FunctionalityID MNU_VIEW_TOOLBAR = new FunctionalityID("MNU_VIEW_TOOLBAR");
		internal static readonly FunctionalityID MNU_VIEW_STATUSBAR = new FunctionalityID("MNU_VIEW_STATUSBAR");
		internal static readonly FunctionalityID MNU_VIEW_TREE = new FunctionalityID("MNU_VIEW_TREE");
		internal static readonly FunctionalityID MNU_VIEW_DEVICES_TREE = new FunctionalityID("MNU_VIEW_DEVICES_TREE");
		internal static readonly FunctionalityID MNU_VIEW_UPLOAD_QUEUE = new FunctionalityID("MNU_VIEW_UPLOAD_QUEUE");
		internal static readonly FunctionalityID MNU_VIEW_GRIDLINES = new FunctionalityID("MNU_VIEW_GRIDLINES");
		internal static readonly FunctionalityID MNU_VIEW_RESET_UI = new FunctionalityID("MNU_VIEW_RESET_UI");
		internal static readonly FunctionalityID MNU_VIEW_REFRESH_ACTUAL_FOLDER = new FunctionalityID("MNU_VIEW_REFRESH_ACTUAL_FOLDER");
		internal static readonly FunctionalityID MNU_VIEW_REFRESH_ACTUAL_FOLDER_WITHOUT_CACHE = new FunctionalityID("MNU_VIEW_REFRESH_ACTUAL_FOLDER_WITHOUT_CACHE");
		internal static readonly FunctionalityID MNU_VIEW_FILTERED_VIEW = new FunctionalityID("MNU_VIEW_FILTERED_VIEW");
		internal static readonly FunctionalityID MNU_VIEW_EDIT_FILTER = new FunctionalityID("MNU_VIEW_EDIT_FILTER");
		internal static readonly FunctionalityID MNU_VIEW_SEARCH = new FunctionalityID("MNU_VIEW_SEARCH");
		internal static readonly FunctionalityID MNU_VIEW_SORT_TOP = new FunctionalityID("MNU_VIEW_SORT_TOP");
		internal static readonly FunctionalityID MNU_VIEW_COLUMNS_DIALOG = new FunctionalityID("MNU_VIEW_COLUMNS_DIALOG");
		internal static readonly FunctionalityID HOTKEY_SHOW_DICT_PROPERTIES = new FunctionalityID("HOTKEY_SHOW_DICT_PROPERTIES");
		internal static readonly FunctionalityID MNU_HELP_CONTENTS = new FunctionalityID("MNU_HELP_CONTENTS");
		internal static readonly FunctionalityID MNU_HELP_ABOUT = new FunctionalityID("MNU_HELP_ABOUT");
		internal static readonly FunctionalityID MNU_HELP_LICENSING = new FunctionalityID("MNU_HELP_LICENSING");
		internal static readonly FunctionalityID MNU_HELP_PRIVACY = new FunctionalityID("MNU_HELP_PRIVACY");
		internal static readonly FunctionalityID MNU_HELP_SYSTEM_CHECK = new FunctionalityID("MNU_HELP_SYSTEM_CHECK");
		internal static readonly FunctionalityID MNU_HELP_LEGAL_INFO = new FunctionalityID("MNU_HELP_LEGAL_INFO");
		internal static readonly FunctionalityID MNU_TREE_CREATE_TOP_FOLDER = new FunctionalityID("MNU_TREE_CREATE_TOP_FOLDER");
		internal static readonly FunctionalityID MNU_DISCOVER_MORE_SELIVE = new FunctionalityID("MNU_DISCOVER_MORE_SELIVE");
		/// <summary>
		/// Like every static instance here, this one is built with the one-argument constructor.
		/// Its ID therefore gets a fresh GUID suffix each time the program runs, while its
		/// LocalizationID stays the same.
		/// </summary>
		internal static readonly FunctionalityID FUNC_DPM_AUTO_DOWNLOAD = new FunctionalityID("FUNC_DPM_AUTO_DOWNLOAD");
		internal static readonly FunctionalityID FUNC_DPM_CONFIG_DOWNLOAD_SETTINGS = new FunctionalityID("FUNC_DPM_CONFIG_DOWNLOAD_SETTINGS");
		internal static readonly FunctionalityID FUNC_WEBDRIVE_START = new FunctionalityID("FUNC_WEBDRIVE_START");
		internal static readonly FunctionalityID FUNC_WEBDRIVE_SETTINGS = new FunctionalityID("FUNC_WEBDRIVE_SETTINGS");
		internal static readonly FunctionalityID FUNC_WEBDRIVE_CONNECT = new FunctionalityID("FUNC_WEBDRIVE_CONNECT");
		internal static readonly FunctionalityID FUNC_WEBDRIVE_UPLOADS = new FunctionalityID("FUNC_WEBDRIVE_UPLOADS");
		internal static readonly FunctionalityID FUNC_WEBDRIVE_GO_TO_SPEECHLIVE = new FunctionalityID("FUNC_WEBDRIVE_GO_TO_SPEECHLIVE");
		internal static readonly FunctionalityID FUNC_AUTO_PURGE = new FunctionalityID("FUNC_AUTO_PURGE");
		internal static readonly FunctionalityID FUNC_START_NEXT_TRANSCRIPTION = new FunctionalityID("FUNC_START_NEXT_TRANSCRIPTION");
		internal static readonly FunctionalityID FUNC_SHOW_F1_HELP = new FunctionalityID("FUNC_SHOW_F1_HELP");
		internal static readonly FunctionalityID FUNC_REFRESH_BY_HOTKEY = new FunctionalityID("FUNC_REFRESH_BY_HOTKEY");
		internal static readonly FunctionalityID FUNC_CUT_BY_HOTKEY = new FunctionalityID("FUNC_CUT_BY_HOTKEY");
		internal static readonly FunctionalityID FUNC_COPY_BY_HOTKEY = new FunctionalityID("FUNC_COPY_BY_HOTKEY");
		internal static readonly FunctionalityID FUNC_PASTE_BY_HOTKEY = new FunctionalityID("FUNC_PASTE_BY_HOTKEY");

		/// <summary>
		/// Example: idBase "MNU_EDIT_CUT" with bAddGuid true gives an ID of "MNU_EDIT_CUT_"
		/// followed by 32 hex digits, since format "N" has no hyphens. With false the ID is just
		/// "MNU_EDIT_CUT", and two such instances compare equal.
		/// </summary>
		internal FunctionalityID(string idBase, bool bAddGuid)
		{
			m_LocalizationID = idBase;
			m_ID = idBase + (bAddGuid ? "_" + Guid.NewGuid().ToString("N") : "");
		}

		/// <summary>
		/// Defaults to adding the GUID, so every instance made through this constructor has its own
		/// ID.
		/// </summary>
		internal FunctionalityID(string idBase)
		  : this(idBase, true)
		{
		}

		/// <summary>
		/// With the empty base, LocalizationID is empty and ID is an underscore followed by 32 hex
		/// digits.
		/// </summary>
		internal FunctionalityID()
		  : this("")
		{
		}

		/// <summary>
		/// Read-only after construction, which keeps the hash code stable while an instance is held
		/// in a hash set or dictionary.
		/// </summary>
		internal string ID => m_ID;

		/// <summary>
		/// Stable name across instances and runs, unlike ID, which carries the per-instance suffix.
		/// </summary>
		internal string LocalizationID => m_LocalizationID;

		/// <summary>
		/// Virtual so derived classes can report a type other than the stored field.
		/// </summary>
		internal virtual enFunctionalityType FunctionType => m_Type;

		/// <summary>
		/// Protected, so only this class and derived classes can set the type; the constructors in
		/// this class never call it.
		/// </summary>
		protected void setType(enFunctionalityType type)
		{
			m_Type = type;
		}

		/// <summary>
		/// Reads the field directly, so an override of FunctionType does not change the result; a
		/// null funcID throws NullReferenceException.
		/// </summary>
		internal static bool isStandardType(FunctionalityID funcID)
		{
			return (funcID.m_Type == enFunctionalityType.Standard);
		}

		/// <summary>
		/// Compares IDs only, ignoring type and LocalizationID. A null argument, or an object that
		/// is not a FunctionalityID, turns into null through the as and ?. chain. Since m_ID is
		/// never null, the result is then false. Instances of derived classes count as equal
		/// whenever their IDs match.
		/// </summary>
		public override bool Equals(object obj)
		{
			return (m_ID == (obj as FunctionalityID)?.m_ID);
		}

		/// <summary>
		/// Hashes the same string that Equals compares, so equal instances hash alike and can serve
		/// as dictionary keys.
		/// </summary>
		public override int GetHashCode()
		{
			return m_ID.GetHashCode();
		}

		/// <summary>
		/// Returns the full ID including any GUID suffix, not the localization key.
		/// </summary>
		public override string ToString()
		{
			return ID;
		}
	}
}
