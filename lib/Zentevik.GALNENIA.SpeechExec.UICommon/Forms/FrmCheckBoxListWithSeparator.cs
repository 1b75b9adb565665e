/*
 * Adds a separator text box and its label to the inherited button row. SeparatorControlsVisible
 * shows or hides both together, and Separator reads and writes the box's text.
 */
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>The check box list with a text box for the separator put between the checked items' values.</summary>
    public class FrmCheckBoxListWithSeparator : FrmCheckBoxList
    {
        private readonly Label m_label = new Label { Text = "Separator:", AutoSize = true, Margin = new Padding(3, 9, 3, 3) };
        private readonly TextBox m_separator = new TextBox { Width = 60 };

        public FrmCheckBoxListWithSeparator()
        {
            // These are added after OK and Cancel in the right-to-left row, so the box sits left
            // of OK and the label left of the box.
            panButtons.Controls.Add(m_separator);
            panButtons.Controls.Add(m_label);
        }

        public bool SeparatorControlsVisible
        {
            get { return m_separator.Visible; }
            set { m_separator.Visible = m_label.Visible = value; }
        }

        public string Separator
        {
            get { return m_separator.Text; }
            set { m_separator.Text = value; }
        }
    }
}
