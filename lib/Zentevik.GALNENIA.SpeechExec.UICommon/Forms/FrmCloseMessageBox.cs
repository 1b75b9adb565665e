/*
 * A fixed-size dialog centered on its parent, with one label and one close button; Title, Message
 * and ButtonText set the window text, the label and the button text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>A modal message with one button that closes it, shown while another program's dialog runs; the caller closes it when that dialog ends.</summary>
    public class FrmCloseMessageBox : FrmBase
    {
        private readonly Label _lblMessage = new Label();
        private readonly Button _btnClose = new Button();

        public FrmCloseMessageBox()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            RestorePositionInFirstPaint = false;
            // Both restore flags are off, so no stored position or size overrides the fixed
            // layout.
            RestoreSizeInFirstPaint = false;
            ClientSize = new Size(380, 110);

            _lblMessage.SetBounds(12, 12, 356, 56);
            _btnClose.SetBounds(293, 78, 75, 25);
            // The Cancel result closes the modal dialog on a click, and as CancelButton the button
            // also answers Escape.
            _btnClose.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { _lblMessage, _btnClose });
            CancelButton = _btnClose;
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Message
        {
            get { return _lblMessage.Text; }
            set { _lblMessage.Text = value; }
        }

        public string ButtonText
        {
            get { return _btnClose.Text; }
            set { _btnClose.Text = value; }
        }
    }
}
