/*
 * Loads, saves and synchronizes the current user's settings file, and exposes typed access to it
 * through one shared controller instance. initialize tears down any previous instance, may first
 * merge the central copy of the file into the local one, then loads the local file and builds the
 * quick-access wrapper and custom strings from it. synchronizeSettingFile does the two-way merge
 * in both directions: pulling central into local at startup, and pushing local into central after
 * each save and on teardown. In that merge, locks on the central side and a shared deleted-folders
 * list decide which items win. The preferences dialog flow wires dialog and device events, saves
 * on OK or Apply, and afterwards reapplies columns, filters, watchers and render mode before
 * raising UserSettingsChanged. Most setters write the file and may raise that event.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;
using SpExec.Common.Profiles;
using SpExec.Controls.Wpf.Toolbar.Controls;
using SpExec.Controls.Wpf.Toolbar.ViewModels;
using SpExec.Functionality.Main;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using FolderType = Zentevik.GALNENIA.SpeechExec.Common.IDs.FolderType;
using Zentevik.GALNENIA.SpeechExec.AudioManager.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Filtering;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive;
using Zentevik.GALNENIA.SpeechExec.Common;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    using Constants = Zentevik.GALNENIA.SpeechExec.Common.Constants;

    public sealed class UserSettController
    {
        #region Declarations

        /// <summary>
        /// Shared instance; it is null before initialize and after deinitialize. The static sync
        /// helpers read its settings path and live settings through this field. A push to the
        /// central file therefore needs an initialized instance.
        /// </summary>
        private static UserSettController m_Instance = null;
        /// <summary>
        /// Recreated by initialize right after initInstance has loaded m_sett, and set back to null
        /// by deinitialize together with the instance.
        /// </summary>
        private static UserSettingQuickAccessClass m_quickAccess = null;

        /// <summary>
        /// External switch, set through FireUserSettingsChangedEventEnabled. OnUserSettingsChanged
        /// notifies listeners only when both this and _fireUserSettingsChanged are true.
        /// </summary>
        private static bool m_bFireUserSettingsChangedEvent = true;
        /// <summary>
        /// Per-save switch: save(frmPref, fire) sets it for the duration of the call and its
        /// finally block resets it to true. An exception inside save therefore cannot leave events
        /// disabled.
        /// </summary>
        private static bool _fireUserSettingsChanged = true;

        /// <summary>
        /// Compared as a plain string with the stored WL_Proxy_SettingVersion; a blank or different
        /// stored value triggers the proxy migration, after which this value is written back.
        /// </summary>
        private static string PROXY_SETTING_LATEST_VERSION = "11.5";

        /// <summary>
        /// Set to the local path when a pull from the central directory starts, and replaced by the
        /// central file path only when the central file exists. deinitialize does not reset it, so
        /// an initialize that skips the pull keeps the earlier value.
        /// </summary>
        private static string m_originalUserConfigFilePath = null;

        /// <summary>
        /// Serializes every push of the local file to the central directory. Concurrent saves
        /// therefore cannot merge into the central file at the same time.
        /// </summary>
        private static object m_syncToRemoteLockObj = new object();

        /// <summary>
        /// Full path of the local user settings file.
        /// </summary>
        private string m_sSettingsFileSpec;

        /// <summary>
        /// Live settings object, created by initInstance. Every typed getter and setter in this
        /// class reads or writes it, and save persists it to m_sSettingsFileSpec.
        /// </summary>
        private UserSettings m_sett;

        /// <summary>
        /// Reset to false when the preferences dialog opens and set to true by OK or by Apply.
        /// After an Apply followed by Cancel it is still true, so the post-dialog refresh still
        /// runs.
        /// </summary>
        private bool m_bSettingsChangedInDialog;

        /// <summary>
        /// Lowercased active author profile name captured when the dialog opens. save compares it
        /// with the current name to decide whether the device prompt runs, then refreshes it.
        /// </summary>
        private string m_sUserNameBefore;

        /// <summary>
        /// Snapshot of the main toolbar's visibilities, taken before the dialog is shown and at
        /// every save. A cancelled dialog writes it back, restoring the state of the last open or
        /// save.
        /// </summary>
        private Dictionary<MainFunctionality, bool> _currentToolbarVisibilities;

        /// <summary>
        /// Platform-invoke declaration for the Win32 GetProcessAffinityMask. SetLastError = true
        /// lets a caller read the failure code through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetProcessAffinityMask", SetLastError = true)]
        private static extern bool GetProcessAffinityMask(IntPtr hProcess, out UIntPtr lpProcessAffinityMask, out UIntPtr lpSystemAffinityMask);

        /// <summary>
        /// Platform-invoke declaration for the Win32 SetProcessAffinityMask, declared without
        /// SetLastError.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetProcessAffinityMask")]
        private static extern bool SetProcessAffinityMask(IntPtr hProcess, UIntPtr dwProcessAffinityMask);

        /// <summary>
        /// Raised only from OnUserSettingsChanged, and only when both fire flags are true.
        /// </summary>
        internal static event DelUserSettingsChanged UserSettingsChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// Private so that initialize is the only place an instance is created.
        /// </summary>
        private UserSettController()
        {
            Trace.LogEnter("UserSettController", "UserSettController");
        }

        #endregion

        #region Public interface

        /// <summary>
        /// Returns the current instance, or null outside the initialize/deinitialize window.
        /// </summary>
        public static UserSettController I
        {
            get
            {
                return m_Instance;
            }
        }

        /// <summary>
        /// Hands out the live object itself. Edits made through it skip this controller's setters,
        /// so they are not saved and raise no event until some later save.
        /// </summary>
        internal UserSettings SettingsObject
        {
            get
            {
                return m_sett;
            }
        }
        /// <summary>
        /// Null until initialize builds it and again after deinitialize.
        /// </summary>
        internal static UserSettingQuickAccessClass QuickAccess
        {
            get
            {
                return m_quickAccess;
            }
        }
        /// <summary>
        /// Static switch for the change event. Turning it off suppresses every
        /// OnUserSettingsChanged call until it is turned back on.
        /// </summary>
        internal static bool FireUserSettingsChangedEventEnabled
        {
            get
            {
                return m_bFireUserSettingsChangedEvent;
            }
            set
            {
                m_bFireUserSettingsChangedEvent = value;
            }
        }
        /// <summary>
        /// Path of the file the settings were last pulled from: the local path, or the central path
        /// when a central copy existed.
        /// </summary>
        internal static string OriginalUserConfigFilePath
        {
            get
            {
                return m_originalUserConfigFilePath;
            }
        }
        /// <summary>
        /// Fixed value; no other product type is returned.
        /// </summary>
        internal ProductType CurrentProductType => ProductType.SpeechExec;

        /// <summary>
        /// Order matters here: tear down the old instance, optionally pull the central file, load
        /// the local file, then build quick access and custom strings from it. Events are
        /// registered and folder variables published last.
        /// </summary>
        public static void initialize(string sLocalPath, string sUserFileName, enWorklistUserRoleEnum role, bool preload)
        {
            Trace.LogEnter("UserSettController", "initialize", "{0}, {1}, {2}, {3}", sLocalPath, sUserFileName, role, preload);

            // The preload flag is passed on as deinitInstance's runSyncToRemote argument. A
            // previous instance is therefore pushed to the central directory only when preload is
            // true.
            deinitialize(preload);

            string filepath = System.IO.Path.Combine(sLocalPath,sUserFileName);

            // Pull from central unless preloading with a local file that already exists. For
            // example, preload = false always pulls; preload = true with no local file also pulls;
            // preload = true with a local file skips it.
            bool doSync = !preload || !DirectoryHelper.CommonFastFileExists(filepath);
            if (doSync)
            {
                synchronizeFromRemoteUserConfigFile(sLocalPath, sUserFileName);
            }

            // The instance is assigned before initInstance because later steps, such as
            // RegisterEvents and the merge helpers, reach it through m_Instance.
            m_Instance = new UserSettController();
            m_Instance.initInstance(filepath, role);

            // Built after initInstance has filled m_sett; initUserCustomStrings then reads the
            // custom-string settings from it.
            m_quickAccess = new UserSettingQuickAccessClass();
            m_Instance.initUserCustomStrings();

            m_Instance.RegisterEvents();

            // Publishes the system variables, decoded from settings or taken from defaults, as an
            // array for DirectoryHelper to use in folder paths.
            DirectoryHelper.FolderVariables = m_Instance.getSystemVariableList().ToArray();
        }

        /// <summary>
        /// Register UserSettController events
        /// </summary>
        private void RegisterEvents()
        {
            Trace.LogEnter("UserSettController", "RegisterEvents");
            // Keeps the stored custom strings in step with UserCustomStringsController: its change
            // event reserializes them into settings and saves. UnregisterEvents removes this
            // handler.
            UserCustomStringsController.I.UserCustomStringPropertiesChanged += m_Instance.OnUserCustomStringPropertiesChanged;
        }

        /// <summary>
        /// Synchronizes the local user config file from the central user config file, if the central one exists.
        /// </summary>
        private static void synchronizeFromRemoteUserConfigFile(string sLocalPath, string sUserFileName)
        {
            // Pull direction: the central file is the source and the local file the destination,
            // merged with sourceIsTheRemoteFile = true.
            Trace.LogEnter("UserSettController", "synchronizeFromRemoteUserConfigFile", "{0}, {1}", sLocalPath, sUserFileName);

            // Recorded before any early return, so the local path is kept whenever no central file
            // is found.
            m_originalUserConfigFilePath = System.IO.Path.Combine(sLocalPath, sUserFileName);

            // avoid long wait
            if (!DirectoryHelper.directoryExistsWithTimeout(CommonRegistrySettings.CommonInstance.SEERoot))
                return;

            // Both the SEE root and the central user-config directory are checked with a timeout
            // first. An unreachable share then ends the pull quickly instead of blocking startup.
            string userConfigCentralDirPath = SpeechExecEnvironment.I.CentralUserConfigDirPath;
            if (!DirectoryHelper.directoryExistsWithTimeout(userConfigCentralDirPath))
                return;

            // The central copy uses the same file name as the local one, only in the central
            // directory.
            string userConfigCentrallyFilePath = System.IO.Path.Combine(userConfigCentralDirPath, sUserFileName);
            if (!DirectoryHelper.CommonFastFileExists(userConfigCentrallyFilePath))
                return; // If central config file doesn't exist yet, do not sync from the non-existing file, simply return

            string localUserConfigFilePath = System.IO.Path.Combine(sLocalPath, sUserFileName);

            // Both paths are lowercased before the call. synchronizeSettingFile's identical-path
            // check therefore treats paths that differ only in case as the same file.
            synchronizeSettingFile(userConfigCentrallyFilePath.ToLower(), localUserConfigFilePath.ToLower(), true);
            m_originalUserConfigFilePath = userConfigCentrallyFilePath;
        }

        internal static void synchronizeToRemoteUserConfigFile()
        {
            // All pushes go through this lock, including those from save and from deinitInstance.
            lock (m_syncToRemoteLockObj)
            {
                synchronizeToRemoteUserConfigFileInner();
            }
        }     

        private static void synchronizeToRemoteUserConfigFileInner()
        {
            // Push direction: the local file is merged into the central directory's copy with
            // sourceIsTheRemoteFile = false, creating the directory first when the path is known
            // but missing.
            Trace.LogEnter("UserSettController", "synchronizeToRemoteUserConfigFileInner");

            // avoid long wait
            if (!DirectoryHelper.directoryExistsWithTimeout(CommonRegistrySettings.CommonInstance.SEERoot))
                return;

            // Starts as "" so that, if reading the central path throws, the following existence
            // check runs on "" and the push returns.
            string userConfigCentralDirPath = "";
            try
            {
                userConfigCentralDirPath = SpeechExecEnvironment.I.CentralUserConfigDirPath;
                // An empty central path is not created; a missing non-empty one is, and errors
                // from creating it are only logged.
                if (userConfigCentralDirPath != "" && !DirectoryHelper.directoryExistsWithTimeout(userConfigCentralDirPath))
                {
                    DirectoryHelper.createDirectory(userConfigCentralDirPath);
                }
            }
            catch (Exception ex1)
            {
                Trace.LogError(ex1);
            }

            if (!DirectoryHelper.directoryExistsWithTimeout(userConfigCentralDirPath))
                return;

            // The central copy gets the same file name as the local settings file.
            string fileName = DirectoryHelper.getFileName(m_Instance.m_sSettingsFileSpec, true);
            string destPath = System.IO.Path.Combine(userConfigCentralDirPath, fileName);

            // Lowercased like the pull, so the same case-insensitive identity check applies.
            synchronizeSettingFile(m_Instance.m_sSettingsFileSpec.ToLower(), destPath.ToLower(), false);
        }

        /// <summary>
        /// Chosen from the destination's existence: a missing destination is copied whole, an
        /// existing one is merged item by item.
        /// </summary>
        private enum enSynchronizationType
        {
            CopyFile,
            CopyOneByOne
        }

        /// <summary>
        /// Merges one settings file into another. It returns silently when the source is missing,
        /// when both paths are equal after trimming, or when SettingsValidator rejects the source.
        /// Exceptions are logged and swallowed. containerForDeletedFolders is the source when
        /// pulling and the destination when pushing, which at both call sites is the central file;
        /// its item locks decide what a push may overwrite.
        /// </summary>
        private static void synchronizeSettingFile(string sSourceFile, string sDestFile, bool sourceIsTheRemoteFile)
        {
            Trace.LogEnter("UserSettController", "synchronizeSettingFile", "{0}, {1}, {2}", sSourceFile, sDestFile, sourceIsTheRemoteFile);

            if (!DirectoryHelper.CommonFastFileExists(sSourceFile))
                return;

            enSynchronizationType synchType;
            // destination file already exists
            if (DirectoryHelper.CommonFastFileExists(sDestFile))
            {
                System.IO.FileInfo fileInfoRuleNew = new System.IO.FileInfo(sDestFile);
                System.IO.FileInfo fileInfoRuleOld = new System.IO.FileInfo(sSourceFile);

                // The paths arrive lowercased from both callers, so this catches the same file
                // addressed with different case.
                if (sDestFile.Trim() == sSourceFile.Trim())
                    return;

                synchType = enSynchronizationType.CopyOneByOne;
            }
            else
                synchType = enSynchronizationType.CopyFile;

            try
            {
                // A source that fails validation is skipped entirely, with no log entry and no
                // copy.
                if (SettingsValidator.validateFile(sSourceFile))
                {
                    switch (synchType)
                    {
                        case enSynchronizationType.CopyFile:
                            DirectoryHelper.copyFile(sSourceFile, sDestFile);
                            break;
                        case enSynchronizationType.CopyOneByOne:
                            {
                                bool bOSSupportsTouchscreen = false;
                                // Both files are loaded into temporary objects for the current
                                // role with touchscreen support off. Only the destination object
                                // is written back at the end.
                                UserSettings sourceSett = new UserSettings(true, RoleInfo.UserRole, false, bOSSupportsTouchscreen);
                                sourceSett.initFromFile(sSourceFile);

                                UserSettings destSett = new UserSettings(true, RoleInfo.UserRole, false, bOSSupportsTouchscreen);
                                destSett.initFromFile(sDestFile);

                                // Lock checks below read items from this object, so a push only
                                // overwrites central items that the central file itself leaves
                                // unlocked.
                                UserSettings containerForDeletedFolders = sourceIsTheRemoteFile ? sourceSett : destSett;

                                // Runs before the item loop so that both objects carry the same
                                // merged deleted-folders list and have already dropped the folders
                                // it names.
                                MergeAndRemoveDeletedFoldersList(sourceSett, destSett);

                                // sync. setting items
                                SettingItemBase[] setArr = sourceSett.getItemArray((int)RoleInfo.UserRole);
                                // A null array leaves setting items untouched, but folders and
                                // hotkeys below are still merged.
                                if (setArr != null)
                                {
                                    foreach (SettingItemBase item in setArr)
                                    {
                                        if (item is null) 
                                            continue;

                                        // Already merged by MergeAndRemoveDeletedFoldersList, so
                                        // copying it again would overwrite the union.
                                        if (item.ID == Constants.SettingIDs.DeletedFoldersList)
                                            continue;
                                        
                                        // The filter lock flows only from central to local. A pull
                                        // copies the whole item; a push never sends the local lock
                                        // to the central file.
                                        if (item.ID == Constants.SettingIDs.DeletedFoldersList || item.ID == Constants.SettingIDs.WL_FiltersLock)
                                        {
                                            if (item.ID == Constants.SettingIDs.WL_FiltersLock && sourceIsTheRemoteFile)
                                            {
                                                destSett.setItem(item);
                                            }
                                            continue;
                                        }

                                        // Filters get special handling because both sides may hold
                                        // encoded filter lists that differ.
                                        if (item.ID == Constants.SettingIDs.WL_Filters)
                                        {
                                            // sync. setting items: when remote filter list is saved differently 
                                            // from how it is saved locally, then we must decide which variant to use 
                                            // (if the filter lock is enabled) or merge the remote settings 
                                            // with the local ones (if the filter lock is disabled or on the remote side)
                                            var localFilters = destSett.getItem(Constants.SettingIDs.WL_Filters);
                                            // A pull always replaces the local filters with the
                                            // central item. A push whose central file has no
                                            // filters sends only the value. Every path below this
                                            // block is therefore a push into a central file that
                                            // already has filters.
                                            if (localFilters == null ||
                                                sourceIsTheRemoteFile)
                                            {
                                                // either the filters do not exist for the local user 
                                                // or the remote ones are taken as main
                                                if (sourceIsTheRemoteFile)
                                                {
                                                    destSett.setItem(item);
                                                }
                                                else
                                                {
                                                    destSett.setItem(Constants.SettingIDs.WL_Filters, item.Value);
                                                }
                                                continue;
                                            }

                                            // otherwise merge the remote filters with the local ones now
                                            var remoteFilters = destSett.getItem(Constants.SettingIDs.WL_Filters);
                                            var localFiltersLock = destSett.getItem(Constants.SettingIDs.WL_FiltersLock);

                                            FilterLockType filterLockType = FilterLockType.Enabled;
                                            // Without a lock item, or with a value that TryParse
                                            // cannot read, the central filters are left as they
                                            // are.
                                            if (localFiltersLock == null ||
                                                !Enum.TryParse(localFiltersLock.Value, out filterLockType))
                                            {
                                                continue;
                                            }
                                            switch (filterLockType)
                                            {
                                                // With the lock enabled, the pushed value overwrites
                                                // the destination filters outright.
                                                case FilterLockType.Enabled:
                                                    // the filters on the remote side must not be different
                                                    destSett.setItem(Constants.SettingIDs.WL_Filters, item.Value);
                                                    break;

                                                // Both disabled variants only carry the
                                                // default-filter choice over; the rest of the
                                                // destination filter list stays as it is.
                                                case FilterLockType.DisabledOnlyBasicFilters:// -> the same as for WL_FiltersLock.Disabled
                                                case FilterLockType.Disabled:
                                                    // the filters on the remote side may be different 
                                                    // from those that are already on the local side for the given user 
                                                    // but we take from the remote side ONLY the default filter value
                                                    // and propagate it into the local set

                                                    var lfs = new FilterList();
                                                    // lfs is decoded from the pushed item and rfs from
                                                    // the destination's stored filters.
                                                    var rfs = new FilterList();

                                                    // An empty value on either side counts as a broken
                                                    // list, and nothing is changed.
                                                    if (string.IsNullOrEmpty(item.Value)
                                                        || string.IsNullOrEmpty(remoteFilters.Value))
                                                    {
                                                        // some filter settings are broken - do not do anything then
                                                        continue;
                                                    }

                                                    // load filters from the remote and local sources
                                                    lfs.FromBase64(item.Value);
                                                    rfs.FromBase64(remoteFilters.Value);

                                                    // if the source filter list defines a default filter other than the quick filter
                                                    // AND the GUIDs mismatch AND the filter with that GUID exists on the destination side
                                                    // then we set the default filter GUID on the destination filter list and save it
                                                    if (lfs.DefaultFilter != lfs.QuickFilter
                                                        && (lfs.DefaultFilterGuid != rfs.DefaultFilterGuid)
                                                        && rfs.GetFilterByGuid(lfs.DefaultFilterGuid) != null)
                                                    {
                                                        rfs.DefaultFilterGuid = lfs.DefaultFilterGuid;

                                                        destSett.setItem(Constants.SettingIDs.WL_Filters, rfs.ToBase64());
                                                    }
                                                    break;

                                                // Any other lock value, None included, leaves the
                                                // destination filters unchanged.
                                                default:
                                                    break;
                                            }
                                            continue;
                                        }

                                        {
                                            // Generic items: the destination value is replaced
                                            // when the destination lacks the item, when pulling,
                                            // or when the central item exists and is unlocked. For
                                            // example, a pushed change to an item the central file
                                            // marks Locked is skipped.
                                            SettingItemBase additionalItem = destSett.getItem(item.ID);
                                            var remoteItem = containerForDeletedFolders.getItem(item.ID);

                                            // Pulls copy the whole item object; pushes copy only
                                            // the value into the destination's own item.
                                            if (additionalItem is null || sourceIsTheRemoteFile || (remoteItem is not null && !remoteItem.Locked))
                                            {
                                                if (sourceIsTheRemoteFile)
                                                    destSett.setItem(item);
                                                else
                                                    destSett.setItem(item.ID, item.Value);
                                            }
                                        }
                                    }
                                }

                                // sync. items for deleted folders
                                if (!sourceIsTheRemoteFile)
                                {
                                    // On a push, admin and system folders that the central file no
                                    // longer lists are removed from the local object. If any were
                                    // removed, that object is saved over the instance's settings
                                    // file, with errors only logged.
                                    if (DeleteRemovedFolders(sourceSett, containerForDeletedFolders))
                                    {
                                        if (!string.IsNullOrWhiteSpace(m_Instance.m_sSettingsFileSpec))
                                        {
                                            try
                                            {
                                                sourceSett.saveToFile(m_Instance.m_sSettingsFileSpec);
                                            }
                                            catch (Exception ex2)
                                            {
                                                Trace.LogError(ex2);
                                            }
                                        }
                                    }
                                }

                                // sync. folder items
                                {
                                    // Folder items follow the same rule as settings, but use the
                                    // central folder's LockedForCurrentUser flag. A central folder
                                    // created by the user never blocks the overwrite.
                                    FolderItem[] folderArr = sourceSett.getFolderItems();
                                    if (folderArr != null)
                                    {
                                        foreach (FolderItem item in folderArr)
                                        {
                                            if (item is null)
                                                continue;

                                            FolderItem additionalItem = destSett.getFolderItem(item.ID);
                                            FolderItem containerForDeletedFoldersItem = containerForDeletedFolders.getFolderItem(item.ID);

                                            if (additionalItem is null || sourceIsTheRemoteFile || (containerForDeletedFoldersItem is not null && (!containerForDeletedFoldersItem.LockedForCurrentUser || containerForDeletedFoldersItem.CreatedByAdmin == enFolderCreatedByAdmin.User)))
                                            {
                                                destSett.setFolderItem(item);
                                            }
                                        }
                                    }
                                }
                                // After a pull, the local object also loses admin or system
                                // folders that the central file no longer contains.
                                if (sourceIsTheRemoteFile)
                                {
                                    DeleteRemovedFolders(destSett, containerForDeletedFolders);
                                }
                                else
                                {
                                    // On a push, folders whose IDs are in the live deleted-folders
                                    // list are dropped from the central object, unless they are
                                    // locked for the current user. IDs are matched with exact,
                                    // case-sensitive string equality.
                                    if (m_Instance != null && m_Instance.m_sett is not null)
                                    {
                                        List<string> newDeletedFoldersIDs = m_Instance.m_sett.DeletedFoldersList;
                                        if (newDeletedFoldersIDs != null && newDeletedFoldersIDs.Count > 0)
                                        {
                                            FolderItem[] destFolderArr = destSett.getFolderItems();
                                            if (destFolderArr != null)
                                            {
                                                List<FolderItem> newDestFolderList = new List<FolderItem>();
                                                foreach (FolderItem item in destFolderArr)
                                                {
                                                    if (item is null)
                                                        continue;

                                                    if (!newDeletedFoldersIDs.Contains(item.ID) || item.LockedForCurrentUser)
                                                    {
                                                        newDestFolderList.Add(item);
                                                    }
                                                    
                                                }
                                                // Replaces the destination's folder set with the
                                                // filtered list.
                                                destSett.setAllFolderItems(newDestFolderList.ToArray(), true);
                                            }
                                        }
                                    }
                                }

                                // sync. hotkey items
                                {
                                    // Hotkeys are all or nothing. The override item's presence,
                                    // the direction and the central lock decide whether the
                                    // destination's whole hotkey set is replaced by the source's.
                                    SettingItemBase additionalItem = destSett.getItem(Constants.SettingIDs.WL_HotkeyOverrideSettingsItem);
                                    var remoteItem = containerForDeletedFolders.getItem(Constants.SettingIDs.WL_HotkeyOverrideSettingsItem);
                                    if (additionalItem is null || sourceIsTheRemoteFile || (remoteItem is not null && !remoteItem.Locked))
                                    {
                                        HotkeyItem[] itemArr = sourceSett.getAllHotkeyItems();
                                        destSett.setAllHotkeyItems(itemArr, true, (int)RoleInfo.UserRole);
                                    }
                                }

                                // Only the merge path writes the destination object; the CopyFile
                                // path copied the file directly.
                                destSett.saveToFile(sDestFile);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Both paths and the message are logged, and the failure does not reach the
                // caller.
                Trace.LogError(string.Format("Can't sync. user cfg. file from {0} to {1}", sSourceFile, sDestFile));
                Trace.LogError(ex.Message);
                return;
            }
        }

        /// <summary>
        /// If folder created by admin in source settings is not present in dest file anymore, it is removed from source settings
        /// </summary>
        private static bool DeleteRemovedFolders(UserSettings localSett, UserSettings remoteSett)
        {
            // Rebuilds the local folder list without the admin and system folders that are missing
            // remotely. It returns true when the count changed. Null arrays on either side return
            // false and change nothing.
            Trace.LogEnter("UserSettController", "DeleteRemovedFolders");

            FolderItem[] localSettAllFolders = localSett.getFolderItems();
            FolderItem[] remoteSettAllFolders = remoteSett.getFolderItems();

            if (localSettAllFolders is null || remoteSettAllFolders is null)
                return false;
          
            // Counted before filtering. Null entries, which are skipped and not re-added, also
            // count as a change. For example, 5 items with one null and one admin folder missing
            // remotely leave 3 items and return true.
            int localSettAllFoldersCount = localSettAllFolders.Length;
            List<FolderItem> localFolderItemList = new List<FolderItem>();

            foreach (FolderItem localFolderItem in localSettAllFolders)
            {
                if (localFolderItem is null)
                    continue;

                bool bFoundFolder = false;

                // Only Admin or System folders are candidates; user-created ones are always kept.
                // The flag starts as true ("drop") and turns false once a remote ID matches after
                // trimming and lowercasing.
                if (localFolderItem.CreatedByAdmin == enFolderCreatedByAdmin.Admin || localFolderItem.CreatedByAdmin == enFolderCreatedByAdmin.System)
                {
                    bFoundFolder = true;
                    foreach (FolderItem remoteFolderItem in remoteSettAllFolders)
                    {
                        if (remoteFolderItem is null)
                            continue;

                        if (remoteFolderItem.ID.Trim().ToLower() == localFolderItem.ID.Trim().ToLower())
                        {
                            bFoundFolder = false;
                            break;
                        }
                    }
                }

                // add only those folders that are not deleted
                if (!bFoundFolder)
                {
                    localFolderItemList.Add(localFolderItem);
                }
            }

            localSett.setAllFolderItems(localFolderItemList.ToArray(), true);
            // True whenever the rebuilt list is shorter than the original array.
            return (localSettAllFoldersCount != localFolderItemList.Count);
        }

        /// <summary>
        /// Merges source and destination deleted folders list and sets it to both setting objects without saving
        /// </summary>
        private static void MergeAndRemoveDeletedFoldersList(UserSettings sourceSett, UserSettings destSett)
        {
            // Puts the union of deleted folder IDs into both objects without saving. Null inputs
            // make it a no-op. A missing list item on either side counts as an empty string.
            Trace.LogEnter("UserSettController", "MergeAndRemoveDeletedFoldersList");

            if (sourceSett is null || destSett is null)
                return ;

            SettingItemBase deletedFolderSourceSetting = sourceSett.getItem(Constants.SettingIDs.DeletedFoldersList);
            SettingItemBase deletedFolderDestSetting = destSett.getItem(Constants.SettingIDs.DeletedFoldersList);

            string sourceDeletedFoldersList = deletedFolderSourceSetting is null ? "" : deletedFolderSourceSetting.Value;
            string destDeletedFoldersList = deletedFolderDestSetting is null ? "" : deletedFolderDestSetting.Value;

            // Merges the two comma-separated lists into one list of IDs.
            List<string> newFoldersDeletedList = StringHelper.MergeStringLists(sourceDeletedFoldersList, destDeletedFoldersList, ",", false);
            
            // The live instance's list is merged in only when an instance exists. During
            // initialize's pull m_Instance has already been cleared, so only the two files' lists
            // count there.
            if (m_Instance != null && m_Instance.m_sett is not null )
            {
                if (m_Instance.m_sett.DeletedFoldersList != null && m_Instance.m_sett.DeletedFoldersList.Count > 0 )
                {
                    newFoldersDeletedList = StringHelper.MergeStringLists(newFoldersDeletedList.ToArray(), m_Instance.m_sett.DeletedFoldersList.ToArray(), false);
                }
            }


            // The union is stored back as one comma-separated string, identical on both sides.
            string newDeletedFoldersList = string.Join(",", newFoldersDeletedList.ToArray());
            sourceSett.setItem(Constants.SettingIDs.DeletedFoldersList, newDeletedFoldersList);
            destSett.setItem(Constants.SettingIDs.DeletedFoldersList, newDeletedFoldersList);

            // Each object then drops the folders that the merged list marks as deleted.
            sourceSett.RemoveFoldersMarkedForDelete();
            destSett.RemoveFoldersMarkedForDelete();
        }

        /// <summary>
        /// Does nothing without an instance. Otherwise it tears the instance down, pushing to
        /// central only when the flag is true, then clears both statics. OriginalUserConfigFilePath
        /// is left unchanged.
        /// </summary>
        internal static void deinitialize(bool bQuitAfterPreLoad)
        {
            Trace.LogEnter("UserSettController", "deinitialize");

            if ( m_Instance == null) 
                return;

            m_Instance.deinitInstance(bQuitAfterPreLoad);

            m_quickAccess = null;
            m_Instance = null;
        }

        /// <summary>
        /// Both fire flags must be true. The two DeliveryController calls run before subscribers
        /// are notified, in that order.
        /// </summary>
        private static void OnUserSettingsChanged(UserSettingsChangedEventArgs e)
        {
            Trace.LogEnter("UserSettController", "OnUserSettingsChanged");

            if (_fireUserSettingsChanged && m_bFireUserSettingsChangedEvent)
            {
                DeliveryController.disableDeliveryTransfer();
                DeliveryController.enableDeliverySendNowIfPossible();

                if (UserSettingsChanged != null)
                {
                    UserSettingsChanged(e);
                }
            }
        }

        /// <summary>
        /// Only with a device reported connected and not third-party. After a Yes answer it reads
        /// the device settings, writes the active author profile name into keyword content (0, 0)
        /// and sends the settings back; any failure is logged and shown in a message box.
        /// </summary>
        internal void UpdateUserNameRelatedSettings()
        {
            Trace.LogEnter("UserSettController", "UpdateUserNameRelatedSettings");

            if (!DPMController.I.IsConnected || DPMController.I.IsThirdPartyDeviceConnected)
                return;

            // ask the user about the copy
            if (System.Windows.Forms.DialogResult.Yes == Zentevik.GALNENIA.SpeechExec.Worklist.Forms.FrmAskQuestion.showDialog(WLStrings.MESSAGE_TRANSFER_USER_NAME_TO_DPM))
            {
                try
                {
                    DPMController.I.DPM.TransferSettingsFromDevice();
                    DPMController.I.DPM.setKeywordContentString(0, 0, DPMController.I.Rules_ActiveAuthorProfileName);
                    DPMController.I.DPM.TransferSettingsToDevice();
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                    FormManager.MsgBox(WLStrings.MESSAGE_ERROR_WHEN_TRANSFERRING_USER_NAME_TO_DPM, WLStrings.MESSAGE_TITLE_DOWNLOAD_SETT_FROM_DPM , MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }                
        }

        /// <summary>
        /// While the dialog is open, its value is used, so unsaved edits count; otherwise the
        /// stored encrypted master password is returned.
        /// </summary>
        public string GetCurrentMasterPassword()
        {
            Trace.LogEnter("UserSettController", "GetCurrentMasterPassword");
            return (m_actFrmPreferences is null) ? QuickAccess.Encr_MasterPassword : m_actFrmPreferences.MasterPassword;
        }

        /// <summary>
        /// While the dialog is open, the dialog answers. Otherwise the saved profile's password is
        /// returned, or an empty string when no profile has that name.
        /// </summary>
        public string GetAuthorProfilePassword(string authorProfileName)
        {
            Trace.LogEnter("UserSettController", "GetAuthorProfilePassword");
            if (m_actFrmPreferences != null)
            {
                return m_actFrmPreferences.GetAuthorProfilePassword(authorProfileName);
            }
            else
            {
                AuthorProfile authorProfile = I.getAuthorProfile(authorProfileName);
                if (authorProfile != null)
                    return authorProfile.Password;

            }

            return string.Empty;
        }

        /// <summary>
        /// Set while the preferences dialog is open and null otherwise. The device connect and
        /// disconnect handlers write into it and are subscribed only for that window.
        /// </summary>
        private FrmPreferences m_actFrmPreferences;

        /// <summary>
        /// Opens the dialog on its default node.
        /// </summary>
        internal void showGeneralSettingsDialog()
        {
            Trace.LogEnter("UserSettController", "showGeneralSettingsDialog");
            showGeneralSettingsDialog(enGeneralSettingsNode.Default);
        }

        /// <summary>
        /// Runs the modal preferences dialog. OK saves and marks a change; Cancel restores toolbar
        /// visibilities and, if the warning flag changed, saves without an event. After OK or Apply
        /// the grid, filter, recording format, path watcher, adaptation manager and render mode are
        /// refreshed and the change event is raised.
        /// </summary>
        internal void showGeneralSettingsDialog(enGeneralSettingsNode genSettingsNode)
        {
            Trace.LogEnter("UserSettController", "showGeneralSettingsDialog");
            // A call from another thread is marshalled to the main form's thread with a blocking
            // Invoke, and this call returns without doing the work itself.
            if (FormManager.I.WLMain.InvokeRequired)
            {
                FormManager.I.WLMain.Invoke(new SpeechExec.Common.EventHandling.TemplatedVoidDelegate<enGeneralSettingsNode>(this.showGeneralSettingsDialog), genSettingsNode);
                return;
            }
            m_bSettingsChangedInDialog = false;

            FrmPreferences frmPref = null;

            // Captured before the dialog so save can detect an author profile change made inside
            // it.
            m_sUserNameBefore = QuickAccess.Rules_ActiveAuthorProfileName.ToLower();

            // Column order and hidden columns are captured here to decide afterwards whether the
            // grid needs its columns re-applied.
            string columnsOder = QuickAccess.WL_DictationListColumnsOrder;
            string hiddenColumns = QuickAccess.WL_HiddenDictationListColumnIDs;
            bool editPropertiesEnabled = QuickAccess.WL_DictationListColumnEditPropertiesEnabled;
            try
            {
                // The finally block below restores the default cursor even if building or showing
                // the dialog throws.
                WorklistMainClass.I.MainForm.Cursor = Cursors.WaitCursor;

                // The field is set before any handler can fire, because handlers such as
                // OnDPMConnected write through it.
                frmPref = new FrmPreferences();
                m_actFrmPreferences = frmPref;
                // The form is disposed when this block ends; the finally block then unregisters
                // its events and clears the field.
                using (frmPref)
                {
                    registerSettingsDialogEvents(frmPref);
                    frmPref.IsSRLicenseAvailable = QuickAccess.IsSrLicenseAvailable;
                    frmPref.IsDRLicenseAvailable = QuickAccess.IsDrLicenseAvailable;

                    // WebDrive Common panel visibility 
                    var wdSettingsController = ObjectFactory.GetInstance<WebDriveSettingsController>(false);
                    // The two WebDrive feature flags are read once and used both for the toolbar
                    // page and for the dialog's panels.
                    var transServiceVisible = wdSettingsController.IsTranscriptionServiceEnabled;
                    var raVisible = wdSettingsController.IsVoiceRecognitionEnabled;

                    // Stays null unless the lambda passed to TryCreate runs through. The release
                    // step at the end is skipped when it is null.
                    object toolbarCustomControl = null;
                    WpfHostHelper.TryCreate(() => toolbarCustomControl = createToolbarCustomizingControl(frmPref, transServiceVisible, raVisible));


                    // The device configuration is locked when the command line marks it protected.
                    frmPref.DPMConfigLocked = WorklistMainClass.CommandLineInfo.DPMProtected;

                    frmPref.AppType = WorklistMainClass.AppType;
                    frmPref.UserRole = RoleInfo.UserRole;

                    // These four property IDs are the criteria the dialog enables for this
                    // setting.
                    frmPref.EnabledCriteriaPropIdsForDpmSr = new List<string>() {
                        "Author" ,
                        "Worktype" ,
                        "Comments" ,
                        "Transcriptionist" };

                    // The label's trailing colons are trimmed so it can be used as a caption.
                    frmPref.ActiveAuthorProfileText   = WLStrings.LABEL_ACTIVE_AUTHOR_PROFILE.TrimEnd(':');
                    frmPref.SelectableColumns = FileListController.Instance.FilterableGridColumns;

                    // Default, and any value not listed, leave the dialog on its own start node.
                    // Filters uses a separate selector.
                    switch (genSettingsNode)
                    {
                        case enGeneralSettingsNode.Folders:
                            frmPref.SelectNodeAtNextShow(SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum.Folders);
                            break;

                        case enGeneralSettingsNode.DPM:
                            frmPref.SelectNodeAtNextShow(SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum.DPM);
                            break;

                        case enGeneralSettingsNode.DPMAdvSettings:
                            frmPref.SelectNodeAtNextShow(SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum.DPM_AdvSettings);
                            break;

                        case enGeneralSettingsNode.FootControl:
                            frmPref.SelectNodeAtNextShow(SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum.FootControl);
                            break;

                        case enGeneralSettingsNode.SpeechMike:
                            frmPref.SelectNodeAtNextShow(SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum.SpeechMike);
                            break;

                        case enGeneralSettingsNode.Filters:
                            frmPref.selectFiltersAtNextShow();
                            break;

                        case enGeneralSettingsNode.SoundsAndAudioDevices:
                            frmPref.SelectNodeAtNextShow(SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum.SoundsAndAudioDevices);
                            break;
                        case enGeneralSettingsNode.SR:
                            frmPref.SelectNodeAtNextShow(SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum.SR);
                            break;
                        case enGeneralSettingsNode.SR_DragonAndSpeechLive:
                            frmPref.SelectNodeAtNextShow(SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum.SR_DragonAndSpeechLive);
                            break;
                        case enGeneralSettingsNode.SR_Troubleshooting:
                            frmPref.SelectNodeAtNextShow(SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum.SR_Troubleshooting);
                            break;
                        case enGeneralSettingsNode.SpeechAirDownload:
                            frmPref.SelectNodeAtNextShow(SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum.DeliverySpeechAirDownload);
                            break;
                        case enGeneralSettingsNode.SpeechOneDeviceConfig:
                            frmPref.SelectNodeAtNextShow(SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum.DeliverySpeechOneDeviceConfig);
                            break;
                    }

                    // Also fills the form's VisDictationProperties; the returned list feeds the
                    // command-line property selector.
                    List<string> selectableDictPropsForCommandLine = setupVisibleDictProps(frmPref);

                    frmPref.IsWebDriveEnabled = wdSettingsController.IsWebDriveEnabled;
                    frmPref.IsTranscriptionServiceEnabled = transServiceVisible;
                    frmPref.IsVoiceRecognitionEnabled = raVisible;

                    // The dialog is given the live settings object through SettingsObject.
                    frmPref.SettingsObject = I.SettingsObject;
                    frmPref.SelectableDictPropsForCommandLine = selectableDictPropsForCommandLine.ToArray();

                    SettingItemBase purgeNowEn = I.SettingsObject.getItem(Constants.SettingIDs.WL_PurgeManuallyEnabled);
                    // Enabled when the item exists and is unlocked, or when the stored value is
                    // true. For example, a locked item whose value is true still enables the
                    // button.
                    frmPref.PurgeNowEnabled = ((purgeNowEn != null && !purgeNowEn.Locked) || QuickAccess.WL_PurgeManuallyEnabled);

                    frmPref.DialupProfiles = DeliveryUIHelper.I.SystemDialupProfiles;

                    // A view-protected start also locks the folder configuration.
                    if (WorklistMainClass.CommandLineInfo.ViewProtected)
                    {
                        frmPref.FolderConfigLocked = true;
                    }

                    frmPref.FolderIcons = FolderTreeController.getFolderIcons();

                    // Snapshot used after a cancel to detect whether the dialog changed this flag.
                    bool bOldSRShowDragonAAWarning = I.getBoolItem(Constants.SettingIDs.SR_ShowDragonAAWarning).BoolValue;

                    frmPref.IsDpmConnected = DPMController.I.DPM.IsConnected;
                    frmPref.DpmConnectionStatus = DPMController.I;
                    frmPref.WorklistFunctionality = new Helpers.WorklistFunctionality();
                    // Taken right before the modal call so that Cancel can restore it.
                    _currentToolbarVisibilities = WorklistMainClass.I.MainToolbarVM.CurrentVisibilities;
                    // Modal, owned by the top-most form; only OK saves here. Apply saves
                    // separately through onPrefFormApplyClicked.
                    if (System.Windows.Forms.DialogResult.OK == frmPref.ShowDialog(FormManager.I.TopMostForm))
                    {
                        // The save fires normally; the explicit change event is raised further
                        // down, after the refresh steps.
                        save(frmPref, true);
                        m_bSettingsChangedInDialog = true;
                    }
                    else
                    {
                        // Cancel puts the toolbar back as it was when the dialog opened, or at the
                        // last Apply.
                        WorklistMainClass.I.MainToolbarVM.CurrentVisibilities = _currentToolbarVisibilities;

                        // If only this flag changed, the file is saved without raising the change
                        // event.
                        bool bCurrentSRShowDragonAAWarning = ((BoolSettingItem)frmPref.SettingsObject.getItem(Constants.SettingIDs.SR_ShowDragonAAWarning)).BoolValue;
                        if (bOldSRShowDragonAAWarning != bCurrentSRShowDragonAAWarning)
                            I.save(false);
                    }

                    // Clears the toolbar page's DataContext so it no longer references the view
                    // model.
                    if (toolbarCustomControl != null)
                        releaseToolbarCustomizingControl(toolbarCustomControl);
                    toolbarCustomControl = null;

                    // Runs after OK, and also after Apply followed by Cancel, since Apply sets the
                    // flag too.
                    if (m_bSettingsChangedInDialog)
                    {
                        UserCustomStringsController.I.Enabled = getBoolItem(Constants.SettingIDs.Dict_CustomStringPropValuesEnabled).BoolValue;

                        // update the column order and visibilities
                        if (columnsOder != QuickAccess.WL_DictationListColumnsOrder || hiddenColumns != QuickAccess.WL_HiddenDictationListColumnIDs)
                        {
                            // Column changes are re-applied only when order or hidden IDs changed.
                            // For example, order "A,B,C" with "B" hidden makes A visible at
                            // position 1, B hidden and C visible at position 2. Position watching
                            // is off around the update.
                            GridControllerBase controllerFileList = MainGridController.ActiveController;
                            if (controllerFileList != null)
                            {
                                controllerFileList.watchColPosChanges(false);

                                List<string> colsOrder = new List<string>();
                                List<string> hiddenCols = new List<string>();

                                colsOrder.AddRange(QuickAccess.WL_DictationListColumnsOrder.Split(','));
                                hiddenCols.AddRange(QuickAccess.WL_HiddenDictationListColumnIDs.Split(','));

                                int visiblePos = 1;
                                foreach (string colID in colsOrder)
                                {
                                    controllerFileList.setColumnVisibility(colID, !hiddenCols.Contains(colID));
                                    if (!hiddenCols.Contains(colID))
                                    {
                                        controllerFileList.setColumnVisiblePosition(colID, visiblePos);
                                        visiblePos++;
                                    }
                                }

                                controllerFileList.watchColPosChanges(true);
                            }
                        }

                        // The default filter is re-applied only when the lock is Enabled or None.
                        // Other lock values leave the current filter as it is.
                        FilterLockType filterLockType = FilterLockType.Enabled;
                        filterLockType = this.GetFilterLockType();
                        UICommon.Filtering.GridFilter defFilter = null;
                        if (filterLockType == FilterLockType.Enabled || filterLockType == FilterLockType.None)
                        {
                            defFilter = this.getDefaultFilter();
                            if (defFilter != null)
                            {
                                StringCollection numericCols = new StringCollection();
                                var filterStr = UICommon.Filtering.GridFilterStringFactory.createGridFilterString(defFilter, FileListController.Instance.FilterableGridColumns, ref numericCols);
                                FolderDSManager.I.setFileListFilter(defFilter, filterStr);

                                FunctionalityController.enableFunctionality(SpeechExec.Worklist.FunctionalityManagement.FunctionalityID.MNU_VIEW_FILTERED_VIEW);
                                MainToolbarController.setStateToolAdditionalText(FunctionalityManagement.FunctionalityID.MNU_VIEW_FILTERED_VIEW, defFilter.Name, true);
                            }
                            else
                            {
                                // Without a default filter, the list filter is cleared with an
                                // empty string and the filtered-view menu is disabled with its
                                // extra text removed.
                                FolderDSManager.I.setFileListFilter(defFilter, "");

                                FunctionalityController.disableFunctionality(SpeechExec.Worklist.FunctionalityManagement.FunctionalityID.MNU_VIEW_FILTERED_VIEW);
                                MainToolbarController.setStateToolAdditionalText(FunctionalityManagement.FunctionalityID.MNU_VIEW_FILTERED_VIEW, "", false);
                            }
                        }

                        // Locked-by state values are re-applied to the folder data after the
                        // settings change.
                        FolderDSManager.I.reapplyLockedByStateValues();

                        // The custom recording format is taken from the saved WAV audio format
                        // setting.
                        PlayRecController.I.AudioSettings_CustomRecordingFormat = QuickAccess.NewDict_WAVAudioFormatBinary.WaveFormatEX;

                        // The path watcher is restarted with the trimmed path only when both auto
                        // download and manual path assignment are on; otherwise it is stopped.
                        // Nothing happens when no watcher exists.
                        if (SpeechExec.DPMPathWatcher.DPMPathWatcher.I != null)
                        {
                            if (QuickAccess.DPM_AutoDownloadEnabled && QuickAccess.DPM_AssignPathManuallyEnabled)
                            {
                                SpeechExec.DPMPathWatcher.DPMPathWatcher.I.DPMPath = QuickAccess.DPM_ManuallyAssignedPath.Trim();
                                SpeechExec.DPMPathWatcher.DPMPathWatcher.I.Start();
                            }
                            else
                            {
                                SpeechExec.DPMPathWatcher.DPMPathWatcher.I.Stop();
                            }
                        }

                        // The adaptation manager is re-initialized after the settings change.
                        WorklistMainClass.InitAdaptationManager();

                        // The render mode is applied through WpfHostHelper.TryCreate, like the
                        // toolbar page.
                        WpfHostHelper.TryCreate(setWpfRenderMode);

                        // The event carries the dialog's flags for folder and manual device path
                        // changes so listeners can limit their refresh.
                        OnUserSettingsChanged(new UserSettingsChangedEventArgs()
                        {
                            FolderSettingsChanged = frmPref.FolderSettingsChanged,
                            DpmManualPathSettingsChanged = frmPref.DpmManualPathSettingsChanged
                        });
                    }
                }

                // Focus returns to the main form after the dialog closes.
                WorklistMainClass.I.MainForm.Focus();
            }
            finally
            {
                // Events are unregistered even when an exception ended the dialog, so device
                // handlers cannot reach a disposed form.
                if (frmPref != null)
                {
                    unregisterSettingsDialogEvents(frmPref);
                    frmPref = null;
                }
                // Cleared after unregistering, so GetCurrentMasterPassword and
                // GetAuthorProfilePassword fall back to saved values again.
                m_actFrmPreferences = null;

                // A collection is forced after the dialog's resources are released.
                WorklistMainClass.forceGC(true);

                WorklistMainClass.I.MainForm.Cursor = Cursors.Default;
            }
        }

        /// <summary>The preferences' toolbar customizing page (WPF) over the main toolbar's visibilities; returns the control.</summary>
        private static object createToolbarCustomizingControl(FrmPreferences frmPref, bool transServiceVisible, bool raVisible)
        {
            // The view model starts from the main toolbar's default visibilities and the two
            // feature flags. It shares the toolbar's Groups collection rather than building its
            // own.
            var toolbarCustomControl = new ToolbarCustomizingControl();

            // Sharing Groups means the page works on the same group objects the main toolbar uses.
            var toolbarCustomVM = new ToolbarCustomizingVM(WorklistMainClass.I.MainToolbarVM.DefaultVisibilities, transServiceVisible, raVisible)
            {
                Groups = WorklistMainClass.I.MainToolbarVM.Groups
            };
            toolbarCustomControl.DataContext = toolbarCustomVM;

            frmPref.ToolbarCustomizingControl = toolbarCustomControl;
            return toolbarCustomControl;
        }

        /// <summary>
        /// Only clears the DataContext; the caller must pass the object created by
        /// createToolbarCustomizingControl, or the cast throws.
        /// </summary>
        private static void releaseToolbarCustomizingControl(object toolbarCustomControl)
        {
            ((ToolbarCustomizingControl)toolbarCustomControl).DataContext = null;
        }

        /// <summary>
        /// Sets the process-wide WPF render mode: software-only when the setting is true, default
        /// otherwise.
        /// </summary>
        private static void setWpfRenderMode()
        {
            // because of Terminal Server problem
            RenderOptions.ProcessRenderMode = (QuickAccess.WL_UseSoftwareRendererForWPF ? RenderMode.SoftwareOnly : RenderMode.Default);
        }

        /// <summary>
        /// Builds the dialog's property check list and returns the IDs offered for the command
        /// line.
        /// </summary>
        private static List<string> setupVisibleDictProps(FrmPreferences frmPref)
        {
            List<string> selectableDictPropsForCommandLine = new List<string>();
            List<VisPropCheckItem> visDictationProperties = new List<VisPropCheckItem>();

            // Each dictation property becomes a check item. The Delivery property adds a second
            // item, WL_HASDELIVERYINFO, with the same display name.
            foreach (IDictationPropertyInformation dictPropInfo in DictContWrapper.AllDictPropInfos)
            {
                visDictationProperties.Add(new VisPropCheckItem(dictPropInfo.PropertyIdentifier, dictPropInfo.DisplayName));

                if (dictPropInfo.PropertyIdentifier == "Delivery")
                {
                    visDictationProperties.Add(new VisPropCheckItem("WL_HASDELIVERYINFO", dictPropInfo.DisplayName));
                }

                // Only STRING and INTEGER properties that are not on the workflow's unsupported
                // list are offered for the command line. For example, a supported STRING property
                // is added to both lists.
                if (!Worklist.Workflow.WorkflowManager.NotSupportedDictPropsForCommandLine.Contains(dictPropInfo.PropertyIdentifier))
                {
                    if ((dictPropInfo.Type == enBasicTypes.STRING) ||
                        (dictPropInfo.Type == enBasicTypes.INTEGER))
                    {
                        selectableDictPropsForCommandLine.Add(dictPropInfo.PropertyIdentifier);
                    }
                }
            }

            // Eight fixed grid columns are appended, with captions looked up in the Worklist
            // string resources.
            List<string> newCols = new List<string>();
            newCols.Add("WL_LOCKED");
            newCols.Add("WL_HASSPECINSTR");
            newCols.Add("WL_EXTENSION");
            newCols.Add("WL_FILENAME");
            newCols.Add("WL_FILEPATH");
            newCols.Add("WL_DICTLENGTHSECONDS");
            newCols.Add("WL_MAIN_DOCUMENT_EXTENSION");
            newCols.Add("WL_RESTRICTION");

            foreach(string newCol in newCols)
            {
                visDictationProperties.Add(new VisPropCheckItem(newCol, UICommon.UIHelper.GridHelper.getGridDBColumnCaption(WLStrings.ResourceManager, newCol)));
            }

            // Written onto the form here rather than returned.
            frmPref.VisDictationProperties = visDictationProperties.ToArray();

            return selectableDictPropsForCommandLine;
        }

        /// <summary>
        /// Only writes a trace entry; it has no other effect.
        /// </summary>
        private void LoadTemplateSettings()
        {
            Trace.LogEnter("UserSettController", "LoadTemplateSettings");
        }

        /// <summary>
        /// Handles the dialog's request to sync a profile to the device. It checks for exactly one
        /// device, rejects third-party devices and an active author PIN list, then asks for
        /// confirmation. After confirming it checks the device again and writes the author name
        /// from e.Str into keyword 1.
        /// </summary>
        private void _frmPref_SynchronizeDpm(object sender, Zentevik.GALNENIA.SpeechExec.UICommon.StringEventArg e)
        {
            Trace.LogEnter("UserSettController", "_frmPref_SynchronizeDpm");

            // The two message strings are passed so the check can use them for the no-device and
            // too-many-devices cases.
            if (!DPMController.I.isOnlyOneDPMConnected(WLStrings.ERROR_DPM_IS_NOT_CONNECTED, WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES))
                return;

            if (DPMController.I.IsThirdPartyDeviceConnected)
            {
                FormManager.MsgBox(WLStrings.MESSAGE_ERROR_THIRD_PARTY_DEVICE_IS_NOT_SUPPORTED, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if(DPMController.I.IsAuthorPinListUsed)
            {
                 FormManager.MsgBox(WLStrings.TEXT_CANNOT_SYNC_PROFILE_AUTHOR_PIN_LIST_USED, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                 return;
             }

            try
            {
                // The same numbers serve as button IDs and as ShowDialog results, so a yes click
                // returns 0.
                int yesValue = 0;
                const int noValue = 1;

                // The task dialog is disposed when this block ends, before the device is touched.
                using (global::SpeechExec.Core.UI.WinForms.Forms.FrmTaskDialog dialog = new global::SpeechExec.Core.UI.WinForms.Forms.FrmTaskDialog())
                {
                    dialog.Title = CommonStrings.WARNING;
                    dialog.Message = WLStrings.WARNING_ARE_YOU_WANT_TO_SYNC_DPM;
                    dialog.Icon = SystemIcons.Warning;

                    dialog.SetButtonOptions(yesValue, WLStrings.TEXT_SYNCHRONIZE, WLStrings.TEXT_DPM_WILL_SYNC_SP_RECO_PROFILE, yesValue, null);
                    dialog.SetButtonOptions(noValue, WLStrings.TEXT_DO_NOT_SYNCHRONIZE, WLStrings.TEXT_KEEPS_CUR_SETTINGS, noValue, null);

                    dialog.IsCancelable = true;
                    dialog.NeedAdminPrivileges = false;
                    // Yes is preselected. Any other result, including a cancel, ends without
                    // syncing.
                    dialog.SelectButton(yesValue);

                    if (dialog.ShowDialog() != yesValue)
                        return;
                }

                // Checked again after the dialog closes, since the device state can change while
                // the question is open.
                if (!DPMController.I.isOnlyOneDPMConnected(WLStrings.ERROR_DPM_IS_NOT_CONNECTED, WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES))
                    return;

                String authorName = e.Str;
                // The author name is written with both boolean flags set to true.
                DPMController.I.DPM.DeviceSettings.ModifyKeyword1(authorName, true, true);

                MessageBox.Show(WLStrings.TEXT_THE_PROFILE_HAS_BEEN_SYNCHRONIZED, WLStrings.TITLE_DPM_SYNCHRONIZATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported in one generic error box.
                Trace.LogError(ex);
                MessageBox.Show(WLStrings.ERROR_DURING_DPM_SYNCHRO, FormManager.I.TopMostForm.Title,  MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Vetoes connecting a new source when a third-party device is attached by setting the
        /// event argument's Value to true. e must be an EventArg&lt;bool&gt;, or the cast throws.
        /// </summary>
        private void OnCreateSourceForDpm(object sender, EventArgs e)
        {
            Trace.LogEnter("UserSettController", "OnCreateSourceForDpm");

            if (DPMController.I.IsThirdPartyDeviceConnected)
            {
                FormManager.MsgBox(WLStrings.MESSAGE_ERROR_THIRD_PARTY_DEVICE_IS_NOT_SUPPORTED, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ((SpeechExec.Core.EventHandling.EventArg<bool>)e).Value = true; // cancel the connection of a new source to DPM
            }
        }
        #region Register and Unregister Events

        /// <summary>
        /// Wires the dialog's buttons to handlers on this controller and on several helper
        /// singletons. The two device events live on DPMController.I.DPM, outside the form, so they
        /// must be removed in the finally block.
        /// </summary>
        private void registerSettingsDialogEvents(FrmPreferences frmPref)
        {
            Trace.LogEnter("UserSettController", "registerSettingsDialogEvents");

            frmPref.SynchronizeDpm += _frmPref_SynchronizeDpm;
            frmPref.CreateSourceForDpm += OnCreateSourceForDpm;
            frmPref.EditDeliveryProfile += Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.DeliveryUIHelper.I.genericEditDeliveryProfile;
            frmPref.EditEmailContents += Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.DeliveryUIHelper.I.genericEditEmailContents;
            frmPref.PurgeNowButtonClicked += Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.PurgeHelper.startPurge;
            frmPref.EditUserDefaultDictationProperties += Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.UserDefaultPropertiesHelper.I.OnEditUserDefaultDictationProperties;
            frmPref.EditPlayRecUserLabels += Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.PlayRecUserLabelsHelper.I.OnSelectDictationProperties;
            frmPref.EditRenameByDictationProperties += Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.RenameByDictPropsHelper.I.OnEditRenameByDictationProperties;
            frmPref.EditCreateFinishedSubfolderPropertiesIDs += Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.CreateFinishedSubfoldersByDictPropsConfigHelper.I.OnSelectDictationProperties;
            frmPref.EditAutoReusedDictationPropertiesIDs += Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.AutoReusedDictPropsConfigHelper.I.OnSelectDictationProperties;
            frmPref.CheckDPMUpdateNowButtonClicked += new SpeechExec.UICommon.Controls.SettingsClasses.SWUpdaterConfigurationEventHandler(onPrefCheckDPMUpdateNowButtonClicked);
            frmPref.ConfigureDPMPinCodeButtonClicked += new EventHandler(onPrefConfigureDPMPinCodeButtonClicked);
            frmPref.ConfigureDPMPukCodeButtonClicked += new EventHandler(onPrefConfigureDPMPukCodeButtonClicked);
            frmPref.DPMRelatedConfiguration += new SpeechExec.UICommon.Controls.SettingsClasses.DPMRelatedConfigurationEventHandler(onPrefDPMRelatedConfiguration);
            frmPref.MasterPasswordChanged += new SpeechExec.UICommon.Controls.SettingsClasses.MasterPassword2AuthorProfileEventHandler(onPrefMasterPasswordChanged);
            frmPref.EditBarcodeTargetPropertiesIDs += Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.ScanBarcodeToDictPropsHelper.I.OnSelectDictationProperties;
            frmPref.EditDictationPropertiesVisibilityAndOrder += Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationPropertiesVisibilityAndOrder;
            frmPref.EditDictationListColumnsVisibilityAndOrder += Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationListColumnsVisibilityAndOrder;
            frmPref.ApplyClicked += onPrefFormApplyClicked;
            frmPref.CheckSpeechExecUpdateNowButtonClicked += new SpeechExec.UICommon.Controls.SettingsClasses.SWUpdaterConfigurationEventHandler(onPrefCheckSpeechExecUpdateNowButtonClicked);
            frmPref.SpeechMikeRelatedConfiguration += new SpeechExec.UICommon.Controls.SettingsClasses.SpeechMikeRelatedConfigurationEventHandler(onPrefSpeechMikeRelatedConfiguration);
            frmPref.SoundsAndAudioDevicesPropertiesLinkLabelClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(onPrefSoundsAndAudioDevicesPropertiesLinkLabelClicked);
            frmPref.DPMDeviceReset += onPrefDPMDeviceReset;
            frmPref.GetTreeNodeImage += OnPrefGetTreeNodeImage;

            // These handlers write into m_actFrmPreferences, so they must not stay subscribed
            // after the dialog closes.
            DPMController.I.DPM.DeviceConnected += OnDPMConnected;
            DPMController.I.DPM.DeviceDisconnected += OnDPMDisconnected;
        }

        /// <summary>
        /// Unregister all events associated with the settings dialog.
        /// </summary>
        private void unregisterSettingsDialogEvents(FrmPreferences frmPref)
        {
            Trace.LogEnter("UserSettController", "unregisterSettingsDialogEvents");
            // Each removal has its own empty catch so that one failing removal does not skip the
            // rest.
            try
            {
                frmPref.SynchronizeDpm -= _frmPref_SynchronizeDpm;
            }
            catch { }

            try
            {
                frmPref.CreateSourceForDpm -= OnCreateSourceForDpm;
            }
            catch { }

            try
            {
                frmPref.EditDeliveryProfile -= SpeechExec.Worklist.Helpers.DeliveryUIHelper.I.genericEditDeliveryProfile;
            }
            catch { }
            try
            {
                  frmPref.EditEmailContents -= SpeechExec.Worklist.Helpers.DeliveryUIHelper.I.genericEditEmailContents;
            }
            catch { }
            try
            {
                 frmPref.EditUserDefaultDictationProperties -= SpeechExec.Worklist.Helpers.UserDefaultPropertiesHelper.I.OnEditUserDefaultDictationProperties;
            }
            catch { }
            try
            {
                frmPref.EditRenameByDictationProperties -= Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.RenameByDictPropsHelper.I.OnEditRenameByDictationProperties;
            }
            catch { }
            try
            {
                  frmPref.EditPlayRecUserLabels -= SpeechExec.Worklist.Helpers.PlayRecUserLabelsHelper.I.OnSelectDictationProperties;
            }
            catch { }
            try
            {
                   frmPref.PurgeNowButtonClicked -= Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.PurgeHelper.startPurge;
            }
            catch { }
            try
            {
                   frmPref.EditCreateFinishedSubfolderPropertiesIDs -= SpeechExec.Worklist.Helpers.CreateFinishedSubfoldersByDictPropsConfigHelper.I.OnSelectDictationProperties;
            }
            catch { }
            try
            {
                frmPref.EditAutoReusedDictationPropertiesIDs -= SpeechExec.Worklist.Helpers.AutoReusedDictPropsConfigHelper.I.OnSelectDictationProperties;
            }
            catch { }
            try
            {
                 frmPref.CheckDPMUpdateNowButtonClicked -= onPrefCheckDPMUpdateNowButtonClicked;
            }
            catch { }
            try
            {
                   frmPref.ConfigureDPMPinCodeButtonClicked -= onPrefConfigureDPMPinCodeButtonClicked;
            }
            catch { }
            try
            {
                   frmPref.ConfigureDPMPukCodeButtonClicked -= onPrefConfigureDPMPukCodeButtonClicked;
            }
            catch { }
            try
            {
                   frmPref.DPMRelatedConfiguration -= onPrefDPMRelatedConfiguration;
            }
            catch { }
            try
            {
                   frmPref.MasterPasswordChanged -= onPrefMasterPasswordChanged;
            }
            catch { }
            try
            {
                   frmPref.EditBarcodeTargetPropertiesIDs -= Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.ScanBarcodeToDictPropsHelper.I.OnSelectDictationProperties;
            }
            catch { }
            try
            {
                frmPref.EditDictationPropertiesVisibilityAndOrder -= Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationPropertiesVisibilityAndOrder;
            }
            catch { }
            try
            {
                frmPref.EditDictationListColumnsVisibilityAndOrder -= Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationListColumnsVisibilityAndOrder;
            }
            catch { }
            try
            {
                frmPref.ApplyClicked -= onPrefFormApplyClicked;
            }
            catch { }
            try
            {
                frmPref.CheckSpeechExecUpdateNowButtonClicked -= onPrefCheckSpeechExecUpdateNowButtonClicked;
            }
            catch { }
            try
            {
                frmPref.SpeechMikeRelatedConfiguration -= onPrefSpeechMikeRelatedConfiguration;
            }
            catch { }
            try
            {
                frmPref.SoundsAndAudioDevicesPropertiesLinkLabelClicked -= onPrefSoundsAndAudioDevicesPropertiesLinkLabelClicked;
            }
            catch { }
            try
            {
                 frmPref.DPMDeviceReset -= onPrefDPMDeviceReset;
            }
            catch { }

            try
            {
                DPMController.I.DPM.DeviceConnected -= OnDPMConnected;
            }
            catch { }

            try
            {
                DPMController.I.DPM.DeviceDisconnected -= OnDPMDisconnected;
            }
            catch { }
        }

        /// <summary>
        /// Updates the open dialog's connection state; it is subscribed only while the dialog is
        /// open.
        /// </summary>
        public void OnDPMConnected(long id)
        {
            Trace.LogEnter("UserSettController", "OnDPMConnected");
            m_actFrmPreferences.IsDpmConnected = true;
        }

        /// <summary>
        /// Clears the open dialog's connection state; it is subscribed only while the dialog is
        /// open.
        /// </summary>
        public void OnDPMDisconnected(long id)
        {
            Trace.LogEnter("UserSettController", "OnDPMDisconnected");
            m_actFrmPreferences.IsDpmConnected = false;
        }
        #endregion

        #region Save and Load Settings

        /// <summary>
        /// Same as save(null, true): no dialog and events allowed.
        /// </summary>
        internal void save()
        {
            Trace.LogEnter("UserSettController", "save");
            save((FrmPreferences)null);
        }

        /// <summary>
        /// No dialog; the flag controls change events raised while the save runs.
        /// </summary>
        internal void save(bool fireUserSettingsChanged)
        {
            Trace.LogEnter("UserSettController", "save", "{0}", fireUserSettingsChanged);
            save(null, fireUserSettingsChanged);
        }

        /// <summary>
        /// Dialog save with events allowed; the dialog enables the author profile check.
        /// </summary>
        internal void save(FrmPreferences frmPref)
        {
            Trace.LogEnter("UserSettController", "save");
            save(frmPref, true);
        }

        /// <summary>
        /// save raises no event itself; the flag only suppresses OnUserSettingsChanged calls made
        /// while it runs. It also refreshes the autostart registry entry and toolbar state. The
        /// file is written only when a path is set, and a push to the central directory follows
        /// either way.
        /// </summary>
        internal void save(FrmPreferences frmPref, bool fireUserSettingsChanged)
        {
            Trace.LogEnter("UserSettController", "save", "{0}", fireUserSettingsChanged);
            try
            {
                // The toolbar snapshot is refreshed so that a later Cancel restores this saved
                // state.
                if (WorklistMainClass.I.MainToolbarVM is not null)
                    _currentToolbarVisibilities = WorklistMainClass.I.MainToolbarVM.CurrentVisibilities;

                _fireUserSettingsChanged = fireUserSettingsChanged;
                updateAutoStartSettingsInRegistry();
                UpdateToolbarItemTextVisibility();
                UpdateToolbarItemVisibilityXml();

                // deinitInstance sets the path to "", so a save after teardown does not write the
                // local file.
                if (m_sSettingsFileSpec != "")
                {
                    // The profile check runs only for dialog saves. After the prompt, the snapshot
                    // is updated so a second Apply with the same name does not prompt again.
                    if (frmPref != null && m_sUserNameBefore != null && !StringHelper.compare(m_sUserNameBefore, QuickAccess.Rules_ActiveAuthorProfileName, true))
                    {
                        UpdateUserNameRelatedSettings();
                        FolderDSManager.I.reapplyLockedByStateValues();
                        m_sUserNameBefore = QuickAccess.Rules_ActiveAuthorProfileName.ToLower();
                    }

                    // Marks the roles as created for the current role ID before the file is
                    // written.
                    m_sett.setItem(Constants.SettingIDs.User_RolesCreated, "true", m_sett.RoleID);
                    m_sett.saveToFile(m_sSettingsFileSpec);
                }

                // The push runs under the sync lock and merges the file just written into the
                // central copy.
                synchronizeToRemoteUserConfigFile();
            }
            finally
            {
                // Restored unconditionally so that later events are not left suppressed.
                _fireUserSettingsChanged = true;
            }
        }

        /// <summary>
        /// Changes the toolbar text visibility and lays out again only when the setting differs
        /// from the current toolbar state.
        /// </summary>
        private void UpdateToolbarItemTextVisibility()
        {
            Trace.LogEnter("UserSettController", "UpdateToolbarItemTextVisibility");
            if (WorklistMainClass.I.MainToolbarVM is not null &&
                WorklistMainClass.I.MainToolbarVM.IsToolbarButtonTextVisible != QuickAccess.WL_ToolbarDisplayToolbarItemText)
            {
                WorklistMainClass.I.MainToolbarVM.IsToolbarButtonTextVisible = QuickAccess.WL_ToolbarDisplayToolbarItemText;

                PerformMainToolbarLayoutInMainThread();
            }
        }

        /// <summary>
        /// When called off the UI thread, it re-invokes itself through a blocking Invoke and
        /// returns; the layout then happens on the form's thread. Nothing happens without a normal
        /// main form.
        /// </summary>
        private void PerformMainToolbarLayoutInMainThread()
        {
            Trace.LogEnter("UserSettController", "PerformMainToolbarLayoutInMainThread");
            if (WorklistMainClass.I.NormalMainForm != null)
            {
                if (WorklistMainClass.I.NormalMainForm.IsInvokeRequired)
                {
                    WorklistMainClass.I.NormalMainForm.Invoke((Action)this.PerformMainToolbarLayoutInMainThread);
                    return;
                }

                WorklistMainClass.I.NormalMainForm.MainToolbarHost.PerformLayout();
            }
        }

        /// <summary>
        /// Writes the toolbar's groups into m_sett; the saveToFile that follows in save persists
        /// them.
        /// </summary>
        private void UpdateToolbarItemVisibilityXml()
        {
            Trace.LogEnter("UserSettController", "UpdateToolbarItemVisibilityXml");
            if (WorklistMainClass.I != null && WorklistMainClass.I.MainToolbarVM is not null)
            {
                ToolbarSettings toolbarSettings = new ToolbarSettings();
                toolbarSettings.SetToolbarSettings(m_sett, WorklistMainClass.I.MainToolbarVM.Groups);
            }
        }

        #endregion

        #region Settings Related Functions

        /// <summary>
        /// Pass-through to m_sett; it and its sibling getters throw NullReferenceException before
        /// initInstance has set m_sett.
        /// </summary>
        internal FolderItem getFolderItem(string sID)
        {
            Trace.LogEnter("UserSettController", "getFolderItem", "{0}", sID);
            return m_sett.getFolderItem(sID);
        }
        internal FolderItem getFolderItem(FolderType folderType)
        {
            Trace.LogEnter("UserSettController", "getFolderItem");
            return m_sett.getFolderItem(folderType);
        }
        internal HotkeyItem[] getAllHotkeyItems()
        {
            Trace.LogEnter("UserSettController", "getAllHotkeyItems");
            return m_sett.getAllHotkeyItems();
        }

        /// <summary>
        /// Decodes the stored binding table. Any exception, such as a missing item or bad Base64,
        /// yields a new empty table; a decoded object of another type yields null through the as
        /// cast.
        /// </summary>
        internal DSUserData.DragonCommandBindingDataTable getDragonCommandBindings()
        {
            Trace.LogEnter("UserSettController", "getDragonCommandBindings");

            DSUserData.DragonCommandBindingDataTable table = null;

            try
            {
                table = Base64Helper.FromBase64(m_sett.getItem(Constants.SettingIDs.WL_DragonCommandBindings).Value) as DSUserData.DragonCommandBindingDataTable;
            }
            catch
            {
                table = new DSUserData.DragonCommandBindingDataTable();
            }

            return table;
        }

        internal HotkeyItem getHotkeyItem(HotkeyableFunctionID hotkeyID)
        {
            Trace.LogEnter("UserSettController", "getHotkeyItem");
            return m_sett.getHotkeyItem(hotkeyID);
        }
        internal FolderItem[] getFolderItems()
        {
            Trace.LogEnter("UserSettController", "getFolderItems");
            return m_sett.getFolderItems();
        }

        internal FolderItem[] getFolderItems(FolderType folderType)
        {
            Trace.LogEnter("UserSettController", "getFolderItems");
            return m_sett.getFolderItems(folderType);
        }

        /// <summary>
        /// Logs the ID, or a placeholder text when settID is null, before the lookup.
        /// </summary>
        private SettingItemBase getItemBase(SettingID settID)
        {
            Trace.LogEnter("UserSettController", "getItemBase", "{0}", (settID != null ? settID.ID : "settID == NULL"));
            return m_sett.getItem(settID);
        }
        /// <summary>
        /// The typed getters use as, so a missing item or an item of another type returns null, and
        /// callers check for that.
        /// </summary>
        internal BoolSettingItem getBoolItem(SettingID settID)
        {
            return getItemBase(settID) as BoolSettingItem;
        }
        internal IntSettingItem getIntItem(SettingID settID)
        {
            return getItemBase(settID) as IntSettingItem;
        }
        internal StringSettingItem getStringItem(SettingID settID)
        {
            return getItemBase(settID) as StringSettingItem;
        }
        internal AudioSettingItem getAudioItem(SettingID settID)
        {
            return getItemBase(settID) as AudioSettingItem;
        }

        /// <summary>
        /// Saves and raises the event with FolderSettingsChanged set.
        /// </summary>
        internal void setFolderItem(FolderItem folderItem)
        {
            Trace.LogEnter("UserSettController", "setFolderItem");
            setFolderItem(folderItem, true, true);
        }

        /// <summary>
        /// The save runs with events suppressed, and the folder event is raised after the file is
        /// written.
        /// </summary>
        internal void setFolderItem(FolderItem folderItem, bool fireUserSettingsChanged, bool saveChanges)
        {
            Trace.LogEnter("UserSettController", "setFolderItem", "{0}", fireUserSettingsChanged);
            m_sett.setFolderItem(folderItem);

            Trace.Log("UserSettController.save");
            if (saveChanges)
                save(false);

            if (fireUserSettingsChanged)
                OnUserSettingsChanged(new UserSettingsChangedEventArgs() { FolderSettingsChanged = true });
        }

        /// <summary>
        /// Always saves without an event, then raises the folder event.
        /// </summary>
        internal void setAllFolderItems(FolderItem[] folderItem, bool bDeleteExisting, string sDeleteSpecific)
        {
            Trace.LogEnter("UserSettController", "setAllFolderItems", "{0}, {1}", bDeleteExisting, sDeleteSpecific);
            m_sett.setAllFolderItems(folderItem, bDeleteExisting, sDeleteSpecific);
            save(null, false);

            OnUserSettingsChanged(new UserSettingsChangedEventArgs() { FolderSettingsChanged = true });
        }

        /// <summary>
        /// Compares string values: an unchanged value saves nothing and raises nothing. The item
        /// must already exist in m_sett, or reading Value throws. save() here allows events.
        /// </summary>
        internal void setItem(SettingItemBase settItem, bool fireEvent, bool saveChange)
        {
            Trace.LogEnter("UserSettController", "setItem", "{0}, {1}", fireEvent, saveChange);

            if (m_sett.getItem(settItem.ID).Value != settItem.Value)
            {
                m_sett.setItem(settItem);

                if (saveChange)
                    save();

                if (fireEvent)
                    OnUserSettingsChanged(new UserSettingsChangedEventArgs());
            }
        }

        /// <summary>
        /// Same as the overload above, but reads and writes the value stored for the given role ID.
        /// </summary>
        internal void setItem(SettingItemBase settItem, bool fireEvent, bool saveChange, int roleID)
        {
            Trace.LogEnter("UserSettController", "setItem", "{0}, {1}", fireEvent, saveChange);

            if (m_sett.getItemForRole(settItem.ID, roleID).Value != settItem.Value)
            {
                m_sett.setItem(settItem, roleID);

                if (saveChange)
                    save();

                if (fireEvent)
                    OnUserSettingsChanged(new UserSettingsChangedEventArgs());
            }
        }

        /// <summary>
        /// Saves and raises the event.
        /// </summary>
        internal void setItem(SettingItemBase settItem)
        {
            Trace.LogEnter("UserSettController", "setItem");
            setItem(settItem, true, true);
        }

        /// <summary>
        /// Saves, and by default raises no event.
        /// </summary>
        internal void setBoolItemValue(SettingID settID, bool bNewValue, bool fireEvent = false)
        {
            Trace.LogEnter("UserSettController", "setBoolItemValue", "{0}, {1}", bNewValue, fireEvent);
            setBoolItemValue(settID, bNewValue, fireEvent, true);
        }

        /// <summary>
        /// Does nothing when the item is missing or already holds bNewValue.
        /// </summary>
        internal void setBoolItemValue(SettingID settID, bool bNewValue, bool fireEvent, bool saveChange)
        {
            Trace.LogEnter("UserSettController", "setBoolItemValue", "{0}, {1}", bNewValue, fireEvent);
            BoolSettingItem item = getBoolItem(settID);
            if (item != null && item.BoolValue != bNewValue)
            {
                item.BoolValue = bNewValue;
                setItem(item, fireEvent, saveChange);
            }
        }

        /// <summary>
        /// Writes only unlocked items, with no save and no event. Nothing is written to disk until
        /// a later save.
        /// </summary>
        internal void setBoolItemValueIfNotLockedWOSaving(SettingID settID, bool bNewValue)
        {
            Trace.LogEnter("UserSettController", "setBoolItemValueIfNotLockedWOSaving", "{0}", bNewValue);

            BoolSettingItem item = getBoolItem(settID);
            if (item != null && !item.Locked)
            {
                item.BoolValue = bNewValue;
                setItem(item, false, false);
            }
        }

        /// <summary>
        /// Always saves when the value differs; the event is optional.
        /// </summary>
        internal void setStringItemValue(SettingID settID, string sNewValue, bool fireEvent = false)
        {
            Trace.LogEnter("UserSettController", "setStringItemValue", "{0}", fireEvent);
            StringSettingItem item = getStringItem(settID);
            if (item != null && item.Value != sNewValue)
            {
                item.Value = sNewValue;
                setItem(item, fireEvent, true);
            }
        }

        /// <summary>
        /// Like the bool variant: unlocked items only, no save, no event.
        /// </summary>
        internal void setStringItemValueIfNotLockedWOSaving(SettingID settID, string sNewValue)
        {
            Trace.LogEnter("UserSettController", "setStringItemValueIfNotLockedWOSaving");
            StringSettingItem item = getStringItem(settID);
            if (item != null && !item.Locked)
            {
                item.Value = sNewValue;
                setItem(item, false, false);
            }
        }


        /// <summary>
        /// Saves when the value differs; the event is controlled by fireEvent.
        /// </summary>
        internal void setIntItemValue(SettingID settID, int iNewValue, bool fireEvent)
        {
            Trace.LogEnter("UserSettController", "setIntItemValue", "{0}, {1}", iNewValue, fireEvent);
            IntSettingItem item = getIntItem(settID);
            if (item != null && item.IntValue != iNewValue)
            {
                item.IntValue = iNewValue;
                setItem(item, fireEvent, true);
            }
        }

        /// <summary>
        /// Unlocked items only, no save, no event.
        /// </summary>
        internal void setIntItemValueIfNotLockedWOSaving(SettingID settID, int iNewValue)
        {
            Trace.LogEnter("UserSettController", "setIntItemValueIfNotLockedWOSaving", "{0}", iNewValue);
            IntSettingItem item = getIntItem(settID);
            if (item != null && !item.Locked)
            {
                item.IntValue = iNewValue;
                setItem(item, false, false);
            }
        }

        /// <summary>
        /// Adds one to the stored file counter and saves it without raising an event.
        /// </summary>
        internal void increaseFileCounter()
        {
            Trace.LogEnter("UserSettController", "increaseFileCounter");
            IntSettingItem counter = getIntItem(Constants.SettingIDs.NewDict_FileCounterValue);
            if (counter != null)
            {
                counter.IntValue += 1;
            }
            setItem(counter, false, true);
        }

        /// <summary>
        /// Never goes below zero: 3 becomes 2, while 0 stays 0 and is still saved.
        /// </summary>
        internal void decreaseFileCounter()
        {
            Trace.LogEnter("UserSettController", "decreaseFileCounter");
            IntSettingItem counter = getIntItem(Constants.SettingIDs.NewDict_FileCounterValue);
            if (counter != null)
            {
                int iValue = counter.IntValue;
                if (iValue > 0)
                {
                    iValue -= 1;
                    counter.IntValue = iValue;
                }
            }
            setItem(counter, false, true);
        }

        /// <summary>
        /// Loads the stored custom strings into UserCustomStringsController once, skipping it when
        /// the controller is already initialized.
        /// </summary>
        internal void initUserCustomStrings()
        {
            Trace.LogEnter("UserSettController", "initUserCustomStrings");

            if (!UserCustomStringsController.I.Initialized)
            {
                StringSettingItem item = getStringItem(Constants.SettingIDs.Dict_CustomStringPropValues);

                // Enabled is applied before the empty check, so it is set even when no strings are
                // stored.
                UserCustomStringsController.I.Enabled = getBoolItem(Constants.SettingIDs.Dict_CustomStringPropValuesEnabled).BoolValue;

                if (item == null || item.Value == "")
                    return;

                try
                {
                    UserCustomStringsController.I.FromBase64(item.Value);
                }
                catch (Exception ex)
                {
                    // A failed decode is logged and shown to the user, and initialization goes on
                    // without the strings.
                    Trace.LogError("Unable to deserialize saved not simple strings of user from settings.\n" + ex.ToString());
                    Helpers.ErrorHelper.ShowErrorMessage(ex);
                }
            }
        }

        /// <summary>
        /// The validity fix runs on every call. Migration runs only when the stored version is
        /// blank or differs from PROXY_SETTING_LATEST_VERSION, with WebDrive settings tried first
        /// and updater settings only if that finds nothing.
        /// </summary>
        internal void migrateProxySettingsIfNecessary()
        {
            Trace.LogEnterC("", "", "migrateProxySettingsIfNecessary");
            try
            {
                // In any case fix proxy settings if current configuration is not valid
                FixProxySettingsIfInvalid();

                // A missing version item gives null, which counts as blank and so needs migration.
                var currentProxySettingsVersion = this.getStringItem(Constants.SettingIDs.WL_Proxy_SettingVersion)?.Value;
                var configMigrationNeeded = (string.IsNullOrWhiteSpace(currentProxySettingsVersion) || currentProxySettingsVersion != PROXY_SETTING_LATEST_VERSION);
                Trace.LogDebug($"Proxy Setting migration needed: '{configMigrationNeeded}', " +
                    $"CurrentVersion: '{currentProxySettingsVersion ?? "<Unknown>"}', LatestVersion: '{PROXY_SETTING_LATEST_VERSION}'");

                if (configMigrationNeeded)
                {
                    try
                    {
                        try
                        {
                            // The updater source is tried only when the WebDrive migration returns
                            // false; an exception from either is logged here.
                            if (!MigrateProxySettingsFromSpeechLiveWebDriveToUnifiedProxySettingsIfAvailable())
                            {
                                MigrateProxySettingsFromUpdaterToUnifiedProxySettingsIfAvailable();
                            }
                        }
                        catch (Exception ex)
                        {
                            // After a failed migration the version is still stamped by the finally
                            // block, so the migration is not attempted again on later starts.
                            Trace.LogErrorC(ex, "migrateProxySettingsIfNecessary");
                            // Just log the error and continue with setting the latest proxy settings version
                        }
                    }
                    finally
                    {
                        // Mark the version in the user config file
                        this.setStringItemValue(Constants.SettingIDs.WL_Proxy_SettingVersion, PROXY_SETTING_LATEST_VERSION, false);
                    }

                }
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, "migrateProxySettingsIfNecessary");
            }
        }

        /// <summary>
        /// Resets the proxy mode to NoProxy when the stored mode is not a ProxyMode value, or when
        /// it is Custom with a blank address or a port below 1. The reset saves without an event;
        /// read errors are logged and leave the -1 or empty defaults.
        /// </summary>
        private void FixProxySettingsIfInvalid()
        {
            Trace.LogEnterC("", "", $"FixProxySettingsIfInvalid");

            try
            {
                // -1 marks "not read"; it is valid only if ProxyMode defines -1.
                int proxyModeStoredValue = -1;
                string proxyServerAddressStored = string.Empty;
                int proxyServerPortStored = -1;

                try
                {
                    proxyModeStoredValue = this.getIntItem(Constants.SettingIDs.WL_Proxy_Mode)?.IntValue ?? -1;
                }
                catch (Exception ex)
                {
                    Trace.LogErrorC(ex, "FixProxySettingsIfInvalid");
                }

                try
                {
                    proxyServerAddressStored = this.getStringItem(Constants.SettingIDs.WL_Proxy_Address)?.Value ?? string.Empty;
                }
                catch (Exception ex)
                {
                    Trace.LogErrorC(ex, "FixProxySettingsIfInvalid");
                }

                try
                {
                    proxyServerPortStored = this.getIntItem(Constants.SettingIDs.WL_Proxy_Port)?.IntValue ?? -1;
                }
                catch (Exception ex)
                {
                    Trace.LogErrorC(ex, "FixProxySettingsIfInvalid");
                }

                bool isProxyModeValid = false;
                // Valid when the stored integer equals any ProxyMode member's value.
                foreach (var proxySetting in (ProxyMode[])Enum.GetValues(typeof(ProxyMode)))
                {
                    if ((int)proxySetting == proxyModeStoredValue)
                    {
                        isProxyModeValid = true;
                        break;
                    }
                }

                // Example: mode Custom with a non-blank address and port 0 needs the fix; Custom
                // with a non-blank address and port 8080 does not.
                bool fixNeeded =
                    !isProxyModeValid
                    || (proxyModeStoredValue == (int)ProxyMode.Custom
                        && (string.IsNullOrWhiteSpace(proxyServerAddressStored) || proxyServerPortStored < 1));

                if (fixNeeded)
                {
                    // setIntItemValue saves the file when the value changes, with no event.
                    this.setIntItemValue(Constants.SettingIDs.WL_Proxy_Mode, (int)ProxyMode.NoProxy, false);
                }
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, "FixProxySettingsIfInvalid");
            }
        }

        /// <summary>
        /// Returns true and stores new unified proxy settings when the WebDrive XML holds a Custom
        /// proxy with a non-blank address. Any exception is logged and rethrown to
        /// migrateProxySettingsIfNecessary.
        /// </summary>
        private bool MigrateProxySettingsFromSpeechLiveWebDriveToUnifiedProxySettingsIfAvailable()
        {
            Trace.LogEnterC("", "", $"MigrateProxySettingsFromSpeechLiveWebDriveToUnifiedProxySettingsIfAvailable");

            try
            {
                var newProxySettings = new ProxySettings();

                // Migrate settings if any exist in WebDrive_Settings field
                var webDriveSettingsXML = this.getStringItem(Constants.SettingIDs.WebDrive_Settings).Value;
                // A missing WebDrive item makes the Value read above throw, which ends up logged
                // by the caller.
                var wdSettings = WebDriveFunctionality.I.LoadWebDriveSettings(webDriveSettingsXML);
                // Missing settings fall back to NoProxy and an empty address, so nothing is
                // migrated.
                var wdProxyMode = wdSettings?.APPSETTINGS?.GetSettingValue("WebDrive_ProxyType", 0) ?? (int)ProxyMode.NoProxy;
                var wdProxyServerAddress = wdSettings?.APPSETTINGS?.GetSettingValue("WebDrive_ProxyServerAddress", (string)null) ?? string.Empty;

                // Consider SpeechLive settings valid, if Proxy use is enabled and Proxy Address is not empty
                if (wdProxyMode == (int)ProxyMode.Custom && !string.IsNullOrWhiteSpace(wdProxyServerAddress))
                {
                    // Custom mode with a non-blank address is the only case that migrates.
                    Trace.LogDebug($"Migrating proxy settings from SpeechLIve (WebDrive) proxy settings to the new Unified proxy settings");

                    newProxySettings.ProxyMode = ProxyMode.Custom;
                    newProxySettings.ProxyServerAddress = wdProxyServerAddress;

                    var wdProxyServerPortValue = wdSettings.APPSETTINGS.GetSettingValue("WebDrive_ProxyServerPort", (string)null);

                    // A missing or unparsable port becomes 1.
                    int wdProxyServerPort = 1; // default value
                    if (!int.TryParse(wdProxyServerPortValue, out wdProxyServerPort))
                        wdProxyServerPort = 1;
                    newProxySettings.ProxyServerPort = wdProxyServerPort;

                    // Credentials are copied only when WebDrive proxy authentication was on. A
                    // null user name becomes "", and the stored password is decrypted only when it
                    // is non-empty.
                    if (wdSettings.APPSETTINGS.GetSettingValue("WebDrive_ProxyServerUseAuthentication", false))
                    {
                        Trace.LogDebug($"Migrating custom proxy authentication settings from SpeechLIve (WebDrive) proxy settings to the new Unified proxy settings");

                        newProxySettings.UseCustomProxyAuthentication = true;

                        string wdProxyServerUserName = wdSettings.APPSETTINGS.GetSettingValue("WebDrive_ProxyServerUserName", (string)null);
                        newProxySettings.CustomAuthenticationUserName = wdProxyServerUserName ?? "";

                        // Decrypt the password
                        string wdProxyServerPassword = wdSettings.APPSETTINGS.GetSettingValue("WebDrive_ProxyServerPassword", (string)null);
                        string wdProxyServerPasswordDecrypted = string.Empty;
                        if (!string.IsNullOrEmpty(wdProxyServerPassword))
                        {
                            wdProxyServerPasswordDecrypted = Encryption.I.DecryptString(wdProxyServerPassword);
                        }
                        newProxySettings.CustomAuthenticationPassword = wdProxyServerPasswordDecrypted ?? "";
                    }

                    // Assigning through QuickAccess stores the result in the unified proxy
                    // setting.
                    QuickAccess.WL_Proxy_Settings = newProxySettings; // Store it to the new Unified proxy setting field

                    Trace.LogDebug($"Proxy settings migration from SpeechLive (WebDrive) proxy settings to the new Unified proxy settings completed successfully!");

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Rethrown so the caller's handler logs it and still stamps the version.
                Trace.LogErrorC(ex, $"Error occured during proxy setting migration from SpeechLive (WebDrive) proxy settings to the new Unified proxy settings!");
                throw;
            }
        }

        /// <summary>
        /// Migrates the updater's proxy when it is enabled with a non-blank address; the port is
        /// read as stored and 0 becomes 1. Exceptions are logged and rethrown.
        /// </summary>
        private bool MigrateProxySettingsFromUpdaterToUnifiedProxySettingsIfAvailable()
        {
            Trace.LogEnterC("", "", "MigrateProxySettingsFromUpdaterToUnifiedProxySettingsIfAvailable");

            try
            {
                // First try to get proxy related info from Updater proxy settings
                var updaterProxyEnabled = this.getBoolItem(Constants.SettingIDs.UPD_UseProxyEnabled).BoolValue;
                // Missing updater items make these reads throw, and the exception goes to the
                // caller's handler.
                var updaterProxyAddress = this.getStringItem(Constants.SettingIDs.UPD_ProxyAddress).Value;

                // A disabled proxy or a blank address returns false and leaves the unified proxy
                // settings unchanged.
                if (updaterProxyEnabled && !string.IsNullOrWhiteSpace(updaterProxyAddress))
                {
                    Trace.LogDebug($"Migrating proxy settings from Updater proxy settings to the new Unified proxy settings");

                    var newProxySettings = new ProxySettings();
                    newProxySettings.ProxyMode = ProxyMode.Custom;
                    newProxySettings.ProxyServerAddress = updaterProxyAddress; // Address valid

                    var proxyServerPortStored = this.getIntItem(Constants.SettingIDs.UPD_ProxyPort).IntValue;

                    // Port is valid? Check if zero and use minimum port value instead
                    newProxySettings.ProxyServerPort = proxyServerPortStored == 0 ? 1 : proxyServerPortStored;
                    // Stored through QuickAccess into the unified proxy setting field.
                    QuickAccess.WL_Proxy_Settings = newProxySettings; // Store it to the new Unified proxy setting field
                    Trace.LogDebug($"Proxy settings migration from Updater proxy settings to the new Unified proxy settings completed successfully!");

                    return true;
                }
                else
                {
                    return false; // Nothing to migrate
                }
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex, $"Error occured during proxy setting migration from Updater proxy settings to the new Unified proxy settings!");
                throw;
            }
        }

        /// <summary>
        /// Keeps the registry autostart entry in line with the startup settings. When autostart is
        /// on, the entry is rebuilt as the quoted exe path plus preserved switches plus an optional
        /// delay switch. When it is off, the entry is deleted in the cases described below.
        /// </summary>
        internal void updateAutoStartSettingsInRegistry()
        {
            Trace.LogEnter("UserSettController", "updateAutoStartSettingsInRegistry");
            // The stored command line is lowercased once, and every search below uses lowercase
            // names.
            string autoRunCommandLine = CommonRegistrySettings.CommonInstance.AutoRunCommandLine.ToLower();
            StringBuilder sbAppParams;
            Trace.Log($"Auto-start command line in Registry: {autoRunCommandLine}");

            BoolSettingItem autoStartCfg = getBoolItem(Constants.SettingIDs.WL_StartupUseAutoStartup);
            if (autoStartCfg != null && autoStartCfg.BoolValue)
            {
                sbAppParams = new StringBuilder();
                // Quotes are removed so the exe name and the switches after it can be found by
                // plain string search.
                autoRunCommandLine = autoRunCommandLine.Replace("\"", "");
                if (autoRunCommandLine != "")
                {
                    if (autoRunCommandLine.IndexOf(CommonRegistrySettings.CommonInstance.AppExeName.ToLower()) != -1)
                    {
                        try
                        {
                            // Only the text after this exe's name is split on spaces. Any
                            // exception leaves whatever switches were collected so far.
                            foreach (string sParam in autoRunCommandLine.Substring(autoRunCommandLine.IndexOf(CommonRegistrySettings.CommonInstance.AppExeName.ToLower()) + CommonRegistrySettings.CommonInstance.AppExeName.Length).Trim().Split(' '))
                            {
                                // Drops switches that start with the delay prefix followed by a
                                // digit, so an old delay value is not kept. Other non-empty
                                // switches are kept, each preceded by a space.
                                if (!(sParam.StartsWith(Constants.AppParams.DelayOnStartupParam.Trim()) && sParam.Length > Constants.AppParams.DelayOnStartupParam.Trim().Length && Char.IsNumber(sParam[Constants.AppParams.DelayOnStartupParam.Trim().Length])))
                                {
                                    if (sParam.Trim() != string.Empty)
                                    {
                                        sbAppParams.Append(" ");
                                        sbAppParams.Append(sParam);
                                    }
                                }
                            }
                        }
                        catch { }

                    }
                }
                //building new 
                BoolSettingItem autoStartDelay = getBoolItem(Constants.SettingIDs.WL_StartupDelayAutoStartup);
                // When delay is on, the seconds setting is used if greater than zero; a missing or
                // non-positive value becomes 5. For example, 0 gives the delay prefix followed by
                // 5.
                if (autoStartDelay != null && autoStartDelay.BoolValue)
                {
                    IntSettingItem delaySeconds = getIntItem(Constants.SettingIDs.WL_StartupDelaySeconds);
                    int iDelaySeconds = (delaySeconds != null) ? delaySeconds.IntValue : 0;
                    iDelaySeconds = (iDelaySeconds > 0) ? iDelaySeconds : 5;

                    sbAppParams.Append(Constants.AppParams.DelayOnStartupParam);
                    sbAppParams.Append(iDelaySeconds.ToString());
                }
                // With no switches, the entry is only the quoted full exe path.
                if (sbAppParams.ToString() == string.Empty)
                    CommonRegistrySettings.CommonInstance.installAutoRunCommandLine("\"" + CommonRegistrySettings.CommonInstance.AppExeFullPath + "\"");
                else
                    CommonRegistrySettings.CommonInstance.installAutoRunCommandLine("\"" + CommonRegistrySettings.CommonInstance.AppExeFullPath + "\"" + sbAppParams.ToString());
            }
            else
            {
                // With autostart off: when the command line names none of the six classic
                // executables, the entry is deleted. When it names one of them, it is deleted only
                // if it also contains this exe's name. An empty command line is left alone.
                bool bAnotherApp = false;
                if (autoRunCommandLine != "")
                {
                    bAnotherApp = true;
                    // The flag is overwritten on each pass, so after the loop it is false exactly
                    // when one of the names was found and the loop broke.
                    foreach (string sClassicAppName in new string[] { "Transcribe", "Dictate", "ProDictate", "ProTranscribe", "EnterpriseDictate", "EnterpriseTranscribe" })
                    {
                        string sAppExeName = "." + sClassicAppName.ToLower() + ".exe";
                        bAnotherApp = (autoRunCommandLine.IndexOf(sAppExeName) == -1);
                        if (!bAnotherApp)
                            break;
                    }

                    // A classic name was found; the entry is still deleted when it also contains
                    // this application's exe name.
                    if (!bAnotherApp)
                        bAnotherApp = !(autoRunCommandLine.IndexOf(CommonRegistrySettings.CommonInstance.AppExeName.ToLower()) == -1);
                }
                if (bAnotherApp)
                    CommonRegistrySettings.CommonInstance.deleteAutoRunCommandLine();
            }
        }

        #endregion

        #region User Profiles

        /// <summary>
        /// Adds or replaces a profile by author name, then saves the encoded list without an event.
        /// </summary>
        internal void addNewAuthorProfile(AuthorProfile prof)
        {
            Trace.LogEnter("UserSettController", "addNewAuthorProfile");

            ProfileCollection coll = I.getAllAuthorProfiles();

            if (coll == null)
            {
                coll = new ProfileCollection();
            }
            else
            {
                // if the user already existed, delete it to update password
                int index = -1;
                // Finds the first profile whose name StringHelper.compare matches. A replaced
                // profile is removed here and re-added at the end, so it moves to the last
                // position.
                for (int ii = 0; ii < coll.Count; ii++)
                {
                    if (StringHelper.compare((coll[ii] as AuthorProfile).AuthorName, prof.AuthorName, true))
                    {
                        index = ii;
                        break;
                    }
                }

                if (index > -1)
                {
                    coll.RemoveAt(index);
                }
            }

            // A missing or empty list setting gives a null collection, so a new one is started
            // with this single profile.
            coll.Add(prof);

            // The whole collection is re-encoded and stored, which saves the file.
            string sBase64 = XMLProfileListHelper.toBase64(coll);
            I.setStringItemValue(Constants.SettingIDs.Rules_AuthorProfiles, sBase64, false);
        }

        /// <summary>
        /// Only a name that getAuthorProfile finds can become active, and only when it differs from
        /// the current value. The change is saved without an event and then triggers the device
        /// prompt. refreshComboBox does not change this behavior.
        /// </summary>
        internal void setActiveAuthorProfile(string authorName, bool refreshComboBox)
        {
            Trace.LogEnter("UserSettController", "setActiveAuthorProfile", "{0}, {1}", authorName, refreshComboBox);

            if (getAuthorProfile(authorName) != null)
            {
                StringSettingItem item = getStringItem(Constants.SettingIDs.Rules_ActiveAuthorProfileName);
                if (!StringHelper.compare(item.Value, authorName, true))
                {
                    item.Value = authorName;
                    setItem(item, false, true);
                    UpdateUserNameRelatedSettings();
                }
            }
        }

        internal void setActiveAuthorProfile(string authorName)
        {
            Trace.LogEnter("UserSettController", "setActiveAuthorProfile", "{0}", authorName);
            setActiveAuthorProfile(authorName, false);
        }

        /// <summary>
        /// Looks up the profile named by the active-profile setting; it returns null when that name
        /// is empty or unknown.
        /// </summary>
        internal AuthorProfile getActiveAuthorProfile()
        {
            Trace.LogEnter("UserSettController", "getActiveAuthorProfile");
            string activeName = getStringItem(Constants.SettingIDs.Rules_ActiveAuthorProfileName).Value;
            return getAuthorProfile(activeName);
        }

        /// <summary>
        /// Null or empty names return null. Each call decodes the whole profile list from settings
        /// again.
        /// </summary>
        internal AuthorProfile getAuthorProfile(string sAuthorName)
        {
            Trace.LogEnter("UserSettController", "getAuthorProfile", "{0}", sAuthorName);

            if (sAuthorName == null || sAuthorName == "")
                return null;

            ProfileCollection coll = getAllAuthorProfiles();
            if (coll != null && coll.Exists(sAuthorName))
                return coll[sAuthorName] as AuthorProfile;
            else
                return null;
        }

        /// <summary>
        /// Falls back to SpeechExecEnvironment.I.UserName in lowercase when no active profile
        /// exists.
        /// </summary>
        internal string getFileNamePrefixFromActiveAuthorProfile()
        {
            Trace.LogEnter("UserSettController", "getFileNamePrefixFromActiveAuthorProfile");

            AuthorProfile prof = getActiveAuthorProfile();
            if (prof != null)
                return prof.FileNamePrefix;
            else
                return SpeechExecEnvironment.I.UserName.ToLower();
        }

        /// <summary>
        /// Falls back to a width of 3 when no active profile exists.
        /// </summary>
        internal int getFileCounterWidthFromActiveAuthorProfile()
        {
            Trace.LogEnter("UserSettController", "getFileCounterWidthFromActiveAuthorProfile");

            AuthorProfile prof = getActiveAuthorProfile();
            if (prof != null)
                return prof.FileCounterWidth;
            else
                return 3;
        }

        internal string getDefaultDictPropsFromActiveAuthorProfile()
        {
            Trace.LogEnter("UserSettController", "getDefaultDictPropsFromActiveAuthorProfile");

            AuthorProfile prof = getActiveAuthorProfile();
            if (prof != null)
                return prof.DefaultDictationProperties;
            else
                return "";
        }

        internal string getPasswordFromActiveAuthorProfile()
        {
            Trace.LogEnter("UserSettController", "getPasswordFromActiveAuthorProfile");

            AuthorProfile prof = getActiveAuthorProfile();
            if (prof != null)
                return prof.Password;
            else
                return "";
        }


        /// <summary>
        /// Returns the trimmed folder only when the active profile has UseDestinationFolder set;
        /// otherwise "".
        /// </summary>
        internal string getDestinationFolderFromActiveAuthorProfile()
        {
            Trace.LogEnter("UserSettController", "getDestinationFolderFromActiveAuthorProfile");

            AuthorProfile prof = getActiveAuthorProfile();
            if (prof != null && prof.UseDestinationFolder)
                return prof.DestinationFolder.Trim();
            else
                return "";
        }

        /// <summary>
        /// An unknown name falls back to the active profile's value, and then to "" when there is
        /// none.
        /// </summary>
        internal string getDefaultDictPropsFromAuthorProfile(string sAuthorName)
        {
            Trace.LogEnter("UserSettController", "getDefaultDictPropsFromAuthorProfile", "{0}", sAuthorName);

            AuthorProfile prof = getAuthorProfile(sAuthorName);
            if (prof != null)
                return prof.DefaultDictationProperties;
            else
                return getDefaultDictPropsFromActiveAuthorProfile();
        }

        /// <summary>
        /// Same fallback chain for the password: the named profile, then the active profile, then
        /// "".
        /// </summary>
        internal string getPasswordFromAuthorProfile(string sAuthorName)
        {
            Trace.LogEnter("UserSettController", "getPasswordFromAuthorProfile", "{0}", sAuthorName);

            AuthorProfile prof = getAuthorProfile(sAuthorName);
            if (prof != null)
                return prof.Password;
            else
                return getPasswordFromActiveAuthorProfile();
        }


        /// <summary>
        /// Always returns "", whatever name is passed.
        /// </summary>
        internal string getDestinationFolderFromAuthorProfile(string sAuthorName)
        {
            Trace.LogEnter("UserSettController", "getDestinationFolderFromAuthorProfile", "{0}", sAuthorName);

            return "";
        }


        /// <summary>
        /// Returns null when the profile setting is missing or empty.
        /// </summary>
        internal ProfileCollection getAllAuthorProfiles()
        {
            Trace.LogEnter("UserSettController", "getAllAuthorProfiles");
            return getProfileColl(Constants.SettingIDs.Rules_AuthorProfiles);
        }

        #endregion

        #region Filters

        /// <summary>
        /// Blank or missing Base64 gives an empty FilterList rather than null.
        /// </summary>
        internal SpeechExec.UICommon.Controls.Filtering.FilterList getFilterList()
        {
            Trace.LogEnter("UserSettController", "getFilterList");
            String sBase64 = getStringItem(Constants.SettingIDs.WL_Filters).Value;

            SpeechExec.UICommon.Controls.Filtering.FilterList sFilterList = new SpeechExec.UICommon.Controls.Filtering.FilterList();
            if (sBase64 != null && sBase64 != "")
                sFilterList.FromBase64(sBase64);

            return sFilterList;
        }


        /// <summary>
        /// Returns the default filter of a freshly decoded list; the dialog flow checks it for null
        /// before applying it.
        /// </summary>
        internal UICommon.Filtering.GridFilter getDefaultFilter()
        {
            Trace.LogEnter("UserSettController", "getDefaultFilter");

            return getFilterList().DefaultFilter;
        }

        /// <summary>
        /// Returns Enabled when the lock item is missing. Otherwise TryParse decides: a name or a
        /// numeric string gives that value, and a failed parse leaves the enum's zero value, not
        /// Enabled.
        /// </summary>
        internal Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Filtering.FilterLockType GetFilterLockType()
        {
            Trace.LogEnter("UserSettController", "GetFilterLockType");

            Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Filtering.FilterLockType filterLockType = FilterLockType.Enabled;
            var filterLockItem = this.getIntItem(Constants.SettingIDs.WL_FiltersLock);
            // The int item's string Value is what gets parsed.
            if (filterLockItem != null)
                Enum.TryParse(filterLockItem.Value, out filterLockType);
            return filterLockType;
        }
        #endregion

        #region GenericProfiles


        /// <summary>
        /// Null for a missing or empty item; otherwise the Base64 text is decoded into a
        /// ProfileCollection.
        /// </summary>
        internal ProfileCollection getProfileColl(SettingID settID)
        {
            Trace.LogEnter("UserSettController", "getProfileColl");

            StringSettingItem item = getStringItem(settID);
            if (item == null || item.Value == "")
                return null;
            else
                return XMLProfileListHelper.fromBase64(item.Value);
        }

        #endregion

        #region TemplateSettings

        /// <summary>
        /// Decodes stored system variables, or uses defaults when none are stored. The user-name
        /// defaults are re-initialized on every call, whichever source was used.
        /// </summary>
        internal VariableList getSystemVariableList()
        {
            Trace.LogEnter("UserSettController", "getSystemVariableList");

            VariableList list = new VariableList();
            StringSettingItem item = getStringItem(Constants.SettingIDs.Enterprise_System_Variables);
            if (item == null || item.Value == "")
                list.InitializeDefaults();
            else
                list.fromBase64(item.Value);

            // Make sure that default values for current Windows user name are correct
            list.ReInitializeWindowsUserNamePendingDefaults();

            return list;
        }

        #endregion

        #region Priority

        /// <summary>
        /// Each call builds a new list from settings, or from defaults when nothing is stored.
        /// </summary>
        internal UICommon.Controls.PriorityList.PriorityList getPriorityList()
        {
            Trace.LogEnter("UserSettController", "getPriorityList");

            UICommon.Controls.PriorityList.PriorityList list = new UICommon.Controls.PriorityList.PriorityList();
            StringSettingItem item = getStringItem(Constants.SettingIDs.List_DictationPriorityList);
            if (item == null || item.Value == "")
                list.InitializeDefaults();
            else
                list.fromBase64(item.Value);

            return list;
        }
        #endregion

        /// <summary>
        /// Returns priority color
        /// </summary>
        /// <returns>Color priority</returns>
        internal System.Drawing.Color GetPriorityColor(int iPriorityValue)
        {
            Trace.LogEnter("UserSettController", "GetPriorityColor", "{0}", iPriorityValue);
            // Decodes the priority list on every call and asks it for the color of this value.
            return getPriorityList().GetColor(iPriorityValue);
        }

        /// <summary>
        /// Cheks if priority urgent
        /// </summary>
        /// <returns>True - priority is urgent. False - priority is not urgent.</returns>
        internal bool IsPriorityUrgent(int iPriorityValue)
        {
            Trace.LogEnter("UserSettController", "IsPriorityUrgent", "{0}", iPriorityValue);
            // Decodes the priority list on every call and asks it whether this value is urgent.
            return getPriorityList().IsUrgent(iPriorityValue);
        }

        #region Private Functions

        /// <summary>
        /// Pushes to central only when settings are loaded and runSyncToRemote is true. The path is
        /// cleared so later saves skip the local write; events are always unregistered.
        /// </summary>
        private void deinitInstance(bool runSyncToRemote = true)
        {
            Trace.LogEnter("UserSettController", "deinitInstance");
            
            if (m_sett != null)
            {
                if (runSyncToRemote)
                {
                    synchronizeToRemoteUserConfigFile();
                }
                // An empty path makes save skip writing the local file.
                m_sSettingsFileSpec = "";
            }

            // Runs even when m_sett was never loaded.
            UnregisterEvents();
        }

        /// <summary>
        /// The removal is wrapped in an empty catch so teardown continues even if it fails.
        /// </summary>
        private void UnregisterEvents()
        {
            Trace.LogEnter("UserSettController", "UnregisterEvents");
            try
            {
                UserCustomStringsController.I.UserCustomStringPropertiesChanged -= OnUserCustomStringPropertiesChanged;
            }
            catch { }
        }

        /// <summary>
        /// Loads the settings file for the role, creating one from system defaults when it is
        /// missing, then settles the new-user wizard flag. The flag is not saved here.
        /// </summary>
        private void initInstance(string sSettingsFile, enWorklistUserRoleEnum role)
        {
            Trace.LogEnter("UserSettController", "initInstance", "{0}", sSettingsFile);

            bool bOSSupportsTouchscreen = false;

            m_sSettingsFileSpec = sSettingsFile;

            // Remembered before creation so the wizard logic can tell a first run from an existing
            // file.
            bool bSettingsFileExists = DirectoryHelper.CommonFastFileExists(sSettingsFile);

            // first time
            if (!bSettingsFileExists)
                UserSettings.createNewWithSystemDefaults(sSettingsFile, bOSSupportsTouchscreen, true, true);

            // always done init (create from default or from file)
            m_sett = new UserSettings(true, role, false, bOSSupportsTouchscreen);
            m_sett.initFromFile(sSettingsFile, false, bSettingsFileExists); //updating settings file is not necessary (will be done automatically when user clicks OK in Settings dlg.)

            // The wizard flag is read for this role only.
            SettingItemBase itemNewUserWiz = m_sett.getItem(Constants.SettingIDs.WL_StartupNewUserWizard, (int)role);
            // No stored value: "true" for a newly created file, "false" for an existing one.
            if (itemNewUserWiz == null || string.IsNullOrEmpty(itemNewUserWiz.Value))
            {
                if (!bSettingsFileExists)
                    m_sett.setItem(Constants.SettingIDs.WL_StartupNewUserWizard, "true", (int)role);
                else
                    m_sett.setItem(Constants.SettingIDs.WL_StartupNewUserWizard, "false", (int)role);
            }
            else
            {
                // Unlocked values are normalized: an existing file with "false" stays "false", and
                // anything else becomes "true". A locked value is left as it is.
                if (!itemNewUserWiz.Locked) //in case the wizard is locked, nothing to do
                {
                    //when the settings file exists already (but the role info was empty), it was parsed for keys old-ways without setting the roleID;
                    //in such case, the default "true" value of the config wizard is incorrect, because it was probably (or certainly) run already multiple times on the old SPRO client.
                    if (bSettingsFileExists && itemNewUserWiz.Value.Trim().ToLower() == "false".Trim().ToLower())
                    {
                        m_sett.setItem(Constants.SettingIDs.WL_StartupNewUserWizard, "false", (int)role);
                    }
                    else //otherwise the value was probably not loaded because of missing entry in settings file, and will default to true (properly)
                    {
                        m_sett.setItem(Constants.SettingIDs.WL_StartupNewUserWizard, "true", (int)role);
                    } //note that the value was not saved back to the settings file yet
                }
            }
        }

        /// <summary>
        /// Apply saves with the dialog, disables the Apply button and marks a change, so the
        /// post-dialog refresh runs even if the dialog is later cancelled.
        /// </summary>
        private void onPrefFormApplyClicked(object sender, EventArgs e)
        {
            Trace.LogEnter("UserSettController", "onPrefFormApplyClicked");

            FrmPreferences frmPref = sender as FrmPreferences;
            if (frmPref != null)
            {
                // The button is disabled before saving, so a second click cannot start another
                // save while this one runs.
                frmPref.ApplyButtonEnabled = false;
                save(frmPref);
                m_bSettingsChangedInDialog = true;
            }
        }

        /// <summary>
        /// Checks online for device firmware. It needs a known drive letter, a device that is not
        /// third-party and a supported firmware version. Connection errors end silently. When the
        /// check downloads a new package, the user chooses between installing and deleting it, and
        /// the downloaded flag is reset.
        /// </summary>
        private void onPrefCheckDPMUpdateNowButtonClicked(SpeechExec.UICommon.Controls.SettingsClasses.SWUpdaterConfigurationEventArgs e)
        {
            Trace.LogEnter("UserSettController", "onPrefCheckDPMUpdateNowButtonClicked");

            // A null controller or an empty drive letter counts as no device connected.
            if ((DPMController.I == null) || (DPMController.I.DriveLetter == ""))
            {
                FormManager.MsgBox(WLStrings.MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_CHECK_FIRMWARE_UPDATE, SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (Helpers.SWUpdateHelper.I != null)
            {
                //first, we remember whether a downloaded SWU file already existed before the search;
                //if we remembered the presence of the downloaded file, and a new update is found, we must warn the user to install it
                //(or to cancel the previously downloaded one)
                bool dpmUpdateDownloadedBefore = Helpers.SWUpdateHelper.I.IsDPMUpdateDownloaded;

                //but before that, we also check whether this DPM supports firmware upgrade
                if (DPMController.I.IsThirdPartyDeviceConnected)
                {
                    FormManager.MsgBox(WLStrings.MESSAGE_ERROR_FW_UPDATE_OF_THIRD_PARTY_DEVICE_IS_NOT_SUPPORTED, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Devices whose type and firmware version do not allow an update stop here with an
                // error box.
                if (!Helpers.SWUpdateHelper.I.IsDPMFirmwareUpdatePossible(DPMController.I.PhysicalDeviceType, DPMController.I.FirmwareVersion))
                {
                    FormManager.MsgBox(WLStrings.MESSAGE_ERROR_DPM_NOT_SUPPORT_FIRMWARE_UPDATE, SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //do the search
                SWUpdateRetVal retVal = Helpers.SWUpdateHelper.I.checkForUpdates(
                        false, //checkForSpeechExecUpdate
                        true,  //checkForDPMUpdate
                        e.ProxyInfo);

                // No message for connection errors; the check just ends.
                if (retVal.ConnectionError)
                {
                    return;
                }
                else if (!retVal.DPMUpdateAvailable)
                {
                    FormManager.MsgBox(WLStrings.MESSAGE_NO_DPM_SW_UPDATE_IS_AVAILABLE, WLStrings.FORM_TITLE_CHECKING_FOR_UPDATES, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
               
                //if the downloaded state was changed during the search, it means a new update package has just been downloaded by the search,
                //so we must warn the user to install it
                if (dpmUpdateDownloadedBefore != Helpers.SWUpdateHelper.I.IsDPMUpdateDownloaded)
                {
                    // Only a change in the downloaded flag during this check counts as a new
                    // download. An update that was already downloaded before shows nothing more.
                    if (System.Windows.Forms.DialogResult.OK == FormManager.MsgBox(WLStrings.MESSAGE_DPM_UPDATE_STEPS_EXPLANATION, WLStrings.FORM_TITLE_UPDATE_HAS_BEEN_DOWNLOADED, MessageBoxButtons.OKCancel, MessageBoxIcon.Information))
                    {
                        Helpers.SWUpdateHelper.I.installDPMFirmwareUpgrade();
                    }
                    else
                    {
                        Helpers.SWUpdateHelper.I.deleteDownloadedDPMFirmware();
                    }
                    // Reset after either choice so the next check starts from "not downloaded".
                    Helpers.SWUpdateHelper.I.IsDPMUpdateDownloaded = false;
                }
            }
        }

        /// <summary>
        /// Maps the dialog's request to reset or configure a device, or configure a foot control,
        /// onto the config helper using the default device type.
        /// </summary>
        private void onPrefSpeechMikeRelatedConfiguration(SpeechExec.UICommon.Controls.SettingsClasses.SpeechMikeRelatedConfigurationEventArgs e)
        {
            Trace.LogEnter("UserSettController", "onPrefSpeechMikeRelatedConfiguration");

            SpeechExec.UICommon.Controls.SettingsClasses.SpeechMikeRelatedConfigurationTypeEnum type = e.ConfigType;
            switch (type)
            {
                case SpeechExec.UICommon.Controls.SettingsClasses.SpeechMikeRelatedConfigurationTypeEnum.ResetSpeechMike:
                    Worklist.Helpers.SpeechMike2ConfigHelper.I.resetConnectedSpeechMikeDevice(SpeechMikeDeviceType.Default);
                    break;

                case SpeechExec.UICommon.Controls.SettingsClasses.SpeechMikeRelatedConfigurationTypeEnum.ConfigureSpeechMike:
                    Worklist.Helpers.SpeechMike2ConfigHelper.I.showSpeechMikeDeviceConfigWizard(SpeechMikeDeviceType.Default);
                    break;

                case SpeechExec.UICommon.Controls.SettingsClasses.SpeechMikeRelatedConfigurationTypeEnum.ConfigureFootControl:
                    Worklist.Helpers.SpeechMike2ConfigHelper.I.showFootControlDeviceConfigWizard(false);
                    break;

                // Any other type shows an error box that names it.
                default:
                    FormManager.MsgBox("UserSettController.onPrefSpeechMikeRelatedConfiguration: unsupported functionality! " + e.ConfigType.ToString(), "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }

        /// <summary>
        /// Maps each dialog request to a functionality ID and runs it. Unknown types return at
        /// once. The device check runs only when the request asks for a connected device.
        /// </summary>
        private void onPrefDPMRelatedConfiguration(SpeechExec.UICommon.Controls.SettingsClasses.DPMRelatedConfigurationEventArgs e)
        {
            Trace.LogEnter("UserSettController", "onPrefDPMRelatedConfiguration");

            Worklist.FunctionalityManagement.FunctionalityID functionalityIDToRun = null;
            // Only the download-settings page and the two transfer requests set a specific
            // no-device message; for other types it stays null when passed to the check.
            bool needConnectedDevice = e.NeedConnectedDevice;
            // Passed to the device check for the no-device case; it stays null unless the chosen
            // case sets it.
            string needConnectedDeviceMessage = null;
            string tooMuchDevicesMessage = WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES;

            switch (e.ConfigType)
            {
                case UICommon.Controls.SettingsClasses.DPMRelatedConfigurationTypeEnum.ExportDpmSettingsFile:
                    functionalityIDToRun = Worklist.FunctionalityManagement.FunctionalityID.MNU_DPM_EXPORT_DPM_SETTINGS;
                    break;
                case UICommon.Controls.SettingsClasses.DPMRelatedConfigurationTypeEnum.ImportDpmSettingsFile:
                    functionalityIDToRun = Worklist.FunctionalityManagement.FunctionalityID.MNU_DPM_IMPORT_DPM_SETTINGS;
                    break;
                case UICommon.Controls.SettingsClasses.DPMRelatedConfigurationTypeEnum.ConfigureDevice:
                    {
                        switch (e.AdvancedSettingsPage)
                        {
                            case UICommon.Controls.SettingsClasses.DPMAdvancedSettingsPage.DownloadSettings:
                                //if Advanced button is clicked then show Download Setting dialog only if DPM is connected
                                needConnectedDeviceMessage = WLStrings.MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_CHANGE_DOWNLOAD_SETTINGS;
                                functionalityIDToRun = Worklist.FunctionalityManagement.FunctionalityID.FUNC_DPM_CONFIG_DOWNLOAD_SETTINGS;
                                break;
                            default:
                                functionalityIDToRun = Worklist.FunctionalityManagement.FunctionalityID.MNU_DPM_CONFIG;
                                break;
                        }
                    }
                    break;
                case UICommon.Controls.SettingsClasses.DPMRelatedConfigurationTypeEnum.RunDpmConfigurationWizard:
                    functionalityIDToRun = Worklist.FunctionalityManagement.FunctionalityID.MNU_DPM_WIZARD;
                    break;
                case UICommon.Controls.SettingsClasses.DPMRelatedConfigurationTypeEnum.DownloadSettingFromDeviceToSource:
                    needConnectedDeviceMessage = WLStrings.MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_TRANSFER_SETTINGS;
                    functionalityIDToRun = Worklist.FunctionalityManagement.FunctionalityID.MNU_DPM_DOWNLOAD_SETT_FROM_DEVICE;
                    break;
                case UICommon.Controls.SettingsClasses.DPMRelatedConfigurationTypeEnum.UploadSettingFromSourceToDevice:
                    needConnectedDeviceMessage = WLStrings.MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_TRANSFER_SETTINGS;
                    functionalityIDToRun = Worklist.FunctionalityManagement.FunctionalityID.MNU_DPM_UPLOAD_SETT_TO_DEVICE;
                    break;
                // Any other type returns without running anything.
                default:
                    return;
            }

            // The check runs only for requests that need a device.
            if (needConnectedDevice && !DPMController.I.isOnlyOneDPMConnected(needConnectedDeviceMessage, tooMuchDevicesMessage))
                return;

            // Every listed case sets an ID, and the null check guards the call anyway.
            if (functionalityIDToRun != null)
            {
                Worklist.FunctionalityManagement.FunctionalityController.executeFunctionality(functionalityIDToRun);
            }
        }

        /// <summary>
        /// Forwards the sender and arguments unchanged to the device's PIN handler.
        /// </summary>
        private void onPrefConfigureDPMPinCodeButtonClicked(object sender, EventArgs e)
        {
            Trace.LogEnter("UserSettController", "onPrefConfigureDPMPinCodeButtonClicked");

            DPMController.I.changePINCode(sender, e);
        }

        private void onPrefConfigureDPMPukCodeButtonClicked(object sender, EventArgs e)
        {
            Trace.LogEnter("UserSettController", "onPrefConfigureDPMPukCodeButtonClicked");

            DPMController.I.changePUKCode(sender, e);
        }

        /// <summary>
        /// Offers to copy the new master password into the profile, or to clear the profile
        /// password when the master password was removed. Only the profile object changes; nothing
        /// is saved here.
        /// </summary>
        private void onPrefMasterPasswordChanged(AuthorProfile prof, string newPassword)
        {
            Trace.LogEnter("UserSettController", "onPrefMasterPasswordChanged");

            // A null profile skips both questions.
            if (prof != null)
            {
                // A null or empty new password counts as deleted and triggers the clear question
                // instead.
                if ((newPassword != null) && (newPassword != ""))
                {
                    if (DialogResult.Yes == FormManager.MsgBox(
                        String.Format(WLStrings.MESSAGE_MASTER_PWD_CHANGED_SYNC_WITH_AUTHOR_PROFILE, prof.AuthorName),
                        WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        prof.Password = newPassword;
                    }
                }
                else
                    if (DialogResult.Yes == FormManager.MsgBox(String.Format(WLStrings.MESSAGE_MASTER_PWD_DELETED_SYNC_WITH_AUTHOR_PROFILE, prof.AuthorName), WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    prof.Password = null;
                }
            }
        }

        /// <summary>
        /// Same flow as the firmware check, for the application. The only follow-up is a message
        /// when this check changed the downloaded flag.
        /// </summary>
        private void onPrefCheckSpeechExecUpdateNowButtonClicked(SpeechExec.UICommon.Controls.SettingsClasses.SWUpdaterConfigurationEventArgs e)
        {
            Trace.LogEnter("UserSettController", "onPrefCheckSpeechExecUpdateNowButtonClicked");

            if (Helpers.SWUpdateHelper.I != null)
            {
                // Captured before the check so a fresh download can be told apart from one that
                // already existed.
                bool speechExecUpdateDownloadedBefore = Helpers.SWUpdateHelper.I.IsSpeechExecUpdateDownloaded;

                //check for updates
                SWUpdateRetVal retVal = Helpers.SWUpdateHelper.I.checkForUpdates(
                        true,  //checkForSpeechExecUpdate
                        false, //checkForDPMUpdate
                        e.ProxyInfo);

                // Connection errors end without a message.
                if (retVal.ConnectionError)
                    return;
                else if (!retVal.SpeechExecUpdateAvailable)
                {
                    FormManager.MsgBox(WLStrings.MESSAGE_NO_EXEC_SW_UPDATE_IS_AVAILABLE, WLStrings.FORM_TITLE_CHECKING_FOR_UPDATES, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                //if the downloaded state changed during the check, it means the new version just downloaded, so we must notify the user
                if (speechExecUpdateDownloadedBefore != Helpers.SWUpdateHelper.I.IsSpeechExecUpdateDownloaded)
                {
                    // Explains the update steps; unlike the firmware flow, no install or delete
                    // choice is offered here.
                    FormManager.MsgBox(WLStrings.MESSAGE_APPLICATION_UPDATE_STEPS_EXPLANATION, WLStrings.FORM_TITLE_UPDATE_HAS_BEEN_DOWNLOADED, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Opens the operating system's audio properties dialog.
        /// </summary>
        private void onPrefSoundsAndAudioDevicesPropertiesLinkLabelClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Trace.LogEnter("UserSettController", "onPrefSoundsAndAudioDevicesPropertiesLinkLabelClicked");
            SpeechExec.Worklist.FunctionalityManagement.FunctionalityHandlers.showOSAudioPropertiesDialog();
        }

        /// <summary>
        /// Resets the device through the controller.
        /// </summary>
        private void onPrefDPMDeviceReset()
        {
            Trace.LogEnter("UserSettController", "onPrefDPMDeviceReset");
            DPMController.I.ResetDevice();
        }

        /// <summary>
        /// Stores the reserialized custom strings without an event. setStringItemValue saves only
        /// when the value actually changed.
        /// </summary>
        private void OnUserCustomStringPropertiesChanged()
        {
            Trace.LogEnter("UserSettController", "OnUserCustomStringPropertiesChanged");
            // ToBase64 gives the full current set, which replaces the stored value.
            setStringItemValue(Constants.SettingIDs.Dict_CustomStringPropValues, UserCustomStringsController.I.ToBase64(), false);
        }

        /// <summary>
        /// Looks up the icon for the folder type ID. Images wider than 16 pixels are cut with
        /// ImageHelper.CutImage before being returned.
        /// </summary>
        private Image OnPrefGetTreeNodeImage(string folderTypeID)
        {
            Trace.LogEnter("UserSettController", "OnPrefGetTreeNodeImage");

            Image folderImage = FolderTreeController.getFolderIcon(FolderType.getFolderTypeByID(folderTypeID));

            // Cut with arguments Width - 16 and 0; for example, a 48-pixel image gives 32 and 0.
            // Null or narrow images are returned unchanged.
            if(folderImage != null && folderImage.Width > 16)
            {
                folderImage = ImageHelper.CutImage(folderImage, folderImage.Width - 16, 0);
            }

            return folderImage;
        }
        #endregion

        #endregion
    }
}
