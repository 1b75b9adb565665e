using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.FolderList
{
    /// <summary>The list of the user's folders; it offers the menu of the folder types a new folder can have.</summary>
    public class FolderListPanel : UserControl
    {
        private readonly ListBox m_list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private FolderItem[] m_folders;

        public FolderListPanel()
        {
            Controls.Add(m_list);
        }

        public WorklistAppType AppType { get; set; }

        public enWorklistUserRoleEnum UserRole { get; set; }

        /// <summary>Whether the list may be changed; the folder list dialog shows it read-only.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>The folders the list shows, each by its name and path.</summary>
        public FolderItem[] Folders
        {
            get { return m_folders; }
            set
            {
                m_folders = value;
                m_list.Items.Clear();
                foreach (FolderItem folder in value ?? new FolderItem[0])
                    m_list.Items.Add(folder.DisplayName + " (" + folder.Path + ")");
            }
        }

        /// <summary>An entry of the new folder menu: one creatable folder type.</summary>
        public class NewFolderMenuItem : ToolStripMenuItem
        {
            public NewFolderMenuItem(FolderType folderType, Image image)
                : base(folderType.Text, image)
            {
                FolderType = folderType;
            }

            public FolderType FolderType { get; }
        }

        /// <summary>Shows, at the mouse over the control, a menu with the folder types a new folder can have, each with its icon.</summary>
        public static void showSelectedNewFolderDialog(Control owner, ToolStripItemClickedEventHandler itemClicked, FolderType[] creatableTypes,
            FolderItem[] existingFolders, Dictionary<FolderType, Image> folderIcons)
        {
            var menu = new ContextMenuStrip();
            foreach (FolderType type in creatableTypes)
            {
                Image icon = null;
                folderIcons?.TryGetValue(type, out icon);
                menu.Items.Add(new NewFolderMenuItem(type, icon));
            }
            menu.ItemClicked += itemClicked;
            menu.Closed += (s, e) => owner.BeginInvoke(new MethodInvoker(menu.Dispose));
            menu.Show(owner, owner.PointToClient(Control.MousePosition));
        }
    }
}
