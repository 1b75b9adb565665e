/*
 * A pick-one dialog centered on its parent: a description label on top, a list box filling the
 * middle, and OK and Cancel below; double-clicking an item accepts it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>A dialog to pick one item of a list, under a description.</summary>
    public class FrmList : FrmBase
    {
        protected readonly ListBox listBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly Label m_description = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 40 };

        public FrmList()
        {
            Size = new Size(340, 300);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            RestorePositionInFirstPaint = false;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            AcceptButton = ok;
            CancelButton = cancel;
            // Setting DialogResult closes the modal dialog with OK; a double-click with nothing
            // selected does nothing.
            listBox.DoubleClick += (s, e) => { if (listBox.SelectedItem != null) DialogResult = DialogResult.OK; };
            // The list is added first, so it fills the space that the top label and the bottom row
            // leave.
            Controls.Add(listBox);
            Controls.Add(m_description);
            Controls.Add(buttons);
        }

        public string Description
        {
            get { return m_description.Text; }
            set { m_description.Text = value; }
        }

        /// <summary>
        /// While a data source is set, the list box does not allow Items to be changed directly.
        /// </summary>
        public object DataSource
        {
            get { return listBox.DataSource; }
            set { listBox.DataSource = value; }
        }

        /// <summary>
        /// Returns the list box's own collection, so changes to it show at once.
        /// </summary>
        public ListBox.ObjectCollection Items
        {
            get { return listBox.Items; }
        }

        public object SelectedItem
        {
            get { return listBox.SelectedItem; }
            set { listBox.SelectedItem = value; }
        }

        /// <summary>The selected item itself (the list shows the items, it maps no values).</summary>
        public object SelectedValue
        {
            get { return listBox.SelectedItem; }
        }
    }
}
