using System;
using System.IO;
using System.Linq;
using System.Xml;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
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

        public override SettingsType SettingsType
        {
            get { return SettingsType.System; }
        }

        public void initFromFile(string fileSpec, enWorklistUserRoleEnum role)
        {
            FileName = fileSpec;
            m_file = UserSettingsClass.SettingsFile.Load(fileSpec);
            RoleID = (int)role;
        }

        /// <summary>The setting for the role (or for both roles); the empty value of its kind when the file has none.</summary>
        public override SettingItemBase getItem(SettingID id, int role)
        {
            SettingItemBase item = m_file.Get(id.ID, role);
            return item != null ? item.Clone() : SettingItemBase.create(id, id.Kind == SettingKind.Bool ? "false" : id.Kind == SettingKind.Int ? "0" : "");
        }

        /// <summary>The settings of the role, with those held for both roles that the role doesn't hold itself.</summary>
        public override SettingItemBase[] getItemArray(int role)
        {
            return m_file.Settings.Where(s => s.Key.Item2 == role || s.Key.Item2 == 0 && !m_file.Settings.ContainsKey(Tuple.Create(s.Key.Item1, role)))
                .Select(s => s.Value.Clone()).ToArray();
        }

        /// <summary>Stores the item for the role (an entry for both roles keeps its value for the other role).</summary>
        public override void setItem(SettingItemBase item, int role)
        {
            m_file.Settings[Tuple.Create(item.ID.ID.ToUpperInvariant(), role)] = item.Clone();
        }

        public override void setItem(SettingID id, string value, int role)
        {
            SettingItemBase item = getItem(id, role);
            item.Value = value;
            setItem(item, role);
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

        public override void saveToFile(string fileSpec)
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("DSSYSSETT");
            doc.AppendChild(root);
            foreach (var entry in m_file.Settings.OrderBy(e => e.Key.Item1).ThenBy(e => e.Key.Item2))
            {
                XmlElement e = doc.CreateElement("SETTING");
                e.SetAttribute("ID", entry.Value.ID.ID);
                e.SetAttribute("ROLE", entry.Key.Item2.ToString());
                e.SetAttribute("VALUE", entry.Value.Value);
                if (entry.Value.Locked)
                    e.SetAttribute("LOCKED", "true");
                if (entry.Value.SysOverride)
                    e.SetAttribute("SYSOVERRIDE", "true");
                root.AppendChild(e);
            }
            foreach (var folder in m_file.Folders)
                root.AppendChild(UserSettingsClass.SettingsFile.WriteFolder(doc, folder.Key, folder.Value));
            foreach (var hotkey in m_file.Hotkeys)
                root.AppendChild(UserSettingsClass.SettingsFile.WriteHotkey(doc, hotkey.Key, hotkey.Value));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileSpec)));
            doc.Save(fileSpec);
        }
    }
}