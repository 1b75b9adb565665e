/*
 * Shows the settings pages in a list on the left, and on the right a strip of action buttons above
 * a two-column grid of setting items. Picking a page raises SelectedPageChanged. The host then
 * calls showItems with that page's items and addAction for each button, in that order, because
 * showItems clears the buttons. Editing a value cell writes the text into the item kept in the
 * row's Tag and raises SettingChanged with that item as sender.
 */
using System;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>
    /// The body of the settings dialog: the list of pages on the left; on the right the page's actions and the settings
    /// items whose IDs start with the page's prefix, each editable unless locked. Edits go straight into the settings object.
    /// </summary>
    public partial class SettingsPanel : UserControl
    {
        /// <summary>The pages of the settings.</summary>
        public enum TreeNodeKeysEnum
        {
            General,
            Folders,
            Filters,
            DPM,
            DPM_AdvSettings,
            FootControl,
            SpeechMike,
            SoundsAndAudioDevices,
            SR,
            SR_DragonAndSpeechLive,
            SR_Troubleshooting,
            DeliverySpeechAirDownload,
            DeliverySpeechOneDeviceConfig
        }

        private readonly ListBox m_pages = new ListBox { Dock = DockStyle.Left, Width = 180, IntegralHeight = false };
        private readonly FlowLayoutPanel m_actions = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 70, AutoScroll = true };
        private readonly DataGridView m_items = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        public event EventHandler SettingChanged;

        public event EventHandler SelectedPageChanged;

        public SettingsPanel()
        {
            // The list binds to every enum value in declaration order, so General is the first
            // page shown.
            m_pages.DataSource = Enum.GetValues(typeof(TreeNodeKeysEnum));
            m_pages.SelectedIndexChanged += (s, e) => SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            m_items.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Setting", ReadOnly = true });
            m_items.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Value" });
            m_items.CellValueChanged += onCellValueChanged;
            var right = new Panel { Dock = DockStyle.Fill };
            right.Controls.Add(m_items);
            right.Controls.Add(m_actions);
            // The order of adding matters: WinForms docks the last-added control first, so m_pages
            // takes the left edge and right fills the rest. Likewise m_actions takes the top
            // before m_items fills.
            Controls.Add(right);
            Controls.Add(m_pages);
        }

        public TreeNodeKeysEnum SelectedPage
        {
            // Falls back to General when the list has no selection.
            get { return m_pages.SelectedItem as TreeNodeKeysEnum? ?? TreeNodeKeysEnum.General; }
            set { m_pages.SelectedItem = value; }
        }

        /// <summary>Clears the page's actions and rows; the dialog adds the page's actions after.</summary>
        public void showItems(SettingItemBase[] items)
        {
            m_actions.Controls.Clear();
            m_items.Rows.Clear();
            foreach (SettingItemBase item in items)
            {
                // The Tag is set only after the row exists, so a value-changed event raised while
                // adding finds no item and is ignored.
                int i = m_items.Rows.Add(item.ID.ID, item.Value);
                m_items.Rows[i].Tag = item;
                // Only the value cell of an unlocked item can be edited.
                m_items.Rows[i].Cells[1].ReadOnly = item.Locked;
            }
        }

        public void addAction(string text, Action action)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => action();
            m_actions.Controls.Add(button);
        }

        public void addAction(string text, Action action, bool enabled)
        {
            addAction(text, action);
            // The button just added is the last control in m_actions.
            m_actions.Controls[m_actions.Controls.Count - 1].Enabled = enabled;
        }

        private void onCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips the header row (index -1) and the read-only name column.
            if (e.RowIndex < 0 || e.ColumnIndex != 1)
                return;
            var item = m_items.Rows[e.RowIndex].Tag as SettingItemBase;
            if (item == null)
                return; // the row is being added
            // An emptied cell is stored as an empty string.
            item.Value = Convert.ToString(m_items.Rows[e.RowIndex].Cells[1].Value) ?? "";
            // The sender is the changed item, not the panel.
            SettingChanged?.Invoke(item, EventArgs.Empty);
        }
    }
}
