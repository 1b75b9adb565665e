using System.Linq;
using Infragistics.Win.UltraWinTree;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper
{
    public static class TreeHelper
    {
        public static UltraTreeNode[] getVisibleTopNodes(UltraTree tree)
        {
            return tree.Nodes.Cast<UltraTreeNode>().Where(n => n.Visible).ToArray();
        }

        /// <summary>Expands every ancestor of the node so that it can be seen.</summary>
        public static void expandNodeParents(UltraTreeNode node)
        {
            for (UltraTreeNode parent = node?.Parent; parent != null; parent = parent.Parent)
                parent.Expanded = true;
        }
    }
}
