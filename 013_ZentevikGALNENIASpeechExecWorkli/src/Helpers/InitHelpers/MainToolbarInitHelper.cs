/*
 * Builds the main window's menu bar on an Infragistics toolbars manager. Each create...MenuTools
 * method registers tools once in the manager's root Tools collection. The create...Layout methods
 * then place instances of those tools into popup menus, finding them by key, so initMainMenuBar
 * must run every tool definition before any layout. Tools built from a FunctionalityID start
 * hidden, take their enabled state from FunctionalityController, and get localized captions,
 * images and default shortcuts. addToolForFunctionality and removeToolForFunctionality later show
 * or hide them. A static table, keyed by localization ID, supplies the default keyboard shortcuts.
 */
using System.Collections.Generic;
using System.Text;
using Infragistics.Win.UltraWinToolbars;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using SpeechExec.Core.UI.WinForms.Styling;
using Infragistics.Win;
using Shortcut = System.Windows.Forms.Shortcut;
using System.Drawing;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers
{
    /// <summary>
    /// Helper class for initialization of tool bar manager and its parts.
    /// </summary>
    internal sealed class MainToolbarInitHelper
    {
        /// <summary>
        /// Key of the toolbar that initMainToolbarMan looks up in the manager's Toolbars collection
        /// and fills with the top-level popup menus.
        /// </summary>
        internal const string MENUBAR_KEY = "TB_MNU";
        internal const string SHORTCUT_LOCID_PREFIX = "SHORTCUT_";

        /// <summary>
        /// Keys of the top-level popup menus. For popups created through createPopupTool(string),
        /// the key is also the resource ID for caption, shortcut and images.
        /// </summary>
        internal const string MNU_FILE_TOP = "MNU_FILE_TOP";
        internal const string MNU_FILE_SR_TOP = "MNU_FILE_SR_TOP";
        internal const string MNU_EDIT_TOP = "MNU_EDIT_TOP";
        internal const string MNU_FOLDER_TOP = "MNU_FOLDER_TOP";
        internal const string MNU_SETTINGS_TOP = "MNU_SETTINGS_TOP";
        internal const string MNU_DPM_TOP = "MNU_DPM_TOP";
        internal const string MNU_VIEW_TOP = "MNU_VIEW_TOP";
        internal const string MNU_HELP_TOP = "MNU_HELP_TOP";
        internal const string MNU_TREE_TOP = "MNU_TREE_TOP";
        internal const string MNU_CONTEXT_TOP = "MNU_CONTEXT_TOP";
        internal const string MNU_SR_TOP = "MNU_SR_TOP";
        internal const string NOTIFY_ICON_CTX_MENU_TOP = "NOTIFY_ICON_CTX_MENU_TOP";

        internal const string MNU_VIEW_COLUMNS_TEMP_PREFIX = "MNU_VIEW_COLUMNS_TEMP_";
        internal const string MNU_VIEW_SORT_TEMP_PREFIX = "MNU_VIEW_SORT_TEMP_";

        #region Constructor

        /// <summary>
        /// Runs once per type before any member is used, so initLocalizedToolProperties can rely on
        /// the shortcut table being filled when tools are created.
        /// </summary>
        static MainToolbarInitHelper()
        {
            DefaultShortcutsByLocalizationID = new Dictionary<string, Shortcut>();

            // Keyed by LocalizationID rather than tool ID, because initLocalizedToolProperties
            // looks shortcuts up by the localization ID it receives. For example, refresh gets F5
            // and its no-cache variant gets Ctrl+F5. The initializer calls Add, so a duplicate key
            // would throw during type initialization.
            DefaultShortcutsByLocalizationID = new Dictionary<string, Shortcut>
            {
                {FunctionalityID.MNU_EDIT_COPY.LocalizationID, Shortcut.CtrlC},
                {FunctionalityID.MNU_EDIT_CUT.LocalizationID, Shortcut.CtrlX},
                {FunctionalityID.MNU_EDIT_PASTE.LocalizationID, Shortcut.CtrlV},
                {FunctionalityID.MNU_EDIT_SELECT_ALL.LocalizationID, Shortcut.CtrlA},
                {FunctionalityID.MNU_FILE_OPEN_DICTATION.LocalizationID, Shortcut.CtrlO},
                {FunctionalityID.MNU_FILE_PLAY_STOP_DICT_TOGGLE.LocalizationID, Shortcut.Ctrl1},
                {FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR.LocalizationID, Shortcut.Ctrl2},
                {FunctionalityID.MNU_FILE_SEND_EMAIL.LocalizationID, Shortcut.Ctrl3},
                {FunctionalityID.MNU_FILE_UPLOAD_FTP.LocalizationID, Shortcut.Ctrl4},
                {FunctionalityID.MNU_SETT_GENERAL.LocalizationID, Shortcut.Ctrl6},
                {FunctionalityID.MNU_EDIT_DICT_PROPERTIES.LocalizationID, Shortcut.Ctrl7},
                {FunctionalityID.MNU_DPM_CONFIG.LocalizationID, Shortcut.Ctrl8},
                {FunctionalityID.MNU_DPM_WIZARD.LocalizationID, Shortcut.Ctrl9},
                {FunctionalityID.MNU_VIEW_SEARCH.LocalizationID, Shortcut.CtrlF},
                {FunctionalityID.MNU_VIEW_REFRESH_ACTUAL_FOLDER.LocalizationID, Shortcut.F5},
                {FunctionalityID.MNU_VIEW_REFRESH_ACTUAL_FOLDER_WITHOUT_CACHE.LocalizationID, Shortcut.CtrlF5},
            };
        }

        #endregion

        /// <summary>
        /// Read only by initLocalizedToolProperties in this class; filled by the static
        /// constructor.
        /// </summary>
        private static Dictionary<string, Shortcut> DefaultShortcutsByLocalizationID;
        #region Initialization of tools

        /// <summary>
        /// Method for initialization of tool bar manager.
        /// </summary>
        /// <param name="tbm">Tool bar manager.</param>
        internal static void initMainToolbarMan(UltraToolbarsManager tbm)
        {
            // Clearing the root tools first lets a repeated call rebuild the menus instead of
            // adding the same keys a second time.
            tbm.Tools.Clear();
            try
            {
                tbm.StyleLibraryName = StyleConstants.NEWSTYLESET;
                tbm.StyleSetName = "ULTRATOOLBARMAN_MAINWINDOWS_2019";
                // BeginUpdate suspends repainting while the whole tool set is built. The finally
                // block guarantees the matching EndUpdate even if building throws, so the manager
                // is not left in update mode.
                tbm.BeginUpdate();
                tbm.ToolbarSettings.AllowCustomize = DefaultableBoolean.False;
                tbm.ToolbarSettings.AllowHiding = DefaultableBoolean.False;
                tbm.LockToolbars = true;
                // The toolbar keyed MENUBAR_KEY must already exist in the manager; this method
                // only fills it with tools.
                initMainMenuBar(tbm.Toolbars[MENUBAR_KEY]);                
            }
            finally
            {
                tbm.EndUpdate();
            }
        }
 
        /// <summary>
        /// Shows the tool registered for the functionality. Tools created from a FunctionalityID
        /// start hidden, so this call is what makes them appear. Visible lives on SharedProps, so
        /// every instance changes at once, for example the same item in both the Edit and the
        /// context menu. An ID with no tool is ignored.
        /// </summary>
        internal static void addToolForFunctionality(UltraToolbarsManager tbm, FunctionalityID funcID)
        {
            if (tbm.Tools.Exists(funcID.ID))
            {
                tbm.Tools[funcID.ID].SharedProps.Visible = true;
            }
        }
 

        /// <summary>
        /// Counterpart of addToolForFunctionality. It hides every instance of the tool rather than
        /// removing it, so the tool can be shown again without rebuilding the menus. IDs with no
        /// tool are ignored.
        /// </summary>
        internal static void removeToolForFunctionality(UltraToolbarsManager tbm, FunctionalityID funcID)
        {
            if (tbm.Tools.Exists(funcID.ID))
            {
                tbm.Tools[funcID.ID].SharedProps.Visible = false;
            }
        }
        /// <summary>
        /// Method for initialization of the menu bar.
        /// </summary>
        /// <param name="tbMenu">Menu bar.</param>
        private static void initMainMenuBar(UltraToolbar tbMenu)
        {
            tbMenu.Text = WLStrings.MENUBAR_FLOATING_TEXT;

            // All root tools are defined before any layout runs, because each layout call adds
            // instances by key and needs the root tool to exist.
            createFileMenuTools(tbMenu.ToolbarsManager);
            createEditMenuTools(tbMenu.ToolbarsManager);
            createContextMenuTools(tbMenu.ToolbarsManager);
            createFolderMenuTools(tbMenu.ToolbarsManager);
            createDPMMenuTools(tbMenu.ToolbarsManager);
            createSettingsMenuTools(tbMenu.ToolbarsManager);
            createViewMenuTools(tbMenu.ToolbarsManager);
            createHelpMenuTools(tbMenu.ToolbarsManager);
            createTreeMenuTools(tbMenu.ToolbarsManager);
            createSRMenuTools(tbMenu.ToolbarsManager);
            // Each layout appends its popup to the bar, so this sequence sets the order of the
            // top-level popups. The context and tree popups are placed on the bar but hidden.
            createFileMenuLayout(tbMenu);
            createEditMenuLayout(tbMenu);
            createContextMenuLayout(tbMenu);
            createFolderMenuLayout(tbMenu);
            createDPMMenuLayout(tbMenu);
            createSRLayout(tbMenu);
            createSettingsMenuLayout(tbMenu);
            createViewMenuLayout(tbMenu);
            createHelpMenuLayout(tbMenu);
            createTreeMenuLayout(tbMenu);
        }
        #endregion

        #region Menu Layout

        private static void createSRLayout(UltraToolbar tbMenu)
        {
            Trace.LogEnter("MainToolbarInitHelper", "createSRLayout");

            // The popup is enabled when addTool places it on the bar. Its single item stays hidden
            // until its functionality is shown.
            PopupMenuTool SRMenuPopup = addTool(MNU_SR_TOP, tbMenu) as PopupMenuTool;

            addTool(FunctionalityID.MNU_FILE_EXTERNAL_SPEECH_RECOGNITION.ID, SRMenuPopup);
        }
        private static void createSRMenuTools(UltraToolbarsManager ultraToolbarsManager)
        {
            Trace.LogEnter("MainToolbarInitHelper", "createSRMenuTools");
            // Defines the root popup and button that createSRLayout arranges; this must run before
            // that layout.
            addRootTool(ultraToolbarsManager, createPopupTool(MNU_SR_TOP));
            addRootTool(ultraToolbarsManager, createButtonTool(FunctionalityID.MNU_FILE_EXTERNAL_SPEECH_RECOGNITION));
        }
        private static void createFileMenuTools(UltraToolbarsManager tbm)
        {
            // FunctionalityID tools here come out hidden, with Enabled taken from
            // FunctionalityController. The two playback items are state buttons, which keep a
            // checked state, unlike plain buttons.
            addRootTool(tbm, createPopupTool(MNU_FILE_TOP));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FILE_OPEN_DICTATION));
            addRootTool(tbm, createStateButtonTool(FunctionalityID.MNU_FILE_PLAY_STOP_DICT_TOGGLE));
            addRootTool(tbm, createStateButtonTool(FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FILE_SEND_EMAIL));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FILE_UPLOAD_FTP));
            addRootTool(tbm, createPopupTool(MNU_FILE_SR_TOP, true));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FILE_SEND_NOW));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FILE_IMPORT_DICT));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FILE_MOVE_FROM_LOCALWORK));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FILE_START_DPM_DOWNLOAD));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FILE_EXIT_APP));
        }

        private static void createFileMenuLayout(UltraToolbar tbMenu)
        {
            // The 'as' cast yields null if the key did not name a PopupMenuTool, and the following
            // addTool calls would then throw on parentTool.Tools. So every layout key must have
            // been defined through createPopupTool.
            PopupMenuTool fileMenuPopup = addTool(MNU_FILE_TOP, tbMenu) as PopupMenuTool;
            addTool(FunctionalityID.MNU_FILE_OPEN_DICTATION.ID, fileMenuPopup);
            addTool(FunctionalityID.MNU_FILE_PLAY_STOP_DICT_TOGGLE.ID, fileMenuPopup);
            addTool(FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR.ID, fileMenuPopup);
            // Passing true marks the tool as first in its group, which puts a separator above it.
            // Here it splits the open and play items from the sending items.
            addTool(FunctionalityID.MNU_FILE_SEND_EMAIL.ID, fileMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_FILE_UPLOAD_FTP.ID, fileMenuPopup);
            addTool(FunctionalityID.MNU_FILE_SEND_NOW.ID, fileMenuPopup);
            addTool(FunctionalityID.MNU_FILE_IMPORT_DICT.ID, fileMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_FILE_MOVE_FROM_LOCALWORK.ID, fileMenuPopup);
            addTool(FunctionalityID.MNU_FILE_START_DPM_DOWNLOAD.ID, fileMenuPopup);
            addTool(FunctionalityID.MNU_FILE_EXIT_APP.ID, fileMenuPopup, true /*with separator*/);
        }

        private static void createEditMenuLayout(UltraToolbar tbMenu)
        {
            PopupMenuTool editMenuPopup = addTool(MNU_EDIT_TOP, tbMenu) as PopupMenuTool;
            addTool(FunctionalityID.MNU_EDIT_DELETE_DICT.ID, editMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_RENAME_DICT.ID, editMenuPopup);
            // Cut, copy, paste and select all form their own group below delete and rename.
            addTool(FunctionalityID.MNU_EDIT_CUT.ID, editMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_EDIT_COPY.ID, editMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_PASTE.ID, editMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_SELECT_ALL.ID, editMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_FILE_CONVERT.ID, editMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_EDIT_COPY_TO_FOLDER.ID, editMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_EDIT_MOVE_TO_FOLDER.ID, editMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_CHANGE_STATE.ID, editMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_DICT_PROPERTIES.ID, editMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_TAKE_OVER_DICTATION.ID, editMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_SEND_FOR_TRANSCRIPTION_SERVICE.ID, editMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_EDIT_RECALL_FROM_TRANSCRIPTION_SERVICE.ID, editMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_SEND_FOR_SPEECHLIVE_SPEECH_RECOGNITION.ID, editMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_SHOW_DELIVERY_INFO.ID, editMenuPopup, true /*with separator*/);
        }

        private static void createContextMenuLayout(UltraToolbar tbMenu)
        {
            // The context popup reuses the Edit tools in its own order. Because state is shared,
            // enabling or hiding a tool affects both menus.
            PopupMenuTool contextMenuPopup = addTool(MNU_CONTEXT_TOP, tbMenu) as PopupMenuTool;

            addTool(FunctionalityID.MNU_EDIT_RENAME_DICT.ID, contextMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_DELETE_DICT.ID, contextMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_MOVE_TO_FOLDER.ID, contextMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_EDIT_COPY_TO_FOLDER.ID, contextMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_DICT_PROPERTIES.ID, contextMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_EDIT_CHANGE_STATE.ID, contextMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_TAKE_OVER_DICTATION.ID, contextMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_SEND_FOR_TRANSCRIPTION_SERVICE.ID, contextMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_EDIT_RECALL_FROM_TRANSCRIPTION_SERVICE.ID, contextMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_SEND_FOR_SPEECHLIVE_SPEECH_RECOGNITION.ID, contextMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_SELECT_ALL.ID, contextMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_EDIT_COPY.ID, contextMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_CUT.ID, contextMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_PASTE.ID, contextMenuPopup);
            addTool(FunctionalityID.MNU_EDIT_SHOW_DELIVERY_INFO.ID, contextMenuPopup, true /*with separator*/);

        }

        private static void createFolderMenuLayout(UltraToolbar tbMenu)
        {
            // No separators are set here, so the folder items form a single group.
            PopupMenuTool folderMenuPopup = addTool(MNU_FOLDER_TOP, tbMenu) as PopupMenuTool;
            addTool(FunctionalityID.MNU_FOLDER_CREATE_SUB_FOLDER.ID, folderMenuPopup);
            addTool(FunctionalityID.MNU_FOLDER_REMOVE_FROM_TREE.ID, folderMenuPopup);
            addTool(FunctionalityID.MNU_FOLDER_DELETE.ID, folderMenuPopup);
            addTool(FunctionalityID.MNU_FOLDER_RENAME.ID, folderMenuPopup);
            addTool(FunctionalityID.MNU_FOLDER_BACKUP_ENTIRE_WEBDRIVEFOLDER.ID, folderMenuPopup);
            addTool(FunctionalityID.MNU_FOLDER_PROPERTIES.ID, folderMenuPopup);
        }

        private static void createDPMMenuLayout(UltraToolbar tbMenu)
        {
        }

        private static void createSettingsMenuLayout(UltraToolbar tbMenu)
        {
            // The Ctrl+6 shortcut of the general settings item comes from the shortcut table when
            // the tool is defined, not from this layout.
            PopupMenuTool settingsMenuPopup = addTool(MNU_SETTINGS_TOP, tbMenu) as PopupMenuTool;
            addTool(FunctionalityID.MNU_SETT_GENERAL.ID, settingsMenuPopup);
            addTool(FunctionalityID.MNU_SETT_OS_AUDIO_PROPERTIES.ID, settingsMenuPopup);
        }

        private static void createViewMenuLayout(UltraToolbar tbMenu)
        {
            // MNU_VIEW_SORT_TOP is a popup created from a FunctionalityID. It starts hidden and
            // disabled like a button, since only popups placed directly on the toolbar are
            // re-enabled in addTool.
            PopupMenuTool viewMenuPopup = addTool(MNU_VIEW_TOP, tbMenu) as PopupMenuTool;
            addTool(FunctionalityID.MNU_VIEW_TOOLBAR.ID, viewMenuPopup);
            addTool(FunctionalityID.MNU_VIEW_STATUSBAR.ID, viewMenuPopup);
            addTool(FunctionalityID.MNU_VIEW_TREE.ID, viewMenuPopup);
            addTool(FunctionalityID.MNU_VIEW_DEVICES_TREE.ID, viewMenuPopup);
            addTool(FunctionalityID.MNU_VIEW_UPLOAD_QUEUE.ID, viewMenuPopup);
            addTool(FunctionalityID.MNU_VIEW_GRIDLINES.ID, viewMenuPopup);
            addTool(FunctionalityID.MNU_VIEW_RESET_UI.ID, viewMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_VIEW_REFRESH_ACTUAL_FOLDER.ID, viewMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_VIEW_FILTERED_VIEW.ID, viewMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_VIEW_EDIT_FILTER.ID, viewMenuPopup);
            addTool(FunctionalityID.MNU_VIEW_SEARCH.ID, viewMenuPopup);
            addTool(FunctionalityID.MNU_VIEW_SORT_TOP.ID, viewMenuPopup);
            addTool(FunctionalityID.MNU_VIEW_COLUMNS_DIALOG.ID, viewMenuPopup);
            // The minimize item, though keyed under File, sits last in the View menu after its own
            // separator.
            addTool(FunctionalityID.MNU_FILE_MINIMIZE_APP.ID, viewMenuPopup, true /*with separator*/);

        }

        private static void createHelpMenuLayout(UltraToolbar tbMenu)
        {
            PopupMenuTool helpMenuPopup = addTool(MNU_HELP_TOP, tbMenu) as PopupMenuTool;
            addTool(FunctionalityID.MNU_HELP_CONTENTS.ID, helpMenuPopup);
            addTool(FunctionalityID.MNU_HELP_SYSTEM_CHECK.ID, helpMenuPopup, true /*with separator*/);
            addTool(FunctionalityID.MNU_HELP_LICENSING.ID, helpMenuPopup);
            addTool(FunctionalityID.MNU_HELP_PRIVACY.ID, helpMenuPopup);
            addTool(FunctionalityID.MNU_HELP_LEGAL_INFO.ID, helpMenuPopup);
            addTool(FunctionalityID.MNU_HELP_ABOUT.ID, helpMenuPopup);
        }

        private static void createTreeMenuLayout(UltraToolbar tbMenu)
        {
            PopupMenuTool treeMenuPopup = addTool(MNU_TREE_TOP, tbMenu) as PopupMenuTool;
            // Hiding through SharedProps hides every instance, so the tree popup sits on the bar
            // without showing as a top-level menu. Its item is still laid out inside it.
            treeMenuPopup.SharedProps.Visible = false;
            addTool(FunctionalityID.MNU_TREE_CREATE_TOP_FOLDER.ID, treeMenuPopup);
        }

        #endregion

        #region Tool Definitions

        private static void createEditMenuTools(UltraToolbarsManager tbm)
        {
            addRootTool(tbm, createPopupTool(MNU_EDIT_TOP));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_DELETE_DICT));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_RENAME_DICT));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_CUT));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_COPY));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_PASTE));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_SELECT_ALL));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FILE_CONVERT));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_COPY_TO_FOLDER));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_MOVE_TO_FOLDER));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_CHANGE_STATE));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_DICT_PROPERTIES));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_TAKE_OVER_DICTATION));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_SEND_FOR_TRANSCRIPTION_SERVICE));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_RECALL_FROM_TRANSCRIPTION_SERVICE));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_SEND_FOR_SPEECHLIVE_SPEECH_RECOGNITION));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_EDIT_SHOW_DELIVERY_INFO));
        }

        private static void createContextMenuTools(UltraToolbarsManager tbm)
        {
            addRootTool(tbm, createPopupTool(MNU_CONTEXT_TOP));
            // Hidden right after definition. addTool later enables it on the bar, so it ends up
            // enabled but not shown among the top-level menus.
            tbm.Tools[MNU_CONTEXT_TOP].SharedProps.Visible = false;
        }

        private static void createFolderMenuTools(UltraToolbarsManager tbm)
        {
            addRootTool(tbm, createPopupTool(MNU_FOLDER_TOP));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FOLDER_CREATE_SUB_FOLDER));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FOLDER_REMOVE_FROM_TREE));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FOLDER_DELETE));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FOLDER_RENAME));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FOLDER_BACKUP_ENTIRE_WEBDRIVEFOLDER));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FOLDER_PROPERTIES));
        }

        private static void createDPMMenuTools(UltraToolbarsManager tbm)
        {
            addRootTool(tbm, createPopupTool(MNU_DPM_TOP));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_DPM_DOWNLOAD_SETT_FROM_DEVICE));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_DPM_UPLOAD_SETT_TO_DEVICE));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_DPM_IMPORT_DPM_SETTINGS));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_DPM_EXPORT_DPM_SETTINGS));
        }

        private static void createSettingsMenuTools(UltraToolbarsManager tbm)
        {
            addRootTool(tbm, createPopupTool(MNU_SETTINGS_TOP));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_SETT_GENERAL));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_SETT_OS_AUDIO_PROPERTIES));
        }

        private static void createViewMenuTools(UltraToolbarsManager tbm)
        {
            addRootTool(tbm, createPopupTool(MNU_VIEW_TOP));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_VIEW_CAROUSEL));
            addRootTool(tbm, createStateButtonTool(FunctionalityID.MNU_VIEW_TOOLBAR));
            addRootTool(tbm, createStateButtonTool(FunctionalityID.MNU_VIEW_STATUSBAR));
            addRootTool(tbm, createStateButtonTool(FunctionalityID.MNU_VIEW_TREE));
            addRootTool(tbm, createStateButtonTool(FunctionalityID.MNU_VIEW_DEVICES_TREE));
            addRootTool(tbm, createStateButtonTool(FunctionalityID.MNU_VIEW_UPLOAD_QUEUE));
            addRootTool(tbm, createStateButtonTool(FunctionalityID.MNU_VIEW_GRIDLINES));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_VIEW_RESET_UI));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_VIEW_REFRESH_ACTUAL_FOLDER));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_VIEW_REFRESH_ACTUAL_FOLDER_WITHOUT_CACHE));
            addRootTool(tbm, createStateButtonTool(FunctionalityID.MNU_VIEW_FILTERED_VIEW));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_VIEW_EDIT_FILTER));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_VIEW_SEARCH));
            // The sort entry is a popup, not a button, and takes its caption, shortcut and images
            // from its localization ID.
            addRootTool(tbm, createPopupTool(FunctionalityID.MNU_VIEW_SORT_TOP));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_VIEW_COLUMNS_DIALOG));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_FILE_MINIMIZE_APP));
        }

        private static void createHelpMenuTools(UltraToolbarsManager tbm)
        {
            addRootTool(tbm, createPopupTool(MNU_HELP_TOP));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_HELP_CONTENTS));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_HELP_SYSTEM_CHECK));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_HELP_LICENSING));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_HELP_PRIVACY));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_HELP_LEGAL_INFO));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_HELP_ABOUT));
        }

        private static void createTreeMenuTools(UltraToolbarsManager tbm)
        {
            addRootTool(tbm, createPopupTool(MNU_TREE_TOP));
            addRootTool(tbm, createButtonTool(FunctionalityID.MNU_TREE_CREATE_TOP_FOLDER));
        }

        #endregion

        #region Methods to create tools

        /// <summary>
        /// Common defaults for every new tool. A caption that is still the empty string falls back
        /// to the tool key. Every tool starts disabled: FunctionalityID tools overwrite Enabled
        /// afterwards, and popups on the toolbar are re-enabled in addTool. Non-popup tools are
        /// forced to text only.
        /// </summary>
        private static void initTool(ToolBase tool)
        {
            if (tool.SharedProps.Caption == "")
            {
                tool.SharedProps.Caption = tool.Key;
            }
            tool.SharedProps.Enabled = false;
            if (!(tool is PopupMenuTool))
            {
                tool.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyAlways;
            }
        }
        private static PopupMenuTool createPopupTool(FunctionalityID funcID)
        {
            // Passing false skips the key-based caption. initTool therefore sets the key as
            // caption, and images are applied by ID. The lines after this overwrite the caption,
            // shortcut and images with those for the localization ID and hide the popup until its
            // functionality is shown.
            PopupMenuTool tool = createPopupTool(funcID.ID, false);
            initLocalizedToolProperties(tool, funcID.LocalizationID);
            tool.SharedProps.Visible = false;
            applyImage(tool, funcID.LocalizationID);
            return tool;
        }

        private static void initLocalizedToolProperties(ToolBase tool, string sLocalizationID)
        {
            // ResourceManager.GetString returns null when no resource exists for the ID.
            tool.SharedProps.Caption = WLStrings.ResourceManager.GetString(sLocalizationID);
            
            // Example: the copy item's localization ID maps to Ctrl+C, while an ID not in the
            // table sets the shortcut to None and clears any earlier one.
            tool.SharedProps.Shortcut = DefaultShortcutsByLocalizationID.ContainsKey(sLocalizationID) ? DefaultShortcutsByLocalizationID[sLocalizationID] : Shortcut.None;
          
        }
        private static PopupMenuTool createPopupTool(string sKey)
        {
            return createPopupTool(sKey, true);
        }

        /// <summary>
        /// With bSetCaption, the key itself is the resource ID for caption and shortcut. This
        /// lookup runs before initTool, so an empty caption from it is replaced by the key.
        /// </summary>
        private static PopupMenuTool createPopupTool(string sKey, bool bSetCaption)
        {
            PopupMenuTool tool = new PopupMenuTool(sKey);
            if (bSetCaption)
            {
                initLocalizedToolProperties(tool, sKey);
            }
            initTool(tool);
            applyImage(tool, sKey);
            return tool;
        }

        private static StateButtonTool createStateButtonTool(FunctionalityID funcID)
        {
            StateButtonTool tool = createStateButtonTool(funcID.ID);
            SharedProps props = tool.SharedProps;
            // initTool has already disabled the tool inside the inner call; the controller's
            // result overrides that default here.
            props.Enabled = FunctionalityController.isFunctionalityEnabled(funcID);
            initLocalizedToolProperties(tool, funcID.LocalizationID);
            props.Visible = false;
            var appearances = tool.SharedProps.AppearancesSmall;
            // The filtered-view toggle is the one state button with a separate pressed image,
            // found under its localization ID plus "_ON", and its own pressed colors.
            // ReferenceEquals compares the FunctionalityID instance, not its ID string.
            if (ReferenceEquals(FunctionalityID.MNU_VIEW_FILTERED_VIEW, funcID))
            {
                applyImage(tool, funcID.LocalizationID, funcID.LocalizationID + "_ON");
                var appearance = appearances.PressedAppearance;
                var largeImageAppearance = tool.SharedProps.AppearancesLarge.PressedAppearance;
                // Each chained assignment sets the same value on both the small and the large
                // pressed appearance.
                appearance.BackColor = largeImageAppearance.BackColor = StyleConstants2019.FilteringMenuItemBackground; 
                appearance.BorderColor = largeImageAppearance.BorderColor = StyleConstants2019.MenuItemPressedBorder;
                appearance.BackGradientStyle = largeImageAppearance.BackGradientStyle = GradientStyle.None;
            }
            else
            {
                applyImage(tool, funcID.LocalizationID);
            }
            // Decided after the images are applied. If no small image was found, the menu shows a
            // checkmark for the state; otherwise it shows the tool image.
            tool.MenuDisplayStyle = props.AppearancesSmall.Appearance.Image == null
                ? StateButtonMenuDisplayStyle.DisplayCheckmark
                : StateButtonMenuDisplayStyle.DisplayToolImage;
            return tool;
        }

        private static StateButtonTool createStateButtonTool(string sKey)
        {
            StateButtonTool tool = new StateButtonTool(sKey);
            initTool(tool);
            return tool;
        }

        private static ButtonTool createButtonTool(FunctionalityID funcID)
        {
            ButtonTool tool = createButtonTool(funcID.ID);
            // initTool ran in the inner call, so its disabled default and key caption are
            // overwritten here by the controller's state and the localized caption. The tool is
            // hidden until addToolForFunctionality shows it.
            tool.SharedProps.Enabled = FunctionalityController.isFunctionalityEnabled(funcID);
            initLocalizedToolProperties(tool, funcID.LocalizationID);
            tool.SharedProps.Visible = false;
            applyImage(tool, funcID.LocalizationID);
            return tool;
        }

        private static ButtonTool createButtonTool(string sKey)
        {
            ButtonTool tool = new ButtonTool(sKey);
            initTool(tool);
            return tool;
        }
        #endregion

        internal static void SetRecognizerRelatedToolsVisible(UltraToolbarsManager manager,bool visible)
        {

        }

        #region Other utilities

        private static ToolBase addTool(string newToolKey, PopupMenuTool parentTool)
        {
            return addTool(newToolKey, parentTool, false);
        }

        /// <summary>
        /// Adds to the popup an instance of the root tool with this key. bWithPrecedingSeparator
        /// maps to IsFirstInGroup, which starts a new group with a separator above the tool.
        /// </summary>
        private static ToolBase addTool(string newToolKey, PopupMenuTool parentTool, bool bWithPrecedingSeparator)
        {
            ToolBase newTool = parentTool.Tools.AddTool(newToolKey);
            newTool.InstanceProps.IsFirstInGroup = bWithPrecedingSeparator;
            return newTool;
        }

        private static ToolBase addTool(string newToolKey, UltraToolbar parentToolbar, bool bWithPrecedingSeparator)
        {
            ToolBase newTool = parentToolbar.Tools.AddTool(newToolKey);
            // initTool disables every tool, so popups placed directly on the bar are enabled here
            // and can be opened. Popups nested in other popups go through the PopupMenuTool
            // overload and keep the state they were defined with.
            if (newTool.OwnerIsToolbar && newTool is PopupMenuTool)
            {
                newTool.SharedProps.Enabled = true;
            }
            newTool.InstanceProps.IsFirstInGroup = bWithPrecedingSeparator;
            return newTool;
        }

        private static ToolBase addTool(string newToolKey, UltraToolbar parentToolbar)
        {
            return addTool(newToolKey, parentToolbar, false);
        }

        private static void addRootTool(UltraToolbarsManager tbm, ToolBase newTool)
        {
            // A null tool is skipped silently instead of being passed to Tools.Add.
            if (newTool == null)
            {
                return;
            }
            // The root tool is the single shared definition. Popups and the bar hold only
            // instances of it, which all share its SharedProps.
            tbm.Tools.Add(newTool);
        }

        private static void applyImage(ToolBase tool, string imageResIDPrefix)
        {
            applyImage(tool, imageResIDPrefix, imageResIDPrefix);
        }

        /// <summary>
        /// Looks up the small and large images by resource prefix. Pressed images are set only when
        /// a distinct pressed prefix is given, as for the filtered view (prefix and prefix plus
        /// "_ON"). With equal prefixes, the pressed appearances keep whatever they had.
        /// </summary>
        private static void applyImage(ToolBase tool, string imageResIDPrefix, string imageResIDPrefixPressed)
        {
            tool.SharedProps.AppearancesSmall.Appearance.Image = WLResourcesHelper.GetSmallImage(imageResIDPrefix);
            tool.SharedProps.AppearancesLarge.Appearance.Image = WLResourcesHelper.GetLargeImage(imageResIDPrefix);
            if (imageResIDPrefix != imageResIDPrefixPressed)
            {
                tool.SharedProps.AppearancesSmall.PressedAppearance.Image = WLResourcesHelper.GetSmallImage(imageResIDPrefixPressed);
                tool.SharedProps.AppearancesLarge.PressedAppearance.Image = WLResourcesHelper.GetLargeImage(imageResIDPrefixPressed);
            }
        }

        #endregion
    }
}
