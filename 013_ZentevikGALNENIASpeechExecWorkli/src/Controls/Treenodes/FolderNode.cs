/*
 * Builds the folder tree nodes that map Windows directories, special and temp folders, sent mail
 * and virtual folders onto tree entries. A physical node stores a trimmed path with a trailing
 * backslash and derives its display name and its available and unavailable icons from it.
 * refreshInfo runs on the UI thread: it checks whether the path is reachable, picks icons, and
 * rebuilds one PurePhysFolderNode per subdirectory. It also restores a previously selected child.
 * Watched-folder data comes from FolderDSManager, keyed by the node Key. Subclasses change only
 * naming, icons, rename and delete rules.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.DirNameCaching;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.FolderTree.Treenodes;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Folders;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;

#endregion Usings
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes
{
    #region Physical FolderNodes

    /// <summary>
    /// base class for all physical folders
    /// </summary>
    internal class PhysFolderNode : FolderNodeBase
    {
        #region Variables

        /// <summary>
        /// Holds the trimmed path with a trailing backslash added, or "" when no path was given.
        /// Callers append subfolder names straight onto it.
        /// </summary>
        protected string m_sFolderPath;
        /// <summary>
        /// Holds the last path segment, taken before the backslash is added, or "" for an empty
        /// path.
        /// </summary>
        protected string m_sFolderName;

        /// <summary>
        /// Indicates whether the folder is allowed to create subfolders, i.e. display the correspondig context menu
        /// </summary>
        internal bool CanCreateSubfolders = true;
        /// <summary>
        /// indicates if the correpsonding folder path may be modified by the user
        /// </summary>
        internal bool FolderPathModifiableByUser = true;

#pragma warning disable IDE0044 // copy & paste

        /// <summary>
        /// used to avoid multiple access to Windows shell
        /// </summary>
        private bool m_bRefreshInfoRunning;

#pragma warning restore IDE0044

        /// <summary>
        /// Base name for new subfolders; createSubFolder appends a counter to it when the plain
        /// name is taken.
        /// </summary>
        protected readonly string NEW_SUBFOLDER_NAME_TEMPLATE = UICommon.Resources.UICommonStrings.NEW_FOLDER_DISPLAY_NAME;

        #endregion Variables
        #region Constructors

        /// <summary>
        /// Sets no path and no folder type. Subclasses using this constructor must set these
        /// themselves.
        /// </summary>
        protected PhysFolderNode(string sKey)
            : base(sKey)
        {
            Trace.LogEnter(nameof(PhysFolderNode), nameof(PhysFolderNode), "{0}", sKey);
        }

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="folderType"><see cref="FolderType"/></param>
        public PhysFolderNode(string sKey, string sPath, FolderType folderType)
            : this(sKey, sPath, folderType, default)
        {
        }

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="folderType">see <see cref="FolderType"/></param>
        /// <param name="doesFolderExist">indicates if the folder with the given path exists</param>
        public PhysFolderNode(string sKey, string sPath, FolderType folderType, bool? doesFolderExist)
            : base(sKey, folderType)
        {
            Trace.LogEnter(nameof(PhysFolderNode), nameof(PhysFolderNode), "{0}, {1}", sKey, sPath);
            // Subfolder contents are off by default for physical nodes; SpecialPhysFolderNode
            // turns them back on.
            m_bShowSubfolderContentsInFileList = false;

            m_bRenamable = true; // allows Renaming even in the FolderTreeController
            // SetFolderPath must run before setNodeText so that FolderName is already derived from
            // the path.
            SetFolderPath(sPath, doesFolderExist);

            setNodeText(FolderName, doesFolderExist);
            // Only temp, author/transcription workflow, generic and pure physical folders keep the
            // context menu for new subfolders. Every other folder type loses it.
            if (folderType != FolderType.TEMP_FOLDER
                && folderType != FolderType.AUTH_SUSPENDED_FOLDER && folderType != FolderType.AUTH_FINISH_FOLDER
                && folderType != FolderType.TRAN_PENDING_FOLDER && folderType != FolderType.TRAN_SUSPENDED_FOLDER
                && folderType != FolderType.GENERIC_FOLDER && folderType != FolderType.PUREPHYS_FOLDER)
            {
                CanCreateSubfolders = false;
            }
        }
        #endregion Constructors
        #region Properties

        /// <summary>
        /// Returns/Sets the path to the folder represented by the node.
        /// </summary>
        internal virtual string FolderPath
        {
            get => m_sFolderPath;
            // Routes through SetFolderPath with an unknown existence flag, so icons and node text
            // are recomputed on every assignment.
            set => SetFolderPath(value, null);
        }

        /// <summary>
        /// Returns the def. folder name, i.e. the name, that was derived from the path, except of quickfolders, where the name
        /// is taken from the predefined quickfolder's name itself
        /// </summary>
        internal string FolderName
        {
            get { return m_sFolderName; }
        }

        /// <summary>
        /// returns whether the folder's contents can be loaded and shown
        /// </summary>
        internal override bool FolderContentsAvailable
        {
            get { return PathAccessible; }
        }

        /// <summary>
        /// returns if the directory corresponding to the node exists
        /// </summary>
        internal bool PathAccessible
        {
            get
            {
                // An empty or null path counts as inaccessible without touching the file system.
                if (FolderPath is null || FolderPath == "") return false;
                try
                {
                    // Uses a timed existence check so that an unreachable network share does not
                    // block until Windows gives up. Any exception also yields false.
                    return DirectoryHelper.directoryExistsWithTimeout(FolderPath);
                }
                catch
                {
                    return false;
                }
            }
        }
        #endregion Properties
        #region Methods

        internal override DataSet GetDictationList(bool? doesFolderExist)
        {
            DataSet data = null;

            // A null flag makes FolderContentsAvailable probe the disk; an explicit true or false
            // skips that probe. The result is never null: a missing watched data set falls back to
            // the empty data set.
            if (doesFolderExist ?? FolderContentsAvailable)
            {
                data = FolderDSManager.I.getWatchedFolderDS(Key);
            }
            return data ?? FileListController.Instance.getEmptyDS();
        }

        /// <summary>
        /// retrieves the contents of the node's corresponding folder
        /// </summary>
        internal override bool refreshInfo()
        {
            return refreshInfo((bool?)null);
        }

        /// <summary>
        /// retrieves the contents of the node's corresponding folder
        /// </summary>
        /// <param name="doesFolderExist">used, because we already have a worker thread and check to the file system here.
        /// The call may last below the Win32 timeout instead of waiting 20-30sec until Win32 gives up. It must be true or false.
        /// If we are sure the folder exist for sure, FolderContentsAvailable() is not needed here anymore
        /// </param>
        internal override bool refreshInfo(bool? doesFolderExist)
        {
            Trace.LogEnter(nameof(PhysFolderNode), nameof(refreshInfo));

            // A disposed node, or one not attached to a tree control, cannot be refreshed and
            // reports false.
            if (Disposed || Control == null) return false;
            if (Control != null && Control.InvokeRequired)
            {
                // Tree nodes must be changed on the control's thread, so calls from worker threads
                // are marshalled there with Invoke and the flag is passed along.
                return (bool)Control.Invoke(new Func<bool?, bool>(refreshInfo), (object)doesFolderExist);
            }
            base.refreshInfo(m_bRefreshInfoRunning, doesFolderExist);
            // Guards against re-entry. If a refresh of this node is already running, for example
            // when Invoke pumps messages, the nested call returns at once.
            if (m_bRefreshInfoRunning) return true;

            // A known existence flag from the caller avoids a second, possibly slow, disk probe.
            bool bAccessible = doesFolderExist ?? PathAccessible;
            try
            {
                m_bRefreshInfoRunning = true;
                // Repaint is suspended while children are rebuilt. The finally block always turns
                // it back on, refreshes the text and clears the running flag, including on the
                // early return for an inaccessible folder.
                FolderTreeController.toggleTreeRepaint(false);
                // The network check is made once here and handed to every child, so the children
                // do not each query volume information.
                bool networkFolder = IsNetworkFolder(bAccessible);

                determineImagesNew(bAccessible, networkFolder);

                // for WebDrive, only FolderPath will be folder icon, not replacing with the below logic.
                if (!ObjectFactory.GetInstance<WebDriveUtility>(false).IsWebDrivePath(FolderPath))
                    Image = getFolderImage(bAccessible);

                // The indicator is hidden first and only set to CheckOnExpand below when
                // subfolders are shown. An inaccessible or flat folder therefore shows no
                // expander.
                Override.ShowExpansionIndicator = ShowExpansionIndicator.Never;
                string sSelectSubFolderPath = "";

                //clear existing subnodes
                if (Nodes.Count > 0)
                {
                    // Clearing the children drops the selection. The path of a selected child
                    // folder is saved first so the matching new node can be selected again after
                    // the rebuild.
                    SelectedNodesCollection nodes = this.Control.SelectedNodes;
                    if (nodes.Count > 0)
                    {
                        if (nodes[0] is PurePhysFolderNode node)
                        {
                            //remember just in case they need to be reselected
                            sSelectSubFolderPath = node.FolderPath;
                        }
                    }
                    Nodes.Clear();
                }
                if (!bAccessible)
                {
                    // An unreachable folder is greyed and keeps no children. ResetForeColor
                    // further down is not reached on this path.
                    this.ForeColor = SystemColors.GrayText;
                    return true;
                }
                // Returns null instead of throwing when volume information cannot be read.
                VolumeInfo folderVolume = getVolumeInfoSafe(FolderPath);
                string[] sDirs = new string[0];

                if (ShowSubfoldersInTree)
                {
                    Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnExpand;
                    if (bAccessible)
                    {
                        Trace.Log(string.Format("**** Node:{0} ({1}) getSubDirs start", FolderName, FolderPath));
                        try
                        {
                            // Subdirectory names come from the shared directory-name cache. A
                            // failure leaves the empty array, so the node simply shows no
                            // children.
                            sDirs = DirNameCacheManager.I.getDirectories(FolderPath, folderVolume);
                        }
                        catch { }
                        Trace.Log(string.Format("**** Node:{0} ({1}) getSubDirs end", FolderName, FolderPath));

                        // For folders that DictContWrapper recognises as DPM folders, voice prompt
                        // and language directories are filtered out. A failure of the filter keeps
                        // the unfiltered list.
                        if ((sDirs is not null) && (sDirs.Length > 0) && DictContWrapper.isDPMFile(FolderPath))
                        {
                            try
                            {
                                //on DPM directories by default we need to hide some of the subdirectories - VP, Languages
                                sDirs = DictContWrapper.ExcludeDpmVoicePromptDirectories(sDirs);
                            }
                            catch { }
                        }
                    }
                    if (sDirs is not null && sDirs.Length > 0)
                    {
                        Trace.Log(string.Format("**** **** Node:{0} ({1}) SubDirs processing start", FolderName, FolderPath));
                        // Children are collected in an array and added with one AddRange call
                        // instead of one Add per directory.
                        PurePhysFolderNode[] childNodes = new PurePhysFolderNode[sDirs.Length];
                        UltraTreeNode selectedSubNode = null;
                        for (int i = 0; i < sDirs.Length; i++)
                        {
                            string dir = sDirs[i];
                            string[] dirs = null;
                            // Children inherit WebDrive behaviour and online state from this node
                            // when it has them; see CreateNewSubfolderTreeNode.
                            PurePhysFolderNode item = CreateNewSubfolderTreeNode();
                            item.setFolderType(FolderType.PUREPHYS_FOLDER);
                            // The child gets existence true and this node's network flag, so
                            // building it needs no per-directory disk or volume probe.
                            item.SetFolderPathNew(dir, true, networkFolder);
                            if (dirs is null || (dirs.Length > 0))
                            {
                                item.Override.ShowExpansionIndicator = ShowExpansionIndicator.CheckOnDisplay;
                            }
                            childNodes[i] = item;
                            // Only the first directory whose path matches the remembered selection
                            // is reselected. Later matches are ignored once selectedSubNode is
                            // set.
                            if (sSelectSubFolderPath != "" && selectedSubNode is null
                                              && DirectoryHelper.dirCompareByPath(dir, sSelectSubFolderPath))
                            {
                                selectedSubNode = item;
                            }
                        }
                        Nodes.AddRange(childNodes);
                        if (selectedSubNode is not null)
                        {
                            Nodes.Control.SelectedNodes.AddRange(new UltraTreeNode[] { selectedSubNode }, false);
                        }
                        Trace.Log(string.Format("**** **** Node:{0} ({1})  SubDirs processing end", FolderName, FolderPath));
                    }
                }

                // Clears the grey colour that an earlier refresh may have applied when the folder
                // was unreachable.
                Override.NodeAppearance.ResetForeColor();
            }
            finally
            {
                FolderTreeController.toggleTreeRepaint(true);
                refreshText();
                m_bRefreshInfoRunning = false;
            }
            return true;
        }

        protected PurePhysFolderNode CreateNewSubfolderTreeNode()
        {
            // A node with online/offline behaviour produces WebDrive child nodes that start in the
            // same online state as this node. All other nodes produce plain PurePhysFolderNode
            // children.
            if (this is IOnlineOfflineTreenode testItem)
            {
                var item = new WebDrivePurePhysFolderNode();
                item.AttachOnlineOfflineBehavior(
                        new FolderTypedOnlineOfflineTreenodeBehavior(item, item.FolderType));

                item.OnlineOfflineBehavior.IsOnline = testItem.OnlineOfflineBehavior.IsOnline;
                return item;
            }

            return new PurePhysFolderNode();
        }

        /// <summary>
        /// rereads the content of the folder and shows watch state
        /// </summary>
        /// <param name="useCache">see <see cref="FolderDSManager.reloadWatchedFolder"></see></param>
        internal override void reload(bool useCache)
        {
            Trace.LogEnter(nameof(PhysFolderNode), nameof(reload));
            base.reload(useCache);
            //first of all, reload the watched folder data
            //see comment in addWatchedFolder() why we have to re-add the folder in case that it is currently not watched!
            if (FolderDSManager.I.isFolderWatched(Key))
            {
                FolderDSManager.I.reloadWatchedFolder(FolderPath, useCache);
            }
            else
            {
                // Registers the folder under this node's Key with its current type, path, name and
                // subfolder setting, so later lookups by Key find it.
                FolderItem folderItem = new FolderItem(Key, FolderType, FolderPath, FolderName, true, ShowSubfolderContentsInFileList, true);
                FolderDSManager.I.addWatchedFolder(folderItem);
                //to set watch state and show data
                refreshInfo();
            }
        }

        /// <summary>
        /// deletes the folder, everything it contains including name and node
        /// </summary>
        internal virtual void deleteFolder()
        {
            Trace.LogEnter(nameof(PhysFolderNode), nameof(deleteFolder));

            // Folders whose node is not deletable are left untouched.
            if (!Deletable) return;

            try
            {
                // remove it from the watched folders first, which is relevant for the file explorer mode only,
                // because it contains the basis for it.
                FolderDSManager.I.removeWatchedFolder(Key);

                // The user setting decides whether the contents go to the recycle bin or are
                // deleted permanently. Errors from either path are logged and shown to the user.
                if (UserSettController.QuickAccess.WL_DeleteToRecycleBin)
                {
                    DictContWrapper.DictFileMan.MoveFolderContentToRecycleBin(FolderPath);
                }
                else
                {
                    DirectoryHelper.deleteAllFromDirectoryRecursive(FolderPath);
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                ErrorHelper.ShowErrorMessage(ex);
            }
            // Runs after the try block, so the directory itself is removed whether or not clearing
            // its contents threw.
            DirectoryHelper.deleteDirectory(FolderPath);
        }

        /// <summary>
        /// creates a new subfolder within the node's corresponding folder, starting with a predefined prefix
        /// </summary>
        /// <returns>path to the folder</returns>
        internal virtual string createSubFolder()
        {
            Trace.LogEnter(nameof(PhysFolderNode), nameof(createSubFolder));
            // Returns null instead of a path when the parent folder cannot be reached.
            if (!FolderContentsAvailable) return null;

            string newFolder;
            int i = 0;
            do
            {
                // FolderPath already ends with a backslash, so the name is appended directly. With
                // template T under C:\Dict\, the candidates are C:\Dict\T, then C:\Dict\T1,
                // C:\Dict\T2 and so on, until one does not exist.
                newFolder = FolderPath + (i > 0 ? NEW_SUBFOLDER_NAME_TEMPLATE + i.ToString() : NEW_SUBFOLDER_NAME_TEMPLATE);
                i++;
            } while (Directory.Exists(newFolder));
            Directory.CreateDirectory(newFolder);
            //the node we are currently in is updated via the file watcher, which raises an event that normally
            //invokes refreshInfo(); the new node will be refreshed with the corresponding events from the file watcher
            //as well.
            return newFolder;
        }

        public void SetFolderPath(string path, bool? doesFolderExist)
        {
            // A null path is treated as "". Both empty and whitespace-only input leave the node
            // with an empty path and an empty name.
            if (path is null) path = "";
            path = path.Trim();
            m_sFolderPath = path;

            m_sFolderName = "";
            if (m_sFolderPath != "")
            {
                // The name is taken before the trailing backslash is added, because
                // Path.GetFileName returns "" for a path ending in a separator. For example, "
                // C:\Dict\Inbox " becomes name Inbox and path C:\Dict\Inbox\.
                m_sFolderName = Path.GetFileName(m_sFolderPath);
                m_sFolderPath = DirectoryHelper.addMissingBackslash(m_sFolderPath.Trim());
            }
            // is the path accessible or not?
            determineImages(doesFolderExist);
            setNodeText(FolderName, doesFolderExist);
        }

        /// <summary>
        /// Same as SetFolderPath, except that a known network flag can be passed. This skips the
        /// volume lookup for each node when many children are built at once.
        /// </summary>
        public void SetFolderPathNew(string path, bool? doesFolderExist, bool? isNetworkFolder)
        {
            if (path is null) path = "";
            path = path.Trim();
            m_sFolderPath = path;

            m_sFolderName = "";
            if (m_sFolderPath != "")
            {
                m_sFolderName = Path.GetFileName(m_sFolderPath);
                m_sFolderPath = DirectoryHelper.addMissingBackslash(m_sFolderPath.Trim());
            }
            // is the path accessible or not?
            determineImagesNew(doesFolderExist, isNetworkFolder);
            setNodeText(FolderName, doesFolderExist);
        }
        /// <summary>
        /// returns the FolderType depending on the accessibility of the folder path
        /// </summary>
        protected virtual Image getFolderImage(bool bAccessible)
        {
            Trace.LogEnter(nameof(PhysFolderNode), nameof(getFolderImage), "{0}", bAccessible);
            // Unavailable folders get the unavailable variant. For non-network folders both
            // variants hold the same icon, so the image only changes for network folders.
            if (!bAccessible) return m_imgUnAvailable;
            return m_imgAvailable;
        }
        /// <summary>
        /// determines FolderType images depending on the current FolderPath. If the path is underlying, it gets an underlying
        /// Icon rather than the regular icon.
        /// </summary>
        protected override void determineImages()
        {
            determineImages(null);
        }

        /// <summary>
        /// determine the Icons depending of whether it's a network folder or not. Creating new method as determineImages(null, null) was getting called
        /// in multiple combinations again and again which was slowing down entire folder tree, so in determineImages, this network folder call
        /// is only added. Removing that from this implementation.
        /// </summary>
        protected virtual void determineImagesNew(bool? doesFolderExist, bool? isNetworkFolder)
        {
            // underlying folders get underlying icons
            if (isNetworkFolder ?? IsNetworkFolder(doesFolderExist))
            {
                m_imgAvailable = FolderTreeController.getFolderIcon(FolderType,
                    true, true);
                m_imgUnAvailable = FolderTreeController.getFolderIcon(FolderType,
                    true, false);
            }
            else
            {
                m_imgAvailable = m_imgUnAvailable = FolderTreeController.getFolderIcon(FolderType);
            }
        }

        /// <summary>
        /// determine the Icons depending of whether it's a network folder or not
        /// </summary>
        protected override void determineImages(bool? doesFolderExist)
        {
            Trace.LogEnter(nameof(PhysFolderNode), nameof(determineImages));
            // Without a folder type no icon can be looked up, so the current images are kept.
            if (FolderType == null) return;

            // underlying folders get underlying icons
            if (IsNetworkFolder(doesFolderExist))
            {
                m_imgAvailable = FolderTreeController.getFolderIcon(FolderType,
                    true, true);
                m_imgUnAvailable = FolderTreeController.getFolderIcon(FolderType,
                    true, false);
            }
            else
            {
                m_imgAvailable = m_imgUnAvailable = FolderTreeController.getFolderIcon(FolderType);
            }
        }

        private bool IsNetworkFolder(bool? doesFolderExist)
        {
            bool isNetworkFolder = false;

            try
            {
                // checks for a pure UNC path without accessing the Shell. This may be just the case locally
                // or when the underlying network path is known
                // or check if the folder is on a network pc
                if (!string.IsNullOrEmpty(FolderPath))
                {
                    // A path starting with two backslashes, such as \\server\share\, is a UNC path
                    // and counts as network without any volume lookup. Drive-letter paths are
                    // resolved through their volume type.
                    if (FolderPath.StartsWith("\\\\"))
                    {
                        return true;
                    }
                    else
                    {
                        isNetworkFolder = IsNetworkFolderByVolumeInfo(FolderPath);
                    }
                }
            }
            catch (Exception ex)
            {
                // Lookup errors are logged, and the folder is then treated as local.
                Trace.LogError(ex);
            }
            return isNetworkFolder;

        }

        private VolumeInfo getVolumeInfoSafe(string folderPath)
        {
            VolumeInfo Volume = null;
            try
            {
                // Construction can throw for folders that are invalid or not synchronised. The
                // exception is logged at debug level and null is returned, which callers treat as
                // an unknown volume.
                Volume = new VolumeInfo(folderPath);
            }
            catch (Exception ex)
            {
                // There can be invalid folders in the owner folders not synced right for worklist 
                // Just log the error and continue
                Trace.LogDebug(ex.Message + " " + folderPath);
            }
            return Volume;
        }

        /// <summary>
        /// only recommended in cases when there is no directory access at all or can be disabled
        /// </summary>
        private bool IsNetworkFolderByVolumeInfo(string folderPath)
        {
            bool isNetworkFolder = false;
            //check if the folder is on a network pc or not
            VolumeInfo Volume = getVolumeInfoSafe(FolderPath);

            if (Volume != null)
            {
                // Only the Network volume type counts. A null volume, when the lookup failed,
                // counts as local.
                isNetworkFolder = (Volume.VolumeType == VolumeTypes.Network);
            }
            return isNetworkFolder;
        }

        protected override void copyOwnMembers(ref object clone, bool? doesFolderExist)
        {
            Trace.LogEnter(nameof(PhysFolderNode), nameof(copyOwnMembers));
            base.copyOwnMembers(ref clone, doesFolderExist);

            //update new settings
            PhysFolderNode newNode = (PhysFolderNode)clone;
            // SetFolderPath recomputes name, text and icons on the clone. The source's images are
            // then copied over it, so the clone shows exactly the icons of this node.
            newNode.SetFolderPath(FolderPath, doesFolderExist);
            newNode.FolderPathModifiableByUser = FolderPathModifiableByUser;
            newNode.m_imgAvailable = m_imgAvailable;
            newNode.m_imgUnAvailable = m_imgUnAvailable;
        }
        #endregion Methods
    }

    /// <summary>
    /// base class for pseudo folders, i.e. folders that have no corresponding physical folder
    /// </summary>
    internal abstract class PseudoFolderNode : FolderNodeBase
    {
        #region Constructors

        protected PseudoFolderNode(string sKey)
            : base(sKey)
        {
            Trace.LogEnter(nameof(PseudoFolderNode), nameof(PseudoFolderNode), "{0}", sKey);
            // Pseudo folders have no directory behind them and show their item count in the node
            // text.
            m_bShowItemsCountInText = true;
        }

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="folderType"><see cref="FolderType"/></param>
        public PseudoFolderNode(string sKey, FolderType folderType)
            : base(sKey, folderType)
        {
            Trace.LogEnter(nameof(PseudoFolderNode), nameof(PseudoFolderNode), "{0}", sKey);
            m_bShowItemsCountInText = true;
        }
        #endregion Constructors
    }

    /// <summary>
    /// node class for folders representing 100% physical Windows folders
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1501: Avoid excessive inheritance")]
    internal class PurePhysFolderNode : PhysFolderNode
    {
        #region Constructors

        public PurePhysFolderNode(string sKey)
            : base(sKey)
        {
            Trace.LogEnter(nameof(PurePhysFolderNode), nameof(PurePhysFolderNode), "{0}", sKey);
        }

        /// <summary>
        /// CTor
        /// </summary>
        public PurePhysFolderNode()
            : base(FolderItem.createFolderKey(), "", FolderType.PUREPHYS_FOLDER)
        {
            Trace.LogEnter(nameof(PurePhysFolderNode), nameof(PurePhysFolderNode));
            // Subfolders shown in the tree may be deleted, unlike the PhysFolderNode default.
            m_bDeletable = true;
            setNodeText(FolderName);
        }
        #endregion Constructors
        #region Methods

        internal override void rename(string sNewName)
        {
            rename(sNewName, null);
        }
        /// <summary>
        /// Renames the destination folder, regardless of whether it's a pure physical folder or not. Note that all code Renaming the folder is implemented here
        /// for pure physical folders and will thus apply to other siblings .
        /// </summary>
        /// <param name="sNewName">the folder's new name</param>
        /// <param name="doesFolderExist">flag, whether the node exists or not</param>
        internal override void rename(string sNewName, bool? doesFolderExist)
        {
            Trace.LogEnter(nameof(PurePhysFolderNode), nameof(rename), "{0}", sNewName);
            // The directory is moved only when the name actually changes. The base rename is
            // called in both cases so that the node's own rename handling always runs.
            if (sNewName != m_sFolderName)
            {
                // rename this folder
                DirectoryInfo di = new DirectoryInfo(FolderPath);
                // For C:\Dict\Old\ the parent is C:\Dict, so renaming to New targets C:\Dict\New.
                string ssParentDir = di.Parent.FullName;
                string sCompleteNewName = ssParentDir + "\\" + sNewName;
                // An existing target stops the rename with a warning: nothing is moved, and the
                // base rename is not called.
                if (Directory.Exists(sCompleteNewName))
                {
                    FormManager.MsgBox(WLStrings.MESSAGE_ERROR_FOLDER_ALREADY_EXISTS,
                        WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                Directory.Move(FolderPath, sCompleteNewName);
                // Assigning through the property adds the trailing backslash again and refreshes
                // name, icons and text.
                FolderPath = sCompleteNewName;
            }
            base.rename(sNewName, doesFolderExist);
        }

        /// <summary>
        /// refresh File Explorer folders (update of the subfolders).
        /// </summary>
        internal override bool refreshInfo()
        {
            return refreshInfo((bool?)null);
        }

        internal override bool refreshInfo(bool? doesFolderExist)
        {
            Trace.LogEnter(nameof(PurePhysFolderNode), nameof(refreshInfo));

            //InvokeRequired added for WebDrive cache refresh and other calls from non-UI thread.
            if (Control != null && Control.InvokeRequired)
            {
                // The marshalled call uses the parameterless overload, so it runs with an unknown
                // existence flag.
                return (bool)Control.Invoke(new Func<bool>(refreshInfo), null);
            }

            // When the directory has vanished, focus moves to the parent folder instead. Selecting
            // the parent raises TreeSelect, which refreshes it; an already selected parent raises
            // no such event, so it is refreshed directly.
            if (!PathAccessible)
            {
                FolderNodeBase fn = Parent as FolderNodeBase;
                if (fn != null)
                {
                    fn.activate();
                    if (!fn.Selected) fn.Selected = true; // to avoid endless loop
                    else fn.refreshInfo(); // if already selected, no TreeSelect event is raised
                }
                return false;
            }
            return base.refreshInfo(doesFolderExist);
        }
        #endregion Methods
    }

    /// <summary>
    /// node class for sent mails
    /// </summary>
    internal class SentItemsFolderNode : MailFolderNode
    {
        #region Methods

        public SentItemsFolderNode(string sKey)
            : base(sKey, FolderType.SENT_FOLDER)
        {
            Trace.LogEnter(nameof(SentItemsFolderNode), nameof(SentItemsFolderNode), "{0}", sKey);
            // Shows the fixed send icon that determineImages below assigns to both image fields.
            Image = m_imgAvailable;
        }

        protected override void determineImages()
        {
            determineImages(null);
        }

        protected override void determineImages(bool? doesFolderExist)
        {
            Trace.LogEnter(nameof(SentItemsFolderNode), nameof(determineImages));
            // Sent items always use the same icon, whether or not the folder is available and
            // whether or not it is on a network.
            m_imgAvailable = m_imgUnAvailable = WLResources.FolderSend;
        }
        #endregion Methods
    }
    #endregion

    #region Special FolderNodes


    /// <summary>
    /// base class for sub folders that need a special treatment
    /// </summary>
    internal class SpecialPhysFolderNode : PhysFolderNode
    {
        #region Variables
        /// <summary>
        /// User-chosen display name. When it is neither null nor empty it replaces the folder name
        /// in the node text.
        /// </summary>
        private string m_sCustomizableName = null;
        #endregion Variables
        #region Constructors

        public SpecialPhysFolderNode(string sKey)
            : base(sKey)
        {
            Trace.LogEnter(nameof(SpecialPhysFolderNode), nameof(SpecialPhysFolderNode), "{0}", sKey);
            m_bShowItemsCountInText = true;
        }

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="folderType"><see cref="FolderType"/></param>
        public SpecialPhysFolderNode(string sKey, string sPath, FolderType folderType)
            : this(sKey, sPath, folderType, default)
        {
            Trace.LogEnter(nameof(SpecialPhysFolderNode), nameof(SpecialPhysFolderNode), "{0}, {1}", sKey, sPath);
        }

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="folderType"><see cref="FolderType"/></param>
        /// <param name="doesFolderExist">indicates whether the folder with the given path exists</param>
        public SpecialPhysFolderNode(string sKey, string sPath, FolderType folderType, bool? doesFolderExist)
            : base(sKey, sPath, folderType, doesFolderExist)
        {
            Trace.LogEnter(nameof(SpecialPhysFolderNode), nameof(SpecialPhysFolderNode), "{0}, {1}", sKey, sPath);
            // Special folders can be removed from the tree, show their subfolders and item count,
            // and may show subfolder contents in the file list.
            m_bRemovable = true; // allows removing even in the FolderTreeController
            m_bShowSubfoldersInTree = true;
            m_bShowItemsCountInText = true;
            setCanShowSubfolderContentsInFileList(true);
        }
        #endregion Constructors
        #region Properties
        #region Methods

        internal virtual void SetCustomizableName(string name, bool? doesFolderExist)
        {
            m_sCustomizableName = name;
            // The text is set straight away; setNodeText below prefers this name over the folder
            // name.
            setNodeText(FolderName, doesFolderExist);
        }

        internal virtual string CustomizableName
        {
            get => m_sCustomizableName;
            set => SetCustomizableName(value, null);
        }

        protected override void setNodeText(string sText)
        {
            Trace.LogEnter(nameof(SpecialPhysFolderNode), nameof(setNodeText), "{0}", sText);
            setNodeText(sText, null);
        }
        protected override void setNodeText(string sText, bool? doesFolderExist)
        {
            Trace.LogEnter(nameof(SpecialPhysFolderNode), nameof(setNodeText), "{0}", sText);
            // When no custom name is set, the text passed in, usually the folder name, is used.
            // Because the base constructor already calls this override, the folder name is shown
            // until a custom name is assigned.
            string s = m_sCustomizableName is not null && m_sCustomizableName != "" ? m_sCustomizableName : sText;
            base.setNodeText(s, doesFolderExist);
        }

        internal override void rename(string sNewName)
        {
            Trace.LogEnter(nameof(SpecialPhysFolderNode), nameof(rename), "{0}", sNewName);
            rename(sNewName, null);
        }

        internal override void rename(string sNewName, bool? doesFolderExist)
        {
            Trace.LogEnter(nameof(SpecialPhysFolderNode), nameof(rename), "{0}", sNewName);
            // Only the display name is stored here; this override performs no Directory.Move,
            // unlike PurePhysFolderNode.
            m_sCustomizableName = sNewName;
            base.rename(sNewName, doesFolderExist);
        }

        protected override void copyOwnMembers(ref object clone)
        {
            Trace.LogEnter(nameof(SpecialPhysFolderNode), nameof(copyOwnMembers));
            copyOwnMembers(ref clone, null);
        }
        protected override void copyOwnMembers(ref object clone, bool? doesFolderExist)
        {
            Trace.LogEnter(nameof(SpecialPhysFolderNode), nameof(copyOwnMembers));
            base.copyOwnMembers(ref clone, doesFolderExist);
            ((SpecialPhysFolderNode)clone).CustomizableName = m_sCustomizableName;
        }
        #endregion Methods
        #endregion Properties
    }

    /// <summary>
    /// Node class for Temp Folders
    /// </summary>
    internal class TempFolderNode : SpecialPhysFolderNode
    {
        #region Constructors
        public TempFolderNode(string sKey)
            : base(sKey)
        {
            Trace.LogEnter(nameof(TempFolderNode), nameof(TempFolderNode), "{0}", sKey);
        }

        /// <summary>
        /// CTor
        /// </summary>
        public TempFolderNode(string sKey, string sPath)
            : base(sKey, sPath, FolderType.TEMP_FOLDER)
        {
            Trace.LogEnter(nameof(TempFolderNode), nameof(TempFolderNode), "{0}, {1}", sKey, sPath);
            // The folder-type text is shown instead of the directory name.
            CustomizableName = FolderType.TEMP_FOLDER.Text;
            m_bRemovable = true; // allows removing even in the FolderTreeController
            m_bShowSubfoldersInTree = true;
            m_bShowSubfolderContentsInFileList = false;
            //note that this folder can not be deleted!
            m_bDeletable = false;
            m_bRenamable = true;
            FolderPathModifiableByUser = false;
        }
        #endregion Constructors
    }

    /// <summary>
    /// node class for VirtualFolder instances
    /// </summary>
    internal class VirtualFolderNode : PseudoFolderNode
    {
        #region Variables

#pragma warning disable IDE0044 // copy & paste
        private string m_sCustomizableName = null;
#pragma warning restore
        #endregion Variables

        #region Constructors

        public VirtualFolderNode(string sKey)
            : base(sKey, FolderType.VIRTUAL_FOLDER)
        {
            Trace.LogEnter(nameof(VirtualFolderNode), nameof(VirtualFolderNode), "{0}", sKey);
            // A virtual folder has no directory, so it shows no subfolders. Its text and icon are
            // the typist tray defaults until it is renamed.
            m_bShowSubfoldersInTree = false;
            m_bRenamable = true;
            m_bRemovable = true; // allows removing even in the FolderTreeController
            CustomizableName = WLStrings.TYPIST_TRAY_DEFAULT_TEXT;
            Image = WLResources.FolderTypistTray;
        }
        #endregion Constructors
        #region Properties

        internal override DataSet DictationList
        {
            // Always null, because GetDictationList below supplies no data set for virtual
            // folders.
            get { return GetDictationList(null); }
        }

        internal override DataSet GetDictationList(bool? doesFolderExist)
        {
            return null;
        }

        internal virtual string CustomizableName
        {
            get => m_sCustomizableName;

            set
            {
                m_sCustomizableName = value;
                // Uses the single-argument setNodeText, so no existence flag is passed.
                setNodeText(m_sCustomizableName);
            }
        }
        #endregion Properties
    }
    #endregion Special FolderNodes
}
