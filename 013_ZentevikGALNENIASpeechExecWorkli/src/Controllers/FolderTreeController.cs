/*
 * Keeps the main window's two folder trees, a general tree and a device tree, filled with root
 * nodes built from the folder items in user settings. It also keeps them in step with settings
 * changes, folder watcher events and the WebDrive sub-tree. attach hooks the handlers and adds the
 * top-level nodes, loadUserFolders adds one root node per folder item and queues folder watching
 * on a small thread pool, and detach saves selection and expanded state before clearing both
 * trees. The tree that last raised BeforeSelect drives menu enablement and the folder commands.
 * Property edits pass through a property-list dialog and are written back to the node, the
 * settings item and the folder watcher.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;

using InfragisticsWin = Infragistics.Win;

using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using UIStrings = Zentevik.GALNENIA.SpeechExec.UICommon.Resources.UICommonStrings;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Controls = Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Grids;
using Zentevik.GALNENIA.SpeechExec.DPM;
using Zentevik.GALNENIA.SpeechExec.DPM.Enums;
using Zentevik.GALNENIA.SpeechExec.Shared;
using coreUC = Zentevik.GALNENIA.SpeechExec.Common;
using UICC = Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using UICF = Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using System.ComponentModel;
using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.FolderList;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Folders.FolderTree;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using SpExec.WebDrive.Client.Folders.Controls.Contexts;
using SpExec.WebDrive.Client.Properties;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using FolderType = Zentevik.GALNENIA.SpeechExec.Common.IDs.FolderType;
using WorklistAppType = Zentevik.GALNENIA.SpeechExec.Common.Enums.WorklistAppType;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.FolderTree;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.FolderTree.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Core.Threading;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using SpExec.WebDrive.Client.Activation.ClientState;
using System.Linq;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    #region FolderTreeController
    /// <summary>
    /// This class includes all tree related code.
    /// It allows the decoupling it from the main form.
    /// </summary>
    internal sealed class FolderTreeController
    {
        #region Members
        /// <summary>
        /// General folder tree, set by attach. Many members below use it without a null check, so
        /// attach must have run before they are called.
        /// </summary>
        private static DictationFoldersTree TREE = null;
        /// <summary>
        /// Device tree, flagged with IsDPMTree in attach. Root nodes of type DPM_FOLDER are added
        /// here by addRootNode instead of to TREE, and lookups such as getNode fall back to it when
        /// TREE has no match.
        /// </summary>
        private static DictationFoldersTree m_deviceTree = null;
        /// <summary>
        /// Whichever of the two trees last raised BeforeSelect, recorded by SetLastSelectedTree. It
        /// stays null until the first selection; several Is...Selected properties read it without a
        /// check, while SelectedFolderNode and saveSelectedFolder handle null.
        /// </summary>
        private static DictationFoldersTree m_lastSelectedTree = null;

		/// <summary>
		/// Typed table used only for its column names. Those names serve as the property IDs in the
		/// folder properties dialog and as the keys searched in the changed-property collections it
		/// returns.
		/// </summary>
		private static DSSYSSETT.FOLDERSDataTable m_dtFolders = new DSSYSSETT.FOLDERSDataTable();

        /// <summary>
        /// Created together with the SELive top node in createTopLevelRootNodesIfSELiveSupported.
        /// detach deinitializes it and sets it to null; IsRebuildingSELiveTree and
        /// SpeechLiveTopNodeWithAccountName treat null as "no WebDrive tree".
        /// </summary>
        private static SpExec.WebDrive.Client.Folders.FolderTree.WebDriveFolderTreeController _webDriveFolderTreeController;
        /// <summary>
        /// Created and initialized with the SELive top node; removeNodeFromTree asks it whether a
        /// node is hidden through WebDrive settings rather than through the local folder item.
        /// </summary>
        private static Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.FolderTree.WebDriveFolderTreeNodeOperationPerformer _webDriveTreeNodePerformer;

        /// <summary>
        /// Pool for the background work that adds watched folders, created on first access of
        /// FolderInitThreadPool. The work items queued by addRootNode run on it, so node refreshes
        /// from them happen off the UI thread.
        /// </summary>
        static readonly Lazy<LimitedThreadPool> _FolderInitThreadPool = new Lazy<LimitedThreadPool>(() => new LimitedThreadPool(2));
        #endregion

        #region Events
        /// <summary>
        /// Raised by FolderDSManager_FolderReconnected when the reconnected folder is the node
        /// currently selected.
        /// </summary>
        internal static event Action SelectedFolderReconnected;
        /// <summary>
        /// Raised by onDeletedDirectory when the deleted directory's path equals the selected
        /// physical folder's path.
        /// </summary>
        internal static event Action SelectedFolderDisconnected;
		#endregion

		#region Constructors
		/// <summary>
		/// Every member is static; the private constructor keeps other code from creating
		/// instances.
		/// </summary>
		private FolderTreeController()
        {
            Trace.LogEnter("FolderTreeController", "FolderTreeController");
        }
        #endregion

        #region Properties
        #region IsSELiveSupported
        /// <summary>
        /// Always returns true, so the SELive branches of IsNodeDirectlyBelowRoot and
        /// createTopLevelRootNodesIfSELiveSupported are the ones taken.
        /// </summary>
        internal static bool IsSELiveSupported
        {
            get { return true; }
        }
        #endregion

        #region IsToDoFolderVisible
        internal static bool IsToDoFolderVisible
        {
            // True only when TREE is attached, has at least one VIRTUAL_FOLDER root node and the
            // first of them is visible; a null tree or no such node gives false. getFolderIcon
            // uses it to pick the indented icon variants.
            get
            {
                FolderNodeBase[] nodes;

                nodes = TREE?.GetRootNodesByFolderType(FolderType.VIRTUAL_FOLDER);

                return nodes != null && nodes.Length > 0 && nodes[0].Visible;
            }
        }
        #endregion

        #region IsMailFolderSelected
        internal static bool IsMailFolderSelected
        {
            // Reads m_lastSelectedTree without a null check, so it is only valid after one of the
            // trees has raised BeforeSelect.
            get { return m_lastSelectedTree.SelectedFolderNode is MailFolderNode; }
        }
        #endregion

        #region IsSentItemsFolderSelected
        internal static bool IsSentItemsFolderSelected
        {
            get { return m_lastSelectedTree.SelectedFolderNode is SentItemsFolderNode; }
        }
        #endregion

        #region IsArchiveFolderSelected
        internal static bool IsArchiveFolderSelected
        {
            // Checks whether the selected physical folder lies under either configured archive
            // path.
            get
            {
                PhysFolderNode curNode = m_lastSelectedTree.SelectedFolderNode as PhysFolderNode;
                if (curNode == null)
                {
                    return false;
                }

                // Case-insensitive prefix match; an empty archive setting is skipped. Example:
                // archive path "D:\Archive" and node path "d:\archive\Typed" lower-case to the
                // same prefix, so the result is true. A non-physical selection returns false
                // above.
                return (!string.IsNullOrEmpty(UserSettController.QuickAccess.COMMON_ARCHIVE_PATH)
                        && curNode.FolderPath.ToLower().StartsWith(UserSettController.QuickAccess.COMMON_ARCHIVE_PATH.ToLower()))
                        || (!string.IsNullOrEmpty(UserSettController.QuickAccess.COMMON_LOCAL_ARCHIVE_PATH)
                            && curNode.FolderPath.ToLower().StartsWith(UserSettController.QuickAccess.COMMON_LOCAL_ARCHIVE_PATH.ToLower()));
            }
        }
        #endregion

        #region IsSelectedNodeOnDPM
        internal static bool IsSelectedNodeOnDPM
        {
            get
            {
                PhysFolderNode curNode = m_lastSelectedTree.SelectedFolderNode as PhysFolderNode;
                // An empty drive letter or a non-physical selection means the folder cannot be on
                // the device, so false is returned before any comparison.
                if ((curNode == null) || (DPMController.I.DriveLetter == ""))
                {
                    return false;
                }

                // Case-insensitive prefix test. Example: drive letter "E:" and folder path
                // "e:\Rec" give true; "C:\Rec" gives false.
                return curNode.FolderPath.ToLower().StartsWith(DPMController.I.DriveLetter.ToLower());
            }
        }
        #endregion

        #region IsFolderTreeVisible
        internal static bool IsFolderTreeVisible
        {
            // Uses TREE without a null check; callers need an attached tree.
            get { return TREE.Visible; }
        }
        #endregion

        #region IsRebuildingSELiveTree
        internal static bool IsRebuildingSELiveTree
        {
            get
            {
                // True while the WebDrive controller rebuilds its tree, or while
                // onDeletedDirectory handles a deletion with a WebDrive pure physical node
                // selected. Without a WebDrive controller only the second case can make it true.
                return (_webDriveFolderTreeController?.IsRebuildingTree ?? false) || _isDeletingWebDriveNode;
            }
        }
        #endregion
        #endregion

        #region Methods
        #region attach
        /// <summary>
        /// Binds the controller to a new pair of trees. The order matters: old bindings go first,
        /// event handlers are hooked, both trees are cleared before the top-level nodes are added,
        /// and the folder watcher subscriptions come last. It does not load the folder items;
        /// loadUserFolders does that.
        /// </summary>
        internal static void attach(Worklist.Controls.DictationFoldersTree generalTree, DictationFoldersTree deviceTree)
        {
            Trace.LogEnter("FolderTreeController", "attach");

            // Saves selection and expanded state of any previously attached tree and unhooks its
            // handlers, so calling attach again does not leave duplicate subscriptions behind.
            detach();

            TREE = generalTree;

            deviceTree.IsDPMTree = true;
            m_deviceTree = deviceTree;

            // Only the general tree gets the custom comparer; resetTreeAppearance sets ascending
            // sort on both trees.
            TREE.Override.SortComparer = new TreeNodeComparer();

            enableTreeEventHandlers(TREE);
            enableTreeEventHandlers(m_deviceTree);

            // Clears the root nodes of both trees, which must happen before the SELive and local
            // top nodes are added in the next step.
            resetTreeAppearances();

            createTopLevelRootNodesIfSELiveSupported();

            enableSettChangedHandler();

            WorklistMainClass.I.NormalMainForm.enableFolderTreeEvents();

            // Restores whether the folder tree is shown, from the UI item stored for the current
            // user role.
            loadStoredTreeUISettings();

            enableFolderDSManagerHandlers();
        }

        /// <summary>
        /// BeforeSelect lets the controller track which tree holds the current selection; GotFocus
        /// clears the active node of the other tree.
        /// </summary>
        private static void enableTreeEventHandlers(DictationFoldersTree tree)
        {
            Trace.LogEnter("FolderTreeController", "enableTreeEventHandlers");

            tree.BeforeSelect += new InfragisticsWin.UltraWinTree.BeforeNodeSelectEventHandler(TREE_BeforeSelect);
            tree.GotFocus += new EventHandler(TREE_GotFocus);
        }

        /// <summary>
        /// A null tree is ignored. Each removal has its own try block so a failure in one does not
        /// skip the other; removal with a new delegate instance works because C# delegates compare
        /// by target and method.
        /// </summary>
        private static void disableTreeEventHandlers(DictationFoldersTree tree)
        {
            Trace.LogEnter("FolderTreeController", "disableTreeEventHandlers");

            if (tree == null)
            {
                return;
            }

            try
            {
                tree.BeforeSelect -= new InfragisticsWin.UltraWinTree.BeforeNodeSelectEventHandler(TREE_BeforeSelect);
            }
            catch (Exception) { }
            try
            {
                tree.GotFocus -= new EventHandler(TREE_GotFocus);
            }
            catch (Exception) { }
        }
        
        /// <summary>
        /// Counterpart of removeFolderDSManagerEventSubscriptions, which detach calls before
        /// unhooking the trees.
        /// </summary>
        private static void enableFolderDSManagerHandlers()
        {
            Trace.LogEnter("FolderTreeController", "enableFolderDSManagerHandlers");

            FolderDSManager.I.DeletedDirectory += new DeletedDirectoryDelegate(onDeletedDirectory);
            FolderDSManager.I.FolderContentsChanged += new Action<string, FolderType>(onFolderContentsChanged);
            FolderDSManager.I.FolderReconnected += new Action<string, FolderType>(FolderDSManager_FolderReconnected);
        }

        private static void FolderDSManager_FolderReconnected(string folderID, FolderType folderType)
        {
            // Pure physical folders are ignored. For other types the node is looked up in both
            // trees, its info refreshed, and the reconnected event raised when it is the selected
            // node.
            Trace.LogEnter("FolderTreeController", "FolderDSManager_FolderReconnected", "{0}, {1}", folderID, folderType.Text);
            if (folderType != FolderType.PUREPHYS_FOLDER)
            {
                FolderNodeBase node = getNode(folderID);
                if (node != null)
                {
                    node.refreshInfo();
                }

                // Requiring a non-null selection keeps a missing node (null) from matching an
                // empty selection and raising the event.
                if ((SelectedFolderNode != null) && (SelectedFolderNode == node))
                {
                    OnSelectedFolderReconnected();
                }
            }
        }

        private static void loadStoredTreeUISettings()
        {
            Trace.LogEnter("FolderTreeController", "loadStoredTreeUISettings");

            // Loaded per user role and keyed by the view-tree menu item; when nothing was stored,
            // the tree keeps its current visibility.
            UIItemInfo uiInfo = LocalPreferencesManager.I.loadUIItemInfo(RoleInfo.UserRoleAsInt, FunctionalityID.MNU_VIEW_TREE.LocalizationID);
            if (uiInfo != null)
            {
                WorklistMainClass.I.NormalMainForm.setShowFolderTree(uiInfo.Visible);
            }
        }

        private static void onDeletedDirectory(int directoryHandle, string directoryName)
        {
            Trace.LogEnter("FolderTreeController", "onDeletedDirectory", "{0}, {1}", directoryHandle, directoryName);

            // The flag makes IsRebuildingSELiveTree report true while a selected WebDrive pure
            // physical node is being handled; the finally block clears it even when a refresh
            // throws.
            try
            {
                if (SelectedFolderNode is WebDrivePurePhysFolderNode)
                {
                    _isDeletingWebDriveNode = true;
                }

                PhysFolderNode node = SelectedFolderNode as PhysFolderNode;
                if (node != null)
                {
                    string folderPath = node.FolderPath.ToLower();
                    // Case-insensitive substring match in both directions: the node refreshes when
                    // the deleted directory lies inside its folder or its folder lies inside the
                    // deleted directory. Example: folder "c:\dict" and deleted "c:\dict\sub" match
                    // through the first test.
                    if ((folderPath.IndexOf(directoryName.ToLower()) > -1) || (directoryName.ToLower().IndexOf(folderPath) > -1))
                    {
                        node.refreshInfo();
                    }

                    // The disconnected event needs a path match per
                    // DirectoryHelper.dirCompareByPath, so deleting only a sub-directory refreshes
                    // the node but does not raise it.
                    if ((SelectedFolderNode != null) && (SelectedFolderNode == node) && DirectoryHelper.dirCompareByPath(directoryName, node.FolderPath))
                    {
                        OnSelectedFolderDisconnected();
                    }
                }
            }
            finally
            {
                _isDeletingWebDriveNode = false;
            }
        }

        private static void OnSelectedFolderReconnected()
        {
            // The null check avoids invoking the event when nobody has subscribed.
            Trace.LogEnter("FolderTreeController", "OnSelectedFolderReconnected");

            if (SelectedFolderReconnected != null)
            {
                SelectedFolderReconnected();
            }
        }

        private static void OnSelectedFolderDisconnected()
        {
            // The null check avoids invoking the event when nobody has subscribed.
            Trace.LogEnter("FolderTreeController", "OnSelectedFolderDisconnected");

            if (SelectedFolderDisconnected != null)
            {
                SelectedFolderDisconnected();
            }
        }

        private static void onFolderContentsChanged(string sFolderID, FolderType folderType)
		{
            // Pure physical folders are ignored. For other types the node text is refreshed, and
            // when that node is selected and the main form exists its status bar panels are reset.
            Trace.LogEnter("FolderTreeController", "onFolderContentsChanged", "{0}", sFolderID);
            if (folderType != FolderType.PUREPHYS_FOLDER)
            {
                FolderNodeBase node = getNode(sFolderID);
                if (node != null)
                {
                    node.refreshText();

                    if ((FormManager.I.WLMain != null) && node.Selected)
                    {
                        FormManager.I.WLMain.resetStatusBarPanels();
                    }
                }
            }
        }

        private static void onTranPendingFolderContentsChanged(object sender, EventArgs e)
        {
            // Event handler that passes straight on to refreshTypistTrayNodeText.
            Trace.LogEnter("FolderTreeController", "onTranPendingFolderContentsChanged");
            refreshTypistTrayNodeText();
        }

        private static void refreshTypistTrayNodeText()
        {
            // Refreshes the text of every VIRTUAL_FOLDER root node of TREE; does nothing when no
            // tree is attached or there are no such nodes.
            Trace.LogEnter("FolderTreeController", "refreshTypistTrayNodeText");

            if (TREE != null)
            {
                FolderNodeBase[] virtualFolderNodes = TREE.GetRootNodesByFolderType(FolderType.VIRTUAL_FOLDER, true);
                if (virtualFolderNodes.Length > 0)
                {
                    foreach (FolderNodeBase curNode in virtualFolderNodes)
                    {
                        curNode.refreshText();
                    }
                }
            }
        }
        #endregion

        #region detach
        internal static void detach()
        {
            // Tears down in a fixed order: WebDrive controller, folder watcher subscriptions, then
            // state saving and handler removal for the attached trees, and finally clearing of
            // both trees' root nodes.
            Trace.LogEnter("FolderTreeController", "detach");

            #region WebDrive
            if (_webDriveFolderTreeController != null)
            {
                _webDriveFolderTreeController.Deinitialize();
                _webDriveFolderTreeController = null;
            }
            #endregion

            removeFolderDSManagerEventSubscriptions();

            if (TREE != null)
            {
                // Selection and expanded state are read from the live nodes, so both saves must
                // run before disposeAction clears the trees below.
                saveSelectedFolder();
                saveFoldersExpandedState();
                disableTreeEventHandlers(TREE);
                if (WorklistMainClass.I.NormalMainForm != null)
                {
                    WorklistMainClass.I.NormalMainForm.disableFolderTreeEvents();
                }

                // Settings-changed handling is unhooked only when a general tree was attached,
                // matching the hook made in attach.
                disableSettChangedHandler();
            }
            if (m_deviceTree != null)
            {
                disableTreeEventHandlers(m_deviceTree);
            }

            // Clears a tree's root nodes while holding the collection's SyncRoot lock, the same
            // lock resetTreeAppearance takes; a null tree is skipped.
            Action<Controls.DictationFoldersTree> disposeAction = delegate (DictationFoldersTree t)
                                                                      {
                                                                          if (t != null)
                                                                          {
                                                                              lock (t.RootLevelNodes.SyncRoot)
                                                                              {
                                                                                  t.RootLevelNodes.Clear();
                                                                              }

                                                                              t = null;
                                                                          }
                                                                      };
            disposeAction(TREE);
            disposeAction(m_deviceTree);

            Console.WriteLine();
        }

        private static void removeFolderDSManagerEventSubscriptions()
        {
            // Skips the removal when FolderDSManager.I is null.
            FolderDSManager mgr = FolderDSManager.I;
            if (mgr != null)
            {
                mgr.DeletedDirectory -= new DeletedDirectoryDelegate(onDeletedDirectory);
                mgr.FolderContentsChanged -= new Action<string, FolderType>(onFolderContentsChanged);
                mgr.FolderReconnected -= new Action<string, FolderType>(FolderDSManager_FolderReconnected);
            }
        }
        #endregion

        #region saveFoldersExpandedState
        internal static void saveFoldersExpandedState()
        {
            // Stores expanded state only for the visible top nodes of TREE, keyed by node key;
            // child nodes are not saved. All earlier entries for this role and app type are
            // cleared first, so nodes that vanished leave no stale state.
            Trace.LogEnter("FolderTreeController", "saveFoldersExpandedState");

            WorklistAppType activeApp = WorklistMainClass.AppType;
            int iUserRole = RoleInfo.UserRoleAsInt;

            LocalPreferencesManager.I.clearFolderExpandedStateInfo(iUserRole, activeApp);

            foreach (InfragisticsWin.UltraWinTree.UltraTreeNode curNode in TreeHelper.getVisibleTopNodes(TREE))
            {
                LocalPreferencesManager.I.storeFolderExpandedStateInfo(iUserRole, activeApp, curNode.Key, curNode.Expanded);
            };
        }
        #endregion

        #region loadFoldersExpandedState
        internal static void loadFoldersExpandedState()
        {
            Trace.LogEnter("FolderTreeController", "loadFoldersExpandedState");

            // Set once any top node had a stored state; when none had one, the default expansion
            // below is applied instead.
            bool bStateLoaded = false;

            try
            {
                InfragisticsWin.UltraWinTree.UltraTreeNode[] topNodes = TreeHelper.getVisibleTopNodes(TREE);
                WorklistAppType activeApp = WorklistMainClass.AppType;
                int iUserRole = RoleInfo.UserRoleAsInt;

                foreach (InfragisticsWin.UltraWinTree.UltraTreeNode curNode in topNodes.ToList())
                {
                    // A null state means no entry for this node key, and the node keeps its
                    // current expansion.
                    var state = LocalPreferencesManager.I.loadFolderExpandedStateInfo(iUserRole, activeApp, curNode.Key);
                    if (state != null)
                    {
                        curNode.Expanded = state.IsExpanded;
                        bStateLoaded = true;
                    }
                }

                if (!bStateLoaded)
                {
                    // Default for a first run with no stored states: authors get their visible
                    // AUTH_FINISH_FOLDER root nodes expanded, other roles their visible
                    // TRAN_PENDING_FOLDER root nodes.
                    FolderNodeBase[] volatileRootNodes = TREE.GetRootNodesByFolderType(RoleInfo.IsAuthor ? FolderType.AUTH_FINISH_FOLDER : FolderType.TRAN_PENDING_FOLDER);
                    if ((volatileRootNodes != null) && (volatileRootNodes.Length > 0))
                    {
                        foreach (InfragisticsWin.UltraWinTree.UltraTreeNode curNode in volatileRootNodes)
                        {
                            if (curNode.Visible)
                            {
                                curNode.Expanded = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so a failed restore only leaves nodes in
                // their current expansion.
                Trace.LogError("Unhandled exception in loadFoldersExpandedState", e);
            }
        }
        #endregion

        #region saveSelectedFolder
        internal static void saveSelectedFolder()
        {
            Trace.LogEnter("FolderTreeController", "saveSelectedFolder");

            // Nothing is stored before any tree has raised BeforeSelect.
            if (m_lastSelectedTree == null)
            {
                return;
            };

            FolderNodeBase currSelFolderNode = m_lastSelectedTree.SelectedFolderNode;
            // Only nodes accepted by IsNodeDirectlyBelowRoot are stored; for other selections the
            // previously stored entry stays as it was.
            if ((currSelFolderNode != null) && IsNodeDirectlyBelowRoot(currSelFolderNode))
            {
                // Non-physical nodes are stored with an empty path, so on reload only their folder
                // type identifies them.
                string folderPath = "";
                PhysFolderNode phyFolderNode = currSelFolderNode as PhysFolderNode;
                if (phyFolderNode != null)
                {
                    folderPath = phyFolderNode.FolderPath;
                }

                LocalPreferencesManager.I.storeSelectedFolderInfo(RoleInfo.UserRoleAsInt, currSelFolderNode.FolderType, folderPath);
            }
        }

        private static bool IsNodeDirectlyBelowRoot(FolderNodeBase _selNode)
        {
            // Accepts a folder node that sits under one of the two top-level nodes. Since
            // IsSELiveSupported is always true, the first branch decides: the key of the node's
            // RootNode must be one of the two top-node keys, and a node without a RootNode fails.
            if (_selNode == null)
            {
                return false;
            }

            if (IsSELiveSupported)
            {
                if (_selNode.RootNode == null)
                {
                    return false;
                }

                string _topNodeKey = _selNode.RootNode.Key;
                return (_topNodeKey == "KEY_SELiveFoldersTopNode") || (_topNodeKey == "KEY_LocalFoldersTopNode");
            }
            else
            {
                return _selNode.IsRootLevelNode;
            }
        }
        #endregion

        #region loadPreSelectedFolder
        internal static void loadPreSelectedFolder(bool selectFirstVisibleIfPerfectMatchNotFound)
        {
            // Picks the folder to select at start-up: a non-standard author first tries the stored
            // start-up folder setting, and when that yields nothing the last selected folder from
            // local preferences is used.
            Trace.LogEnter("FolderTreeController", "loadPreSelectedFolder");

            FolderNodeBase preSelectedNode = null;
            bool startupFolderLoaded = false;
            if (!SpExec.Common.Environment.ApplicationInfo.I.IsStandard
                && (SpExec.Common.Environment.ApplicationInfo.I.Role == SpExec.Common.Environment.Role.Author))
            {
                startupFolderLoaded = LoadStartupFolderUserSetting(ref preSelectedNode);
            }

            if (!startupFolderLoaded)
            {
                LoadLastSelectedFolderFromLocalPrefs(ref preSelectedNode);
            }

            #region select folder
            // Selected and activate each have their own try block, so a failure to select does not
            // stop activation.
            if (preSelectedNode != null)
            {
                try
                {
                    preSelectedNode.Selected = true;
                }
                catch (Exception) { }
                try
                {
                    preSelectedNode.activate();
                }
                catch (Exception) { }
            }
            else
            {
                // With no node found, the first visible root node of TREE is selected only when
                // the caller asks for it.
                if (selectFirstVisibleIfPerfectMatchNotFound)
                {
                    ShowFirstVisibleNode(TREE);
                }
            }
            #endregion
        }

        private static void LoadLastSelectedFolderFromLocalPrefs(ref FolderNodeBase selectedNode)
        {
            // Resolves the last selected folder. Device tree nodes of the stored type win first
            // and are selected directly, leaving selectedNode unchanged. Otherwise TREE root nodes
            // of the stored type are searched, falling back to a role default type, then to the
            // first node of the type, then to a visible top node.
            Trace.LogEnter("FolderTreeController", "LoadLastSelectedFolderFromLocalPrefs");

            SelectedFolderInfo selInfo = LocalPreferencesManager.I.loadSelectedFolderInfo(RoleInfo.UserRoleAsInt);
            SelectedFolderInfo _selInfoDummy = selInfo;
            if (selInfo == null)
            {
                // No stored entry: use AUTH_FINISH_FOLDER for authors and VIRTUAL_FOLDER
                // otherwise, with an empty path, and skip the device tree search.
                _selInfoDummy = new SelectedFolderInfo(RoleInfo.IsAuthor ? FolderType.AUTH_FINISH_FOLDER : FolderType.VIRTUAL_FOLDER, String.Empty);
            }
            else
            {
                #region device folders
                // Reads m_deviceTree without a null check, so attach must have run.
                FolderNodeBase[] dpmFolderNodes = m_deviceTree.GetRootNodesByFolderType(_selInfoDummy.StoredFolderType, true);

                if (dpmFolderNodes.Length > 0)
                {
                    try
                    {
                        #region ToDoFolderNode exception
                        // With exactly two matches and the second a WebDriveToDoFolderNode, that
                        // second node is preferred over the first.
                        if ((dpmFolderNodes.Length == 2) && (dpmFolderNodes[1] is WebDriveToDoFolderNode))
                        {
                            dpmFolderNodes[1].Selected = true;
                            return;
                        }
                        #endregion

                        // The device node is selected here and the method returns, so selectedNode
                        // stays as the caller passed it.
                        dpmFolderNodes[0].Selected = true;
                        return;
                    }
                    catch (Exception) { }
                }
                #endregion
            }

            #region others
            // When selecting a device node threw, control falls through to here and the general
            // tree is searched instead.
            FolderNodeBase[] specialFolderNodes = TREE.GetRootNodesByFolderType(_selInfoDummy.StoredFolderType, true);

            if (((selInfo != null) && (specialFolderNodes == null))
                || (specialFolderNodes.Length == 0))
            {
                // No root node of the stored type remains in TREE, so the role default type is
                // used instead.
                _selInfoDummy = new SelectedFolderInfo(RoleInfo.IsAuthor ? FolderType.AUTH_FINISH_FOLDER : FolderType.VIRTUAL_FOLDER, String.Empty);
                specialFolderNodes = TREE.GetRootNodesByFolderType(_selInfoDummy.StoredFolderType, true);
            }

            #region issue #1629 (Create a SpeechLive folder) - workaround for single folders - take the first one
            if (specialFolderNodes.Length == 1)
            {
                // A single match is taken without any path comparison.
                selectedNode = specialFolderNodes[0];
            }
            #endregion

            #region issue #EMR-64 - TypistTray folder not selected after app restart
            else if ((specialFolderNodes.Length == 2)
                     && (specialFolderNodes[1] is WebDriveToDoFolderNode) && !WorklistMainClass.CommandLineInfo.ActivateSELive)
            {
                // Two matches with a WebDriveToDoFolderNode second pick that node, unless the
                // SELive activation flag was given on the command line.
                selectedNode = specialFolderNodes[1];
            }
            #endregion

            else
            {
                #region find perfect match in multiple root nodes
                // Among visible physical nodes an exact, case-sensitive path match wins; otherwise
                // the first visible physical node is kept. Example: stored "C:\Dict" and node
                // "c:\dict" do not match, but that node is still the fallback when it comes first.
                foreach (FolderNodeBase curNode in specialFolderNodes)
                {
                    PhysFolderNode phyNode = curNode as PhysFolderNode;
                    if ((phyNode != null) && phyNode.Visible)
                    {
                        if (phyNode.FolderPath == _selInfoDummy.StoredFolderPath)
                        {
                            selectedNode = phyNode;
                            break;
                        }

                        if (selectedNode == null)
                        {
                            selectedNode = phyNode;
                        }
                    }
                }
                #endregion
            }
            #endregion

            #region select first visible root node when perfect match not found at all
            if (selectedNode == null)
            {
                // The first node of the type is taken whether or not it is visible.
                if ((specialFolderNodes != null) && (specialFolderNodes.Length > 0))
                {
                    selectedNode = specialFolderNodes[0];
                    return;
                }

                InfragisticsWin.UltraWinTree.UltraTreeNode[] visibleTopNodes = TreeHelper.getVisibleTopNodes(TREE);
                if ((visibleTopNodes != null) && (visibleTopNodes.Length > 0))
                {
                    if (RoleInfo.IsAuthor)
                    {
                        // Authors get the first visible top node.
                        selectedNode = visibleTopNodes[0] as FolderNodeBase;
                    }
                    else
                    {
                        #region issue #EMR-255
                        // Other roles prefer the first visible TRAN_PENDING_FOLDER top node; the
                        // check just below covers the case of none.
                        foreach (InfragisticsWin.UltraWinTree.UltraTreeNode topNode in visibleTopNodes)
                        {
                            FolderNodeBase topFolderNode = topNode as FolderNodeBase;
                            if ((topFolderNode != null) && (topFolderNode.FolderType == FolderType.TRAN_PENDING_FOLDER))
                            {
                                selectedNode = topFolderNode;
                                break;
                            }
                        }
                        #endregion

                        // when TypistTray not found, then select the first visible node
                        if (selectedNode == null)
                        {
                            selectedNode = visibleTopNodes[0] as FolderNodeBase;
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Loads user settings regarding starting up Worklist based on folder settings.
        /// </summary>
        /// <param name="selectedNode"></param>
        /// <returns>If target folder type and folder position is found; otherwise, returns false to load from local preferences instead.</returns>
        private static bool LoadStartupFolderUserSetting(ref FolderNodeBase selectedNode)
        {
            Trace.LogEnter("FolderTreeController", "LoadLastSelectedFolderFromLocalPrefs");

            // The return value is the negation of this flag. Whenever it ends up true,
            // selectedNode ends up null, because dummySelectedNode is only set on the non-fallback
            // path.
            var fallbackToLastUsedFolderInLocalPrefs = false;
            FolderNodeBase dummySelectedNode = null;

            #region local functions
            // Resets the stored start-up setting to the last-used-folder value without raising a
            // settings-changed event, and marks the fallback.
            Action fallbackLocalFunction =
                () =>
                {
                    UserSettController.I.setStringItemValue(
                        SettingIDs.WL_StartupAutoLoadedFolder,
                        LocalPreferences.StartupFolder.LastUsedFolder.AsSettingValue(),
                        false); // no need to fire OnUserSettingsChanged here
                    fallbackToLastUsedFolderInLocalPrefs = true;

                    return;
                };

            // Accepts a node only when it is visible; a hidden start-up node causes a fallback to
            // local preferences.
            Action<FolderNodeBase> setNodeLocalFunction =
                (node) =>
                {
                    if (!node.Visible)
                    {
                        // fallback to switch to last time's folder from LocalPreferences because startup folder no longer visible.
                        fallbackToLastUsedFolderInLocalPrefs = true;

                        return; // to fallback the whole function.
                    }

                    dummySelectedNode = node;

                    return;
                };

            #endregion
            
            // An empty value means the setting has never been written.
            var startupSettingValue = UserSettController.I.getStringItem(SettingIDs.WL_StartupAutoLoadedFolder).Value;
            if (string.IsNullOrEmpty(startupSettingValue))
            {
                // Happens on first time run.
                // Setting has not been initialized in UserSettController.
                fallbackLocalFunction();

                fallbackToLastUsedFolderInLocalPrefs = true;
            }
            else
            {
                // An empty FolderID after parsing gives a fallback without rewriting the stored
                // setting.
                var startupFolder = LocalPreferences.StartupFolder.Parse(startupSettingValue);
                if (string.IsNullOrEmpty(startupFolder.FolderID))
                {
                    // Invalid or corrupted information in preference file
                    fallbackToLastUsedFolderInLocalPrefs = true;
                }
                else
                {
                    var folderType = FolderType.getFolderTypeByID(startupFolder.FolderType);
                    var targetNodes = TREE.GetRootNodesByFolderType(folderType);

                    // No root node of the stored type exists any more, so the setting is reset and
                    // the fallback used.
                    if ((targetNodes == null) || (targetNodes.Length == 0))
                    {
                        // fallback to switch to last time's folder from LocalPreferences because
                        // that startup folder no longer exists in current user's preference from database.
                        fallbackLocalFunction();
                    }
                    else if ((folderType == FolderType.VIRTUAL_FOLDER)
                             || (folderType == FolderType.INBOX_FOLDER)
                             || (folderType == FolderType.TRAN_SUSPENDED_FOLDER)
                             || (folderType == FolderType.LOCAL_WORK_FOLDER))
                    {
                        // For these four types the first root node is taken without checking path,
                        // name or ID.
                        setNodeLocalFunction(targetNodes[0]);
                    }
                    else
                    {
                        // Default behavior checks for folder path, custom name, node ID from other folder types.
                        var nodes = from node in targetNodes
                                    let targetNode = node as SpecialPhysFolderNode
                                    where string.Compare(targetNode.FolderPath, startupFolder.FolderPath, true) == 0
                                    select targetNode;
                        if (nodes.Count() == 0)
                        {
                            fallbackLocalFunction();
                        }
                        else
                        {
                            nodes = from node in nodes
                                    where string.Compare(node.CustomizableName, startupFolder.FolderName, true) == 0
                                    select node;
                            if (nodes.Count() == 0)
                            {
                                fallbackLocalFunction();
                            }
                            else
                            {
                                // Looks the ID up only in TREE; device tree nodes cannot match
                                // here.
                                var folderNodeByID = TREE.GetNodeByKey(startupFolder.FolderID);
                                nodes = from node in nodes
                                        where node == folderNodeByID
                                        select node;
                                if (nodes.Count() == 0)
                                {
                                    fallbackLocalFunction();
                                }
                                else
                                {
                                    setNodeLocalFunction(nodes.SingleOrDefault());
                                }
                            }
                        }
                    }
                }
            }

            // Copies the result out even on fallback, when it is null.
            selectedNode = dummySelectedNode;
            return !fallbackToLastUsedFolderInLocalPrefs;
        }
        #endregion

        #region loadUserFolders
        internal static void loadUserFolders()
        {
            Trace.LogEnter("FolderTreeController", "loadUserFolders");

            // Folder items come from the user settings object, in settings order.
            FolderItem[] curFolders = ((UserSettingsBase)UserSettController.I.SettingsObject).getFolderItems();

            if (curFolders.Length == 0)
            {
                // An empty list only shows a message; loading continues and adds no folder nodes.
                System.Windows.Forms.MessageBox.Show("No folder information has been found in the settings file!");
            }

            try
            {
                // Dictation events stay off while the root nodes are built and are switched back
                // on after sorting at the end of this method; a failure to switch them off is only
                // logged.
                FolderDSManager.I.DictationEventsEnabled = false;
            }
            catch (Exception e)
            {
                Trace.LogError(e);
            }

            // Maps each item's raw Path to whether its directory existed before any creation
            // attempt; filled by AddRootNode and read by refreshAllNodeTexts.
            Dictionary<string, bool> doFoldersExist = new Dictionary<string, bool>();

            #region add root node
            // Visible items are added first in settings order and hidden ones afterwards, so the
            // background watch work for visible folders is queued ahead of the rest.
            var secondaryRootNodes = new List<FolderItem>();
            FolderItem curFolderItem = null;
            for (int curFolderIndex = 0; curFolderIndex < curFolders.Length; curFolderIndex++)
            {
                curFolderItem = curFolders[curFolderIndex];
                // Null entries in the settings array are skipped.
                if (curFolderItem == null)
                {
                    continue;
                }

                if (curFolderItem.Visible)
                {
                    AddRootNode(curFolderItem, doFoldersExist);
                }
                else
                {
                    secondaryRootNodes.Add(curFolderItem);
                }
            }

            secondaryRootNodes.ForEach(x =>
                {
                    AddRootNode(x, doFoldersExist);
                });
            #endregion

            // Refreshes texts with the recorded existence results, then resorts both trees now
            // that all roots are in place.
            refreshAllNodeTexts(doFoldersExist);
            TREE.RefreshSort();
            m_deviceTree.RefreshSort();
            FolderDSManager.I.DictationEventsEnabled = true;
        }

        internal static void AddRootNode(FolderItem folderItem, Dictionary<string, bool> doFoldersExist)
        {
            // Builds and adds one root node for a settings item. A well-formed path is checked
            // with a timeout, the result recorded under the raw path, and a missing directory
            // creation attempted; doesFolderExist then holds the creation result. An ill-formed
            // path stays false.
            Trace.LogEnter("FolderTreeController", "AddRootNode");
            string resolvedPath = DirectoryHelper.resolvePath(folderItem.Path);
            bool? doesFolderExist = false;
            doFoldersExist[folderItem.Path] = false;
            if (DirectoryHelper.isPathWellFormed(resolvedPath))
            {
                doesFolderExist = DirectoryHelper.directoryExistsWithTimeout(resolvedPath);
                doFoldersExist[folderItem.Path] = doesFolderExist.Value;
                if ((resolvedPath != "") && (doesFolderExist.Value == false))
                {
                    doesFolderExist = DirectoryHelper.createDirectoryWithTimeOut(resolvedPath, 100);
                }
            }

            // The node is null when the user's role excludes this folder type; nothing is added
            // then.
            FolderNodeBase newRootNode = createFolderNode(folderItem, doesFolderExist);
            if (newRootNode != null)
            {
                newRootNode.rename(folderItem.DisplayName, doesFolderExist);

                bool bAddAsWatchedFolder = true;
                // Backup folders are added without a folder watcher; every other type is watched
                // unless addRootNode excludes it.
                bAddAsWatchedFolder = (folderItem.Type != FolderType.BACKUP_FOLDER);

                addRootNode(newRootNode, folderItem, bAddAsWatchedFolder, doesFolderExist);
            }
        }
        #endregion

        #region deleteNode
        internal static void deleteNode(InfragisticsWin.UltraWinTree.UltraTreeNode node)
        {
            // Removes the node from its tree and then stops watching the folder registered under
            // the node's key.
            Trace.LogEnter("FolderTreeController", "deleteNode");

            node.Remove();
            FolderDSManager.I.removeWatchedFolder(node.Key, false);
        }
        #endregion

        #region node Mgmt
        internal static FolderNodeBase getNode(string sNodeKey)
        {
            // Searches TREE first and then the device tree; null when neither has the key.
            Trace.LogEnter("FolderTreeController", "getNode", "{0}", sNodeKey);

            FolderNodeBase returnNode = TREE.GetNodeByKey(sNodeKey);
            if (returnNode == null)
            {
                returnNode = m_deviceTree.GetNodeByKey(sNodeKey);
            }

            return returnNode;
        }

        internal static FolderNodeBase[] GetSpeechDriveNodesByFolderType(FolderType folderType)
        {
            Trace.LogEnter("FolderTreeController", "GetSpeechDriveNodesByFolderType", "folderType = {0}", folderType);

            // Plain pass-through to the general tree.
            return TREE.GetSpeechDriveNodesByFolderType(folderType);
        }

        internal static void refreshAllNodeTexts()
        {
            Trace.LogEnter("FolderTreeController", "refreshAllNodeTexts");

            // Without an existence map every node refreshes with an unknown existence value.
            refreshAllNodeTexts(null);
        }

        internal static void refreshAllNodeTexts(Dictionary<string, bool> doFoldersExist)
        {
            // Visits the root-level nodes of both trees plus the direct children of the SELive top
            // node in TREE; deeper nodes are not refreshed here.
            Trace.LogEnter("FolderTreeController", "refreshAllNodeTexts");

            foreach (DictationFoldersTree tree in new DictationFoldersTree[] { TREE, m_deviceTree })
            {
                foreach (InfragisticsWin.UltraWinTree.UltraTreeNode curNode in tree.Nodes)
                {
                    RefreshNodeText(doFoldersExist, curNode as FolderNodeBase);
                }
            }

            if (TREE.RootLevelNodes.Exists("KEY_SELiveFoldersTopNode"))
            {
                foreach (InfragisticsWin.UltraWinTree.UltraTreeNode node in TREE.RootLevelNodes["KEY_SELiveFoldersTopNode"].Nodes)
                {
                    RefreshNodeText(doFoldersExist, node as FolderNodeBase);
                }
            }
        }

        private static void RefreshNodeText(Dictionary<string, bool> doFoldersExist, FolderNodeBase folderNode)
        {
            // Skips null, hidden nodes and nodes that do not show an item count in their text.
            if ((folderNode != null) && folderNode.Visible && folderNode.ShowItemsCountInText)
            {
                // Existence stays null, leaving the node to decide itself, unless a map was given
                // and holds this node's FolderPath.
                bool? folderExists = null;
                if (doFoldersExist != null)
                {
                    if (folderNode is PhysFolderNode)
                    {
                        string path = ((PhysFolderNode)folderNode).FolderPath;
                        if (doFoldersExist.ContainsKey(path))
                        {
                            folderExists = doFoldersExist[path];
                        }
                    }
                }

                folderNode.refreshText(folderExists);
            }
        }

        #region updateFolderRelatedFunctionality
        internal static void updateFolderRelatedFunctionality(bool? doesFolderExist)
        {
            // Uses the last selected tree; nothing happens before any tree has raised
            // BeforeSelect.
            Trace.LogEnter("FolderTreeController", "updateFolderRelatedFunctionality");

            updateFolderRelatedFunctionality(m_lastSelectedTree, doesFolderExist);
        }

        internal static void updateFolderRelatedFunctionality()
        {
            // Existence unknown; the node's own FolderContentsAvailable decides the new-folder
            // command.
            Trace.LogEnter("FolderTreeController", "updateFolderRelatedFunctionality");

            updateFolderRelatedFunctionality(m_lastSelectedTree, null);
        }

        internal static void updateFolderRelatedFunctionality(DictationFoldersTree tree, bool? doesFolderExist)
        {
            // Recomputes folder menu state for the tree's active node: first everything
            // folder-related is disabled and unregistered, then commands are switched back on one
            // by one as the node passes each check.
            Trace.LogEnter("FolderTreeController", "updateFolderRelatedFunctionality");

            if (tree == null)
            {
                return;
            }

            #region reset
            FunctionalityController.disableFunctionality(FunctionalityID.MNU_FOLDER_CREATE_SUB_FOLDER);
            FunctionalityController.disableFunctionality(FunctionalityID.MNU_FOLDER_DELETE);
            FunctionalityController.disableFunctionality(FunctionalityID.MNU_FOLDER_RENAME);
            FunctionalityController.disableFunctionality(FunctionalityID.MNU_FOLDER_BACKUP_ENTIRE_WEBDRIVEFOLDER);
            FunctionalityController.removeContextDependentFunctionality(FunctionalityID.MNU_FOLDER_CREATE_SUB_FOLDER);
            FunctionalityController.removeContextDependentFunctionality(FunctionalityID.MNU_FOLDER_DELETE);
            FunctionalityController.removeContextDependentFunctionality(FunctionalityID.MNU_FOLDER_RENAME);
            FunctionalityController.removeContextDependentFunctionality(FunctionalityID.MNU_FOLDER_BACKUP_ENTIRE_WEBDRIVEFOLDER);
            FunctionalityController.disableFunctionality(FunctionalityID.MNU_FOLDER_PROPERTIES);
            FunctionalityController.disableFunctionality(FunctionalityID.MNU_FOLDER_REMOVE_FROM_TREE);
            FunctionalityController.disableFunctionality(FunctionalityID.MNU_TREE_DPM_FOLDER_PROPERTIES);
            FunctionalityController.disableFunctionality(FunctionalityID.MNU_TREE_FOLDER_PROPERTIES);
            FunctionalityController.disableFunctionality(FunctionalityID.MNU_TREE_REMOVE_FOLDER_FROM_TREE);

            #region ToDoBar
            // MNU_FOLDER_SHOW_TODO_FOLDER/MNU_TREE_SHOW_TODO_FOLDER have no relation to the selected folder.
            #endregion
            #endregion

            FolderNodeBase selFolderNode = tree.ActiveFolderNode;
            // A missing or hidden active node leaves every folder command disabled after the
            // reset.
            if ((selFolderNode != null) && selFolderNode.Visible)
            {
                #region SELive
                // Non-SELive nodes register delete and rename as context-dependent but disable
                // them straight away; the DELETE and RENAME checks below enable them again only
                // when the node qualifies.
                if (!(selFolderNode is ISELiveTreeNode))
                {
                    #region others
                    FunctionalityController.addContextDependentFunctionality(FunctionalityID.MNU_FOLDER_DELETE);
                    FunctionalityController.addContextDependentFunctionality(FunctionalityID.MNU_FOLDER_RENAME);
                    FunctionalityController.disableFunctionality(FunctionalityID.MNU_FOLDER_DELETE); // disable immediately
                    FunctionalityController.disableFunctionality(FunctionalityID.MNU_FOLDER_RENAME); // disable immediately
                    #endregion
                }
                else
                {
                    WebDriveSpecialPhysFolderNode webDriveSpecialFolderNode = selFolderNode as WebDriveSpecialPhysFolderNode;
                    if (webDriveSpecialFolderNode != null)
                    {
                        #region others

                        // The backup command's caption is formatted with the node text before it
                        // is registered.
                        MainToolbarController.setStringFormattedToolCaption(FunctionalityID.MNU_FOLDER_BACKUP_ENTIRE_WEBDRIVEFOLDER, selFolderNode.BaseText);
                        FunctionalityController.addContextDependentFunctionality(FunctionalityID.MNU_FOLDER_BACKUP_ENTIRE_WEBDRIVEFOLDER);

                        #region connection is not available
                        // Offline WebDrive folders keep the backup command disabled.
                        if (!((IOnlineOfflineTreenode) selFolderNode).OnlineOfflineBehavior.IsOnline)
                        {
                            FunctionalityController.disableFunctionality(FunctionalityID.MNU_FOLDER_BACKUP_ENTIRE_WEBDRIVEFOLDER);
                        } 
                        #endregion
                        #endregion
                    }
                    else if (selFolderNode is WebDriveToDoFolderNode)
                    {
                        #region TypistTray folder
                        // rename is disabled for TypistTray folder: US25110
                        FunctionalityController.addContextDependentFunctionality(FunctionalityID.MNU_FOLDER_RENAME);
                        #endregion
                    }
                }
                #endregion

                #region context dependent folders
                PhysFolderNode physFolderNode = selFolderNode as PhysFolderNode;

                // Folder properties are available for every visible active node, including device
                // nodes.
                FunctionalityController.enableFunctionality(FunctionalityID.MNU_FOLDER_PROPERTIES);

                bool deviceTree = false;
                deviceTree = (tree == m_deviceTree);
                // The properties entry specific to a tree depends on which tree the node belongs
                // to.
                if (deviceTree)
                {
                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_TREE_DPM_FOLDER_PROPERTIES);
                }
                else
                {
                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_TREE_FOLDER_PROPERTIES);
                }

                // With the folder settings locked by the override item, only the properties
                // commands remain enabled; create, delete, remove and rename stay off.
                if (UserSettController.I.getBoolItem(SettingIDs.Folder_OverrideSettingsItem).Locked)
                {
                    return;
                }

                // NEW FOLDER
                if (!deviceTree && (physFolderNode != null) && physFolderNode.CanCreateSubfolders && physFolderNode.ShowSubfoldersInTree)
                {
                    // A given existence value wins over the node's own FolderContentsAvailable.
                    // Example: doesFolderExist false disables the command even when the node
                    // reports available contents. View-protected mode and SELive nodes also block
                    // it.
                    if ((doesFolderExist ?? physFolderNode.FolderContentsAvailable)
                        && !WorklistMainClass.CommandLineInfo.ViewProtected
                        && !(selFolderNode is ISELiveTreeNode))
                    {
                        FunctionalityController.addContextDependentFunctionality(FunctionalityID.MNU_FOLDER_CREATE_SUB_FOLDER);
                    }
                }

                // DELETE
                if (selFolderNode.Deletable
                    && !deviceTree
                    && UserSettController.QuickAccess.WL_AllowToDeleteDictOrFolderManually
                    && UserSettController.QuickAccess.WL_AllowToDeleteDictManuallyAll)
                {
                    // Deletion needs a deletable node in the general tree and both manual-delete
                    // settings to be on.
                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_FOLDER_DELETE);
                }

                // REMOVE FROM TREE
                if (selFolderNode.Removable && !(selFolderNode is PurePhysFolderNode))
                {
                    // Pure physical nodes cannot be removed from the tree; the tree-specific
                    // remove entry is enabled only in the general tree.
                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_FOLDER_REMOVE_FROM_TREE);

                    if (!deviceTree)
                    {
                        FunctionalityController.enableFunctionality(FunctionalityID.MNU_TREE_REMOVE_FOLDER_FROM_TREE);
                    }
                }

                // RENAME
                if (selFolderNode.Renamable && !deviceTree)
                {
                    // Renaming is offered only in the general tree.
                    FunctionalityController.enableFunctionality(FunctionalityID.MNU_FOLDER_RENAME);
                }
                #endregion
            }
        }
        #endregion
        #endregion

        #region root nodes
        internal static InfragisticsWin.UltraWinTree.TreeNodesCollection RootTreeNodes
        {
            // Root-level node collection of the general tree; needs an attached tree.
            get { return TREE.RootLevelNodes; }
        }

        internal static InfragisticsWin.UltraWinTree.TreeNodesCollection PreferredTreeNodes
        {
            get
            {
                // With WebDrive enabled the children of the SELive top node are returned,
                // otherwise the general tree's node collection.
                if (ObjectFactory.GetInstance<WebDriveSettingsController>().IsWebDriveEnabled)
                {
                    return TREE.RootLevelNodes["KEY_SELiveFoldersTopNode"].Nodes;
                }

                return LocalTreeNodes;
            }
        }

        internal static InfragisticsWin.UltraWinTree.TreeNodesCollection LocalTreeNodes
        {
            get { return TREE.Nodes; }
        }
        #endregion

        internal static FolderNodeBase SelectedFolderNode
        {
            get
            {
                // Null until a tree has raised BeforeSelect.
                if (m_lastSelectedTree == null)
                {
                    return null;
                }

                return m_lastSelectedTree.SelectedFolderNode;
            }
        }

        internal static DictationFoldersTree SelectedTree
        {
            get { return m_lastSelectedTree; }
        }

        internal static string SpeechLiveTopNodeWithAccountName
        {
            get
            {
                // Copied to a local first so a concurrent detach setting the field to null does
                // not affect the checks below.
                var folderTreeController = _webDriveFolderTreeController;
                if (folderTreeController?.SELiveTopNode != null)
                {
                    return folderTreeController.SELiveTopNode.Text;
                }

                // Without a WebDrive controller or top node the default resource text is returned.
                return SpExec.WebDrive.Client.Properties.Resources.WebDriveTreeNode_Top_Default;
            }
        }

        internal static void toggleTreeRepaint(bool bEnableRepaint)
        {
            // false suspends painting with BeginUpdate and true resumes it with EndUpdate, so
            // calls must come in pairs. Nothing happens without an attached tree, and errors are
            // swallowed.
            Trace.LogEnter("FolderTreeController", "toggleTreeRepaint", "{0}", bEnableRepaint);

            if (TREE != null)
            {
                try
                {
                    #region turn repaint on
                    if (bEnableRepaint)
                    {
                        TREE.EndUpdate();
                    }
                    #endregion

                    #region turn repaint off
                    else
                    {
                        TREE.BeginUpdate();
                    }
                    #endregion
                }
                catch { }
            }
        }

        #region icon & folder related functionality
        #region getFolderIcon
        public static Image getFolderIcon(FolderType folderType)
        {
            Trace.LogEnter("FolderTreeController", "getFolderIcon");

            // Local folder icon, not a network variant.
            return getFolderIcon(folderType, false, false);
        }

        public static Image getFolderIcon(FolderType folderType, bool network, bool available)
        {
            // Chooses an icon by folder type. For most types network selects the network variant
            // and available selects access over no-access; pending, transcription-suspended and
            // inbox folders use indented variants while the To-Do folder is visible. Example:
            // TRAN_PENDING_FOLDER, network true, available false, To-Do hidden gives
            // FolderPendingNetworkNoAccess.
            Trace.LogEnter("FolderTreeController", "getFolderIcon", "{0}, {1}", network, available);

            Image iconResult = null;

            #region switch
            if (folderType == FolderType.AUTH_SUSPENDED_FOLDER)
            {
                iconResult = network
                ? (available
                ? WLResources.FolderSuspendedNetworkAccess
                : WLResources.FolderSuspendedNetworkNoAccess)
                : WLResources.FolderSuspended;
            }
            else if (folderType == FolderType.TRAN_PENDING_FOLDER)
            {
                if ((TREE != null) && IsToDoFolderVisible)
                {
                    iconResult = network
                    ? (available
                    ? WLResources.FolderPendingNetworkAccessIndented
                    : WLResources.FolderPendingNetworkNoAccessIndented)
                    : WLResources.FolderPendingIndented;
                }
                else
                {
                    iconResult = network
                    ? (available
                    ? WLResources.FolderPendingNetworkAccess
                    : WLResources.FolderPendingNetworkNoAccess)
                    : WLResources.FolderPending;
                }
            }
            else if (folderType == FolderType.TRAN_SUSPENDED_FOLDER)
            {
                if ((TREE != null) && IsToDoFolderVisible)
                {
                    iconResult = network
                    ? (available
                    ? WLResources.FolderTransSuspendedNetworkAccessIndented
                    : WLResources.FolderTransSuspendedNetworkNoAccessIndented)
                    : WLResources.FolderTransSuspendedIndented;
                }
                else
                {
                    iconResult = network
                    ? (available
                    ? WLResources.FolderTransSuspendedNetworkAccess
                    : WLResources.FolderTransSuspendedNetworkNoAccess)
                    : WLResources.FolderTransSuspended;
                }
            }
            else if (folderType == FolderType.AUTH_FINISH_FOLDER)
            {
                iconResult = network
                ? (available
                ? WLResources.FolderFinishNetworkAccess
                : WLResources.FolderFinishNetworkNoAccess)
                : WLResources.FolderFinish;
            }
            else if (folderType == FolderType.LOCAL_WORK_FOLDER)
            {
                iconResult = WLResources.FolderLocalWork;
            }
            else if (folderType == FolderType.DPM_FOLDER)
            {
                // The device icon ignores network and availability. It depends only on the
                // connection and device type, and a null DPMController.I leaves no icon so the
                // general fallback applies.
                if (DPMController.I != null)
                {
                    if (!DPMController.I.IsConnected)
                    {
                        iconResult = WLResources.FolderSpeechAir;
                    }
                    else
                    {
                        if ((DPMController.I.DPM.DpmDeviceType == enDpmDeviceType.DpmDeviceMobileRecorder)
                             || (DPMController.I.DPM.DpmDeviceType == enDpmDeviceType.DpmDeviceMobileRecorderFiveColor)
                             || (DPMController.I.DPM.DpmDeviceType == enDpmDeviceType.DpmDeviceSpeechMouse10)
                             || (DPMController.I.DPM.DpmDeviceType == enDpmDeviceType.DpmDeviceSpeechMouse11)
                             || (DPMController.I.DPM.DpmDeviceType == enDpmDeviceType.DpmDeviceMobileRecorder10)
                             || (DPMController.I.DPM.DpmDeviceType == enDpmDeviceType.DpmDeviceMobileRecorderFiveColor10)
                             || (DPMController.I.DPM.DpmDeviceType == enDpmDeviceType.DpmDeviceMobileRecorderFiveColorWifi10)
                             || (DPMController.I.DPM.DpmDeviceType == enDpmDeviceType.DpmDeviceMobileRecorder11)
                             || (DPMController.I.DPM.DpmDeviceType == enDpmDeviceType.DpmDeviceMobileRecorder10Plus))
                        {
                            iconResult = WLResources.FolderDpm3;
                        }
                        else if ((DPMController.I.DPM.DpmDeviceType == enDpmDeviceType.DpmDeviceWAVConnection)
                                  || (DPMController.I.DPM.DpmDeviceType == enDpmDeviceType.DpmDeviceDss)
                                  || (DPMController.I.DPM.DpmDeviceType == enDpmDeviceType.DpmDeviceDtsInsertNdss))
                        {
                            iconResult = WLResources.FolderDTS;
                        }
                        else
                        {
                            iconResult = WLResources.FolderDpm;
                        }
                    }
                }
            }
            else if (folderType == FolderType.INBOX_FOLDER)
            {
                if ((TREE != null) && IsToDoFolderVisible)
                {
                    iconResult = network
                    ? (available
                    ? WLResources.FolderInboxNetworkAccessIndented
                    : WLResources.FolderInboxNetworkNoAccessIndented)
                    : WLResources.FolderInboxIndented;
                }
                else
                {
                    iconResult = network
                    ? (available
                    ? WLResources.FolderInboxNetworkAccess
                    : WLResources.FolderInboxNetworkNoAccess)
                    : WLResources.FolderInbox;
                }
            }
            else if (folderType == FolderType.OUTBOX_FOLDER)
            {
                iconResult = WLResources.FolderOutbox;
            }
            else if (folderType == FolderType.TEMP_FOLDER)
            {
                iconResult = WLResources.FolderTemp;
            }
            else if (folderType == FolderType.BACKUP_FOLDER)
            {
                iconResult = network
                ? (available
                ? WLResources.FolderBackupNetworkAccess
                : WLResources.FolderBackupNetworkNoAccess)
                : WLResources.FolderBackup;
            }
            else if ((folderType == FolderType.TRAN_ARCHIVE_FOLDER) || (folderType == FolderType.AUTH_ARCHIVE_FOLDER) || (folderType == FolderType.TRANSCRIBE_FINISHED_FOLDER))
            {
                iconResult = network
                ? (available
                ? WLResources.FolderArchiveNetworkAccess
                : WLResources.FolderArchiveNetworkNoAccess)
                : WLResources.FolderArchive;
            }
            else if (folderType == FolderType.VIRTUAL_FOLDER)
            {
                iconResult = WLResources.FolderTypistTray;
            }
            else if (folderType == FolderType.GENERIC_FOLDER)
            {
                iconResult = network
                ? (available
                ? Icon_FolderGeneralNetworkAccess
                : Icon_FolderGeneralNetworkNoAccess)
                : Icon_FolderGeneral;
            }
            #endregion

            // Types without a branch, or a device branch that set nothing, fall back to the
            // general icon. Example: PUREPHYS_FOLDER with network true and available true gives
            // Icon_FolderGeneralNetworkAccess.
            return iconResult ?? (!network
                ? Icon_FolderGeneral
                : (!available
                ? Icon_FolderGeneralNetworkNoAccess
                : Icon_FolderGeneralNetworkAccess));
        }

        /// <summary>
        /// The three general icons are read from the resources once, on first use, and the cached
        /// Image is returned after that.
        /// </summary>
        static readonly Lazy<Image> _Icon_FolderGeneralNetworkNoAccess = new Lazy<Image>(() => WLResources.FolderGeneralNetworkNoAccess);
        internal static Image Icon_FolderGeneralNetworkNoAccess
        {
            get { return _Icon_FolderGeneralNetworkNoAccess.Value; }
        }

        static readonly Lazy<Image> _Icon_FolderGeneralNetworkAccess = new Lazy<Image>(() => WLResources.FolderGeneralNetworkAccess);
        internal static Image Icon_FolderGeneralNetworkAccess
        {
            get { return _Icon_FolderGeneralNetworkAccess.Value; }
        }

        static readonly Lazy<Image> _Icon_FolderGeneral = new Lazy<Image>(() => WLResources.FolderGeneral);
        internal static Image Icon_FolderGeneral
        {
            get { return _Icon_FolderGeneral.Value; }
        }

        /// <summary>
        /// Accessing this creates the folder-init pool on first use.
        /// </summary>
        public static LimitedThreadPool FolderInitThreadPool { get => _FolderInitThreadPool.Value; }
        #endregion

        #region getFolderIcons
        public static Dictionary<FolderType, Image> getFolderIcons()
        {
            // Builds the type-to-icon map for the new-folder menu, using the local icon of each
            // type except GENERIC_FOLDER.
            Trace.LogEnter("FolderTreeController", "getFolderIcons");
            Dictionary<FolderType, Image> hshResult = new Dictionary<FolderType, Image>();
            foreach (FolderType curFolderType in FolderType.AllFolderTypes)
            {
                if (curFolderType == FolderType.GENERIC_FOLDER)
                {
                    continue;
                }

                // Guards against a folder type appearing more than once in AllFolderTypes.
                if (!hshResult.ContainsKey(curFolderType))
                {
                    Image curIcon = getFolderIcon(curFolderType);

                    // Icons that are the same object as WLResources.FolderGeneral are left out of
                    // the map.
                    if (curIcon != WLResources.FolderGeneral)
                    {
                        // Icons wider than 16 pixels are cut with ImageHelper.CutImage. Example: a
                        // 32-pixel icon is passed with 16 as the second argument.
                        if (curIcon.Width > 16)
                        {
                            curIcon = ImageHelper.CutImage(curIcon, curIcon.Width - 16, 0);
                        }

                        hshResult.Add(curFolderType, curIcon);
                    }
                }
            }

            return hshResult;
        }
        #endregion

        #region ContextMenu
        internal static void showNewFolderContextMenu()
        {
            Trace.LogEnter("FolderTreeController", "showNewFolderContextMenu");

            // Shows the new-folder menu on TREE, listing the creatable types for the app type and
            // user role, the existing folder items and the icon map; clicks arrive at
            // onNewFolderCtxMenuItem.
            UICC.FolderList.FolderListPanel.showSelectedNewFolderDialog(
                                    TREE,
                                    new ToolStripItemClickedEventHandler(onNewFolderCtxMenuItem),
                                    FolderType.getRoleAndWorkingStyleDependentCreatableFolderTypes(WorklistMainClass.AppType, RoleInfo.UserRole, false),
                                    UserSettController.I.getFolderItems(),
                                    getFolderIcons());
        }

        internal static void onNewFolderCtxMenuItem(object sender, ToolStripItemClickedEventArgs e)
        {
            Trace.LogEnter("FolderTreeController", "onNewFolderCtxMenuItem");

            UICC.FolderList.FolderListPanel.NewFolderMenuItem newFolderMenuItem = e.ClickedItem as UICC.FolderList.FolderListPanel.NewFolderMenuItem;
            // Clicks on entries that are not new-folder items are ignored.
            if (newFolderMenuItem == null)
            {
                return;
            }

            createNewFolderNodeWithUI(newFolderMenuItem.FolderType);
        }
        #endregion

        #region createNewFolderNode
        internal static void createNewFolderNodeWithUI(FolderType folderType)
        {
            // Creates a folder through the properties dialog. A visible placeholder item with the
            // default name yields a node for the dialog; on OK the placeholder is stored in
            // settings, the dialog values are applied and persisted by changeFolderProperties, and
            // the returned item is added as a watched root node. Cancel stores nothing.
            Trace.LogEnter("FolderTreeController", "createNewFolderNodeWithUI");

            FolderItem dummyFolderItem = new FolderItem(folderType, UIStrings.NEW_FOLDER_DISPLAY_NAME);
            dummyFolderItem.Visible = true;
            dummyFolderItem.ShowSubfoldersInTree = true;

            FolderNodeBase newFolderNode = createFolderNode(dummyFolderItem);

            ShowFolderPropertiesResult showResult = showFolderNodeProperties(newFolderNode, "", WLStrings.FORM_TITLE_CREATE_NEW_FOLDER);
            if (!showResult.Cancel)
            {
                // The settings handler is unhooked while the placeholder is stored so
                // onUserSettingsChanged does not add a second node for it; the finally block
                // rehooks it even if storing throws.
                disableSettChangedHandler();
                try
                {
                    UserSettController.I.setFolderItem(dummyFolderItem, false, false);
                }
                finally
                {
                    enableSettChangedHandler();
                }

                // Applies the dialog values to the node and to the item read back from settings
                // under the node's key; null means no item was found or no changes were reported,
                // and nothing is added.
                FolderItem newFolderInfo = changeFolderProperties(newFolderNode, showResult.ChangedPropertyIDs, showResult.Properties);
                if (newFolderInfo != null)
                {
                    addRootNode(newFolderNode, newFolderInfo);
                }
            }
        }
        #endregion

        #region folder properties
        internal static PropertyColl getFolderNodePropColl(FolderNodeBase folderNode)
        {
            // Builds the property list for the dialog. Properties can be edited only when the
            // folder override setting is not locked and the node is not locked for the current
            // user; each property then adds its own conditions.
            Trace.LogEnter("FolderTreeController", "getFolderNodePropColl");

            bool enablePropertyEditing = !UserSettController.I.getBoolItem(SettingIDs.Folder_OverrideSettingsItem).Locked;

            if (enablePropertyEditing)
            {
                enablePropertyEditing = !folderNode.LockedForCurrentUser;
            }

            // A WebDriveSpecialPhysFolderNode counts as SELive, a WebDrivePurePhysFolderNode as
            // WebDrive; either one hides the PATH property below.
            bool bIsSELiveTreenode = (folderNode is WebDriveSpecialPhysFolderNode);
            bool bIsWebDriveTreenode = (folderNode is WebDrivePurePhysFolderNode);
            bool bIsWebDrivePhysFolderNode = bIsSELiveTreenode || bIsWebDriveTreenode;

            PropertyColl propColl = new PropertyColl();
            Property curProp = new FolderNodeProperty(m_dtFolders.TYPEColumn.ColumnName);
            curProp.Value = folderNode.FolderType.Text;
            // Device nodes show their text as the type value instead of the folder type name.
            if (folderNode is DPMNode)
            {
                curProp.Value = folderNode.BaseText;
            }
            curProp.Editable = false;
            propColl.Add(curProp);

            if (!(folderNode is DPMNode))
            {
                curProp = new FolderNodeProperty(m_dtFolders.DISPLAY_NAMEColumn.ColumnName);
                curProp.Value = folderNode.BaseText;

                if (folderNode.Renamable)
                {
                    // The name of a renamable node is required, and it cannot be edited for SELive
                    // nodes.
                    curProp.Editable = enablePropertyEditing && !bIsSELiveTreenode;
                    curProp.Required = true;
                }

                propColl.Add(curProp);
            }


            if (bIsSELiveTreenode)
            {
                WebDriveSpecialPhysFolderNode tn = folderNode as WebDriveSpecialPhysFolderNode;
                if (tn != null)
                {
                    curProp = new Property(WLStrings.DBCOL_NAME_PRG_ID);
                    curProp.Editable = false;
                    // The ID is taken from the node key: the part after the first underscore with
                    // its first character removed. Example: key "F_K42" splits into "F" and "K42",
                    // giving "42".
                    string[] sKeyArray = tn.Key.Split(new char[] { '_' });
                    curProp.Value = sKeyArray[1].Remove(0, 1);
                    curProp.Name = WLStrings.DBCOL_NAME_PRG_ID;
                    curProp.Type = enBasicTypes.INTEGER;

                    propColl.Add(curProp);
                }
            }

            if (!(folderNode is PseudoFolderNode)
                && !bIsWebDrivePhysFolderNode)
            {
                PhysFolderNode phyFolderNode = folderNode as PhysFolderNode;
                if (phyFolderNode != null)
                {
                    curProp = new FolderNodeProperty(m_dtFolders.PATHColumn.ColumnName);
                    curProp.Type = enBasicTypes.STRING;
                    curProp.Required = true;
                    // The path is editable only with editing allowed, a path the node lets users
                    // change, and a node that is not pure physical.
                    curProp.Editable = enablePropertyEditing
                        && phyFolderNode.FolderPathModifiableByUser
                        && !(phyFolderNode is PurePhysFolderNode)
                        ;
                    curProp.Value = phyFolderNode.FolderPath;

                    propColl.Add(curProp);
                }
            }

            if (folderNode.Removable
                && !bIsWebDriveTreenode)
            {
                curProp = new FolderNodeProperty(m_dtFolders.VISIBLEColumn.ColumnName);
                curProp.Required = true;
                curProp.Type = enBasicTypes.BOOLEAN;
                // Visibility can only be edited for nodes under one of the top-level nodes, per
                // IsNodeDirectlyBelowRoot.
                curProp.Editable = enablePropertyEditing && IsNodeDirectlyBelowRoot(folderNode);
                curProp.EnumValues = Zentevik.GALNENIA.SpeechExec.Common.Enums.EnumHelper.YesNoEnumValues;
                curProp.Value = Zentevik.GALNENIA.SpeechExec.Common.Enums.EnumHelper.getDbStringFromBool(folderNode.Visible);
                propColl.Add(curProp);
            }

            if (!(folderNode is PseudoFolderNode)
                && !(folderNode is PurePhysFolderNode))
            {
                curProp = new FolderNodeProperty(m_dtFolders.ALLOW_SUBDIRS_IN_TREEColumn.ColumnName);
                curProp.Required = true;
                curProp.Type = enBasicTypes.BOOLEAN;
                // Mail folder nodes show this property as read-only.
                curProp.Editable = enablePropertyEditing
                    && !(folderNode is MailFolderNode);
                curProp.EnumValues = Zentevik.GALNENIA.SpeechExec.Common.Enums.EnumHelper.YesNoEnumValues;
                curProp.Value = Zentevik.GALNENIA.SpeechExec.Common.Enums.EnumHelper.getDbStringFromBool(folderNode.ShowSubfoldersInTree);

                propColl.Add(curProp);
            }

            if (folderNode.CanShowSubfolderContentsInFileList)
            {
                curProp = new FolderNodeProperty(m_dtFolders.ALLOW_SUBFILES_IN_LISTColumn.ColumnName);
                curProp.Required = true;
                curProp.Type = enBasicTypes.BOOLEAN;
                // Shown only when the node can list subfolder contents, and editable whenever
                // editing is allowed.
                curProp.Editable = enablePropertyEditing;
                curProp.EnumValues = Zentevik.GALNENIA.SpeechExec.Common.Enums.EnumHelper.YesNoEnumValues;
                curProp.Value = Zentevik.GALNENIA.SpeechExec.Common.Enums.EnumHelper.getDbStringFromBool(folderNode.ShowSubfolderContentsInFileList);

                propColl.Add(curProp);
            }

            return propColl;
        }
        #endregion

        internal static void HideFolderIcons()
        {
            // Clears the image of root-level TREE nodes only; child nodes keep their icons.
            foreach (InfragisticsWin.UltraWinTree.UltraTreeNode node in TREE.Nodes)
            {
                var treenodeBase = node as TreeNodeBase;
                if (treenodeBase != null)
                {
                    treenodeBase.Image = null;
                }
            }
        }

        #region changeFolderProperties
        /// <summary>
        /// Thus method is called when the user settings have changed and the UI has to be 
        /// adjusted to this change. As a result, the folder node properties are changed
        /// based on the new settings info.
        /// </summary>
        /// <param name="targetNode"></param>
        /// <param name="sourceFolderItem"></param>
        private static void changeFolderPropertiesBySettingsInfo(FolderNodeBase targetNode, FolderItem sourceFolderItem)
        {
            // Null arguments are ignored. The node is renamed, physical nodes take path, locks and
            // subfolder flags, then visibility is set, grid settings stored and the watcher moved.
            // Finally the UI refreshes, with a data reload when the folder newly exists.
            Trace.LogEnter("FolderTreeController", "changeFolderPropertiesBySettingsInfo");

            if ((targetNode == null) || (sourceFolderItem == null))
            {
                return;
            }

            bool folderPropertiesChanged = false;
            bool rootFolderChanged = false;

            targetNode.rename(sourceFolderItem.DisplayName);

            // The item path is resolved before any comparison or assignment.
            PhysFolderNode physNode = targetNode as PhysFolderNode;
            var newFolderPath = DirectoryHelper.resolvePath(sourceFolderItem.Path);
            if (physNode != null)
            {
                #region issue #UltraTree_FolderSettingDontShowIcon
                // PublicSource Bug Fix 527157: Dictation Folder does not appear
                // when removing the network. Movement actually making the folder
                // enumerate its item correctly when exist.
                rootFolderChanged = (Directory.Exists(physNode.FolderPath) == false)
                                    && Directory.Exists(newFolderPath);
                #endregion

                //1990: if only the case is changed (path is treated case sensitive) then we need one webdrive movercall to transfer the dictationFolderName in Path to the new webdrive folder
                if (DirectoryHelper.addMissingBackslash(physNode.FolderPath.ToLower()) != DirectoryHelper.addMissingBackslash(newFolderPath.ToLower()))
                {
                    // Paths are compared lower-cased with a trailing backslash added, so "C:\Dict"
                    // and "c:\dict\" count as equal and nothing is moved; device nodes never move
                    // dictations.
                    if (!(physNode is DPMNode))
                    {
                        MoveDictationController.I.MoveDictationsToNewFolderIfNeeded(physNode.FolderPath, newFolderPath);
                    }
                }

                if (!(physNode is DPMNode))
                {
                    // Device nodes keep their own path and lock flags; only other physical nodes
                    // take them from the item.
                    physNode.FolderPath = newFolderPath;
                    // Fix for Issue 156060. Persist Local changes into the database
                    physNode.LockedByAdminForNewUser = sourceFolderItem.LockedByAdminForNewUser;
                    physNode.LockedByAdminForExistingUser = sourceFolderItem.LockedByAdminForExistingUser;
                    physNode.LockedForCurrentUser = sourceFolderItem.LockedForCurrentUser;
                }
                // End of Fix 156060
                physNode.ShowSubfolderContentsInFileList = sourceFolderItem.ShowSubfolderContents;
                physNode.ShowSubfoldersInTree = sourceFolderItem.ShowSubfoldersInTree;

                // Set for every physical node, so a selected physical node always takes one of the
                // two refresh paths below.
                folderPropertiesChanged = true;
            }
            targetNode.Visible = sourceFolderItem.Visible;

            MainGridController.storeGridSettings();

            #region move old folder watchdog to new position
            FolderDSManager.I.changeWatchedFolder(sourceFolderItem);
            #endregion

            #region display changes on UI
            // Selected physical nodes refresh the main view, reloading the data source only when
            // the folder newly appeared; other nodes just refresh their own info.
            if (folderPropertiesChanged && targetNode.Selected)
            {
                if (rootFolderChanged)
                {
                    FunctionalityHandlers.refreshWithDSReload();
                }
                else
                {
                    FunctionalityHandlers.refreshWithoutDSReload();
                }
            }
            else
            {
                targetNode.refreshInfo();
            }

            // Text is refreshed only for initialized nodes; uninitialized ones are still waiting
            // for their background watch work.
            if (targetNode.IsInitialized)
            {
                targetNode.refreshText();
            }
            #endregion
        }

        private static FolderItem changeFolderProperties(FolderNodeBase changedNode, StringCollection collChangedPropertyIDs, PropertyColl collNewProps)
        {
            // Applies the dialog's changed properties to the node and, for all but pure physical
            // nodes, to the folder item read from settings. It then persists the item or restarts
            // the watcher, refreshes the UI and returns the updated item.
            Trace.LogEnter("FolderTreeController", "changeFolderProperties");
            bool folderPropertiesChanged = false;
            bool rootFolderChanged = false;
            bool? folderExists = null;
            FolderItem updatedFolderInfo = null;

            if (collChangedPropertyIDs == null)
            {
                // A null collection means no changes were reported, and null is returned without
                // touching anything.
                return null;
            }

            string sNewValue;
            bool bNewValue;

            PurePhysFolderNode purePhysNode = changedNode as PurePhysFolderNode;
            // Pure physical nodes have no settings item, so updatedFolderInfo stays null for them.
            if (purePhysNode == null)
            {
                updatedFolderInfo = UserSettController.I.getFolderItem(changedNode.Key);
            }

            // DISPLAY_NAME
            if (changedNode.Renamable && collChangedPropertyIDs.Contains(m_dtFolders.DISPLAY_NAMEColumn.ColumnName))
            {
                sNewValue = collNewProps[m_dtFolders.DISPLAY_NAMEColumn.ColumnName].Value;

                // Renaming is applied only to renamable nodes whose name appears among the changed
                // IDs.
                changedNode.rename(sNewValue);

                if (updatedFolderInfo != null)
                {
                    updatedFolderInfo.DisplayName = sNewValue;
                }
            }

            PhysFolderNode physNode = changedNode as PhysFolderNode;

            // PATH
            if ((physNode != null) && collChangedPropertyIDs.Contains(m_dtFolders.PATHColumn.ColumnName))
            {
                sNewValue = collNewProps[m_dtFolders.PATHColumn.ColumnName].Value;
                string newFolderPath = DirectoryHelper.resolvePath(sNewValue);

                // Both existence checks use a timeout and run before the path changes. A folder
                // that was missing and now exists sets rootFolderChanged, which later forces a
                // data-source reload. Example: old "D:\Gone" missing and new "C:\Dict" existing.
                bool? oldFolderExists = DirectoryHelper.directoryExistsWithTimeout(physNode.FolderPath);
                folderExists = DirectoryHelper.directoryExistsWithTimeout(newFolderPath);

                #region issue #UltraTree_FolderSettingDontShowIcon
                // PublicSource Bug Fix 527157: Dictation Folder does not appear
                // when removing the network. Movement actually making the folder
                // enumerate its item correctly when exist.
                rootFolderChanged = (oldFolderExists.Value == false) && folderExists.Value;
                #endregion

                //1990: if only the case is changed (path is treated case sensitive) then we need one webdrive movercall to transfer the dictationFolderName in Path to the new webdrive folder
                if (DirectoryHelper.addMissingBackslash(physNode.FolderPath.ToLower()) != DirectoryHelper.addMissingBackslash(newFolderPath.ToLower()))
                {
                    // Dictations are moved only when the path differs ignoring case and trailing
                    // backslash, and never for device nodes; a case-only change sets no flag.
                    if (!(physNode is DPMNode))
                    {
                        MoveDictationController.I.MoveDictationsToNewFolderIfNeeded(physNode.FolderPath, newFolderPath, oldFolderExists, folderExists);
                    }

                    folderPropertiesChanged = true;
                }

                // The item keeps the value as typed, unresolved, and is updated only when its
                // resolved path differs from the new one.
                if ((updatedFolderInfo != null) && (DirectoryHelper.resolvePath(updatedFolderInfo.Path).ToLower() != newFolderPath.ToLower()))
                {
                    updatedFolderInfo.Path = sNewValue;
                }

                // The node itself gets the resolved path together with the existence result.
                physNode.SetFolderPath(newFolderPath, folderExists);
            }

            // ALLOW_SUBFILES_IN_LIST
            if (changedNode.CanShowSubfolderContentsInFileList && collChangedPropertyIDs.Contains(m_dtFolders.ALLOW_SUBFILES_IN_LISTColumn.ColumnName))
            {
                // For a device node any change to this property forces a data-source reload.
                if (physNode is DPMNode)
                {
                    rootFolderChanged = true;
                }

                bNewValue = Zentevik.GALNENIA.SpeechExec.Common.Enums.EnumHelper.getBoolFromDbString(collNewProps[m_dtFolders.ALLOW_SUBFILES_IN_LISTColumn.ColumnName].Value);

                // Marks a change only when the value actually differs, so re-saving the same value
                // does not refresh the view.
                if (changedNode.ShowSubfolderContentsInFileList != bNewValue)
                {
                    folderPropertiesChanged = true;
                }

                changedNode.ShowSubfolderContentsInFileList = bNewValue;
                if (updatedFolderInfo != null)
                {
                    updatedFolderInfo.ShowSubfolderContents = bNewValue;
                }
            }

            // ALLOW_SUBDIRS_IN_TREE
            if (collChangedPropertyIDs.Contains(m_dtFolders.ALLOW_SUBDIRS_IN_TREEColumn.ColumnName))
            {
                // This property updates node and item without marking folderPropertiesChanged.
                bNewValue = Zentevik.GALNENIA.SpeechExec.Common.Enums.EnumHelper.getBoolFromDbString(collNewProps[m_dtFolders.ALLOW_SUBDIRS_IN_TREEColumn.ColumnName].Value);
                if (updatedFolderInfo != null)
                {
                    updatedFolderInfo.ShowSubfoldersInTree = bNewValue;
                }

                changedNode.ShowSubfoldersInTree = bNewValue;
            }

            // VISIBLE
            if (collChangedPropertyIDs.Contains(m_dtFolders.VISIBLEColumn.ColumnName))
            {
                bNewValue = Zentevik.GALNENIA.SpeechExec.Common.Enums.EnumHelper.getBoolFromDbString(collNewProps[m_dtFolders.VISIBLEColumn.ColumnName].Value);
                if (updatedFolderInfo != null)
                {
                    updatedFolderInfo.Visible = bNewValue;
                }

                changedNode.Visible = bNewValue;

                // Hiding or showing the device node also hides or shows the device tree panel.
                if (physNode is DPMNode)
                {
                    FormManager.I.WLMain.showHideDpmTree(bNewValue);
                }
            }

            #region update folder watchdog
            if (purePhysNode != null)
            {
                // Pure physical folders are unwatched and re-added with a freshly built item only
                // when selected.
                FolderDSManager.I.removeWatchedFolder(purePhysNode.Key);

                var folderItem = new FolderItem(purePhysNode.Key, purePhysNode.FolderType, purePhysNode.FolderPath, purePhysNode.Text, true, false, true);

                #region restart watchdog of actual folder (if actual folder)
                if (purePhysNode.Selected)
                {
                    FolderDSManager.I.addWatchedFolder(folderItem, null);
                }
                #endregion
            }
            else if (updatedFolderInfo != null)
            {
                #region persist change
                // The handler is unhooked so onUserSettingsChanged does not reapply this write to
                // the tree; finally rehooks it even when saving throws.
                disableSettChangedHandler();
                try
                {
                    UserSettController.I.setFolderItem(updatedFolderInfo);
                }
                finally
                {
                    enableSettChangedHandler();
                }
                #endregion

                MainGridController.storeGridSettings();
                FolderDSManager.I.changeWatchedFolder(updatedFolderInfo);
            }
            #endregion

            #region display changes on UI
            // A selected node with real changes refreshes the main view, reloading data only when
            // the folder newly appeared; otherwise the node refreshes its own info.
            if (folderPropertiesChanged && changedNode.Selected)
            {
                if (rootFolderChanged)
                {
                    FunctionalityHandlers.refreshWithDSReload(folderExists);
                }
                else
                {
                    FunctionalityHandlers.refreshWithoutDSReload(folderExists);
                }

                if (Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement.FolderDSManager.I.UseFilters)
                {
                    changedNode.refreshText(folderExists);
                }
            }
            else
            {
                changedNode.refreshInfo(folderExists);
            }

            if (changedNode.IsInitialized)
            {
                changedNode.refreshText(folderExists);
            }

            // The menu state is recomputed only for the selected node.
            if (changedNode.Selected)
            {
                updateFolderRelatedFunctionality(folderExists);
            }
            #endregion

            return updatedFolderInfo;
        }
        #endregion

        internal static void renameActiveFolderNode()
        {
            Trace.LogEnter("FolderTreeController", "renameActiveFolderNode");

            // Renaming is the properties dialog with the name field preselected.
            showActiveFolderNodeProperties(m_dtFolders.DISPLAY_NAMEColumn.ColumnName);
        }

        internal static void deleteActiveFolderNodeFromDisk()
        {
            Trace.LogEnter("FolderTreeController", "deleteActiveFolderNodeFromDisk");

            // Works on TREE's active node; a non-physical node or a last selection in the device
            // tree gets the cannot-delete warning.
            PhysFolderNode curNode = TREE.ActiveFolderNode as PhysFolderNode;
            if ((curNode != null) && (m_lastSelectedTree != m_deviceTree))
            {
                // When manual deletion is disallowed, nothing happens and no message is shown.
                if (!UserSettController.QuickAccess.WL_AllowToDeleteDictOrFolderManually)
                {
                    return;
                }
                else if (MessageBox.Show(WorklistMainClass.I.MainForm,
                                         WLStrings.MESSAGE_CONFIRM_DELETE_FOLDER,
                                         WLStrings.MESSAGE_TITLE_DELETE_FOLDER_GENERIC,
                                         MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    curNode.deleteFolder();

                    // Other root nodes pointing at the same folder are refreshed before the node
                    // itself.
                    RefreshMainNodes(curNode);

                    curNode.refreshInfo();
                }
            }
            else
            {
                MessageBox.Show(WorklistMainClass.I.MainForm,
                                WLStrings.MESSAGE_CANNOT_DELETE_FOLDER,
                                WLStrings.MESSAGE_TITLE_DELETE_FOLDER_GENERIC,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private static void RefreshMainNodes(PhysFolderNode actNode)
        {
            // Refreshes every root-level physical node of TREE whose path exactly equals the path
            // of the given node's root, except that root itself.
            Trace.LogEnter("FolderTreeController", "RefreshMainNodes");

            PhysFolderNode actRootNode = actNode.RootNode as PhysFolderNode;

            if (actRootNode != null)
            {
                string actPath = actRootNode.FolderPath;

                foreach (var curNode in TREE.Nodes.OfType<PhysFolderNode>())
                {
                    if (curNode.FolderPath == actPath && curNode != actRootNode)
                        curNode.refreshInfo();
                }
            }
        }

        internal static void createSubFolderUnderActiveFolderNode()
        {
            Trace.LogEnter("FolderTreeController", "createSubFolderUnderActiveFolderNode");

            // Subfolders cannot be created from the device tree.
            if (m_lastSelectedTree == m_deviceTree)
            {
                return;
            }
            PhysFolderNode curNode = TREE.ActiveFolderNode as PhysFolderNode;
            if ((curNode != null) && curNode.ShowSubfoldersInTree)
            {
                // A null result means creation failed; the other roots sharing the path are
                // refreshed in either case.
                string actualSubFolderPath = curNode.createSubFolder();

                RefreshMainNodes(curNode);

                if (actualSubFolderPath != null)
                {
                    curNode.refreshInfo();
                    curNode.Expanded = true;
                }
                else
                {
                    MessageBox.Show(WorklistMainClass.I.MainForm,
                                    WLStrings.MESSAGE_ERROR_CANT_CREATE_SUBFOLDER,
                                    WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        internal static void removeNodeFromTree(FolderNodeBase node, bool bUpdateUserSettings)
        {
            // Hides a node from the tree. When the node is selected, the tree's active node is
            // selected instead; otherwise menu state is recomputed. WebDrive nodes are hidden
            // through WebDrive settings, other nodes through their folder item.
            Trace.LogEnter("FolderTreeController", "removeNodeFromTree", "{0}", bUpdateUserSettings);
            if (node == null)
            {
                return;
            }

            if (!node.Selected)
            {
                updateFolderRelatedFunctionality();
            }
            else
            {
                try
                {
                    node.TreeControl.ActiveFolderNode.Selected = true;
                }
                catch { }
            }

            if (_webDriveTreeNodePerformer.IsWebDriveFolderHideable(node))
            {
                // While the WebDrive tree is being cleared, nothing is hidden and the method ends.
                if (!_webDriveFolderTreeController.IsClearingTree)
                {
                    var changes = new SpExec.WebDrive.Client.Activation.ClientSettings.SELiveFolderPropertiesChangeInfo();
                    changes.IsVisible = false;

                    var node_webdriveSpecialFolder = node as WebDriveSpecialPhysFolderNode;
                    if (node_webdriveSpecialFolder != null)
                    {
                        ObjectFactory.GetInstance<WebDriveSettingsController>().ChangeSELiveFolderProperties(node_webdriveSpecialFolder.SELiveFolderKey, changes);
                        return;
                    }

                    var node_webdriveToDoFolder = node as WebDriveToDoFolderNode;
                    if (node_webdriveToDoFolder != null)
                    {
                        ObjectFactory.GetInstance<WebDriveSettingsController>().ChangeFolderProperties(node_webdriveToDoFolder.Key, changes);
                        return;
                    }

                    throw new NotImplementedException("FolderTreeController.removeNodeFromTree() for  is not fully implemented for: " + node);
                }
            }
            else
            {
                // Non-WebDrive nodes are hidden at once and the folder item, when one exists, is
                // stored with Visible false.
                node.Visible = false;

                FolderItem targetItem = UserSettController.I.getFolderItem(node.Key);
                if (targetItem != null)
                {
                    targetItem.Visible = false;
                    UserSettController.I.setFolderItem(targetItem, false, true);
                }
            }
        }

        internal static void ShowFirstVisibleNode(DictationFoldersTree tree)
        {
            Trace.LogEnter("FolderTreeController", "ShowFirstVisibleNode");
            // Tries visible root nodes in order; the first one that selects without throwing wins,
            // and a failure moves on to the next.
            foreach (InfragisticsWin.UltraWinTree.UltraTreeNode curNode in tree.Nodes)
            {
                if (curNode.Visible)
                {
                    try
                    {
                        curNode.Selected = true;
                        return;
                    }
                    catch (Exception) { }
                }
            }
        }

        internal static FolderNodeBase getActiveOrSelectedNode(DictationFoldersTree tree)
        {
            Trace.LogEnter("FolderTreeController", "getActiveOrSelectedNode");

            // The active node is used unless it is missing, hidden or a VIRTUAL_FOLDER node; then
            // the selected node is returned, which may be null.
            FolderNodeBase curNode = tree.ActiveFolderNode;
            if ((curNode == null)
                || !curNode.Visible
                || (curNode.FolderType == FolderType.VIRTUAL_FOLDER)
                )
            {
                curNode = tree.SelectedFolderNode;
            }

            return curNode;
        }

        internal static FolderNodeBase getActiveNode()
        {
            Trace.LogEnter("FolderTreeController", "getActiveNode");

            // The focused tree is tried first; when it yields nothing, TREE, the device tree and
            // the last selected tree follow in that order.
            DictationFoldersTree curTree = (TREE.Focused) ? TREE : (m_deviceTree.Focused) ? m_deviceTree : null;
            FolderNodeBase curNode = null;

            if (curTree != null)
            {
                curNode = getActiveOrSelectedNode(curTree);
            }

            if (curNode == null)
            {
                curNode = getActiveOrSelectedNode(TREE);
                if (curNode == null)
                {
                    curNode = getActiveOrSelectedNode(m_deviceTree);

                    if ((curNode == null) && (m_lastSelectedTree != null))
                    {
                        curNode = getActiveOrSelectedNode(m_lastSelectedTree);
                    }
                }
            }
            return curNode;
        }

        internal static void removeActiveFolderNodeFromTree()
        {
            Trace.LogEnter("FolderTreeController", "removeActiveFolderNodeFromTree");

            // Nothing happens when no tree has an active or selected node.
            FolderNodeBase curNode = getActiveNode();
            if (curNode == null)
            {
                return;
            }
            // A device node is not removed: the device panel and node are hidden and the first
            // visible TREE node is selected.
            if (curNode is DPMNode)
            {
                FormManager.I.WLMain.showHideDpmTree(false, true);
                curNode.Visible = false;
                try
                {
                    ShowFirstVisibleNode(TREE);
                }
                catch { }
                return;
            }

            removeNodeFromTree(curNode, true);
        }

        internal static void showActiveFolderNodeProperties(string preSelectedPropertyID)
        {
            Trace.LogEnter("FolderTreeController", "showActiveFolderNodeProperties", "{0}", preSelectedPropertyID);

            // Shows and applies the properties dialog for the active node. The dialog opens only
            // when refreshInfo succeeds; for physical nodes existence is first checked with a
            // timeout and passed in.
            FolderNodeBase selNode = getActiveNode();

            if (selNode == null)
            {
                return;
            }
            else if (selNode is PhysFolderNode)
            {
                bool? folderExists = null;
                string folderPath = (selNode as PhysFolderNode).FolderPath;

                folderExists = DirectoryHelper.directoryExistsWithTimeout(folderPath);

                if (!selNode.refreshInfo(folderExists))
                {
                    return;
                }
            }
            else
            {
                if (!selNode.refreshInfo())
                {
                    return;
                }
            }

            ShowFolderPropertiesResult result = showFolderNodeProperties(selNode, preSelectedPropertyID, WLStrings.FORM_TITLE_EDIT_FOLDER_PROPERTIES);
            if (result.Cancel == false)
            {
                // SELive nodes write their changes to WebDrive settings; other nodes go through
                // changeFolderProperties.
                if (selNode is ISELiveTreeNode)
                {
                    changeSELiveFolderProperties(selNode, result.ChangedPropertyIDs, result.Properties);
                }
                else
                {
                    changeFolderProperties(selNode, result.ChangedPropertyIDs, result.Properties);
                    if (selNode.Selected)
                    {
                        // For a selected node the grid label is refreshed and, after a rename, the
                        // grid view is switched to the node's dictation list.
                        FormManager.I.WLMain.refreshFolderNameGridLabel(selNode);

                        if (result.ChangedPropertyIDs != null)
                            if (result.ChangedPropertyIDs.Contains(m_dtFolders.DISPLAY_NAMEColumn.ColumnName))
                            {
                                MainGridController.changeView(selNode.DictationList);
                            }
                    }
                }
            }
        }

        private static void changeSELiveFolderProperties(FolderNodeBase node, StringCollection changedPropIds, PropertyColl newProps)
        {
            // Translates changed properties into one WebDrive change request. Only
            // WebDriveSpecialPhysFolderNode and WebDriveToDoFolderNode are handled, and a null
            // collection or any other node type does nothing.
            if (changedPropIds == null)
            {
                return;
            }

            WebDriveSpecialPhysFolderNode specialFolderNode = node as WebDriveSpecialPhysFolderNode;
            WebDriveToDoFolderNode todoFolderNode = node as WebDriveToDoFolderNode;

            if ((specialFolderNode == null) && (todoFolderNode == null))
            {
                return;
            }

            var changes = new SpExec.WebDrive.Client.Activation.ClientSettings.SELiveFolderPropertiesChangeInfo();

            if (changedPropIds.Contains(m_dtFolders.VISIBLEColumn.ColumnName))
            {
                bool newValue = Zentevik.GALNENIA.SpeechExec.Common.Enums.EnumHelper.getBoolFromDbString(newProps[m_dtFolders.VISIBLEColumn.ColumnName].Value);
                changes.IsVisible = newValue;
            }

            if (changedPropIds.Contains(m_dtFolders.ALLOW_SUBDIRS_IN_TREEColumn.ColumnName))
            {
                bool newValue = Zentevik.GALNENIA.SpeechExec.Common.Enums.EnumHelper.getBoolFromDbString(newProps[m_dtFolders.ALLOW_SUBDIRS_IN_TREEColumn.ColumnName].Value);
                changes.IsSubfoldersVisible = newValue;
            }
            if (changedPropIds.Contains(m_dtFolders.ALLOW_SUBFILES_IN_LISTColumn.ColumnName))
            {
                bool newValue = Zentevik.GALNENIA.SpeechExec.Common.Enums.EnumHelper.getBoolFromDbString(newProps[m_dtFolders.ALLOW_SUBFILES_IN_LISTColumn.ColumnName].Value);
                changes.IsSubDictationsVisible = newValue;
            }
            // Only the To-Do folder sends a new name; the name of a special SELive folder is
            // read-only in the dialog.
            if ((todoFolderNode != null) && changedPropIds.Contains(m_dtFolders.DISPLAY_NAMEColumn.ColumnName))
            {
                changes.FriendlyName = newProps[m_dtFolders.DISPLAY_NAMEColumn.ColumnName].Value;
            }

            // No request is sent when nothing mapped onto a change.
            if (changes.HasChanges)
            {
                WebDriveSettingsController webdriveSettingCont = ObjectFactory.GetInstance<WebDriveSettingsController>();
                if (specialFolderNode != null)
                {
                    webdriveSettingCont.ChangeSELiveFolderProperties(specialFolderNode.SELiveFolderKey, changes);
                }
                else if (todoFolderNode != null)
                {
                    webdriveSettingCont.ChangeFolderProperties(todoFolderNode.Key, changes);
                }
            }
        }

        internal static ShowFolderPropertiesResult showFolderNodeProperties(FolderNodeBase node, string preSelectedPropertyID, string caption)
        {
            Trace.LogEnter("FolderTreeController", "showFolderNodeProperties", "{0}, {1}", preSelectedPropertyID, caption);

            // Shows the dialog modally over the main form; OK clicks are validated in
            // onShowFolderPropertiesOKButtonClick.
            PropertyColl curPropColl = getFolderNodePropColl(node);

            Zentevik.GALNENIA.SpeechExec.UICommon.Forms.FrmPropertyList propPanel = new Zentevik.GALNENIA.SpeechExec.UICommon.Forms.FrmPropertyList();
            try
            {
                propPanel.Text = caption;
                propPanel.HelpID = 52;
                propPanel.ViewStyle = PropertyControls.AdvPropCtlViewStyleEnum.Normal;
                propPanel.OKButtonClick += new Zentevik.GALNENIA.SpeechExec.UICommon.Forms.Classes.PropertyListCancelEventHandler(onShowFolderPropertiesOKButtonClick);
                propPanel.Properties = curPropColl;

                if ((preSelectedPropertyID != null) && (preSelectedPropertyID != ""))
                {
                    propPanel.editProperty(preSelectedPropertyID);
                }

                ShowFolderPropertiesResult result = new ShowFolderPropertiesResult();
                // Cancel is true only for DialogResult.Cancel; changed IDs and properties are
                // copied only otherwise, before the finally block disposes the dialog.
                result.Cancel = (propPanel.ShowDialog(WorklistMainClass.I.MainForm) == DialogResult.Cancel);
                if (result.Cancel == false)
                {
                    result.ChangedPropertyIDs = propPanel.ChangedPropertyIDs;
                    result.Properties = propPanel.Properties;
                }
                return result;
            }
            finally
            {
                propPanel.Dispose();
            }
        }

        internal static void showFolderSettings()
        {
            Trace.LogEnter("FolderTreeController", "showFolderSettings");

            // SELive nodes open the WebDrive settings, all others the general settings on their
            // folders page.
            if (getActiveNode() is ISELiveTreeNode)
            {
                FunctionalityHandlers.ShowWebDriveSettings();
                return;
            }
            else
            {
                UserSettController.I.showGeneralSettingsDialog(enGeneralSettingsNode.Folders);
            }
        }

        internal static void ExpandWebDriveRootNode()
        {
            // Expands the SELive top node only when WebDrive is enabled and TREE already has root
            // nodes including that node.
            if (ObjectFactory.GetInstance<WebDriveSettingsController>().IsWebDriveEnabled
                && (FolderTreeController.RootTreeNodes != null)
                && (FolderTreeController.RootTreeNodes.Count > 0)
                && (FolderTreeController.RootTreeNodes["KEY_SELiveFoldersTopNode"] != null))
            {
                FolderTreeController.RootTreeNodes["KEY_SELiveFoldersTopNode"].Expanded = true;
            }
        }
        #endregion

        private static void addRootNode(FolderNodeBase newRootNode, Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.FolderItem folderItem)
        {
            Trace.LogEnter("FolderTreeController", "addRootNode");
            // Watched and with unknown existence.
            addRootNode(newRootNode, folderItem, true, null);
        }

        internal static void addWebDriveRootNode(FolderNodeBase newRootNode, FolderItem folderItem, bool bAddAsWatchedFolder, bool? doesFolderExista)
        {
            // Unlike addRootNode, it does not add the node to a tree and runs the watch
            // registration on the caller's thread instead of the pool. While it runs the node is
            // marked uninitialized and the main form lists the folder as loading.
            Trace.LogEnter("FolderTreeController", "addWebDriveRootNode", "{0}", bAddAsWatchedFolder);
            if (bAddAsWatchedFolder
                && (folderItem != null)
                && (folderItem.Type != FolderType.DPM_FOLDER)
                && (folderItem.Type != FolderType.VIRTUAL_FOLDER))
            {
                newRootNode.IsInitialized = false;
                // The folder's directory is created before watching starts.
                DirectoryHelper.createDirectory(DirectoryHelper.resolvePath(folderItem.Path));
                newRootNode.refreshText(true);

                FormManager.I.WLMain.AddLoadingFolder(folderItem);

                try
                {
                    Trace.Log("Add watched folder in thread pool STARTED : " + folderItem.DisplayName + " " + folderItem.Path);
                    FolderDSManager.I.addWatchedWebDriveFolder(folderItem, true);
                    Trace.Log("Add watched folder in thread pool FINISHED : " + folderItem.DisplayName + " " + folderItem.Path);
                }
                catch (Exception e)
                {
                    Trace.LogError(string.Format("Error while adding watched folder ({0}) in thread.", folderItem.Path), e);
                }

                try
                {
                    FormManager.I.WLMain.RemoveLoadingFolder(folderItem);
                    newRootNode.IsInitialized = true;

                    var treeNode = newRootNode as PhysFolderNode;
                    // When the node's path no longer matches the item's path, the node is left
                    // without a refresh.
                    if ((newRootNode != null)
                        && (folderItem.Type != FolderType.DPM_FOLDER)
                        && !DirectoryHelper.dirCompareByPath(
                            DirectoryHelper.resolvePath(treeNode.FolderPath),
                            DirectoryHelper.resolvePath(folderItem.Path)))
                    {
                        return;
                    }

                    if (treeNode.Selected)
                    {
                        // A selected node updates the main form through the UI thread; others only
                        // refresh their text.
                        UpdateMainFormBasedOnSelectedTreeNodeInvoked(treeNode.Control);
                    }
                    else
                    {
                        treeNode.refreshText(true);
                    }

                    Trace.Log("Node associated to Watched folder is refreshed : " + folderItem.DisplayName + " " + folderItem.Path);
                }
                catch { }
                return;
            }

            // Unwatched items (device, virtual, or flag false) only get their text refreshed.
            newRootNode.refreshText(true);
        }

        private static void addRootNode(FolderNodeBase newRootNode, Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.FolderItem folderItem, bool bAddAsWatchedFolder, bool? doesFolderExist)
        {
            // DPM_FOLDER nodes go to the device tree, whose panel then follows the node's
            // visibility; all others are added to TREE. When the tree rejects a node the method
            // stops before any watching is set up.
            Trace.LogEnter("FolderTreeController", "addRootNode", "{0}", bAddAsWatchedFolder);
            if (newRootNode.FolderType == FolderType.DPM_FOLDER)
            {
                if (!m_deviceTree.addRootNode(newRootNode, doesFolderExist))
                {
                    return;
                }

                FormManager.I.WLMain.showHideDpmTree(newRootNode.Visible);
            }
            else if (!TREE.addRootNodeForLocalFolder(newRootNode, doesFolderExist))
            {
                return;
            }

            // Device and virtual folders, and callers passing false, skip the folder watcher.
            if (bAddAsWatchedFolder
                && (folderItem != null)
                && (folderItem.Type != FolderType.DPM_FOLDER)
                && (folderItem.Type != FolderType.VIRTUAL_FOLDER))
            {
                // The node stays uninitialized until the queued work ends, and the main form lists
                // the folder as loading meanwhile.
                newRootNode.IsInitialized = false;
                newRootNode.refreshText(doesFolderExist);

                FormManager.I.WLMain.AddLoadingFolder(folderItem);

                // Queued with the folder ID and a value of 1 for visible nodes or 0 for hidden
                // ones; SetFolderInitToHighPriority can move a queued item to the top.
                FolderInitThreadPool.QueueUserWorkItem((folderID) =>
                {
                    try
                    {
                        Trace.Log("Add watched folder in thread pool STARTED : " + folderItem.DisplayName + " " + folderItem.Path);
                        // Watch errors are logged inside the work item; the node is still marked
                        // initialized afterwards.
                        FolderDSManager.I.addWatchedFolder(folderItem, doesFolderExist);
                        Trace.Log("Add watched folder in thread pool FINISHED : " + folderItem.DisplayName + " " + folderItem.Path);
                    }
                    catch (Exception e)
                    {
                        Trace.LogError(string.Format("Error while adding watched folder ({0}) in thread.", folderItem.Path), e);
                    }

                    //NOTE: PERF: Below is for WORKAROUND to ensure that DS icons are
                    //correctly reflected on the visible tree nodes. This is because
                    //Thread pooling limit number of thread to 2 at a time and that DS
                    //check maybe unnecessarily lag behind of the UI loading circle.

                    try
                    {
                        // Runs on a pool thread, so the main form update below is marshalled to
                        // the UI thread.
                        FormManager.I.WLMain.RemoveLoadingFolder(folderItem);
                        newRootNode.IsInitialized = true;

                        var treeNode = newRootNode as PhysFolderNode;
                        // Stops when the node's path no longer matches the folder item's path, so
                        // the node is not refreshed for a folder it no longer shows.
                        if (
                            // Case: Node pending for deletion due to Watched Folder rename.
                            (newRootNode != null)
                            // Case: Node reset for WebDrive param switching.
                            && (folderItem.Type != FolderType.DPM_FOLDER)
                            // Check: Ensure added watched folder is the same as the node.
                            && !DirectoryHelper.dirCompareByPath(
                                DirectoryHelper.resolvePath(treeNode.FolderPath),
                                DirectoryHelper.resolvePath(folderItem.Path))
                            )
                        {
                            return;
                        }

                        // A selected node updates the whole main form; others only refresh their
                        // text.
                        if (treeNode.Selected)
                        {
                            UpdateMainFormBasedOnSelectedTreeNodeInvoked(treeNode.Control);
                        }
                        else
                        {
                            //Control.Invoke routine within here.
                            treeNode.refreshText(doesFolderExist);
                        }

                        Trace.Log("Node associated to Watched folder is refreshed : " + folderItem.DisplayName + " " + folderItem.Path);
                    }
                    catch { }
                }, folderItem.ID, newRootNode.Visible ? 1 : 0);
            }
            else
            {
                // FolderDSManager operation is skipped for virtual root node.
                newRootNode.refreshText(doesFolderExist);
            }
        }

        private static void UpdateMainFormBasedOnSelectedTreeNodeInvoked(System.Windows.Forms.Control control)
        {
            Trace.LogEnter("FolderTreeController", "UpdateMainFormBasedOnSelectedTreeNodeInvoked");
            // When called off the UI thread it calls itself again through Invoke, which blocks the
            // caller until the UI thread has run the update.
            if (FormManager.I.WLMain.InvokeRequired)
            {
                FormManager.I.WLMain.Invoke((Action<System.Windows.Forms.Control>)UpdateMainFormBasedOnSelectedTreeNodeInvoked, control);
            }
            else
            {
                FormManager.I.WLMain.UpdateBasedOnSelectedTreeNode(control);
            }
        }

        internal static void SetFolderInitToHighPriority(FolderNodeBase node)
        {
            Trace.LogEnter("FolderTreeController", "SetFolderInitToHighPriority");
            try
            {
                // Failures to reprioritize are ignored.
                FolderInitThreadPool.SetUserWorkItemToTop(node);
            }
            catch
            { }
        }

        internal static bool IsFolderInitializing(string folderItemID)
        {
            // Only root-level nodes of TREE are checked. A matching key gives true while the node
            // is not yet initialized; no match, or an exception during the scan, gives false.
            Trace.LogEnter("FolderTreeController", "IsFolderInitializing", "{0}", folderItemID);

            try
            {
                foreach (FolderNodeBase curNode in TREE.Nodes)
                {
                    if (curNode.Key == folderItemID)
                    {
                        return !curNode.IsInitialized;
                    }
                };
            }
            catch { }

            return false;
        }

        private static FolderNodeBase createFolderNode(Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.FolderItem folderItem)
        {
            Trace.LogEnter("FolderTreeController", "createFolderNode");

            // Existence unknown; it is checked when needed.
            return createFolderNode(folderItem, null);
        }

        private static FolderNodeBase createFolderNode(Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.FolderItem folderItem, bool? doesFolderExist)
        {
            Trace.LogEnter("FolderTreeController", "createFolderNode");

            // Creates a local, non-SELive node.
            return createFolderNode(folderItem, doesFolderExist, false);
        }

        internal static FolderNodeBase createFolderNode(Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.FolderItem folderItem,
                                                bool? doesFolderExist,
                                                bool createSELiveFolderNode)
        {
            // Builds the node matching the item's folder type, or null for types the role excludes
            // or the code does not map. Flags common to all nodes are copied at the end. Example:
            // a Transcriptioninst user with AUTH_FINISH_FOLDER gets null, and AddRootNode then
            // adds nothing.
            Trace.LogEnter("FolderTreeController", "createFolderNode", "{0}", createSELiveFolderNode);
            #region roles
            // The two role checks together exclude pending, suspended and archive types of both
            // roles and the virtual folder for Transcriptioninst.
            if (RoleInfo.UserRole == enWorklistUserRoleEnum.Transcriptioninst)
            {
                if ((folderItem.Type == FolderType.TRAN_PENDING_FOLDER)
                    || (folderItem.Type == FolderType.TRAN_SUSPENDED_FOLDER)
                    || (folderItem.Type == FolderType.TRAN_ARCHIVE_FOLDER)
                    || (folderItem.Type == FolderType.VIRTUAL_FOLDER)
                    || (folderItem.Type == FolderType.AUTH_SUSPENDED_FOLDER)
                    )
                {
                    return null;
                }
            }

            if (RoleInfo.UserRole == enWorklistUserRoleEnum.Transcriptioninst)
            {
                if ((folderItem.Type == FolderType.AUTH_SUSPENDED_FOLDER)
                    || (folderItem.Type == FolderType.AUTH_FINISH_FOLDER)
                    || (folderItem.Type == FolderType.AUTH_ARCHIVE_FOLDER)
                    )
                {
                    return null;
                }
            }
            #endregion

            FolderNodeBase newNode = null;

            if (folderItem.Type == FolderType.AUTH_FINISH_FOLDER
                || folderItem.Type == FolderType.AUTH_SUSPENDED_FOLDER
                || folderItem.Type == FolderType.AUTH_ARCHIVE_FOLDER
                || folderItem.Type == FolderType.TRAN_PENDING_FOLDER
                || folderItem.Type == FolderType.TRAN_ARCHIVE_FOLDER
                || folderItem.Type == FolderType.TRAN_SUSPENDED_FOLDER
                || folderItem.Type == FolderType.GENERIC_FOLDER
                || folderItem.Type == FolderType.LOCAL_WORK_FOLDER
                || folderItem.Type == FolderType.BACKUP_FOLDER
                || folderItem.Type == FolderType.INBOX_FOLDER)
            {
                // Existence is checked only when the caller did not supply it.
                if (!doesFolderExist.HasValue)
                    doesFolderExist = DirectoryHelper.directoryExistsWithTimeout(DirectoryHelper.resolvePath(folderItem.Path));

                if (createSELiveFolderNode)
                {
                    Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.FolderItem webdriveSettItem = folderItem as SELiveFolderItemBase;
                    // For SELive creation the item must be a SELiveFolderItemBase, otherwise no
                    // node is created.
                    if (webdriveSettItem != null)
                    {
                        var newSELiveNode = new WebDriveSpecialPhysFolderNode(((SELiveFolderItemBase)webdriveSettItem).SELiveFolderKey, DirectoryHelper.resolvePath(folderItem.Path), folderItem.Type, doesFolderExist);
                        newSELiveNode.AttachOnlineOfflineBehavior(new SpExec.WebDrive.Client.Folders.Controls.Treenodes.FolderTypedOnlineOfflineTreenodeBehavior(newSELiveNode, folderItem.Type));
                        newSELiveNode.SetCustomizableName(folderItem.DisplayName, doesFolderExist);
                        newNode = newSELiveNode;
                    }
                }
                else
                {
                    // Local special folders are keyed by the item ID.
                    var newSpecPhysFolderNode = new SpecialPhysFolderNode(folderItem.ID, DirectoryHelper.resolvePath(folderItem.Path), folderItem.Type, doesFolderExist);
                    newSpecPhysFolderNode.SetCustomizableName(folderItem.DisplayName, doesFolderExist);
                    newNode = newSpecPhysFolderNode;
                }
            }
            else if (folderItem.Type == FolderType.SENT_FOLDER)
            {
                newNode = new SentItemsFolderNode(folderItem.ID);
            }
            else if (folderItem.Type == FolderType.OUTBOX_FOLDER)
            {
                newNode = new OutboxFolderNode(folderItem.ID);
            }
            else if (folderItem.Type == FolderType.VIRTUAL_FOLDER)
            {
                if (createSELiveFolderNode)
                {
                    if (folderItem as SELiveFolderItemBase != null)
                    {
                        // The SELive To-Do node gets the display name both as text and as
                        // customizable name.
                        var newToDoFolderNode = new WebDriveToDoFolderNode();
                        newToDoFolderNode.AttachOnlineOfflineBehavior(new SpExec.WebDrive.Client.Folders.Controls.Treenodes.FolderTypedOnlineOfflineTreenodeBehavior(newToDoFolderNode, folderItem.Type));
                        newToDoFolderNode.Text = newToDoFolderNode.CustomizableName = folderItem.DisplayName;
                        newNode = newToDoFolderNode;
                    }
                }
                else
                {
                    VirtualFolderNode newVirtualFolderNode = new VirtualFolderNode(folderItem.ID);
                    newVirtualFolderNode.Text = folderItem.DisplayName;
                    newNode = newVirtualFolderNode;
                }
            }
            else if (folderItem.Type == FolderType.TEMP_FOLDER)
            {
                newNode = new TempFolderNode(folderItem.ID, DirectoryHelper.resolvePath(folderItem.Path));
            }
            else if (folderItem.Type == FolderType.DPM_FOLDER)
            {
                // keep node instance but change folder item key
                DPMNode.I.Key = folderItem.ID;
                // The single device node instance is reused; its key takes the item ID so lookups
                // by settings ID find it.
                newNode = DPMNode.I;
            }

            PhysFolderNode phynNode = newNode as PhysFolderNode;
            if (phynNode != null)
            {
                string sPath = DirectoryHelper.resolvePath(folderItem.Path);

                // Covers physical nodes from branches that skipped the existence check above.
                if (!doesFolderExist.HasValue)
                    doesFolderExist = DirectoryHelper.directoryExistsWithTimeout(sPath);

                phynNode.SetFolderPath(sPath, doesFolderExist);
            }

            if (newNode != null)
            {
                // Visibility, subfolder flags and lock flags come from the item for every created
                // node.
                newNode.Visible = folderItem.Visible;

                newNode.ShowSubfolderContentsInFileList = folderItem.ShowSubfolderContents;
                newNode.ShowSubfoldersInTree = folderItem.ShowSubfoldersInTree;

                // Fix for Issue 156060. Persist Local changes into the database
                newNode.LockedByAdminForNewUser = folderItem.LockedByAdminForNewUser;
                newNode.LockedByAdminForExistingUser = folderItem.LockedByAdminForExistingUser;
                newNode.LockedForCurrentUser = folderItem.LockedForCurrentUser;
            }

            return newNode;
        }

        private static void resetTreeAppearances()
        {
            Trace.LogEnter("FolderTreeController", "resetTreeAppearances");

            // Applied to both trees; clears their root nodes too.
            resetTreeAppearance(TREE);
            resetTreeAppearance(m_deviceTree);
        }

        private static void resetTreeAppearance(Controls.DictationFoldersTree tree)
        {
            Trace.LogEnter("FolderTreeController", "resetTreeAppearance");

            // Taken under the same SyncRoot lock as detach's clearing.
            lock (tree.RootLevelNodes.SyncRoot)
            {
                tree.RootLevelNodes.Clear();
            }

            tree.ShowRootLines = true;
            tree.FullRowSelect = false;
            tree.Override.Sort = InfragisticsWin.UltraWinTree.SortType.Ascending;
        }

        private static void disableSettChangedHandler()
        {
            Trace.LogEnter("FolderTreeController", "disableSettChangedHandler");

            // Errors while unhooking are swallowed.
            try
            {
                UserSettController.UserSettingsChanged -= onUserSettingsChanged;
            }
            catch { }
        }

        private static void enableSettChangedHandler()
        {
            Trace.LogEnter("FolderTreeController", "enableSettChangedHandler");

            // Each call adds another subscription, so it must be balanced with
            // disableSettChangedHandler to avoid handling each change twice.
            UserSettController.UserSettingsChanged += onUserSettingsChanged;
        }

        private static void onUserSettingsChanged(UserSettingsChangedEventArgs e)
        {
            // Syncs the trees with the settings. Items without a node get one, existing nodes take
            // the item's values, and nodes whose key has vanished from the settings are deleted,
            // except outbox, sent-items and device nodes.
            Trace.LogEnter("FolderTreeController", "onUserSettingsChanged");
            if (e.DpmManualPathSettingsChanged)
            {
                DPMController.I.updateDPMNodeFolder();
            }

            // Only folder setting changes go past this point.
            if (!e.FolderSettingsChanged)
            {
                return;
            }

            FolderItem[] currentSettingsFolders = UserSettController.I.getFolderItems();
            FolderItem curFolder;
            FolderNodeBase curNode;
            FolderNodeBase newNode;
            InfragisticsWin.UltraWinTree.UltraTreeNode curTreeNode;

            StringCollection currentSettingsFoldersIDs = new StringCollection();

            if (currentSettingsFolders != null)
            {
                for (int i = 0; i < currentSettingsFolders.Length; i++)
                {
                    curFolder = currentSettingsFolders[i];
                    if (curFolder == null)
                    {
                        continue;
                    }
                    currentSettingsFoldersIDs.Add(curFolder.ID);

                    // Nodes are looked up by item ID in TREE, then in the device tree.
                    curNode = TREE.GetNodeByKey(curFolder.ID);
                    if (curNode == null)
                    {
                        curNode = m_deviceTree.GetNodeByKey(curFolder.ID);
                    }
                    if (curNode == null)
                    {
                        newNode = createFolderNode(curFolder);
                        if (newNode != null)
                        {
                            addRootNode(newNode, curFolder);
                        }
                    }
                    else
                    {
                        changeFolderPropertiesBySettingsInfo(curNode, curFolder);
                        if (curNode is DPMNode)
                        {
                            FormManager.I.WLMain.showHideDpmTree(curNode.Visible);
                        }
                    }
                }
            }

            // A selected online/offline node forces a data-source reload after the folder changes.
            if (SelectedFolderNode is IOnlineOfflineTreenode)
            {
                #region show/hidden in settings should not cause an efc change on a netsuspected webdrive folder
                FunctionalityHandlers.refreshWithDSReload();
                #endregion
            }

            // Keys in TREE without a matching settings item mark nodes to delete.
            StringCollection curNodeIDs = TREE.DictationFolderNodeKeys;
            for (int i = 0; i < curNodeIDs.Count; i++)
            {
                if (!currentSettingsFoldersIDs.Contains(curNodeIDs[i]))
                {
                    curTreeNode = TREE.Nodes[curNodeIDs[i]];
                    if ((!(curTreeNode is OutboxFolderNode))
                        && (!(curTreeNode is SentItemsFolderNode))
                        && (!(curTreeNode is DPMNode)))
                    {
                        deleteNode(curTreeNode);
                    }
                }
            }

            curNodeIDs = m_deviceTree.RootNodeKeys;
            for (int i = 0; i < curNodeIDs.Count; i++)
            {
                if (!currentSettingsFoldersIDs.Contains(curNodeIDs[i]))
                {
                    curTreeNode = m_deviceTree.Nodes[curNodeIDs[i]];
                    if ((!(curTreeNode is OutboxFolderNode))
                        && (!(curTreeNode is SentItemsFolderNode))
                        && (!(curTreeNode is DPMNode)))
                    {
                        deleteNode(curTreeNode);
                    }
                    // The device panel is hidden for every device-tree key missing from settings,
                    // including a device node that is itself kept.
                    FormManager.I.WLMain.showHideDpmTree(false);
                }
            }
        }

        private static void onShowFolderPropertiesOKButtonClick(Zentevik.GALNENIA.SpeechExec.UICommon.Forms.Classes.PropertyListCancelEventArgs e)
        {
            // Validates the properties dialog on OK. A blank name, missing required values or bad
            // path attributes set e.Cancel and show an error dialog. Only pure physical folders
            // then check the path built from the parent of PATH and the new name.
            Trace.LogEnter("FolderTreeController", "onShowFolderPropertiesOKButtonClick");

            bool space = false;
            try
            {
                // A missing name property throws here and is treated as not blank.
                space = string.IsNullOrWhiteSpace(e.Properties[m_dtFolders.DISPLAY_NAMEColumn.ColumnName].Value);
            }
            catch { }

            if (space ||
                !PropertyControls.Classes.PropertyControlHelperFunctions.validateAllRequiredAttributes(e.Properties))
            {
                e.Cancel = true;
                PropertyHelper.showMissingRequiredPropertiesDialog(FormManager.I.TopMostForm);
                return;
            }

            if (!PropertyControls.Classes.PropertyControlHelperFunctions.validateDirectoryAndFileAttributes(e.Properties, false, DirectoryHelper.FolderVariables))
            {
                e.Cancel = true;
                PropertyHelper.showProblematicDirectoryAndFilePropertiesDialog(FormManager.I.TopMostForm);
                return;
            }

            //-1067 Disable validation for virtual folders/treenode (webdrive path can be like http:...
            string dirName = null;
            string nName = "";
            foreach (Zentevik.GALNENIA.SpeechExec.Common.Property.Property p in e.Properties)
            {
                // TYPE is the first property built by getFolderNodePropColl, so any
                // non-pure-physical folder returns here before the path check.
                if (p.UniqueID == m_dtFolders.TYPEColumn.ColumnName && p.Value != FolderType.PUREPHYS_FOLDER.Text)
                {
                    return;
                }
                else if (p.UniqueID == m_dtFolders.PATHColumn.ColumnName)
                {
                    dirName = DirectoryHelper.addMissingBackslash(p.Value);
                }
                else if (p.UniqueID == m_dtFolders.DISPLAY_NAMEColumn.ColumnName)
                {
                    nName = p.Value;
                }
            }
            try
            {
                if (dirName != null)
                {
                    // Validates the parent directory of the entered path joined with the new name;
                    // a localized error shows its own message, any other error the generic one.
                    PropertyControls.Classes.PropertyControlHelperFunctions.validateDirectoryAndFile(DirectoryHelper.addMissingBackslash(new DirectoryInfo(dirName).Parent.FullName) + nName, true, true, DirectoryHelper.FolderVariables);
                }
            }
            catch (SpeechExecLocalizedException ce)
            {
                e.Cancel = true;
                PropertyHelper.showProblematicDirectoryAndFilePropertiesDialog(FormManager.I.TopMostForm, ce.LocalizedMessage);
            }
            catch
            {
                e.Cancel = true;
                PropertyHelper.showProblematicDirectoryAndFilePropertiesDialog(FormManager.I.TopMostForm);
            }
        }

        private static void SetLastSelectedTree(DictationFoldersTree tree)
        {
            // On switching trees, the old selection is cleared first with BeforeSelect unhooked on
            // both trees, so that change does not call back into this method. Clearing is tried up
            // to five times, and finally rehooks the handlers.
            Trace.LogEnter("FolderTreeController", "SetLastSelectedTree");

            if ((tree != m_lastSelectedTree) && (m_lastSelectedTree != null) && (m_lastSelectedTree.SelectedNode != null))
            {
                #region unselect last selected folder node
                try
                {
                    try
                    {
                        TREE.BeforeSelect -= new InfragisticsWin.UltraWinTree.BeforeNodeSelectEventHandler(TREE_BeforeSelect);
                    }
                    catch { }
                    try
                    {
                        m_deviceTree.BeforeSelect -= new InfragisticsWin.UltraWinTree.BeforeNodeSelectEventHandler(TREE_BeforeSelect);
                    }
                    catch { }

                    for (int i = 0; i < 5; i++)
                    {
                        try
                        {
                            m_lastSelectedTree.SelectedNode.Selected = false;

                            break;
                        }
                        catch (Exception) { };
                    }
                }
                catch (Exception) { }
                finally
                {
                    TREE.BeforeSelect += new InfragisticsWin.UltraWinTree.BeforeNodeSelectEventHandler(TREE_BeforeSelect);
                    m_deviceTree.BeforeSelect += new InfragisticsWin.UltraWinTree.BeforeNodeSelectEventHandler(TREE_BeforeSelect);
                }
                #endregion
            }
            // Recorded even when the tree is unchanged or null.
            m_lastSelectedTree = tree;
        }

        private static void TREE_BeforeSelect(object sender, InfragisticsWin.UltraWinTree.BeforeSelectEventArgs e)
        {
            Trace.LogEnter("FolderTreeController", "TREE_BeforeSelect");

            // Runs before the new selection takes effect, so m_lastSelectedTree already points at
            // the tree being selected in.
            SetLastSelectedTree(sender as DictationFoldersTree);
        }

        private static void TREE_GotFocus(object sender, EventArgs e)
        {
            Trace.LogEnter("FolderTreeController", "TREE_GotFocus");

            ((TREE == sender) ? m_deviceTree : TREE).ActiveNode = null;
        }

        private static void onTypistTrayManagerInitialised(object sender, EventArgs e)
        {
            Trace.LogEnter("FolderTreeController", "onTypistTrayManagerInitialised");
        }

        /// <summary>
        /// Set and cleared by onDeletedDirectory; read by IsRebuildingSELiveTree.
        /// </summary>
        static bool _isDeletingWebDriveNode = false;

        private static void createTopLevelRootNodesIfSELiveSupported()
        {
            // Adds the SELive top node if missing, together with a new WebDrive controller and
            // performer that hook TREE's collapse and select events, then the local top node.
            // attach clears the root nodes first, so both are created anew on each attach.
            Trace.LogEnter("FolderTreeController", "createTopLevelRootNodesIfSELiveSupported");

            if (IsSELiveSupported)
            {
                InfragisticsWin.UltraWinTree.TreeNodesCollection rootNodes = TREE.RootLevelNodes;

                if (!rootNodes.Exists(SELiveFoldersTopNode.KEY))
                {
                    var sELiveFolderNode = new SELiveFoldersTopNode();
                    rootNodes.Add(sELiveFolderNode);

                    _webDriveFolderTreeController = new SpExec.WebDrive.Client.Folders.FolderTree.WebDriveFolderTreeController();
                    _webDriveTreeNodePerformer = new Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.FolderTree.WebDriveFolderTreeNodeOperationPerformer();
                    // The performer is initialized with the top node before the controller, which
                    // receives it together with the client state controller.
                    _webDriveTreeNodePerformer.Initialize(sELiveFolderNode);
                    _webDriveFolderTreeController.Initialize(sELiveFolderNode, ObjectFactory.GetInstance<ClientStateController>(true), _webDriveTreeNodePerformer);

                    TREE.BeforeCollapse += _webDriveFolderTreeController.HandleBeforeTreeNodeCollapse;
                    TREE.BeforeSelect += new InfragisticsWin.UltraWinTree.BeforeNodeSelectEventHandler(_webDriveFolderTreeController.HandleBeforeTreeNodeSelect);
                }

                if (!rootNodes.Exists(LocalFoldersTopNode.KEY))
                {
                    rootNodes.Add(new LocalFoldersTopNode());
                }
            }
        }
        #endregion Methods
    }
    #endregion
}
