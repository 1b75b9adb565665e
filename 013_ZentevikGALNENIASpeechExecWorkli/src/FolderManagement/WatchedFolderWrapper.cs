using System;
using System.IO;

using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;

using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement
{
    [System.Diagnostics.DebuggerDisplay("IsWebDriveFolder = {IsWebDriveFolder}; Path = {Path}")]
    class WatchedFolderWrapper
    {
        // the path of the watched folder
        private string m_sPath;
        // the (user) defined key for that folder
        private string m_sID;

        // handle for the ChangeEventController
        private int m_iDirWatchHandle = -1;
        // should subfolders be watched as well?
        private bool m_bRecursive;
        // the type of the folder
        FolderType m_folderType;

        // datasource wrapping the ui for this folder
        DSFILELIST m_DS = null;

        // this lock object must be used to regulate reset of the dataset
        // it can be easily nested with other locks (preventing a dead lock!!!), because
        // associated checks are very simple (inTransaction()) or one time function call (Dispose())
        internal object DataSetResettingLockObject = new object();

        internal WatchedFolderWrapper(FolderItem folderItem, int iWatcherHandle, DSFILELIST ds)
        {
            Trace.LogEnter("WatchedFolderWrapper", "WatchedFolderWrapper", "{0}", iWatcherHandle);
            
            // we used to RemoveMissingBackslash here to make sure that when we are checking if some folder is watched already
            // this case will be handled, but it happened that there were several folders in folder settings in Worklist.xml
            // with and without backslashes so this didn't help. Solution was to change file names in Worklist.xml so that
            // we were always using paths with at least one backslash at the end (in CheckAndAddDefaultFolders).
            m_sPath = DirectoryHelper.resolvePath(folderItem.Path);

            m_sID = folderItem.ID;
            m_folderType = folderItem.Type;
            m_iDirWatchHandle = iWatcherHandle;
            m_bRecursive = folderItem.ShowSubfolderContents;
            m_DS = ds;
        }

        public WatchedFolderWrapper(FolderItem folderItem, int iWatcherHandle, DSFILELIST ds, bool isWebDriveFolder)
            : this(folderItem, iWatcherHandle, ds)
        {
            IsWebDriveFolder = isWebDriveFolder;
        }

        internal int DirWatchHandle
        {
            get { return m_iDirWatchHandle; }
        }

        internal DSFILELIST FolderDataSet
        {
            get { return m_DS; }
            set 
            {
                lock (DataSetResettingLockObject)
                {
                    m_DS = value;
                }
            }
        }

        internal bool IsWebDriveFolder { get; private set; }

        internal bool IsTypistTrayInputFolder
        {
            get
            {
                return false;
            }
        }

        internal bool IsWaitingListFolder
        {
            get
            {
                // Having a local Waitinglist folder is an Author only feature
                // and not available on a Secretary from version 5.1
                return RoleInfo.IsAuthor && Type == FolderType.WAITING_LIST_FOLDER;
            }
        }

        internal FolderType Type
        {
            get
            {
                if (IsWebDriveFolder)
                {
                    return m_folderType;
                }

                FolderItem fld = UserSettController.I.getFolderItem(ID);
                if (fld != null)
                {
                    return fld.Type;
                }
                else
                {
                    // if folder in settings doesn't exist:
                    // if type was WAITING_LIST_FOLDER, pass type from argument to make it possible
                    // to add node for type=WAITING_LIST_FOLDER to the worklist in FolderMan.addTreeNode,
                    // else make sure that folder with type=WAITING_LIST_FOLDER is added only if it exists in settings.
                    if (m_folderType == FolderType.WAITING_LIST_FOLDER)
                        return FolderType.WAITING_LIST_FOLDER;
                    else
                        return FolderType.GENERIC_FOLDER;
                }
            }
        }

        internal string ID
        {
            get { return m_sID; }
        }

        internal string Path
        {
            get { return m_sPath; }
        }

        internal bool Recursive
        {
            get { return m_bRecursive; }
        }

        private bool m_bClearDataObjectsRunning = false;
        private object m_clearDataObjectsLockObj = new object();
        internal void clearDataObjects()
        {
            Trace.LogEnter("WatchedFolderWrapper", "clearDataObjects");
            if (m_bClearDataObjectsRunning)
            {
                return;
            }
            lock (m_clearDataObjectsLockObj)
            {
                try
                {
                    m_bClearDataObjectsRunning = true;
                    if (m_DS != null)
                    {
                        try
                        {
                            m_DS.Clear();
                            m_DS.Dispose();
                        }
                        catch { }
                        m_DS = null;
                    }
                }
                finally
                {
                    m_bClearDataObjectsRunning = false;
                }
            }
        }
    }
}
