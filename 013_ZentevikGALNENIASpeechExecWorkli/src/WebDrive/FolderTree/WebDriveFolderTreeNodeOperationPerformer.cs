/*
 * Implements IFolderTreeNodeOperationPerformer by passing folder-tree work from the web drive
 * client to the worklist's FolderTreeController and functionality controller. A node comes from
 * CreateFolderTreeNode, is added as a web drive root and has its info refreshed. It can later be
 * taken out of the tree, which also removes its folder from FolderDSManager's watched folders.
 * Starting the web drive, opening its settings and restoring the preselected folder are each a
 * single forwarded call.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using SpExec.WebDrive.Client.Folders.FolderTree;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.FolderTree.Treenodes;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.FolderTree
{
    public class WebDriveFolderTreeNodeOperationPerformer : IFolderTreeNodeOperationPerformer
    {
        private SELiveFoldersTopNode _seLiveTopNode;

        /// <summary>
        /// Stores the top node for this instance.
        /// </summary>
        public void Initialize(SELiveFoldersTopNode seLiveTopNode)
        {
            Trace.LogEnter("WebDriveFolderTreeNodeOperationPerformer", "Initialize");
            _seLiveTopNode = seLiveTopNode;
        }

        public IOnlineOfflineTreenode CreateFolderTreeNode(SELiveFolderItem folderItem)
        {
            Trace.LogEnter("WebDriveFolderTreeNodeOperationPerformer", "CreateFolderTreeNode");
            // Passes the item with null and true to the controller. The cast throws
            // InvalidCastException if the created node does not implement IOnlineOfflineTreenode.
            return (IOnlineOfflineTreenode)FolderTreeController.createFolderNode(folderItem, null, true);
        }

        public void AddFolderTreeNodeToDictationManagement(IOnlineOfflineTreenode folderNode, SELiveFolderItem folderItem)
        {
            Trace.LogEnter("WebDriveFolderTreeNodeOperationPerformer", "AddFolderTreeNodeToDictationManagement");
            if (folderNode != null)
            {
                FolderNodeBase folderNodeBase = folderNode as FolderNodeBase;
                // The third argument tells the controller whether the node is a special physical
                // folder node.
                FolderTreeController.addWebDriveRootNode(folderNodeBase, folderItem, folderNode is WebDriveSpecialPhysFolderNode, null);
                // The node is added before it is refreshed, so the refresh runs on a node that is
                // already in the tree.
                RefreshFolderInfo(folderNodeBase);
            }
        }

        private void RefreshFolderInfo(FolderNodeBase folderNodeAsBase)
        {
            // The to-do node is checked first and refreshed without arguments. Physical folder
            // nodes get refreshInfo(true), and any other node type is not refreshed.
            if (folderNodeAsBase is WebDriveToDoFolderNode todoFolder)
            {
                todoFolder.refreshInfo();
            }
            else if (folderNodeAsBase is PhysFolderNode physFolderNode)
            {
                physFolderNode.refreshInfo(true);
            }
        }

        public void RemoveFolderTreeNodeFromDictationManagement(IOnlineOfflineTreenode folderNode)
        {
            Trace.LogEnter("WebDriveFolderTreeNodeOperationPerformer", "RemoveFolderTreeNodeFromDictationManagement");
            if (folderNode is FolderNodeBase folderNodeAsBase)
            {
                // Removes the node from the tree first, then stops watching the folder under the
                // same node key. A node that is not a FolderNodeBase is ignored.
                FolderTreeController.removeNodeFromTree(folderNodeAsBase, false);
                FolderDSManager.I.removeWatchedFolder(folderNodeAsBase.Key);
            }
        }

        public void StartWebDrive()
        {
            Trace.LogEnter("WebDriveFolderTreeNodeOperationPerformer", "StartWebDrive");
            FunctionalityController.executeFunctionality(FunctionalityID.FUNC_WEBDRIVE_START);
        }

        public void EnableWebDrive()
        {
            Trace.LogEnter("WebDriveFolderTreeNodeOperationPerformer", "EnableWebDrive");
            FunctionalityController.executeFunctionality(FunctionalityID.FUNC_WEBDRIVE_SETTINGS);
        }

        internal bool IsWebDriveFolderHideable(FolderNodeBase node)
        {
            Trace.LogEnter("WebDriveFolderTreeNodeOperationPerformer", "IsWebDriveFolderHideable");
            // Only special physical nodes and to-do nodes count as hideable.
            // WebDrivePurePhysFolderNode instances and all other nodes return false.
            return node is WebDriveSpecialPhysFolderNode || node is WebDriveToDoFolderNode;
        }

        public void LegacyRestorePreviouslySelectedNode()
        {
            Trace.LogEnter("WebDriveFolderTreeNodeOperationPerformer", "LegacyRestorePreviouslySelectedNode");
            // Passes true to the controller's loadPreSelectedFolder.
            FolderTreeController.loadPreSelectedFolder(true);
        }
    }
}
