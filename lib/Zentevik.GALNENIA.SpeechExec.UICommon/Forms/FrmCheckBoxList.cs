/*
 * A modal check box list dialog whose extras are switched on by properties. The up and down
 * buttons move the selected item and keep its check, the context menu checks or clears every item,
 * and an ItemCheck handler refuses checks beyond NumOfMaxCheckableItems. Check changes from the
 * user, from CheckedItems, SetItemChecked or the menu all raise ItemCheck, so the limit holds for
 * each of them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>
    /// A dialog with a list of check boxes: the items can be moved up and down (when the navigation buttons show),
    /// all checked or unchecked from the context menu, and at most <see cref="NumOfMaxCheckableItems"/> checked (-1: any number).
    /// </summary>
    public class FrmCheckBoxList : FrmBase
    {
        private readonly CheckedListBox m_list = new CheckedListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly FlowLayoutPanel m_navigation = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 40, FlowDirection = FlowDirection.TopDown };
        /// <summary>
        /// The menu always exists, but it is attached to the list only while ContextMenuVisible is
        /// true.
        /// </summary>
        private readonly ContextMenuStrip m_menu = new ContextMenuStrip();
        protected readonly FlowLayoutPanel panButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };

        public FrmCheckBoxList()
        {
            Size = new Size(360, 420);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            // The dialog centers itself on its parent, so the stored position is not restored.
            RestorePositionInFirstPaint = false;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // With right-to-left flow the first control added sits rightmost: Cancel on the right,
            // OK to its left.
            panButtons.Controls.AddRange(new Control[] { cancel, ok });
            AcceptButton = ok;
            CancelButton = cancel;
            var up = new Button { Text = "\u25B2", Width = 30 };
            var down = new Button { Text = "\u25BC", Width = 30 };
            up.Click += (s, e) => move(-1);
            down.Click += (s, e) => move(1);
            m_navigation.Controls.AddRange(new Control[] { up, down });
            m_menu.Items.Add("Select all", null, (s, e) => setAll(true));
            m_menu.Items.Add("Deselect all", null, (s, e) => setAll(false));
            m_list.ItemCheck += onItemCheck;
            // The filled list is added first, so it is docked last and takes the space that the
            // right and bottom panels leave.
            Controls.Add(m_list);
            Controls.Add(m_navigation);
            Controls.Add(panButtons);
            NavigationButtonsVisible = false;
        }

        public object[] Items
        {
            get { return m_list.Items.Cast<object>().ToArray(); }
            set
            {
                m_list.Items.Clear();
                if (value != null)
                    m_list.Items.AddRange(value);
            }
        }

        public object[] CheckedItems
        {
            get { return m_list.CheckedItems.Cast<object>().ToArray(); }
            set
            {
                // Items not in the array are unchecked, and a null array unchecks all. Items are
                // set in list order, so the limit counts old checks that are not yet cleared.
                for (int i = 0; i < m_list.Items.Count; i++)
                    m_list.SetItemChecked(i, value != null && value.Contains(m_list.Items[i]));
            }
        }

        public bool CheckOnClick
        {
            get { return m_list.CheckOnClick; }
            set { m_list.CheckOnClick = value; }
        }

        public bool NavigationButtonsVisible
        {
            get { return m_navigation.Visible; }
            set { m_navigation.Visible = value; }
        }

        public bool ContextMenuVisible
        {
            get { return m_list.ContextMenuStrip != null; }
            set { m_list.ContextMenuStrip = value ? m_menu : null; }
        }

        /// <summary>Whether the user may change the checks and the order.</summary>
        public bool Editable
        {
            get { return m_list.Enabled; }
            set { m_list.Enabled = m_navigation.Enabled = value; }
        }

        public int NumOfMaxCheckableItems { get; set; } = -1;

        public bool GetItemChecked(int index)
        {
            return m_list.GetItemChecked(index);
        }

        public void SetItemChecked(int index, bool value)
        {
            m_list.SetItemChecked(index, value);
        }

        private void onItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the change, so the count excludes this item. E.g. with a
            // limit of 2 and two items checked, a third is turned back to unchecked; a limit of 0
            // refuses every check.
            if (e.NewValue == CheckState.Checked && NumOfMaxCheckableItems >= 0 && m_list.CheckedItems.Count >= NumOfMaxCheckableItems)
                e.NewValue = CheckState.Unchecked;
        }

        private void setAll(bool value)
        {
            // With a limit, each check is refused once the limit is reached, and checks already
            // present count toward it.
            for (int i = 0; i < m_list.Items.Count; i++)
                m_list.SetItemChecked(i, value);
        }

        private void move(int by)
        {
            int from = m_list.SelectedIndex, to = from + by;
            // Does nothing without a selection or at either end of the list.
            if (from < 0 || to < 0 || to >= m_list.Items.Count)
                return;
            object item = m_list.Items[from];
            // Removing the item loses its check, so the check is saved and restored. The count has
            // just dropped, so a limit does not refuse the restore.
            bool isChecked = m_list.GetItemChecked(from);
            m_list.Items.RemoveAt(from);
            m_list.Items.Insert(to, item);
            m_list.SetItemChecked(to, isChecked);
            // Reselects the item, so repeated clicks keep moving it.
            m_list.SelectedIndex = to;
        }
    }
}
