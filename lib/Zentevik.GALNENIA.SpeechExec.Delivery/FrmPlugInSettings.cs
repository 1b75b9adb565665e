/*
 * A modal dialog that turns each child element of a settings XML string into a labelled text box.
 * Edits are written straight back into the parsed tree, so SettingsXML after OK returns the edited
 * XML. The XML must parse, or the constructor throws. An element named exactly Password, matched
 * case-sensitively, is masked.
 */
using System.Windows.Forms;
using System.Xml.Linq;

namespace Zentevik.GALNENIA.SpeechExec.Delivery
{
    /// <summary>Edits the settings of a delivery plug-in, one text box a setting.</summary>
    internal class FrmPlugInSettings : Form
    {
        private readonly XElement m_settings;

        internal FrmPlugInSettings(string title, string settingsXML)
        {
            m_settings = XElement.Parse(settingsXML);
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            foreach (XElement setting in m_settings.Elements())
            {
                layout.Controls.Add(new Label { Text = setting.Name.LocalName + ":", AutoSize = true });
                var box = new TextBox { Text = setting.Value, Width = 260, UseSystemPasswordChar = setting.Name.LocalName == "Password" };
                // Each box updates its own element as the user types, so the edits are already in
                // the tree even when the user cancels.
                box.TextChanged += (s, e) => setting.Value = box.Text;
                layout.Controls.Add(box);
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(layout);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        internal string SettingsXML
        {
            get { return m_settings.ToString(); }
        }
    }
}
