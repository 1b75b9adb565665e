/*
 * A placeholder node with a fixed key that shows a resource text in green on multiple lines. Every
 * instance shares the same key.
 */
using System.Windows.Forms;
using Infragistics.Win;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.WebDrive.Client.Properties;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;

namespace SpExec.WebDrive.Client.Folders.Controls.Treenodes
{
    public class SELiveDisabledDummyNode : TreeNodeBase, ISELiveTreeNode
    {
        public const string KEY = "KEY_SELiveDisabledDummyNode";

        public SELiveDisabledDummyNode()
            : base(KEY)
        {
            Trace.LogEnter(nameof(SELiveDisabledDummyNode), nameof(SELiveDisabledDummyNode));

            Text = SpExec.WebDrive.Client.Properties.Resources.WebDriveTreeNode_DummyForDisabled_Text;
            Override.Multiline = DefaultableBoolean.True;
            Override.NodeAppearance.ForeColor = System.Drawing.Color.Green;
            // The disabled colour is also set to green, so the text keeps its colour when the node
            // is disabled.
            Override.NodeAppearance.ForeColorDisabled = System.Drawing.Color.Green;
        }
    }
}
