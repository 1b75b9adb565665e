/*
 * Saves the selected node before the web drive tree is rebuilt and selects a node with the same
 * key afterwards. StoreSelection records the key in StoredSelection, which is the only state
 * shared between calls. RestoreSelection does nothing until a store has found a valid node.
 * Restore searches only visible nodes below the top node. When no node matches, it hands over to
 * the operation performer's legacy restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Win.UltraWinTree;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using SpExec.WebDrive.Client.Properties;

namespace SpExec.WebDrive.Client.Folders.FolderTree
{
    public class TreeSelectionSaver
    {
        private SELiveFoldersTopNode _SELiveTopNode;
        private IFolderTreeNodeOperationPerformer _folderTreeNodeOperationPerformer;

        private TreeSelection StoredSelection { get; set; }

        /// <summary>
        /// Both dependencies are required, and each null argument throws ArgumentNullException with
        /// its own parameter name.
        /// </summary>
        public TreeSelectionSaver(SELiveFoldersTopNode SELiveTopNode, IFolderTreeNodeOperationPerformer folderTreeNodeOperationPerformer)
        {
            Trace.LogEnter("TreeSelectionSaver", "TreeSelectionSaver");
            if (SELiveTopNode == null)
            {
                throw new ArgumentNullException("SELiveTopNode");
            }
            if (folderTreeNodeOperationPerformer == null)
            {
                throw new ArgumentNullException("folderTreeNodeOperationPerformer");
            }
            _folderTreeNodeOperationPerformer = folderTreeNodeOperationPerformer;

            _SELiveTopNode = SELiveTopNode;
        }

        internal void ClearSelection()
        {
            Trace.LogEnter("TreeSelectionSaver", "ClearSelection");
            StoredSelection = null;
        }

        /// <summary>
        /// Find the key of the node's ancestor by stepping up the Parent chain
        /// until the current node's Parent is the top node
        /// </summary>
        private string GetTopLevelNodeKey(UltraTreeNode node)
        {
            Trace.LogEnter("TreeSelectionSaver", "GetTopLevelNodeKey");
            // Climbs one parent per call. For a path top > A > B, B's parent A is not the top
            // node, so the call repeats for A, whose parent is the top node, and the method
            // returns A's key. The node must sit below _SELiveTopNode.
            return (node.Parent == _SELiveTopNode) ? node.Key : GetTopLevelNodeKey(node.Parent);
        }

        internal void StoreSelection()
        {
            Trace.LogEnter("TreeSelectionSaver", "StoreSelection");
            TreeNodeBase selectedNode = null;
            try
            {
                // If the control is not an ExecUltraTree or the lookup throws, the exception is
                // swallowed and selectedNode stays null. That path clears the stored selection.
                selectedNode = (_SELiveTopNode.Control as ExecUltraTree).SelectedNode;
            }
            catch { }
            var onlineOfflineTreenode = selectedNode as IOnlineOfflineTreenode;
            // Only a selected online/offline node other than the top node is stored. Anything
            // else, including no selection, discards any earlier stored selection.
            if ( (onlineOfflineTreenode != null) && (onlineOfflineTreenode != _SELiveTopNode) )
            {
                StoredSelection = new TreeSelection();
                StoredSelection.SelectedNodeKey = selectedNode.Key;
                StoredSelection.TopLevelParentNodeKey = GetTopLevelNodeKey(selectedNode);
            }
            else
            {
                ClearSelection();
            }
        }

        /// <summary>
        /// At each level the first visible child whose key matches wins before any deeper search.
        /// Only after that does the method descend into each visible child in order. Hidden nodes
        /// and their whole subtrees are never searched, so a matching node under a hidden parent is
        /// not found.
        /// </summary>
        private UltraTreeNode GetNodeToReselect(UltraTreeNode parentNode)
        {
            Trace.LogEnter("TreeSelectionSaver", "GetNodeToReselect");
            if ((parentNode == null) || (parentNode.Nodes.Count == 0))
            {
                return null;
            }

            List<UltraTreeNode> visibleNodes = parentNode.Nodes.VisibleNodes();
            foreach (UltraTreeNode node in visibleNodes.Where(IsNodeValidForSelectionRestore))
            {
                return node;
            }
            foreach (UltraTreeNode node in visibleNodes)
            {
                UltraTreeNode nodeToReselect = GetNodeToReselect(node);
                if (nodeToReselect != null)
                {
                    return nodeToReselect;
                }
            }
            return null;
        }

        internal void RestoreSelection()
        {
            Trace.LogEnter("TreeSelectionSaver", "RestoreSelection");
            if (StoredSelection == null)
            {
                return;
            }

            // The search starts below the top node, so the top node itself is never reselected.
            var nodeToReselect = GetNodeToReselect(_SELiveTopNode);

            if (nodeToReselect != null)
            {
                MakeNodeSelectedSafe(nodeToReselect);
            }
            else
            {
                // Used only when no visible, selectable node has the stored key.
                LegacyRestorePreviouslySelectedNodeSafe();
            }
        }

        protected virtual void LegacyRestorePreviouslySelectedNodeSafe()
        {
            Trace.LogEnter("TreeSelectionSaver", "LegacyRestorePreviouslySelectedNodeSafe");
            try
            {
                _folderTreeNodeOperationPerformer.LegacyRestorePreviouslySelectedNode();
            }
            catch(Exception exc)
            {
                Trace.LogError(exc);
            }
        }

        /// <summary>
        /// Any exception from setting Selected is swallowed, so a restore never throws from here.
        /// </summary>
        private void MakeNodeSelectedSafe(UltraTreeNode node)
        {
            Trace.LogEnter("TreeSelectionSaver", "MakeNodeSelectedSafe");
            if (node != null)
            {
                try
                {
                    node.Selected = true;
                }
                catch (Exception)
                {
                    //do nothing
                }
            }
        }

        /// <summary>
        /// Reads StoredSelection without a null check. RestoreSelection returns early when it is
        /// null, so reaching this method means a selection is stored. Only SelectedNodeKey is
        /// compared; TopLevelParentNodeKey plays no part.
        /// </summary>
        private bool IsNodeValidForSelectionRestore(UltraTreeNode node)
        {
            Trace.LogEnter("TreeSelectionSaver", "IsNodeValidForSelectionRestore");
            if (node == null)
            {
                return false;
            }
            var selectable = node.IsSelectable;
            if (!node.Visible || !selectable)
                return false;
            if (node.Key != StoredSelection.SelectedNodeKey)
                return false;
            return true;
        }
    }
}
