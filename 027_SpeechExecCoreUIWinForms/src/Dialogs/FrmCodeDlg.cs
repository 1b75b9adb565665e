using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SpeechExec.Core.UI.WinForms.Dialogs
{
    /// <summary>
    /// Asks for a new code entered twice (a PIN, or a PUK), and for the PUK when a PIN is changed on a PUK-protected device.
    /// OKButtonClick checks the codes (cancel keeps the dialog open); SetPINEvent sets a PIN, and each wrong PUK costs an attempt.
    /// </summary>
    public class FrmCodeDlg : Form
    {
        private readonly TextBox m_txtPuk = new TextBox { UseSystemPasswordChar = true };
        private readonly TextBox m_txtCode1 = new TextBox { UseSystemPasswordChar = true };
        private readonly TextBox m_txtCode2 = new TextBox { UseSystemPasswordChar = true };
        private readonly Label m_lblPuk = new Label { Text = DialogStrings.LabelPuk, AutoSize = true };

        public FrmCodeDlg()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Width = 320;
            Height = 200;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4 };
            table.Controls.Add(m_lblPuk, 0, 0);
            table.Controls.Add(m_txtPuk, 1, 0);
            table.Controls.Add(new Label { Text = DialogStrings.LabelNewCode, AutoSize = true }, 0, 1);
            table.Controls.Add(m_txtCode1, 1, 1);
            table.Controls.Add(new Label { Text = DialogStrings.LabelConfirmCode, AutoSize = true }, 0, 2);
            table.Controls.Add(m_txtCode2, 1, 2);
            var btnOK = new Button { Text = DialogStrings.ButtonOK };
            var btnCancel = new Button { Text = DialogStrings.ButtonCancel, DialogResult = DialogResult.Cancel };
            btnOK.Click += onOK;
            table.Controls.Add(btnOK, 0, 3);
            table.Controls.Add(btnCancel, 1, 3);
            Controls.Add(table);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            PINChangeAttemptNumber = 1;
        }

        public event CancelEventHandler OKButtonClick;
        public event SetPINEventHandler SetPINEvent;

        /// <summary>True: the dialog sets a PIN; false: a PUK.</summary>
        public bool SetPINCode { get; set; }

        /// <summary>Whether the device has a PUK, which then must be given to change the PIN.</summary>
        public bool HasPUKCode { get; set; }

        public int PINChangeAttemptNumber { get; set; }

        public string NewCode1Plain
        {
            get { return m_txtCode1.Text; }
        }

        public string NewCode2Plain
        {
            get { return m_txtCode2.Text; }
        }

        public string PUKCodePlain
        {
            get { return m_txtPuk.Text; }
        }

        protected override void OnLoad(EventArgs e)
        {
            m_lblPuk.Visible = m_txtPuk.Visible = SetPINCode && HasPUKCode;
            base.OnLoad(e);
        }

        private void onOK(object sender, EventArgs e)
        {
            if (NewCode1Plain != NewCode2Plain)
            {
                MessageBox.Show(this, DialogStrings.MessageCodesDiffer, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var args = new CancelEventArgs();
            OKButtonClick?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }
            if (SetPINCode && SetPINEvent != null && !SetPINEvent(HasPUKCode ? PUKCodePlain : null, NewCode1Plain))
            {
                PINChangeAttemptNumber--;
                MessageBox.Show(this, string.Format(DialogStrings.MessageWrongPuk, Math.Max(PINChangeAttemptNumber, 0)), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (PINChangeAttemptNumber <= 0)
                {
                    DialogResult = DialogResult.Cancel;
                }
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
