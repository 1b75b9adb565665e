using System.Linq;
using Infragistics.Win.UltraWinTree;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The folder tree control: a tree with one selected folder node.</summary>
    public class ExecUltraTree : UltraTree
    {
        public new TreeNodeBase SelectedNode
        {
            get { return SelectedNodes.OfType<TreeNodeBase>().FirstOrDefault(); }
        }
    }
}
