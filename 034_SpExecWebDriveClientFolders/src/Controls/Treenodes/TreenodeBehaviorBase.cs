/*
 * The base class for behaviors that act on one tree node, which they store when they are
 * constructed.
 */
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;

namespace SpExec.WebDrive.Client.Folders.Controls.Treenodes
{
    public abstract class TreenodeBehaviorBase
    {
        protected TreeNodeBase AttachedTreeNode;

        public TreenodeBehaviorBase(TreeNodeBase treeNode)
        {
            Trace.LogEnter(nameof(TreenodeBehaviorBase), nameof(TreenodeBehaviorBase));
            // Subclasses reach the node through this field, for example to set its image.
            AttachedTreeNode = treeNode;
        }
    }
}
