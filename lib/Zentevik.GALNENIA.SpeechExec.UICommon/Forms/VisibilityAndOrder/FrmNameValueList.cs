/*
 * Builds a fixed dialog that lists name and value pairs in two columns. A description strip sits
 * above the list, and OK, Cancel and a do-not-show-again check box sit below it. The items and
 * both column headers are read once in the constructor. Callers set Description, and may hide
 * Cancel or the check box, before showing it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms.VisibilityAndOrder
{
    /// <summary>Shows pairs of a name and a value (e.g. folders and their paths) in two columns, under a description.</summary>
    public class FrmNameValueList : FrmBase
    {
        private readonly Label m_description = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 40 };
        private readonly Button m_cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        private readonly CheckBox m_doNotShowAgain = new CheckBox { Text = "Do not show again", AutoSize = true };

        public FrmNameValueList(IEnumerable<KeyValuePair<string, string>> items, string nameHeader, string valueHeader)
        {
            Size = new Size(520, 340);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            RestorePositionInFirstPaint = false;
            // Nonclickable headers keep the user from clicking a column to sort it.
            var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
            list.Columns.Add(nameHeader, 180);
            list.Columns.Add(valueHeader, 300);
            foreach (KeyValuePair<string, string> item in items)
                list.Items.Add(new ListViewItem(new[] { item.Key, item.Value }));
            // With right-to-left flow, the first control added sits at the right edge: Cancel is
            // rightmost, then OK, then the check box.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { m_cancel, ok, m_doNotShowAgain });
            // Enter presses OK and Esc presses Cancel. Both buttons carry a DialogResult, so
            // either one closes a modal dialog.
            AcceptButton = ok;
            CancelButton = m_cancel;
            // The list is added first, so the description and button strips dock before it and it
            // fills the space between them.
            Controls.Add(list);
            Controls.Add(m_description);
            Controls.Add(buttons);
        }

        public string Description
        {
            get { return m_description.Text; }
            set { m_description.Text = value; }
        }

        public bool IsCancelVisible
        {
            set { m_cancel.Visible = value; }
        }

        public bool IsDoNotShowAgainVisible
        {
            set { m_doNotShowAgain.Visible = value; }
        }
    }
}
