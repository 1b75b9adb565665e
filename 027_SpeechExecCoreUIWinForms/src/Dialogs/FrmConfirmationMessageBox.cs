/*
 * Shows a fixed-size warning dialog: a label above a check box, with Cancel and OK in a row at the
 * bottom. OK stays disabled until the check box is ticked, and unticking it disables OK again.
 * Both buttons close the dialog with their DialogResult, so the caller reads OK or Cancel from
 * ShowDialog.
 */
using System;
using System.Windows.Forms;

namespace SpeechExec.Core.UI.WinForms.Dialogs
{
    /// <summary>A warning and a confirmation question that must be ticked before OK can be pressed.</summary>
    public class FrmConfirmationMessageBox : Form
    {
        private readonly Label m_lblWarning = new Label { Dock = DockStyle.Top, Height = 80 };
        private readonly CheckBox m_chkConfirm = new CheckBox { Dock = DockStyle.Top, Height = 40 };
        /// <summary>
        /// OK starts disabled, so the dialog cannot be accepted before the confirmation is ticked.
        /// </summary>
        private readonly Button m_btnOK = new Button { Text = DialogStrings.ButtonOK, DialogResult = DialogResult.OK, Enabled = false };

        public FrmConfirmationMessageBox()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Width = 420;
            Height = 220;
            var btnCancel = new Button { Text = DialogStrings.ButtonCancel, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnCancel);
            // With RightToLeft flow, Cancel (added first) sits at the right edge and OK to its
            // left.
            buttons.Controls.Add(m_btnOK);
            m_chkConfirm.CheckedChanged += (s, e) => m_btnOK.Enabled = m_chkConfirm.Checked;
            // Controls added later dock first, so the label ends up above the check box.
            Controls.Add(m_chkConfirm);
            Controls.Add(m_lblWarning);
            Controls.Add(buttons);
            AcceptButton = m_btnOK;
            CancelButton = btnCancel;
        }

        public string WarningMessage
        {
            get { return m_lblWarning.Text; }
            set { m_lblWarning.Text = value; }
        }

        public string ConfirmationMessage
        {
            get { return m_chkConfirm.Text; }
            set { m_chkConfirm.Text = value; }
        }
    }
}
