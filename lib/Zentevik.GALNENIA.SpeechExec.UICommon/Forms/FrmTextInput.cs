using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>
    /// Asks for one line of text (a file name: the extension is shown beside the box). OK raises
    /// OKButtonClicked first; a handler that sets Cancel keeps the window open.
    /// </summary>
    public class FrmTextInput : FrmBase
    {
        private readonly Label lblTextInput = new Label { Location = new Point(12, 12), AutoSize = true };
        private readonly TextBox txtInput = new TextBox { Location = new Point(12, 34), Width = 300 };
        private readonly Label lblExtension = new Label { Location = new Point(316, 37), AutoSize = true };

        public event CancelEventHandler OKButtonClicked;

        public FrmTextInput()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            ClientSize = new Size(380, 100);
            var ok = new Button { Text = "OK", Location = new Point(212, 66) };
            var cancel = new Button { Text = "Cancel", Location = new Point(296, 66), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => confirm();
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { lblTextInput, txtInput, lblExtension, ok, cancel });
        }

        public string TextInput
        {
            get { return txtInput.Text; }
            set { txtInput.Text = value ?? ""; }
        }

        public string TextInputLabel
        {
            get { return lblTextInput.Text; }
            set { lblTextInput.Text = value ?? ""; }
        }

        /// <summary>The extension shown after the text box (not part of the text).</summary>
        public string Extension
        {
            get { return lblExtension.Text; }
            set { lblExtension.Text = value ?? ""; }
        }

        private void confirm()
        {
            var e = new CancelEventArgs();
            OKButtonClicked?.Invoke(this, e);
            if (e.Cancel)
                return;
            DialogResult = DialogResult.OK;
        }
    }
}
