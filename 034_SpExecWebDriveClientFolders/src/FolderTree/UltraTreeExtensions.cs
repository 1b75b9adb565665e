/*
 * Adds VisibleNodes to Infragistics tree node collections. TreeSelectionSaver uses it to limit its
 * reselection search to visible nodes.
 */
using System.Collections.Generic;
using Infragistics.Win.UltraWinTree;

namespace SpExec.WebDrive.Client.Folders.FolderTree
{
    // ReSharper disable PossibleNullReferenceException
    public static class UltraTreeExtensions
    {
        /// <summary>
        /// Return the visible nodes for a tree
        /// </summary>
        public static List<UltraTreeNode> VisibleNodes(this TreeNodesCollection nodes)
        {
            // A null or empty collection returns an empty list, never null. Only direct children
            // are checked, each by its own Visible flag, and they keep their order in the
            // collection.
            var visibleNodes = new List<UltraTreeNode>();
            if ((nodes != null)&&(nodes.Count > 0))
            {
                foreach (UltraTreeNode node in nodes)
                {
                    if (node.Visible)
                    {
                        visibleNodes.Add(node);
                    }
                }
            }
            return visibleNodes;
        }
    }
}
