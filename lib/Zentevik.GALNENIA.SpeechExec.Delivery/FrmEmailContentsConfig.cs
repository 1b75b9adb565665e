/*
 * A modal dialog, built entirely in code, for editing mail contents: a semicolon-separated
 * recipient line, subject and body, plus the always-display check box. Callers set MailContentsXML
 * before showing it and read it back after OK. The setter deserializes a MailTemplateClass into
 * the text boxes. The getter writes the boxes back into that same object and serializes it, so
 * fields the dialog does not show survive the round trip. OnLoad builds the title from QuickSend,
 * ActiveMailProfileName and TitlePostfix, so those must be set before the dialog is shown.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Delivery.Templates;

namespace Zentevik.GALNENIA.SpeechExec.Delivery
{
    /// <summary>Edits mail contents (recipients, subject, text): the preset contents of a delivery setting, or an e-mail before it is sent.</summary>
    public class FrmEmailContentsConfig : Form
    {
        private readonly TextBox m_to = new TextBox();
        private readonly TextBox m_subject = new TextBox();
        private readonly TextBox m_body = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 160 };
        private readonly CheckBox m_alwaysDisplay = new CheckBox { Text = "Always display the mail dialog before sending", AutoSize = true };
        private MailTemplateClass m_contents = new MailTemplateClass();

        public FrmEmailContentsConfig()
        {
            Text = "E-mail contents";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 330);
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Each pair adds its label to the first column and its control to the second, filling
            // the cell, because the two-column table wraps to a new row after two cells.
            foreach (var row in new[] { Tuple.Create("To (separated by ;):", (Control)m_to), Tuple.Create("Subject:", (Control)m_subject), Tuple.Create("Text:", (Control)m_body) })
            {
                layout.Controls.Add(new Label { Text = row.Item1, AutoSize = true });
                row.Item2.Dock = DockStyle.Fill;
                layout.Controls.Add(row.Item2);
            }
            layout.Controls.Add(m_alwaysDisplay);
            // Spanning both columns gives the check box a row to itself.
            layout.SetColumnSpan(m_alwaysDisplay, 2);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            // Cancel is added first so that, flowing right to left, it sits rightmost and OK lands
            // to its left.
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(layout);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string ActiveMailProfileName { get; set; }

        public string ActiveMailProfilePluginID { get; set; }

        /// <summary>True when the mail goes to the default mail program instead of a profile.</summary>
        public bool QuickSend { get; set; }

        internal string TitlePostfix { get; set; }

        public bool AlwaysDisplayMailDialog
        {
            get { return m_alwaysDisplay.Checked; }
            set { m_alwaysDisplay.Checked = value; }
        }

        /// <summary>The contents as the XML of a <see cref="MailTemplateClass"/>.</summary>
        public string MailContentsXML
        {
            get
            {
                // Empty entries and surrounding blanks are dropped, so "a@x; ;b@y;" gives the two
                // recipients a@x and b@y.
                m_contents.To = m_to.Text.Split(';').Select(s => s.Trim()).Where(s => s != "").ToArray();
                m_contents.Subject = m_subject.Text;
                m_contents.BodyText = m_body.Text;
                return m_contents.ToXml();
            }
            set
            {
                // A blank string starts fresh contents; anything else must be the XML of a
                // MailTemplateClass, or the cast fails.
                m_contents = string.IsNullOrWhiteSpace(value) ? new MailTemplateClass() : (MailTemplateClass)TemplateClass.FromXml(value);
                // Joined with "; " so the getter's split on ';' and trim gives back the same list.
                m_to.Text = string.Join("; ", m_contents.To);
                m_subject.Text = m_contents.Subject;
                m_body.Text = m_contents.BodyText;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // QuickSend wins over the profile name: with QuickSend and TitlePostfix "Letter" the
            // title becomes "E-mail contents - Default mail program - Letter".
            string profile = QuickSend ? "Default mail program" : ActiveMailProfileName;
            if (!string.IsNullOrEmpty(profile))
                Text += " - " + profile;
            if (!string.IsNullOrEmpty(TitlePostfix))
                Text += " - " + TitlePostfix;
            base.OnLoad(e);
        }
    }
}
