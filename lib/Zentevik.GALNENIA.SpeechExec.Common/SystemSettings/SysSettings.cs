using System.Linq;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Shared;
using UserSettingsClass = Zentevik.GALNENIA.SpeechExec.Common.UserSettings.UserSettings;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings
{
    /// <summary>
    /// The system default settings file, as the administrator edits it: the same DSSYSSETT document as a user's file,
    /// where a ROLE of 0 holds for both roles.
    /// </summary>
    public class SysSettings : SettingsBase
    {
        private UserSettingsClass.SettingsFile m_file = new UserSettingsClass.SettingsFile();

        public int RoleID { get; private set; }

        public void initFromFile(string fileSpec, enWorklistUserRoleEnum role)
        {
            m_file = UserSettingsClass.SettingsFile.Load(fileSpec);
            RoleID = (int)role;
        }

        /// <summary>The setting for the role (or for both roles); the empty value of its kind when the file has none.</summary>
        public override SettingItemBase getItem(SettingID id, int role)
        {
            SettingItemBase item = m_file.Get(id.ID, role);
            return item != null ? item.Clone() : SettingItemBase.create(id, id.Kind == SettingKind.Bool ? "false" : id.Kind == SettingKind.Int ? "0" : "");
        }

        public override FolderItem[] getFolderItems(int role)
        {
            return m_file.Folders.Where(f => f.Key == role).Select(f => f.Value).ToArray();
        }

        /// <summary>Adds the folder to the role or replaces the one with its id.</summary>
        public void setFolderItem(FolderItem item, int role)
        {
            m_file.Folders.RemoveAll(f => f.Key == role && f.Value.ID == item.ID);
            m_file.Folders.Add(new System.Collections.Generic.KeyValuePair<int, FolderItem>(role, item));
        }
    }
}
