/*
 * A centered base dialog: derived classes fill panUpper, which sits above a right-aligned OK and
 * Cancel row, and btnOK is protected so they can reach it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>The base of the folder choosing dialogs: the derived dialog fills <see cref="panUpper"/>; OK and Cancel sit below it.</summary>
    public class FrmFolderInputBase : FrmBase
    {
        protected Panel panUpper = new Panel { Dock = DockStyle.Fill };
        protected Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };

        public FrmFolderInputBase()
        {
            Size = new Size(420, 480);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // Right-to-left flow puts Cancel rightmost, with OK to its left.
            buttons.Controls.AddRange(new Control[] { cancel, btnOK });
            AcceptButton = btnOK;
            CancelButton = cancel;
            // The filled panel is added before the button row, so it takes the space above the
            // row.
            Controls.Add(panUpper);
            Controls.Add(buttons);
        }
    }
}
