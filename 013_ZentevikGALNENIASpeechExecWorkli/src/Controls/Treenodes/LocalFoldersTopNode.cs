using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes
{
    public class LocalFoldersTopNode : TreeNodeBase
    {
        public const string KEY = "KEY_LocalFoldersTopNode";

        public LocalFoldersTopNode() : base(KEY)
        {
            base.Text = WLStrings.LOCAL_NETWORK_TOPNODE_TEXT;
            this.Override.ShowExpansionIndicator = Infragistics.Win.UltraWinTree.ShowExpansionIndicator.Always;
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Don't allow changing the text - it is set in the constructor so that the text can be looked up in the language file
            }
        }
    }
} // Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes
