/*
 * The root node for the folders, with a fixed key and the default top-node text from resources.
 * Because it derives from OnlineOfflineTreenodeBase, it can carry an online/offline behavior.
 */
using Infragistics.Win.UltraWinTree;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.WebDrive.Client.Properties;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;

namespace SpExec.WebDrive.Client.Folders.Controls.Treenodes
{
    public class SELiveFoldersTopNode : OnlineOfflineTreenodeBase
    {
        public const string KEY = "KEY_SELiveFoldersTopNode";

        public SELiveFoldersTopNode()
            : base(KEY)
        {
            Trace.LogEnter(nameof(SELiveFoldersTopNode), nameof(SELiveFoldersTopNode));

            // The text is assigned through base, and the Text override only forwards to base, so
            // both routes set the same value.
            base.Text = SpExec.WebDrive.Client.Properties.Resources.WebDriveTreeNode_Top_Default;
            // The expansion indicator is always shown, whether or not child nodes exist yet.
            Override.ShowExpansionIndicator = ShowExpansionIndicator.Always;
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
    }
}
