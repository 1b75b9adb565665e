using System;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems
{
    /// <summary>A work folder of the user: its key, type, path and display options, and the administrator's locks.</summary>
    public class FolderItem
    {
        public FolderItem(FolderType type, string displayName)
            : this(null, type, "", displayName)
        {
            ID = createFolderKey();
        }

        public FolderItem(string id, FolderType type, string path, string displayName)
            : this(id, type, path, displayName, true, false, false)
        {
        }

        public FolderItem(string id, FolderType type, string path, string displayName, bool visible, bool showSubfolderContents, bool showSubfoldersInTree)
        {
            ID = id;
            Type = type;
            Path = path ?? "";
            DisplayName = displayName ?? "";
            Visible = visible;
            ShowSubfolderContents = showSubfolderContents;
            ShowSubfoldersInTree = showSubfoldersInTree;
            CreatedByAdmin = enFolderCreatedByAdmin.User;
        }

        public string ID { get; set; }

        public FolderType Type { get; set; }

        public string Path { get; set; }

        public string DisplayName { get; set; }

        public bool Visible { get; set; }

        public bool ShowSubfolderContents { get; set; }

        public bool ShowSubfoldersInTree { get; set; }

        public enFolderCreatedByAdmin CreatedByAdmin { get; set; }

        /// <summary>Locked by the administrator for users whose settings are created from now on.</summary>
        public bool LockedByAdminForNewUser { get; set; }

        /// <summary>Locked by the administrator for the users that exist already.</summary>
        public bool LockedByAdminForExistingUser { get; set; }

        /// <summary>Whether the current user may not change or remove the folder.</summary>
        public bool LockedForCurrentUser
        {
            get { return LockedByAdminForNewUser || LockedByAdminForExistingUser; }
        }

        /// <summary>A new unique folder key.</summary>
        public static string createFolderKey()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
