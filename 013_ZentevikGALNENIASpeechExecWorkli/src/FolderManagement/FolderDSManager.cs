using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using System.Collections;
using System.Collections.Specialized;


using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Filtering;


using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement
{
    /// <summary>
    /// Singleton: the constructor is private, so the only instance is the one created by initialize
    /// and returned by I.
    /// </summary>
    internal sealed class FolderDSManager
    {
        #region Variables

        /// <summary>
        /// Maps each watched folder ID to its wrapper; more than one ID can map to the same
        /// wrapper, so this table can hold more entries than the handle and path tables.
        /// </summary>
        private SafeDictionary<string, WatchedFolderWrapper> m_hshDSByID;

        /// <summary>
        /// Keyed by the handle that AddDirectory returns; the new, edited, locked and unlocked
        /// dictation events carry only this handle, so they find their folder here.
        /// </summary>
        private SafeDictionary<int, WatchedFolderWrapper> m_hshDSByHandle;

        /// <summary>
        /// Keyed by the lowercase resolved path, with one wrapper per physical folder; the prefix
        /// lookups and the data-set listings iterate this table under its SyncRoot lock.
        /// </summary>
        private SafeDictionary<string, WatchedFolderWrapper> m_hshDSByPath;

        /// <summary>
        /// The filter object that setFileListFilter pushes to the active grid while m_bUseFilters
        /// is true; it is kept even while filtering is off.
        /// </summary>
        private GridFilter m_fileListFilter;

        private string m_sFileListFilterString;

        private string m_sFileListSortString;

        /// <summary>
        /// Decides in setFileListFilter whether the grid filter is set or cleared.
        /// </summary>
        private bool m_bUseFilters;

        /// <summary>
        /// These three fields cache the last applied polling settings, so setPollingConfiguration
        /// touches the directory controller only when one of them differs; m_iPollingInterval is in
        /// milliseconds and is cached as 0 while polling is off.
        /// </summary>
        private bool _windowsNetworkFolderPollingEnabled;
        private bool m_bPollingEnabled;

        private int m_iPollingInterval;

        /// <summary>
        /// While true, the new, edited, locked, unlocked and deleted dictation handlers return at
        /// once; deleted-directory, reconnect and link-file events are not gated. It is exposed in
        /// inverted form through DictationEventsEnabled.
        /// </summary>
        private bool m_dictationEventsDisabled = false;

        /// <summary>
        /// Obtained in the constructor and set to null in deinitInstance; a null value also marks
        /// the instance as already torn down.
        /// </summary>
        private IDirectoryController m_dirController;

        private static FolderDSManager m_Inst;

        #endregion

        #region Events

        /// <summary>
        /// Raised synchronously with a folder ID and its type after that folder is added or removed
        /// with events requested.
        /// </summary>
        internal event Action<string, FolderType> FolderPropertiesChanged;

        /// <summary>
        /// Raised synchronously after a deleted or disconnected directory has had its rows removed
        /// and its folders rechecked.
        /// </summary>
        internal event DeletedDirectoryDelegate DeletedDirectory;

        /// <summary>
        /// Raised through BeginInvoke with each row just before that row leaves a folder data set.
        /// </summary>
        internal event Action<DataRow> DeletingGridDSRow;

        /// <summary>
        /// Raised synchronously, once per folder ID whose wrapper's rows changed.
        /// </summary>
        internal event Action<string, FolderType> FolderContentsChanged;

        /// <summary>
        /// Raised through BeginInvoke when the contents of a typist tray input folder change.
        /// </summary>
        internal event EventHandler TranPendingFolderContentsChanged;

        /// <summary>
        /// Started separately for each subscriber through BeginInvoke, with the full path of the
        /// deleted dictation.
        /// </summary>
        internal event Action<string, ModifiedDictationFolderType> DictationDeleted;

        /// <summary>
        /// Called synchronously alongside DictationDeleted; it also receives the path of the
        /// watched folder the row was removed from.
        /// </summary>
        internal event Action<string, ModifiedDictationFolderType,string> DictationDeletedSynchron;

        /// <summary>
        /// Receives the temporary one-row data set that was merged, the dictation properties, and
        /// true when the dictation was already in the folder's data set.
        /// </summary>
        internal event Action<DSFILELIST, IDictationProperty, bool, ModifiedDictationFolderType, string> DictationCreatedOrModified;

        /// <summary>
        /// Raised once for each folder ID whose path matches a directory that has reconnected.
        /// </summary>
        internal event Action<string, FolderType> FolderReconnected;

        /// <summary>
        /// Forwards link-file changes once per affected watched folder, with that folder's path in
        /// place of the directory handle.
        /// </summary>
        internal event Action<string, enDirectoryEventType, string> SpeechExecLinkFileChangedEvent;

        #endregion

        #region Constructor

        /// <summary>
        /// The order matters: setPollingConfiguration writes to m_dirController, so the directory
        /// controller has to be fetched before it runs.
        /// </summary>
        private FolderDSManager()
        {
            Trace.LogEnter("FolderDSManager", "FolderDSManager");

            DictContWrapper.DictPropController.GetDirectoryController(ref m_dirController);
            // The directory controller receives the main window as its synchronizing object.
            m_dirController.SynchronizingObject = Forms.FormManager.I.WLMain;

            m_hshDSByID = new SafeDictionary<string, WatchedFolderWrapper>(5);
            m_hshDSByHandle = new SafeDictionary<int, WatchedFolderWrapper>(5);
            m_hshDSByPath = new SafeDictionary<string, WatchedFolderWrapper>(5);

            registerDirControllerEvents();

            // The cached polling fields still hold false and 0 here, so this first call pushes the
            // settings to the controller whenever any of them differs from those defaults.
            setPollingConfiguration();

            // This subscription lets polling follow later settings changes; deinitInstance removes
            // it again.
            UserSettController.UserSettingsChanged += new DelUserSettingsChanged(onUserSettingsChanged);
        }

        #endregion

        #region Initialization / Deinitialization Management

        /// <summary>
        /// Tears down any existing instance before creating a new one, so the old instance unhooks
        /// its events and releases its watches before it is replaced.
        /// </summary>
        internal static void initialize()
        {
            Trace.LogEnter("FolderDSManager", "initialize");
            deinitialize();
            m_Inst = new FolderDSManager();
        }

        /// <summary>
        /// Does nothing when no instance exists, so calling it repeatedly is harmless.
        /// </summary>
        internal static void deinitialize()
        {
            Trace.LogEnter("FolderDSManager", "deinitialize");
            if (m_Inst != null)
            {
                m_Inst.deinitInstance();
                m_Inst = null;
            }
        }

        internal bool DictationEventsEnabled
        {
            get
            {
                return !m_dictationEventsDisabled;
            }
            set
            {
                m_dictationEventsDisabled = !value;
            }
        }

        #endregion Initialization / Deinitialization Management

        #region Public Methods

        /// <summary>
        /// Returns null before initialize and after deinitialize, so callers that may run outside
        /// that window must check for null.
        /// </summary>
        internal static FolderDSManager I
        {
            get { return m_Inst; }
        }

        /// <summary>
        /// The setter re-applies filtering with the default filter from the user settings rather
        /// than the stored filter object, and with the stored filter string.
        /// </summary>
        internal bool UseFilters
        {
            get { return m_bUseFilters; }
            set
            {
                m_bUseFilters = value;
                setFileListFilter(UserSettController.I.getDefaultFilter(), m_sFileListFilterString);
            }
        }

        internal GridFilter FileListFilter
        {
            get
            {
                return m_fileListFilter;
            }
        }

        internal string FileListFilterString
        {
            get
            {
                return m_sFileListFilterString;
            }
        }

        internal string FileListSortString
        {
            get { return m_sFileListSortString; }
        }


        /// <summary>
        /// Passes null for the existence flag, so the folder's existence is probed with a timeout;
        /// the folder is registered as an ordinary, non-web-drive folder and
        /// FolderPropertiesChanged is raised.
        /// </summary>
        internal void addWatchedFolder(FolderItem folderItem)
        {
            Trace.LogEnter("FolderDSManager", "addWatchedFolder");
            addWatchedFolder(folderItem, true, null, false);
        }

        /// <summary>
        /// The caller can pass its own knowledge of whether the folder exists, so the timed probe
        /// is skipped when the value is not null.
        /// </summary>
        internal void addWatchedFolder(FolderItem folderItem, bool? doesFolderExist)
        {
            Trace.LogEnter("FolderDSManager", "addWatchedFolder");
            addWatchedFolder(folderItem, true, doesFolderExist, false);
        }

        /// <summary>
        /// Same as the overload above, except that the wrapper is marked as a web drive folder,
        /// which decides whether it lands in the web drive or the typist tray input data sets.
        /// </summary>
        internal void addWatchedWebDriveFolder(FolderItem folderItem, bool? doesFolderExist)
        {
            addWatchedFolder(folderItem, true, doesFolderExist, true);
        }

        /// <summary>
        /// A null item or a path that resolves to an empty string returns without raising an event.
        /// </summary>
        private void addWatchedFolder(FolderItem folderItem, bool bFireEvent, bool? doesFolderExist, bool isWebDriveFolder)
        {
            Trace.LogEnter("FolderDSManager", "addWatchedFolder", "{0}", new object[] { bFireEvent });
            if (folderItem == null)
                return;

            // Stays -1 until AddDirectory fills it in through ref.
            int iHandle = -1;

            string sFolder = DirectoryHelper.resolvePath(folderItem.Path).Trim();

            if (sFolder == "")
                return;

            // If the physical folder is already watched, its wrapper is reused, so a second ID for
            // the same path adds no second watch.
            WatchedFolderWrapper wfw = getWrapperByPath(sFolder);

            if (wfw == null)
            {
                // A null flag triggers the timed existence probe. When the folder is missing,
                // nothing is registered, but FolderPropertiesChanged below is still raised.
                if (doesFolderExist ?? DirectoryHelper.directoryExistsWithTimeout(sFolder))
                {
                    // The folder's data set is loaded first, and the file list filled in by that
                    // load is passed to AddDirectory, so the watch starts from the same listing
                    // the data set was built from.
                    SimpleFileInfo[] fileInfoList = null;
                    var folderDS = getFolderDS(DirectoryHelper.resolvePath(folderItem.Path), folderItem.ShowSubfolderContents, true, ref fileInfoList);
                    m_dirController.AddDirectory(ref iHandle, sFolder, folderItem.ShowSubfolderContents, fileInfoList);
                    wfw = new WatchedFolderWrapper(folderItem, iHandle, folderDS, isWebDriveFolder);
                    // A new wrapper goes into all three tables; the path key is the trimmed,
                    // resolved path in lowercase.
                    m_hshDSByHandle[wfw.DirWatchHandle] = wfw;
                    m_hshDSByID[wfw.ID] = wfw;
                    m_hshDSByPath[sFolder.ToLower()] = wfw;
                }
            }
            else
            {
                // For a shared path only the ID is added. The wrapper keeps the recursion setting
                // and type it was created with, and an ID that is already present changes nothing.
                if (!isFolderWatched(folderItem.ID))
                    m_hshDSByID.Add(folderItem.ID, wfw);
            }

            // The event fires in every case that passed the null and empty checks, including a
            // missing folder or an ID that was already watched.
            if (bFireEvent)
                fireFolderPropertiesChanged(folderItem.ID, folderItem.Type);
        }

        /// <summary>
        /// Returns null when the ID is not in the ID table.
        /// </summary>
        private WatchedFolderWrapper getWrapperByID(string sID)
        {
            Trace.LogEnter("FolderDSManager", "getWrapperByID", "{0}", new object[] { sID });

            if (!isFolderWatched(sID))
                return null;

            return m_hshDSByID[sID];
        }

        /// <summary>
        /// Rebuilds the watch only when the resolved path (compared in lowercase) or the recursion
        /// setting differs; any other change to the item is ignored and raises no event.
        /// </summary>
        internal void changeWatchedFolder(FolderItem newItem)
        {
            Trace.LogEnter("FolderDSManager", "changeWatchedFolder");

            WatchedFolderWrapper oldItem = getWrapperByID(newItem.ID);

            // An ID that is not watched is ignored.
            if (oldItem == null)
                return;

            if (oldItem.Path.ToLower() != DirectoryHelper.resolvePath(newItem.Path.ToLower().ToLower()) ||
                oldItem.Recursive != newItem.ShowSubfolderContents)
            {
                // The old entry is removed without an event and the new one is added with an
                // event, so subscribers see a single FolderPropertiesChanged.
                removeWatchedFolder(oldItem.ID, false);
                addWatchedFolder(newItem, true, null, false);
            }
        }

        internal void removeWatchedFolder(string sFolderID)
        {
            Trace.LogEnter("FolderDSManager", "removeWatchedFolder", "{0}", new object[] { sFolderID });
            removeWatchedFolder(sFolderID, true);
        }

        /// <summary>
        /// Removes the ID first, then drops the physical watch only if no other ID in the ID table
        /// still maps to the same path. For example, with IDs A and B on one folder, removing A
        /// keeps the handle, the path entry and the data; removing B then releases all three. The
        /// event fires with the removed ID even when the watch stays.
        /// </summary>
        internal void removeWatchedFolder(string sFolderID, bool bFireEvent)
        {
            Trace.LogEnter("FolderDSManager", "removeWatchedFolder", "{0}, {1}", new object[] { sFolderID, bFireEvent });

            WatchedFolderWrapper wrapper;

            wrapper = getWrapperByID(sFolderID);
            if (wrapper != null)
            {
                m_hshDSByID.Remove(sFolderID);

                if (getWrapperByPathFromIDHashtable(wrapper.Path) == null)
                {
                    m_dirController.RemoveDirectory(wrapper.DirWatchHandle);
                    m_hshDSByHandle.Remove(wrapper.DirWatchHandle);
                    m_hshDSByPath.Remove(wrapper.Path.ToLower());
                    wrapper.clearDataObjects();
                }

                if (bFireEvent)
                    fireFolderPropertiesChanged(sFolderID, wrapper.Type);
            }
        }

        /// <summary>
        /// Typist tray input data sets of folders flagged as web drive folders.
        /// </summary>
        internal DataSet[] getWebDriveToDoInputDataSets()
        {
            return getTypistTrayInputDSs(w => w.IsWebDriveFolder);
        }

        /// <summary>
        /// Typist tray input data sets of all other folders.
        /// </summary>
        internal DataSet[] getTypistTrayInputDSs()
        {
            return getTypistTrayInputDSs(w => !w.IsWebDriveFolder);
        }

        /// <summary>
        /// Iterates the path table, so a physical folder shared by several IDs contributes its data
        /// set only once.
        /// </summary>
        private DataSet[] getTypistTrayInputDSs(Func<WatchedFolderWrapper, bool> isToDoSourceFunc)
        {
            Trace.LogEnter("FolderDSManager", "getTypistTrayInputDSs");

            List<DataSet> list = new List<DataSet>();

            lock (m_hshDSByPath.SyncRoot)
            {
                foreach (WatchedFolderWrapper wrapper in m_hshDSByPath.Values)
                {
                    if (wrapper != null && wrapper.IsTypistTrayInputFolder && isToDoSourceFunc(wrapper))
                    {
                        list.Add(wrapper.FolderDataSet);
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Returns null for an unknown ID; otherwise it returns the wrapper's current data set.
        /// </summary>
        internal DataSet getWatchedFolderDS(string sFolderID)
        {
            Trace.LogEnter("FolderDSManager", "getWatchedFolderDS", "{0}", new object[] { sFolderID });
            WatchedFolderWrapper wrapper;

            wrapper = getWrapperByID(sFolderID);
            if (wrapper == null)
                return null;

            return wrapper.FolderDataSet;
        }

        /// <summary>
        /// Iterates the handle table, one entry per physical folder, and matches the wrapper's own
        /// Type, so a path shared by IDs of different types is counted only under the wrapper's
        /// type.
        /// </summary>
        internal DataSet[] getWatchedFolderDS(FolderType folderType)
        {
            Trace.LogEnter("FolderDSManager", "getWatchedFolderDS");
            List<DataSet> list = new List<DataSet>(5);

            lock (m_hshDSByHandle.SyncRoot)
            {
                foreach (WatchedFolderWrapper wrapper in m_hshDSByHandle.Values)
                {
                    if (wrapper.Type == folderType)
                        list.Add(wrapper.FolderDataSet);
                }
            }

            return list.ToArray();

        }

        /// <summary>
        /// Always stores the filter and its string. The grid is updated only when the active grid
        /// is a FileListGrid, and while filters are off its filter is cleared even though the
        /// filter object is kept.
        /// </summary>
        internal void setFileListFilter(GridFilter filterObject, string sFilterString)
        {
            Trace.LogEnter("FolderDSManager", "setFileListFilter", "{0}", new object[] { sFilterString });

            m_fileListFilter = filterObject;
            m_sFileListFilterString = sFilterString;

            if (MainGridController.ActiveGrid != null)
            {
                FileListGrid fg = MainGridController.ActiveGrid as FileListGrid;
                if (fg == null)
                    return;

                if (!m_bUseFilters)
                    fg.ClearFilter();
                else
                    fg.SetFilter(m_fileListFilter);
            }
        }

        /// <summary>
        /// Stores the sort string and then reruns setFileListFilter with the current filter, so the
        /// active grid is set again; the sort string itself is not passed to the grid here.
        /// </summary>
        internal void setFileListSort(string sSortString)
        {
            Trace.LogEnter("FolderDSManager", "setFileListSort", "{0}", new object[] { sSortString });

            m_sFileListSortString = sSortString;

            this.setFileListFilter(this.m_fileListFilter, this.m_sFileListFilterString);
        }

        /// <summary>
        /// Restores filtering from the user settings at start-up or after a change; any exception
        /// is only logged, which leaves the state as far as it got.
        /// </summary>
        internal void loadSavedFilter()
        {
            Trace.LogEnter("FolderDSManager", "loadSavedFilter");

            try
            {

                GridFilter gf = UserSettController.I.getDefaultFilter();

                // Without a default filter, the stored filter is cleared, the filtered-view menu
                // entry is disabled and the toolbar text is removed.
                if (gf == null)
                {
                    m_fileListFilter = null;
                    m_sFileListFilterString = "";
                    FunctionalityController.disableFunctionality(FunctionalityID.MNU_VIEW_FILTERED_VIEW);
                    MainToolbarController.setStateToolAdditionalText(FunctionalityID.MNU_VIEW_FILTERED_VIEW, "", false);
                    return;
                }
                MainToolbarController.setStateToolAdditionalText(FunctionalityID.MNU_VIEW_FILTERED_VIEW, gf.Name, true);

                StringCollection required = new StringCollection();
                string sFilterString = GridFilterStringFactory.createGridFilterString(gf, FileListController.Instance.FilterableGridColumns, ref required);

                I.setFileListFilter(gf, sFilterString);
                // Any lock type other than None forces filtering on and locks the menu entry, so
                // the user's saved on/off preference is not consulted.
                if (UserSettController.I.GetFilterLockType() != FilterLockType.None)
                {
                    FunctionalityHandlers.changeFilteringOfDictationList(true);
                    FunctionalityController.lockFunctionality(FunctionalityID.MNU_VIEW_FILTERED_VIEW);
                    return;
                }

                // The saved on/off state is stored per user role. When it is missing or has no
                // filter, the method returns without enabling the menu entry here.
                Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings.FilteringInfo fi = Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings.LocalPreferencesManager.I.loadFilteringInfo(RoleInfo.UserRoleAsInt);
                if (fi == null || fi.Filter == null)
                    return;

                FunctionalityHandlers.changeFilteringOfDictationList(fi.FilterActive);
                FunctionalityController.enableFunctionality(FunctionalityID.MNU_VIEW_FILTERED_VIEW);
            }
            catch (Exception e)
            {
                Trace.LogError("loading saved filter failed: " + e.ToString());
            }
        }

        /// <summary>
        /// Checks only the ID table, so a path watched under another ID does not count.
        /// </summary>
        internal bool isFolderWatched(string sFolderID)
        {
            Trace.LogEnter("FolderDSManager", "isFolderWatched", "{0}", new object[] { sFolderID });
            return m_hshDSByID.ContainsKey(sFolderID);
        }

        /// <summary>
        /// Works on a snapshot of the wrappers, so the path table lock is not held while each data
        /// set is touched. Folders still initializing are skipped, and each data set is accessed
        /// under the same lock that checkFolderDS takes while loading it.
        /// </summary>
        internal void reapplyLockedByStateValues()
        {
            WatchedFolderWrapper[] wfws = this.getFileListWrappers();

            WatchedFolderWrapper wfw = null;
            for (int i = 0; i < wfws.Length; i++)
            {
                wfw = wfws[i];
                if (wfw != null && !FolderTreeController.IsFolderInitializing(wfw.ID))
                {
                    try
                    {
                        lock (wfw.DataSetResettingLockObject)
                        {
                            if (wfw.FolderDataSet != null && wfw.FolderDataSet.DICTATION != null)
                            {
                                wfw.FolderDataSet.DICTATION.reapplyLockedByStateValues();
                            }
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Same snapshot-and-lock pattern as reapplyLockedByStateValues, but it touches only web
        /// drive folders, where the row for filePath gets the new upload state.
        /// </summary>
        internal void UpdateUploadStateOfRow(string filePath, UploadState uploadState)
        {
            WatchedFolderWrapper[] wfws = this.getFileListWrappers();

            WatchedFolderWrapper wfw = null;
            for (int i = 0; i < wfws.Length; i++)
            {
                wfw = wfws[i];
                if (wfw != null && !FolderTreeController.IsFolderInitializing(wfw.ID))
                {
                    try
                    {
                        lock (wfw.DataSetResettingLockObject)
                        {
                            if (wfw.IsWebDriveFolder && wfw.FolderDataSet != null && wfw.FolderDataSet.DICTATION != null)
                            {                                
                                wfw.FolderDataSet.DICTATION.UpdateUploadStateOfRow(filePath, uploadState);
                            }
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Copies the path table's values under its lock, so callers can iterate without holding
        /// the lock.
        /// </summary>
        private WatchedFolderWrapper[] getFileListWrappers()
        {
            Trace.LogEnter("FolderDSManager", "getFileListWrappers");
            List<WatchedFolderWrapper> list = new List<WatchedFolderWrapper>(5);

            lock (m_hshDSByPath.SyncRoot)
            {
                foreach (WatchedFolderWrapper wrapper in m_hshDSByPath.Values)
                {
                    list.Add(wrapper);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// The order matters: settings and dictation events are unhooked first, then every folder
        /// is removed (which calls RemoveDirectory on the still-live controller), and only then is
        /// the controller shut down. Each step has its own try so a failure does not skip the later
        /// ones.
        /// </summary>
        private void deinitInstance()
        {
            if (m_dirController != null)
            {
                try
                {
                    UserSettController.UserSettingsChanged -= new DelUserSettingsChanged(onUserSettingsChanged);
                }
                catch
                {
                }

                try
                {
                    unregisterDirControllerEvents();
                }
                catch
                {
                }

                try
                {
                    removeAllWatchedFolders();
                }
                catch
                {
                }

                try
                {
                    m_dirController.DeInitialize();
                }
                catch
                {
                }
                m_dirController = null;
            }
        }

        /// <summary>
        /// Copies the IDs first because removeWatchedFolder removes entries from the ID table
        /// during the loop; no FolderPropertiesChanged events are raised.
        /// </summary>
        private void removeAllWatchedFolders()
        {
            Trace.LogEnter("FolderDSManager", "removeAllWatchedFolders");

            if (m_hshDSByID == null)
                return;

            ICollection<string> keyCollection = m_hshDSByID.Keys;
            StringCollection sc = new StringCollection();
            foreach (string s in keyCollection)
            {
                sc.Add(s);
            }

            for (int i = 0; i < sc.Count; i++)
            {
                removeWatchedFolder(sc[i], false);
            }
        }

        /// <summary>
        /// Locked, unlocked and edited events all go to the edited handler, which forwards to the
        /// new-dictation handler, so every such change re-merges the full dictation row.
        /// </summary>
        private void registerDirControllerEvents()
        {
            Trace.LogEnter("FolderDSManager", "registerDirControllerEvents");

            DictationPropertyControl oDPC = DictContWrapper.DictPropController;
            oDPC.DeletedDictationEvent += new DeletedDictationDelegate(DictPropController_DeletedDictationEvent);
            oDPC.EditedDictationEvent += new EditedDictationDelegate(DictPropController_EditedDictationEvent);
            oDPC.LockedDictationEvent += new LockedDictationDelegate(DictPropController_EditedDictationEvent);
            oDPC.UnlockedDictationEvent += new UnlockedDictationDelegate(DictPropController_EditedDictationEvent);
            oDPC.NewDictationEvent += new NewDictationDelegate(DictPropController_NewDictationEvent);
            oDPC.DeletedDirectoryEvent += new DeletedDirectoryDelegate(DictPropController_DeletedDirectoryEvent);
            oDPC.ChangedStateDirectoryEvent += new ChangedStateDirectoryDelegate(DictPropController_ChangedStateDirectoryEvent);
            oDPC.SpeechExecLinkFileChangedEvent += new Action<int, enDirectoryEventType, string>(DictPropController_SpeechExecLinkFileChangedEvent);
        }

        /// <summary>
        /// Each removal has its own try so that one failing unsubscribe does not leave the others
        /// attached.
        /// </summary>
        internal void unregisterDirControllerEvents()
        {
            Trace.LogEnter("FolderDSManager", "unregisterDirControllerEvents");

            DictationPropertyControl oDPC = DictContWrapper.DictPropController;
            if (oDPC != null)
            {
                try
                {
                    oDPC.DeletedDictationEvent -= new DeletedDictationDelegate(DictPropController_DeletedDictationEvent);
                }
                catch
                {
                }

                try
                {
                    oDPC.EditedDictationEvent -= new EditedDictationDelegate(DictPropController_EditedDictationEvent);
                }
                catch
                {
                }

                try
                {
                    oDPC.LockedDictationEvent -= new LockedDictationDelegate(DictPropController_EditedDictationEvent);
                }
                catch
                {
                }

                try
                {
                    oDPC.UnlockedDictationEvent -= new UnlockedDictationDelegate(DictPropController_EditedDictationEvent);
                }
                catch
                {
                }

                try
                {
                    oDPC.NewDictationEvent -= new NewDictationDelegate(DictPropController_NewDictationEvent);
                }
                catch
                {
                }

                try
                {
                    oDPC.DeletedDirectoryEvent -= new DeletedDirectoryDelegate(DictPropController_DeletedDirectoryEvent);
                }
                catch
                {
                }
                try
                {
                    oDPC.ChangedStateDirectoryEvent -= new ChangedStateDirectoryDelegate(DictPropController_ChangedStateDirectoryEvent);
                }
                catch
                {
                }
                try
                {
                    oDPC.SpeechExecLinkFileChangedEvent -= new Action<int, enDirectoryEventType, string>(DictPropController_SpeechExecLinkFileChangedEvent);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// A null or empty collection returns at once; the remaining paths are grouped by folder
        /// before the bulk delete.
        /// </summary>
        internal void deleteDictationEntries(System.Collections.Specialized.StringCollection filesCollection)
        {
            if (filesCollection == null || filesCollection.Count == 0)
            {
                return;
            }

            var filesByFolderCol = new FilesByFolderCollection();
            foreach (var file in filesCollection)
            {
                //eliminate null and empty strings
                if (file != null && file != "")
                {
                    filesByFolderCol.Add(file);
                }
            }
            deleteDictationEntries(filesByFolderCol);
        }

        /// <summary>
        /// Removes many dictations while raising each folder's change events only once at the end.
        /// </summary>
        internal void deleteDictationEntries(FilesByFolderCollection filesCollection)
        {
            Trace.LogEnter("FolderDSManager", "deleteDictationEntries");
            // When called off the main window's thread, the same call runs there synchronously and
            // this invocation returns.
            if (invokedOnWindowThread(() => deleteDictationEntries(filesCollection)))
                return;

            if (filesCollection == null || filesCollection.Values == null)
            {
                return;
            }

            if (filesCollection.Count == 0 || filesCollection.Values.Count == 0)
            {
                return;
            }

            Dictionary<WatchedFolderWrapper, WatchedFolderWrapper> hsh = new Dictionary<WatchedFolderWrapper, WatchedFolderWrapper>(2);

            WatchedFolderWrapper[] wfws = null;

            // Each folder group is processed with events suppressed, and the affected wrappers are
            // collected into a set so that a folder touched by several groups is reported once.
            lock (filesCollection.SyncObject)
            {
                foreach (FilesByFolder item in filesCollection.Values)
                {
                    wfws = innerDeletedDictationEvent(item.FolderSpec, item.FilesAsArray, false);

                    addNewWrappersToHashtable(ref hsh, ref wfws);
                }
            }

            fireFolderContentsChanged(hsh);
        }

        /// <summary>
        /// Single-file variant: the affected folders' change events fire immediately instead of
        /// being collected.
        /// </summary>
        internal void deleteDictationEntry(string sSoundFileSpec)
        {
            Trace.LogEnter("FolderDSManager", "deleteDictationEntry", "{0}", new object[] { sSoundFileSpec });
            if (invokedOnWindowThread(() => deleteDictationEntry(sSoundFileSpec)))
                return;

            innerDeleteDictationEntry(sSoundFileSpec, true);
        }

        /// <summary>
        /// Splits the full path into its directory and file name for innerDeletedDictationEvent.
        /// </summary>
        private WatchedFolderWrapper[] innerDeleteDictationEntry(string sSoundFileSpec, bool bRequestFireFolderContentsChangedEvent)
        {
            Trace.LogEnter("FolderDSManager", "deleteDictationEntry", "{0}", new object[] { sSoundFileSpec });

            return innerDeletedDictationEvent(DirectoryHelper.getDirectory(sSoundFileSpec), new string[] { Path.GetFileName(sSoundFileSpec) }, bRequestFireFolderContentsChangedEvent);
        }

        /// <summary>
        /// Removes the named dictations from every affected folder data set and returns all
        /// affected wrappers, changed or not, or null when no watched folder matches.
        /// </summary>
        private WatchedFolderWrapper[] innerDeletedDictationEvent(string sDirectory, string[] arrSoundFileNames, bool bRequestFireFolderContentsChangedEvent)
        {
            Trace.LogEnter("FolderDSManager", "innerDeletedDictationEvent", "{0}", new object[] { sDirectory });
            Trace.Log(string.Format("innerDeletedDictationEvent: Dir:<{0}> File:<{1}>", sDirectory, arrSoundFileNames.Length > 0 ? arrSoundFileNames[0] : ""));
            sDirectory = DirectoryHelper.addMissingBackslash(sDirectory);

            // Affected folders are every watched folder whose lowercase path is a prefix of the
            // directory, so parents watching recursively are included, plus the exact folder. For
            // example, a deletion in C:\Dict\A\ affects wrappers for C:\Dict\ and C:\Dict\A\.
            List<WatchedFolderWrapper> wrappers = getParentWrappersByPath(sDirectory);
            WatchedFolderWrapper wrapper = getWrapperByPath(sDirectory);
            if (wrapper != null && !wrappers.Contains(wrapper))
                wrappers.Add(wrapper);

            Trace.Log("AffectedWrappers:" + wrappers.Count);

            if (wrappers.Count == 0)
                return null;

            wrapper = null;
            for (int i = 0; i < wrappers.Count; i++)
            {
                wrapper = wrappers[i];

                if (wrapper != null)
                {
                    // Notes whether the data set was unloaded before checkFolderDS; loading it
                    // then counts as a change so listeners refresh. The read is wrapped in try,
                    // and a failure keeps the default of true.
                    bool bWasNull = true;
                    try
                    {
                        bWasNull = (wrapper.FolderDataSet == null);
                    }
                    catch
                    {
                    }

                    // Loads the data set if the folder exists, otherwise clears the wrapper's
                    // data.
                    checkFolderDS(wrapper);

                    bool bChanged = false;
                    if (wrapper.FolderDataSet != null)
                    {
                        if (bWasNull)
                            bChanged = true;

                        DSFILELIST ds = wrapper.FolderDataSet;

                        foreach (string sSoundFileName in arrSoundFileNames)
                        {
                            // A deleted .xml file is looked up under its name with the extension
                            // removed, so the dictation it belongs to loses its row.
                            string soundFileName = (sSoundFileName.EndsWith(".xml")) ? DirectoryHelper.getFileNameWithoutExtension(sSoundFileName) : sSoundFileName;

                            // Web drive dictations for which only the xml exists keep their row.
                            if (ObjectFactory.GetInstance<WebDriveHelper>(false).IsDictationWebDrivenAndOnlyItsXmlExists(Path.Combine(sDirectory, soundFileName)))
                            {
                                continue;
                            }

                            DataRow row = ds.DICTATION.FindByFilePathFileName(sDirectory, soundFileName);
                            // Rows already marked Deleted are skipped. Listeners are told before
                            // the row is removed, and a failed removal is only logged while the
                            // deletion events below still fire.
                            if (row != null && row.RowState != DataRowState.Deleted)
                            {
                                bChanged = true;

                                OnDeletingGridDSRow(row);
                                try
                                {                                    
                                    ds.DICTATION.Rows.Remove(row);
                                }
                                catch
                                {
                                    Trace.Log("error");
                                }

                                // The typist tray input classification takes precedence over
                                // waiting list; any other folder is reported as Other.
                                ModifiedDictationFolderType folderType = ModifiedDictationFolderType.Other;
                                if (wrapper.IsTypistTrayInputFolder)
                                    folderType = ModifiedDictationFolderType.TypistTrayInputFolder;
                                else if (wrapper.IsWaitingListFolder)
                                    folderType = ModifiedDictationFolderType.WaitingList;

                                fireDictationDeleted(Path.Combine(sDirectory, soundFileName), folderType, wrapper.Path);
                            }
                        }
                        // Accepted per folder so that removed rows do not linger as pending
                        // changes.
                        ds.AcceptChanges();
                    }

                    // Events fire only when the caller asked for them and this folder actually
                    // changed; the bulk callers pass false and fire the events later themselves.
                    if (bRequestFireFolderContentsChangedEvent & bChanged)
                    {
                        try
                        {
                            fireFolderContentsChangedSingle(wrapper);

                            if (wrapper.IsTypistTrayInputFolder)
                                fireTranPendingFolderContentsChanged();
                        }
                        catch (Exception e)
                        {
                            Trace.LogError("innerDeletedDictationEvent: Error when firing FolderContentsChanged" + e.ToString());
                        }
                    }
                }
            }
            return wrappers.ToArray();
        }

        /// <summary>
        /// Runs the change of the lists on the main window's thread when another thread asks for it: the grid
        /// shows the lists, and its rows and their selection follow each change only on its own thread.
        /// </summary>
        private static bool invokedOnWindowThread(Action change)
        {
            Forms.FrmWorkListMain window = Forms.FormManager.I.WLMain;
            // Returns false when there is no main window or the call is already on its thread, so
            // the caller carries on itself. Invoke blocks until the work has run on the window
            // thread.
            if (window == null || !window.InvokeRequired)
                return false;
            window.Invoke(change);
            return true;
        }

        /// <summary>
        /// Each DictationDeleted subscriber is started asynchronously and failures to start it are
        /// swallowed; the synchronous event runs on the caller's thread, and exceptions from it are
        /// not caught here.
        /// </summary>
        private void fireDictationDeleted(string sPath, ModifiedDictationFolderType folderType,string folderPath)
        {
            if (DictationDeleted != null)
            {
                DictationDeleted.GetInvocationList().ForEach(d =>
                {
                    try
                    {
                        ((Action<string, ModifiedDictationFolderType>)d).BeginInvoke(sPath, folderType, null, null);
                    }
                    catch
                    {
                    }
                });
            }
            if (DictationDeletedSynchron != null)
                DictationDeletedSynchron(sPath, folderType,folderPath);
        }
       
        #region Event Handler

        /// <summary>
        /// Not gated by the dictation events flag; the handle is used only for logging, and
        /// affected folders are found by path in the same way as for deletions.
        /// </summary>
        private void DictPropController_SpeechExecLinkFileChangedEvent(int directoryHandle, enDirectoryEventType eventType, string soundFileSpec)
        {
            Trace.LogEnter("FolderDSManager", "DictPropController_SpeechExecLinkFileChangedEvent", "{0}, {1}, {2}", new object[] { directoryHandle, eventType, soundFileSpec });

            string directory = DirectoryHelper.getDirectory(soundFileSpec);

            List<WatchedFolderWrapper> wrappers = getParentWrappersByPath(directory);
            WatchedFolderWrapper wrapper = getWrapperByPath(directory);
            if (wrapper != null && !wrappers.Contains(wrapper))
                wrappers.Add(wrapper);

            if (wrappers.Count == 0)
                return;

            foreach (var watchedFolderWrapper in wrappers)
            {
                // Each subscriber is started through BeginInvoke once per affected folder,
                // receiving that folder's path.
                if (watchedFolderWrapper != null && SpeechExecLinkFileChangedEvent != null)
                {
                    SpeechExecLinkFileChangedEvent.GetInvocationList().ForEach(d =>
                    {
                        try
                        {
                            ((Action<string, enDirectoryEventType, string>)d).BeginInvoke(watchedFolderWrapper.Path, eventType, soundFileSpec, null, null);
                        }
                        catch
                        {
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Handles a single deletion reported by the directory watch.
        /// </summary>
        private void DictPropController_DeletedDictationEvent(int iDirectoryHandle, string sSoundFileSpec)
        {
            Trace.LogEnter("FolderDSManager", "DictPropController_DeletedDictationEvent", "{0}, {1}", new object[] { iDirectoryHandle, sSoundFileSpec });

            if (m_dictationEventsDisabled)
                return;

            Trace.Log("FolderDSManager.DictPropController_DeletedDictationEvent. Filename:< " + sSoundFileSpec + ">");

            // An empty file name is logged and ignored.
            if (sSoundFileSpec == null || sSoundFileSpec == "")
            {
                Trace.Log("FolderDSManager.DictPropController_DeletedDictationEvent: EMPTY Filename!");
                return;
            }

            if (FileListController.Instance.CurrentProcessingFileName.ToLower() == sSoundFileSpec.ToLower())
            {
                //In this case a not yet saved, new dictation is being set to be deleted.
                //We return here and wait for the dictation to be saved for real.
                return;
            }

            // Locking the instance serializes this handler with the new-dictation handler, so a
            // row is not merged and removed at the same time.
            lock (m_Inst)
            {
                Trace.Log("lock start");
                innerDeletedDictationEvent(DirectoryHelper.getDirectory(sSoundFileSpec), new string[] { Path.GetFileName(sSoundFileSpec) }, true);
                Trace.Log("lock end");
            }
        }

        /// <summary>
        /// All three public overloads use the encrypt/decrypt mode, which skips the dictation
        /// currently being processed; only the array overload lets the caller choose whether to use
        /// the cache.
        /// </summary>
        internal void refreshDictationEntries(List<string> lstSoundFileSpecs)
        {
            Trace.LogEnter("FolderDSManager", "refreshDictationEntries");
            refreshDictationEntries(lstSoundFileSpecs, true, false);
        }

        internal void refreshDictationEntries(StringCollection collSoundFileSpecs)
        {
            Trace.LogEnter("FolderDSManager", "refreshDictationEntries");
            refreshDictationEntries(collSoundFileSpecs, true, false);
        }

        internal void refreshDictationEntries(string[] arrSoundFileSpecs, bool bUseCache)
        {
            Trace.LogEnter("FolderDSManager", "refreshDictationEntries");
            refreshDictationEntries(arrSoundFileSpecs, true, bUseCache);
        }

        /// <summary>
        /// Uses the dictionary as a set of wrappers; null entries and an empty array are ignored.
        /// </summary>
        private void addNewWrappersToHashtable(ref Dictionary<WatchedFolderWrapper, WatchedFolderWrapper> hsh, ref WatchedFolderWrapper[] arrWrappers)
        {
            if (hsh == null || arrWrappers == null || arrWrappers.Length == 0)
                return;

            foreach (WatchedFolderWrapper wrapper in arrWrappers)
            {
                if (wrapper != null && !hsh.ContainsKey(wrapper))
                    hsh[wrapper] = wrapper;
            }
        }

        /// <summary>
        /// Refreshes each file on the main window's thread, collects the affected wrappers without
        /// duplicates and then raises the change events once per folder ID.
        /// </summary>
        private void refreshDictationEntries(IEnumerable objSoundFileSpecs, bool isEncryptRecrypt, bool bUseCache)
        {
            if (invokedOnWindowThread(() => refreshDictationEntries(objSoundFileSpecs, isEncryptRecrypt, bUseCache)))
                return;

            WatchedFolderWrapper[] arrWrapper = null;

            Dictionary<WatchedFolderWrapper, WatchedFolderWrapper> hsh = new Dictionary<WatchedFolderWrapper, WatchedFolderWrapper>(2);

            foreach (string sSoundFileSpec in objSoundFileSpecs)
            {
                arrWrapper = null;

                arrWrapper = innerRefreshDictationEntry(sSoundFileSpec, isEncryptRecrypt, bUseCache);

                if (arrWrapper != null)
                    addNewWrappersToHashtable(ref hsh, ref arrWrapper);
            }

            fireFolderContentsChanged(hsh);
        }

        /// <summary>
        /// Refreshes one file without the cache, with events.
        /// </summary>
        internal void refreshDictationEntry(string sSoundFileSpec)
        {
            refreshDictationEntries(new string[] { sSoundFileSpec }, true, false);
        }

        internal void refreshDictationEntry(string soundFileSpec, bool isEncryptDecrypt)
        {
            string[] arrSoundFileSpec = new string[] { soundFileSpec };
            refreshDictationEntries(arrSoundFileSpec, isEncryptDecrypt, false);
        }

        /// <summary>
        /// Only the exact folder of the file is considered, not its parent folders. When the
        /// dictation properties can be read, the row is merged; when they cannot, the file is
        /// treated as deleted. Both paths suppress events so the caller fires them once.
        /// </summary>
        private WatchedFolderWrapper[] innerRefreshDictationEntry(string sSoundFileSpec, bool isEncryptDecrypt, bool bUseCache)
        {
            Trace.LogEnter("FolderDSManager", "refreshDictationEntry", "{0}", new object[] { sSoundFileSpec });
            WatchedFolderWrapper wrapper;

            wrapper = getWrapperByPath(DirectoryHelper.getDirectory(sSoundFileSpec));
            if (wrapper == null)
                return null;

            IDictationProperty dictationProperty = DictContWrapper.getDictationPropertyObject(sSoundFileSpec, bUseCache);

            if (dictationProperty != null)
            {
                // innerNewDictationEvent can return null, for example when it skips the file; the
                // caller's set helper ignores null entries.
                return new WatchedFolderWrapper[] { innerNewDictationEvent(wrapper.DirWatchHandle, dictationProperty, false, isEncryptDecrypt, calledFromBackgroundThread : "NO") };
            }
            else
            {
                return innerDeleteDictationEntry(sSoundFileSpec, false);
            }
        }

        /// <summary>
        /// Discards the folder's data, reloads it (optionally from the cache) and reports the
        /// change. If the folder no longer exists, checkFolderDS clears the data again, and the
        /// event still fires.
        /// </summary>
        internal void reloadWatchedFolder(string sFolderPath, bool useCache)
        {
            Trace.LogEnter("FolderDSManager", "reloadWatchedFolder", "{0}", new object[] { sFolderPath });

            WatchedFolderWrapper wrapper = getWrapperByPath(sFolderPath);

            if (wrapper != null)
            {
                wrapper.clearDataObjects();
                checkFolderDS(wrapper, useCache);
                fireFolderContentsChangedSingle(wrapper);
            }
        }

        /// <summary>
        /// Edits, locks and unlocks are handled as a fresh merge of the dictation row.
        /// </summary>
        private void DictPropController_EditedDictationEvent(int iDirectoryHandle, IDictationProperty oProperties)
        {
            Trace.LogEnter("FolderDSManager", "DictPropController_EditedDictationEvent", "{0}", new object[] { iDirectoryHandle });
            if (m_dictationEventsDisabled)
                return;
            // The log line sits in a try because oProperties may be null; the forwarded call then
            // returns at its own null check.
            try
            {
                Trace.Log("FolderDSManager.DictPropController_EditedDictationEvent: " + oProperties.DictationFileName);
            }
            catch { }
            DictPropController_NewDictationEvent(iDirectoryHandle, oProperties);
        }

        /// <summary>
        /// Handles a deleted or disconnected directory by removing its rows from every folder that
        /// overlaps it.
        /// </summary>
        private void DictPropController_DeletedDirectoryEvent(int iDirectoryHandle, string sDirectoryName)
        {
            Trace.LogEnter("FolderDSManager", "DictPropController_DeletedDirectoryEvent", "{0}, {1}", new object[] { iDirectoryHandle, sDirectoryName });

            // The name is normalized to lowercase with a trailing backslash, so the containment
            // checks below compare like with like.
            sDirectoryName = DirectoryHelper.addMissingBackslash(sDirectoryName.ToLower());

            string[] arrIDs;

            lock (m_hshDSByPath.SyncRoot)
            {
                DSFILELIST.DICTATIONRow row = null;
                foreach (WatchedFolderWrapper wrapper in m_hshDSByPath.Values)
                {
                    // Matches in both directions: a watched folder inside the deleted directory,
                    // or the deleted directory inside a watched folder. For example, deleting
                    // c:\dict\a\ matches a wrapper for c:\dict\ (only rows under a\ go) and one
                    // for c:\dict\a\b\.
                    if (wrapper.Path.ToLower().IndexOf(sDirectoryName) > -1 || sDirectoryName.IndexOf(wrapper.Path.ToLower()) > -1)
                    {
                        DSFILELIST FolderDataSet = wrapper.FolderDataSet;
                        if (FolderDataSet == null)
                            continue;

                        bool bIsTypistTrayFolder = wrapper.IsTypistTrayInputFolder;
                        bool bIsWaitingListFolder = wrapper.IsWaitingListFolder;
                        // Select() returns an array, so rows can be deleted while looping.
                        // DictationDeleted fires only for typist tray input and waiting list
                        // folders, but DeletingGridDSRow fires for every removed row.
                        foreach (var _r in FolderDataSet.DICTATION.Select())
                        {
                            row = _r as DSFILELIST.DICTATIONRow;
                            if (row.FILESPEC.StartsWith(sDirectoryName, StringComparison.OrdinalIgnoreCase))
                            {
                                if (bIsTypistTrayFolder)
                                    fireDictationDeleted(row.FILESPEC, ModifiedDictationFolderType.TypistTrayInputFolder, wrapper.Path);
                                else if (bIsWaitingListFolder)
                                    fireDictationDeleted(row.FILESPEC, ModifiedDictationFolderType.WaitingList, wrapper.Path);

                                OnDeletingGridDSRow(row);

                                row.Delete();
                            }
                        }
                        FolderDataSet.AcceptChanges();
                    }

                    // This block sits outside the match check, so FolderContentsChanged is raised
                    // for every watched folder, matched or not, while the path table lock is still
                    // held.
                    try
                    {
                        fireFolderContentsChangedSingle(wrapper);

                        if (wrapper.IsTypistTrayInputFolder)
                            fireTranPendingFolderContentsChanged();
                    }
                    catch (Exception e)
                    {
                        Trace.LogError("DictPropController_DeletedDirectoryEvent: Error when firing FolderContentsChanged" + e.ToString());
                    }
                }
            } // lock


            // Copies the IDs so the table can change during the loop. Folders whose path is the
            // deleted directory are rechecked, which clears their data when the folder is gone.
            arrIDs = new string[m_hshDSByID.Count];
            m_hshDSByID.CopyKeys(arrIDs, 0);

            foreach (string id in arrIDs)
            {
                WatchedFolderWrapper fw;
                if (m_hshDSByID.TryGetValue(id, out fw) && DirectoryHelper.dirCompareByPath(fw.Path, sDirectoryName))
                {
                    checkFolderDS(fw);
                }
            }

            OnDeletedDirectory(iDirectoryHandle, sDirectoryName);
        }

        /// <summary>
        /// Raised synchronously on the thread that handled the deletion.
        /// </summary>
        private void OnDeletedDirectory(int iDirHandle, string sDirName)
        {
            Trace.LogEnter("FolderDSManager", "OnDeletedDirectory", "{0}, {1}", new object[] { iDirHandle, sDirName });

            if (DeletedDirectory != null)
                DeletedDirectory(iDirHandle, sDirName);
        }

        /// <summary>
        /// Exceptions raised while starting the asynchronous call are swallowed.
        /// </summary>
        private void OnDeletingGridDSRow(DataRow row)
        {
            Trace.LogEnter("FolderDSManager", "OnDeletingGridDSRow");

            if (DeletingGridDSRow != null)
            {
                try
                {
                    DeletingGridDSRow.BeginInvoke(row, null, null);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// A disconnect is handled exactly like a directory deletion.
        /// </summary>
        private void DictPropController_ChangedStateDirectoryEvent(int iDirectoryHandle, string sDirectoryName, bool bConnected)
        {
            Trace.LogEnter("FolderDSManager", "DictPropController_ChangedStateDirectoryEvent", "{0}, {1}, {2}", new object[] { iDirectoryHandle, sDirectoryName, bConnected });

            Trace.Log("DictPropController_ChangedStateDirectoryEvent:" + sDirectoryName + " Connected:" + bConnected);

            if (!bConnected)
            {
                DictPropController_DeletedDirectoryEvent(iDirectoryHandle, sDirectoryName);
                return;
            }


            // On reconnect, each ID whose path matches reloads its data set and raises
            // FolderReconnected. A wrapper shared by two IDs is loaded only once, because the
            // second check finds its data set already present.
            string[] arrIDs = new string[m_hshDSByID.Count];
            m_hshDSByID.CopyKeys(arrIDs, 0);

            foreach (string id in arrIDs)
            {
                WatchedFolderWrapper fw;
                if (m_hshDSByID.TryGetValue(id, out fw) && DirectoryHelper.dirCompareByPath(fw.Path, sDirectoryName))
                {
                    checkFolderDS(fw);
                    OnFolderReconnected(id, fw.Type);
                }
            }
        }

        /// <summary>
        /// Exceptions from subscribers are logged so they do not break the reconnect loop.
        /// </summary>
        private void OnFolderReconnected(string id, FolderType type)
        {
            Trace.LogDebug("OnFolderReconnected");
            if (FolderReconnected != null)
            {
                try
                {
                    FolderReconnected.Invoke(id, type);
                }
                catch (Exception e)
                {
                    Trace.LogError(e);
                }
            }
        }

        /// <summary>
        /// Returns when events are disabled, the properties are null or no instance exists;
        /// otherwise the row is merged under the instance lock, with events requested, the
        /// encrypt/decrypt skip active, and subscribers of the created-or-modified event called
        /// synchronously.
        /// </summary>
        private void DictPropController_NewDictationEvent(int iDirectoryHandle, IDictationProperty oProperties)
        {
            if (m_dictationEventsDisabled || oProperties == null)
                return;

            string sFn = oProperties.DictationFileName;

            if (m_Inst == null)
                return;

            lock (m_Inst)
            {
                innerNewDictationEvent(iDirectoryHandle, oProperties, true, true, "YES");
            }
        }

        /// <summary>
        /// Merges one dictation's row into the data set of the folder registered for the handle and
        /// returns that wrapper, or null when it skips or fails. Unlike deletion, parent folders
        /// are not looked up.
        /// </summary>
        private WatchedFolderWrapper innerNewDictationEvent(int iDirectoryHandle, IDictationProperty oProperties, bool bRequestFireFolderContentsChangedEvent, bool isEncryptDecrypt, string calledFromBackgroundThread = "NO")
        {
            Trace.LogEnter("FolderDSManager", "DictPropController_NewDictationEvent", "{0}", new object[] { iDirectoryHandle });

            if (oProperties == null)
                return null;

            //When a new dictation is created on the disk without xml, during xml creation in SDC, we get events from file watcher.
            //Because of that we skip the currently created dictation.
            if (isEncryptDecrypt && !new WebDriveHelper().IsDictationOnWebDrive(oProperties) &&                
                FileListController.Instance.CurrentProcessingFileName.ToLower() == oProperties.DictationFileName.ToLower())
            {
                return null;
            }

            WatchedFolderWrapper wrapper;

            // An unknown handle, for example that of a folder already removed, yields null.
            wrapper = getWrapperByHandle(iDirectoryHandle);
            if (wrapper == null)
            {
                return null;
            }


            // An unloaded data set that gets loaded now counts as a change, as in the deletion
            // path.
            bool bWasNull = true;
            try
            {
                bWasNull = (wrapper.FolderDataSet == null);
            }
            catch
            {
            }

            checkFolderDS(wrapper);

            bool ContentChanged = false;

            if (wrapper.FolderDataSet == null)
                return null;

            if (bWasNull)
                ContentChanged = true;

            DSFILELIST oNewDictTempDS = null;
            bool existingDictation;
            // The row is built in an empty temporary data set and accepted there, then merged into
            // the folder's set. MergeNewData returning false marks an existing dictation, and
            // every merge counts as a content change.
            using (DSFILELIST oTempDS = oNewDictTempDS = FileListController.Instance.getEmptyDS())
            {
                DSFILELIST.DICTATIONRow row = FileListController.Instance.createDictationRow(
                    oProperties, ref oNewDictTempDS);

                // Without a row nothing is merged and no event fires.
                if (row == null)
                    return null;
                oNewDictTempDS.DICTATION.AddDICTATIONRow(row);
                oNewDictTempDS.AcceptChanges();

                if (wrapper == null || wrapper.FolderDataSet == null)
                    return null;

                // Failures while merging or notifying are logged; the data set is still accepted
                // and the folder event below still fires if a change was recorded.
                try
                {
                    existingDictation = !wrapper.FolderDataSet.MergeNewData(oNewDictTempDS);
                    ContentChanged = true;

                    ModifiedDictationFolderType folderType = ModifiedDictationFolderType.Other;
                    if (wrapper.IsTypistTrayInputFolder)
                        folderType = ModifiedDictationFolderType.TypistTrayInputFolder;
                    else if (wrapper.IsWaitingListFolder)
                        folderType = ModifiedDictationFolderType.WaitingList;

                    fireDictationCreatedOrModified(oNewDictTempDS, oProperties, existingDictation, folderType, wrapper.Path, calledFromBackgroundThread);

                    // The pending-transcription event fires only for typist tray input folders and
                    // only when events were requested.
                    if ((folderType == ModifiedDictationFolderType.TypistTrayInputFolder) & ContentChanged && bRequestFireFolderContentsChangedEvent)
                        fireTranPendingFolderContentsChanged();
                }
                catch (Exception e)
                {
                    Trace.LogError(e);
                }

            }

            // Accepts the merged changes so the row is not left as a pending change.
            if (wrapper.FolderDataSet != null)
                wrapper.FolderDataSet.AcceptChanges();

            if (ContentChanged & bRequestFireFolderContentsChangedEvent)
            {
                fireFolderContentsChangedSingle(wrapper);
            }

            return wrapper;
        }

        /// <summary>
        /// Subscribers are called directly on the current thread when the flag is "YES", and
        /// started through BeginInvoke for any other value; their exceptions are swallowed either
        /// way.
        /// </summary>
        private void fireDictationCreatedOrModified(DSFILELIST newDictTempDS, IDictationProperty dictProperties, bool existingDictation, ModifiedDictationFolderType folderType, string folderPath, string calledFromBackgroundThread)
        {
            Trace.LogEnter("FolderDSManager", "fireDictationCreatedOrModified");

            if (DictationCreatedOrModified != null)
            {                
                DictationCreatedOrModified.GetInvocationList().ForEach(d =>
                {
                    try
                    {
                        if (calledFromBackgroundThread == "YES")
                        {
                            ((Action<DSFILELIST, IDictationProperty, bool, ModifiedDictationFolderType, string>)d)(newDictTempDS, dictProperties, existingDictation, folderType, folderPath);
                        }
                        else
                        {
                            ((Action<DSFILELIST, IDictationProperty, bool, ModifiedDictationFolderType, string>)d).BeginInvoke(newDictTempDS, dictProperties, existingDictation, folderType, folderPath, null, null);
                        }
                    }
                    catch
                    {
                    }
                });
            }

        }

        /// <summary>
        /// Runs asynchronously through BeginInvoke.
        /// </summary>
        private void fireTranPendingFolderContentsChanged()
        {
            if (TranPendingFolderContentsChanged != null)
            {
                TranPendingFolderContentsChanged.BeginInvoke(this, EventArgs.Empty, null, null);
            }
        }

        /// <summary>
        /// For each changed wrapper, raises FolderContentsChanged once per folder ID whose wrapper
        /// has the same path. The pending-transcription event is raised at most once afterwards if
        /// any changed wrapper is a typist tray input folder; because that flag is set only inside
        /// the subscriber check, it stays unraised when FolderContentsChanged has no subscribers.
        /// </summary>
        private void fireFolderContentsChanged(Dictionary<WatchedFolderWrapper, WatchedFolderWrapper> hshWatchedFolderWrappers)
        {
            bool doFireTranPendingFolderContentsChanged = false;

            if (FolderContentsChanged != null)
            {
                if (hshWatchedFolderWrappers.Count == 0)
                    return;

                foreach (WatchedFolderWrapper wfw in hshWatchedFolderWrappers.Values)
                {
                    if (wfw != null)
                    {
                        if (!doFireTranPendingFolderContentsChanged)
                            doFireTranPendingFolderContentsChanged = wfw.IsTypistTrayInputFolder;

                        try
                        {
                            foreach (KeyValuePair<string, WatchedFolderWrapper> entry in m_hshDSByID)
                            {
                                WatchedFolderWrapper folderWrapper = entry.Value;
                                string id = entry.Key;
                                if (folderWrapper.Path == wfw.Path)
                                    FolderContentsChanged(id, folderWrapper.Type);
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }

            if (doFireTranPendingFolderContentsChanged)
                fireTranPendingFolderContentsChanged();
        }

        /// <summary>
        /// Takes a snapshot of the IDs and looks each one up again, so IDs removed in the meantime
        /// are skipped; wrappers are matched by reference.
        /// </summary>
        private void fireFolderContentsChangedSingle(WatchedFolderWrapper w)
        {
            if (FolderContentsChanged != null)
            {
                string[] arrIDs = new string[m_hshDSByID.Count];
                m_hshDSByID.CopyKeys(arrIDs, 0);

                foreach (string id in arrIDs)
                {
                    WatchedFolderWrapper x;
                    if (m_hshDSByID.TryGetValue(id, out x) && x == w)
                        FolderContentsChanged(id, x.Type);
                }
            }
        }

        /// <summary>
        /// Raised synchronously on the caller's thread.
        /// </summary>
        private void fireFolderPropertiesChanged(string sFolderID, FolderType folderType)
        {
            Trace.LogEnter("FolderDSManager", "fireFolderPropertiesChanged", "{0}", new object[] { sFolderID });

            if (FolderPropertiesChanged != null)
                FolderPropertiesChanged(sFolderID, folderType);
        }

        /// <summary>
        /// Uses the cache by default.
        /// </summary>
        private void checkFolderDS(WatchedFolderWrapper wrapper)
        {
            checkFolderDS(wrapper, true);
        }

        /// <summary>
        /// Loads the data set only when the folder exists and none is loaded; a missing or
        /// unreachable folder clears the wrapper's data instead.
        /// </summary>
        private void checkFolderDS(WatchedFolderWrapper wrapper, bool bUseCache)
        {
            Trace.LogEnter("FolderDSManager", "checkFolderDS");

            if (DirectoryHelper.directoryExistsWithTimeout(wrapper.Path))
            {
                // Double-checked: the outer test avoids taking the lock when the data set is
                // already loaded, and the inner test stops a second thread from loading it again
                // after the first one has finished.
                if (wrapper.FolderDataSet == null)
                {
                    lock (wrapper.DataSetResettingLockObject)
                    {
                        if (wrapper.FolderDataSet == null)
                        {
                            SimpleFileInfo[] arrFiles = null;

                            wrapper.FolderDataSet = getFolderDS(wrapper.Path, wrapper.Recursive, bUseCache, ref arrFiles); 
                        }
                    }
                }
            }
            else
            {
                wrapper.clearDataObjects();
            }

        }

        private DSFILELIST getFolderDS(string path, bool recursive, bool useCache, ref SimpleFileInfo[] fileInfos)
        {
            return FileListController.Instance.getFolderDS(path, recursive, useCache, ref fileInfos);
        }

        /// <summary>
        /// Any settings change re-evaluates polling; the cached values keep this cheap when nothing
        /// relevant changed.
        /// </summary>
        private void onUserSettingsChanged(UserSettingsChangedEventArgs e)
        {
            Trace.LogEnter("FolderDSManager", "onUserSettingsChanged");

            setPollingConfiguration();
        }

        internal void setPollingConfiguration()
        {
            Trace.LogEnter("FolderDSManager", "setPollingConfiguration");

            // The interval is converted from seconds to milliseconds, so a setting of 30 becomes
            // 30000.
            bool bPollingEnabled = UserSettController.QuickAccess.List_PollingEnabled;
            int iPollingInterval = UserSettController.QuickAccess.List_PollingInterval * 1000;//user settings has secs, not millisecs!
            bool windowsNetworkFolderPollingEnabled = UserSettController.QuickAccess.List_PollingWindowsNetworkFoldersEnabled;

            // Nothing is written unless one of the three values differs from the cache. For
            // example, going from enabled at 30 s to disabled caches the interval as 0; enabling
            // again at 30 then differs (30000 vs 0), and the controller gets 30000 if its own
            // interval differs.
            if (bPollingEnabled != m_bPollingEnabled || iPollingInterval != m_iPollingInterval || windowsNetworkFolderPollingEnabled != _windowsNetworkFolderPollingEnabled)
            {
                m_bPollingEnabled = bPollingEnabled;
                _windowsNetworkFolderPollingEnabled = windowsNetworkFolderPollingEnabled;
                m_dirController.PollingEnabled = m_bPollingEnabled;
                m_dirController.PollingWindowsNetworkFoldersEnabled = _windowsNetworkFolderPollingEnabled;

                // While polling is off, the controller's interval is left as it is and only the
                // cache records 0.
                if (!m_bPollingEnabled)
                    iPollingInterval = 0;

                if (m_bPollingEnabled && iPollingInterval != m_dirController.PollingIntervall)
                    m_dirController.PollingIntervall = iPollingInterval;

                m_iPollingInterval = iPollingInterval;
            }
        }

        /// <summary>
        /// Returns null for a handle that is not registered.
        /// </summary>
        private WatchedFolderWrapper getWrapperByHandle(int iHandle)
        {
            Trace.LogEnter("FolderDSManager", "getWrapperByHandle", "{0}", new object[] { iHandle });

            if (!m_hshDSByHandle.ContainsKey(iHandle))
                return null;

            return m_hshDSByHandle[iHandle];
        }

        /// <summary>
        /// Looks up the exact folder under its lowercase path with a trailing backslash added;
        /// returns null when it is not watched.
        /// </summary>
        private WatchedFolderWrapper getWrapperByPath(string sPath)
        {
            Trace.LogEnter("FolderDSManager", "getWrapperByPath", "{0}", new object[] { sPath });

            sPath = DirectoryHelper.addMissingBackslash(sPath.ToLower());

            lock (m_hshDSByPath.SyncRoot)
            {
                if (!m_hshDSByPath.ContainsKey(sPath))
                    return null;

                return m_hshDSByPath[sPath];
            }
        }

        /// <summary>
        /// Returns every watched folder whose lowercase path is a prefix of the given path,
        /// including the folder itself. A null argument is treated as an empty string, and a
        /// wrapper with a null path compares as "", which is a prefix of every path.
        /// </summary>
        private List<WatchedFolderWrapper> getParentWrappersByPath(string sPath)
        {
            Trace.LogEnter("FolderDSManager", "getParentWrappersByPath", "{0}", new object[] { sPath });

            if (sPath == null)
                sPath = "";

            sPath = DirectoryHelper.addMissingBackslash(sPath.ToLower());

            List<WatchedFolderWrapper> list = new List<WatchedFolderWrapper>(5);

            lock (m_hshDSByPath.SyncRoot)
            {
                string sTemp = "";
                foreach (WatchedFolderWrapper wrapper in m_hshDSByPath.Values)
                {
                    if (wrapper != null)
                    {
                        sTemp = wrapper.Path == null ? "" : wrapper.Path.ToLower();
                        if (sPath.StartsWith(sTemp)) list.Add(wrapper);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Searches the ID table rather than the path table, so that after an ID is removed,
        /// removeWatchedFolder can tell whether any other ID still uses the same path.
        /// </summary>
        private WatchedFolderWrapper getWrapperByPathFromIDHashtable(string sPath)
        {
            Trace.LogEnter("FolderDSManager", "getWrapperByPathFromIDHashtable", "{0}", new object[] { sPath });

            lock (m_hshDSByID.SyncRoot)
            {
                sPath = DirectoryHelper.addMissingBackslash(sPath.ToLower());
                foreach (WatchedFolderWrapper wrapper in m_hshDSByID.Values)
                {
                    if (wrapper != null && wrapper.Path.ToLower() == sPath)
                    {
                        return wrapper;
                    }
                }
            }
            return null;
        }

        #endregion

        #endregion
    }
}
