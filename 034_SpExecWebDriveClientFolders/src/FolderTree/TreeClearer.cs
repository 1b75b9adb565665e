/*
 * Empties a tree node collection depth first. Each node's children are cleared before the node
 * itself is removed. A node that implements IOnlineOfflineTreenode is first handed to the
 * operation performer for removal from dictation management. The full clear is timed and the
 * elapsed milliseconds are traced.
 */
using System;
using System.Diagnostics;
using Infragistics.Win.UltraWinTree;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;

namespace SpExec.WebDrive.Client.Folders.FolderTree
{
    public class TreeClearer
    {
        private IFolderTreeNodeOperationPerformer _treeNodeOperationPerformer;

        /// <summary>
        /// The performer is required; a null performer throws at construction rather than failing
        /// later while clearing.
        /// </summary>
        public TreeClearer(IFolderTreeNodeOperationPerformer treeNodeOperationPerformer)
        {
            Trace.LogEnter("TreeClearer", "TreeClearer");
            if (treeNodeOperationPerformer == null)
            {
                throw new ArgumentNullException("treeNodeOperationPerformer");
            }
            _treeNodeOperationPerformer = treeNodeOperationPerformer;
        }

        public void ClearFullNodeTree(TreeNodesCollection treeNodesCollection)
        {
            Trace.LogEnter("TreeClearer", "ClearFullNodeTree");
            var stopWatch = Stopwatch.StartNew();

            ClearNodeCollection(treeNodesCollection);

            stopWatch.Stop();
            Trace.Log(string.Format("ClearFullNodeTree took {0} ms", stopWatch.ElapsedMilliseconds));
        }


        /// <summary>
        /// A null or empty collection returns at once. The loop always takes index 0 and depends on
        /// each pass removing that node so the count falls. Recursing into treeNodeBase.Nodes first
        /// means a subtree is empty before its parent leaves the collection.
        /// </summary>
        protected virtual void ClearNodeCollection(TreeNodesCollection treeNodesCollection)
        {
            Trace.LogEnter("TreeClearer", "ClearNodeCollection");
            if (treeNodesCollection == null || treeNodesCollection.Count == 0)
            {
                return;
            }
            UltraTreeNode treeNode = null;
            TreeNodeBase treeNodeBase = null;
            IOnlineOfflineTreenode onlineOfflineTreenode = null;
            while (treeNodesCollection.Count > 0)
            {
                treeNode = null;
                treeNodeBase = null;
                onlineOfflineTreenode = null;

                // An exception while reading or casting the first node is logged. The variables
                // then stay as they were reset above.
                try
                {
                    treeNode = treeNodesCollection[0];
                    treeNodeBase = treeNode as TreeNodeBase;
                    onlineOfflineTreenode = treeNodeBase as IOnlineOfflineTreenode;
                }
                catch (Exception exc)
                {
                    Trace.LogError(exc);
                }
                // Only TreeNodeBase nodes get recursive clearing and performer handling. Any other
                // UltraTreeNode is removed directly along with its children, without visiting
                // them.
                if (treeNodeBase != null)
                {
                    ClearNodeCollection(treeNodeBase.Nodes);
                    if (onlineOfflineTreenode != null)
                    {
                        // A failure in the performer is logged and does not stop the node being
                        // removed on the next line.
                        try
                        {
                            _treeNodeOperationPerformer.RemoveFolderTreeNodeFromDictationManagement(onlineOfflineTreenode);
                        }
                        catch (Exception exc)
                        {
                            Trace.LogError(exc);
                        }
                    }
                    RemoveNode(treeNodesCollection, treeNodeBase);
                }
                else if (treeNode != null)
                {
                    treeNodesCollection.Remove(treeNode);
                }
            }
        }

        /// <summary>
        /// Virtual, so a subclass can change how removal happens. A null node or collection is
        /// logged and ignored, and an exception from Remove is logged instead of being thrown.
        /// </summary>
        protected virtual void RemoveNode(TreeNodesCollection treeNodesCollection, UltraTreeNode node)
        {
            Trace.LogEnter("TreeClearer", "RemoveNode");
            if (node == null)
            {
                Trace.LogError("Null node argument for TreeBuilder.RemoveNode!");
                return;
            }
            if (treeNodesCollection == null)
            {
                Trace.LogError("Null nodecollection argument for TreeBuilder.RemoveNode!");
                return;
            }
            try
            {
                treeNodesCollection.Remove(node);
            }
            catch (Exception exc)
            {
                Trace.LogError("Exception in TreeBuilder.RemoveNode.", exc);
            }
        }
    }
}
