/*
 * Builds a fixed-size dialog with two masked entry boxes. The OK handler sets DialogResult only
 * when the two entries match, and otherwise moves focus to the confirmation box. When the
 * confirmation box is disabled, the first entry alone is accepted. After the dialog returns OK,
 * the caller reads the entry from NewPassword1Plain.
 */
using System.Drawing;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>
    /// Asks for a password (or key) twice; OK is taken only when both entries match. Stored passwords are encrypted
    /// with <see cref="EncryptionObject"/>.
    /// </summary>
    public class FrmPwdDlg : FrmBase
    {
        private readonly Label m_description = new Label { AutoSize = false, Bounds = new Rectangle(12, 9, 336, 48) };
        private readonly Label m_label1 = new Label { Text = "Password:", AutoSize = false, Bounds = new Rectangle(12, 64, 130, 20) };
        private readonly TextBox m_password1 = new TextBox { UseSystemPasswordChar = true, Bounds = new Rectangle(148, 62, 200, 20) };
        private readonly Label m_label2 = new Label { Text = "Confirm:", AutoSize = false, Bounds = new Rectangle(12, 92, 130, 20) };
        private readonly TextBox m_password2 = new TextBox { UseSystemPasswordChar = true, Bounds = new Rectangle(148, 90, 200, 20) };
        private readonly Label m_explanation = new Label { AutoSize = false, Bounds = new Rectangle(12, 118, 336, 34) };

        public FrmPwdDlg()
        {
            ClientSize = new Size(360, 194);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            RestorePositionInFirstPaint = false;
            var ok = new Button { Text = "OK", Bounds = new Rectangle(192, 160, 75, 24) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(273, 160, 75, 24) };
            ok.Click += (s, e) =>
            {
                // A disabled confirmation box means one entry is enough. Otherwise, "abc" and
                // "abd" keep the dialog open with the cursor in the second box. The comparison is
                // ordinal and case-sensitive, so "Abc" and "abc" differ.
                if (!m_password2.Enabled || m_password1.Text == m_password2.Text)
                    DialogResult = DialogResult.OK;
                else
                    m_password2.Focus();
            };
            // Enter runs the same Click handler, so it also goes through the match check. Escape
            // closes with Cancel because that button's DialogResult is set.
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { m_description, m_label1, m_password1, m_label2, m_password2, m_explanation, ok, cancel });
        }

        /// <summary>The encryption the program stores passwords with.</summary>
        public static Encryption EncryptionObject
        {
            get { return Encryption.I; }
        }

        public string DescriptionText
        {
            get { return m_description.Text; }
            set { m_description.Text = value; }
        }

        public string NewPassword1Label
        {
            get { return m_label1.Text; }
            set { m_label1.Text = value; }
        }

        public string AuthorProfileExplanationLabel
        {
            get { return m_explanation.Text; }
            set { m_explanation.Text = value; }
        }

        /// <summary>Whether the confirmation entry is asked for.</summary>
        public bool ConfirmPasswordEditable
        {
            get { return m_password2.Enabled; }
            // The label is switched together with the box, so it greys out with it. Disabling them
            // also makes OK skip the match check.
            set { m_password2.Enabled = m_label2.Enabled = value; }
        }

        public string NewPassword1Plain
        {
            // Returns the text exactly as typed, unencrypted. It still holds the entry after the
            // dialog is cancelled.
            get { return m_password1.Text; }
        }
    }
}
