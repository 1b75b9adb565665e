using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using SpExec.Common.Profiles;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.Common.UserSettings
{
    /// <summary>
    /// The settings of one user, per role, over the system defaults. The file is the DSSYSSETT document
    /// (&lt;user&gt;<see cref="StringConstants.SETTINGS_FILE_EXTENSION"/>): SETTING elements with ID, ROLE, VALUE (and LOCKED)
    /// attributes, and FOLDER elements for the work folders. The system defaults file has the same form; a ROLE of 0
    /// there holds for both roles. A default that is locked (or marked SYSOVERRIDE) wins over the user's value and
    /// can't be changed by the user.
    /// </summary>
    public class UserSettings : UserSettingsBase
    {
        private const string ROOT = "DSSYSSETT";

        private readonly Dictionary<string, SettingItemBase> m_items = new Dictionary<string, SettingItemBase>(StringComparer.OrdinalIgnoreCase);
        private readonly List<KeyValuePair<int, FolderItem>> m_folders = new List<KeyValuePair<int, FolderItem>>();
        private readonly List<KeyValuePair<int, HotkeyItem>> m_hotkeys = new List<KeyValuePair<int, HotkeyItem>>();
        private readonly bool m_useSystemDefaults;
        private readonly bool m_adminMode;
        private SettingsFile m_defaults;

        /// <param name="useSystemDefaults">Values missing in the user file come from the system defaults file.</param>
        /// <param name="role">The role whose settings the role-less members read and write.</param>
        /// <param name="adminMode">The administrator edits the file: locks don't apply.</param>
        /// <param name="osSupportsTouchscreen">Kept for the callers; the defaults don't depend on it.</param>
        public UserSettings(bool useSystemDefaults, enWorklistUserRoleEnum role, bool adminMode, bool osSupportsTouchscreen)
        {
            m_useSystemDefaults = useSystemDefaults;
            m_adminMode = adminMode;
            RoleID = (int)role;
            DeletedFoldersList = new List<string>();
        }

        public int RoleID { get; private set; }

        public override SettingsType SettingsType
        {
            get { return SettingsType.User; }
        }

        /// <summary>The ids of the folders the user deleted (kept so that a synchronization doesn't bring them back).</summary>
        public List<string> DeletedFoldersList { get; private set; }

        #region file

        public void initFromFile(string fileSpec)
        {
            initFromFile(fileSpec, false, File.Exists(fileSpec));
        }

        /// <summary>Reads the user file (when it exists) and the system defaults; with <paramref name="updateFile"/> the file is written back.</summary>
        public void initFromFile(string fileSpec, bool updateFile, bool fileExists)
        {
            FileName = fileSpec;
            m_items.Clear();
            m_folders.Clear();
            m_hotkeys.Clear();
            m_defaults = m_useSystemDefaults ? SettingsFile.Load(SpeechExecEnvironment.DefaultSettingsFilePath) : new SettingsFile();
            if (fileExists)
            {
                SettingsFile file = SettingsFile.Load(fileSpec);
                foreach (var entry in file.Settings)
                    m_items[Key(entry.Value.ID.ID, entry.Key.Item2)] = entry.Value;
                m_folders.AddRange(file.Folders);
                m_hotkeys.AddRange(file.Hotkeys);
            }
            else
            {
                m_folders.AddRange(m_defaults.Folders.Select(f => new KeyValuePair<int, FolderItem>(f.Key, f.Value)));
                m_hotkeys.AddRange(m_defaults.Hotkeys);
            }
            SettingItemBase deleted = getItem(SettingIDs.DeletedFoldersList);
            DeletedFoldersList = deleted.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (updateFile)
                saveToFile(fileSpec);
        }

        public override void saveToFile(string fileSpec)
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement(ROOT);
            doc.AppendChild(root);
            foreach (var entry in m_items.OrderBy(e => e.Key))
            {
                string[] key = entry.Key.Split('|');
                XmlElement e = doc.CreateElement("SETTING");
                e.SetAttribute("ID", entry.Value.ID.ID);
                e.SetAttribute("ROLE", key[1]);
                e.SetAttribute("VALUE", entry.Value.Value);
                if (entry.Value.Locked)
                    e.SetAttribute("LOCKED", "true");
                root.AppendChild(e);
            }
            foreach (var folder in m_folders)
                root.AppendChild(SettingsFile.WriteFolder(doc, folder.Key, folder.Value));
            foreach (var hotkey in m_hotkeys)
                root.AppendChild(SettingsFile.WriteHotkey(doc, hotkey.Key, hotkey.Value));
            string dir = Path.GetDirectoryName(Path.GetFullPath(fileSpec));
            Directory.CreateDirectory(dir);
            doc.Save(fileSpec);
        }

        /// <summary>Writes a new user file that holds the system default folders.</summary>
        public static void createNewWithSystemDefaults(string fileSpec, bool osSupportsTouchscreen, bool forAuthor, bool forTranscriptionist)
        {
            var settings = new UserSettings(true, enWorklistUserRoleEnum.Author, false, osSupportsTouchscreen);
            settings.initFromFile(fileSpec, false, false);
            settings.m_folders.RemoveAll(f => (f.Key == (int)enWorklistUserRoleEnum.Author && !forAuthor)
                                              || (f.Key == (int)enWorklistUserRoleEnum.Transcriptioninst && !forTranscriptionist));
            settings.saveToFile(fileSpec);
        }

        #endregion

        #region setting items

        private static string Key(string id, int role)
        {
            return id + "|" + role;
        }

        public SettingItemBase getItem(SettingID id)
        {
            return getItem(id, RoleID);
        }

        /// <summary>The setting for the role: a locked default, else the user's value, else the default, else the empty value of its kind.</summary>
        public override SettingItemBase getItem(SettingID id, int role)
        {
            SettingItemBase def = m_defaults?.Get(id.ID, role);
            if (def != null && (def.Locked || def.SysOverride) && !m_adminMode)
                return def.Clone();
            SettingItemBase item;
            if (m_items.TryGetValue(Key(id.ID, role), out item))
                return item.Clone();
            if (def != null)
                return def.Clone();
            return SettingItemBase.create(id, id.Kind == SettingKind.Bool ? "false" : id.Kind == SettingKind.Int ? "0" : "");
        }

        public SettingItemBase getItemForRole(SettingID id, int role)
        {
            return getItem(id, role);
        }

        /// <summary>The user's own settings of the role.</summary>
        public override SettingItemBase[] getItemArray(int role)
        {
            string suffix = "|" + role;
            return m_items.Where(e => e.Key.EndsWith(suffix)).Select(e => e.Value.Clone()).ToArray();
        }

        public void setItem(SettingItemBase item)
        {
            setItem(item, RoleID);
        }

        /// <summary>Stores the value for the role; a setting locked by the administrator keeps its value.</summary>
        public override void setItem(SettingItemBase item, int role)
        {
            SettingItemBase def = m_defaults?.Get(item.ID.ID, role);
            if (def != null && def.Locked && !m_adminMode)
                return;
            m_items[Key(item.ID.ID, role)] = item.Clone();
            if (item.ID == SettingIDs.DeletedFoldersList)
                DeletedFoldersList = item.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public void setItem(SettingID id, string value)
        {
            setItem(id, value, RoleID);
        }

        public override void setItem(SettingID id, string value, int role)
        {
            SettingItemBase item = getItem(id, role);
            item.Value = value;
            setItem(item, role);
        }

        #endregion

        #region folders

        public override FolderItem[] getFolderItems()
        {
            return getFolderItems(RoleID);
        }

        public override FolderItem[] getFolderItems(int role)
        {
            return m_folders.Where(f => f.Key == role).Select(f => f.Value).ToArray();
        }

        public FolderItem[] getFolderItems(FolderType type)
        {
            return getFolderItems().Where(f => f.Type == type).ToArray();
        }

        public FolderItem getFolderItem(string id)
        {
            return getFolderItems().FirstOrDefault(f => f.ID == id);
        }

        /// <summary>The first folder of that type.</summary>
        public FolderItem getFolderItem(FolderType type)
        {
            return getFolderItems().FirstOrDefault(f => f.Type == type);
        }

        /// <summary>Adds the folder or replaces the one with its id.</summary>
        public void setFolderItem(FolderItem item)
        {
            int index = m_folders.FindIndex(f => f.Key == RoleID && f.Value.ID == item.ID);
            var entry = new KeyValuePair<int, FolderItem>(RoleID, item);
            if (index >= 0)
                m_folders[index] = entry;
            else
                m_folders.Add(entry);
        }

        public void setAllFolderItems(FolderItem[] items, bool deleteExisting)
        {
            setAllFolderItems(items, deleteExisting, RoleID);
        }

        /// <summary>Sets the folders of the role; with <paramref name="deleteExisting"/> the role's other folders are removed.</summary>
        public void setAllFolderItems(FolderItem[] items, bool deleteExisting, int role)
        {
            if (deleteExisting)
                m_folders.RemoveAll(f => f.Key == role);
            foreach (FolderItem item in items)
            {
                m_folders.RemoveAll(f => f.Key == role && f.Value.ID == item.ID);
                m_folders.Add(new KeyValuePair<int, FolderItem>(role, item));
            }
        }

        /// <summary>Sets the folders; with <paramref name="deleteExisting"/> only the existing folders of type id <paramref name="deleteSpecificTypeID"/> are removed (all when it's empty).</summary>
        public void setAllFolderItems(FolderItem[] items, bool deleteExisting, string deleteSpecificTypeID)
        {
            if (deleteExisting && !string.IsNullOrEmpty(deleteSpecificTypeID))
            {
                m_folders.RemoveAll(f => f.Key == RoleID && f.Value.Type.ID == deleteSpecificTypeID);
                setAllFolderItems(items, false, RoleID);
            }
            else
            {
                setAllFolderItems(items, deleteExisting, RoleID);
            }
        }

        /// <summary>Marks folders as deleted by the user.</summary>
        public void AddNewDeletedFolderIDs(IEnumerable<string> ids)
        {
            DeletedFoldersList = DeletedFoldersList.Union(ids).ToList();
            setItem(SettingIDs.DeletedFoldersList, string.Join(",", DeletedFoldersList));
        }

        /// <summary>Removes the folders that are marked deleted, unless the administrator locked them.</summary>
        public void RemoveFoldersMarkedForDelete()
        {
            m_folders.RemoveAll(f => DeletedFoldersList.Contains(f.Value.ID) && !f.Value.LockedForCurrentUser);
        }

        /// <summary>
        /// Points the role's folders at <paramref name="placeholder"/> (e.g. %SE_LOCAL_DICT_ROOT%): each gets the placeholder
        /// followed by the last directory name of the system default folder of its id (its own, when the system settings
        /// have none). Local work folders keep their paths, and with <paramref name="skipLockedFolders"/> so do the folders
        /// the administrator locked.
        /// </summary>
        public void PutPlaceholderPathsInFolderItemsPaths(SysSettings systemSettings, string placeholder, enWorklistUserRoleEnum role, bool skipLockedFolders)
        {
            FolderItem[] systemFolders = systemSettings != null ? systemSettings.getFolderItems((int)role) : new FolderItem[0];
            foreach (FolderItem folder in getFolderItems((int)role))
            {
                if (folder.Type == FolderType.LOCAL_WORK_FOLDER || (skipLockedFolders && (folder.LockedByAdminForNewUser || folder.LockedByAdminForExistingUser)))
                    continue;
                FolderItem systemFolder = systemFolders.FirstOrDefault(f => f.ID == folder.ID);
                string path = (systemFolder != null ? systemFolder.Path : folder.Path).TrimEnd('\\', '/');
                string lastDirectory = path.Substring(Math.Max(path.LastIndexOfAny(new[] { '\\', '/' }), path.LastIndexOf('%')) + 1);
                folder.Path = placeholder + lastDirectory + "\\";
            }
        }

        #endregion

        #region author profiles

        /// <summary>Adds the profile as the role's profile of <paramref name="authorName"/> (replacing one of that name) and can make it the active one.</summary>
        public void AddAuthorProfile(AuthorProfile profile, string authorName, enWorklistUserRoleEnum role, bool setActive)
        {
            string stored = getItem(SettingIDs.Rules_AuthorProfiles, (int)role).Value;
            ProfileCollection profiles = string.IsNullOrEmpty(stored) ? new ProfileCollection() : XMLProfileListHelper.fromBase64(stored);
            profile.AuthorName = authorName;
            profiles.RemoveAll(p => string.Equals(p.Key, authorName, StringComparison.OrdinalIgnoreCase));
            profiles.Add(profile);
            setItem(SettingIDs.Rules_AuthorProfiles, XMLProfileListHelper.toBase64(profiles), (int)role);
            if (setActive)
                setItem(SettingIDs.Rules_ActiveAuthorProfileName, authorName, (int)role);
        }

        #endregion

        #region hotkeys

        public HotkeyItem[] getAllHotkeyItems()
        {
            return m_hotkeys.Where(h => h.Key == RoleID).Select(h => h.Value).ToArray();
        }

        /// <summary>The hotkey of the function; null when none is assigned.</summary>
        public HotkeyItem getHotkeyItem(HotkeyableFunctionID function)
        {
            return getAllHotkeyItems().FirstOrDefault(h => h.Function.FuncID == function.FuncID);
        }

        /// <summary>Sets the hotkeys of the role; with <paramref name="deleteExisting"/> the role's other hotkeys are removed.</summary>
        public void setAllHotkeyItems(HotkeyItem[] items, bool deleteExisting, int role)
        {
            if (deleteExisting)
                m_hotkeys.RemoveAll(h => h.Key == role);
            foreach (HotkeyItem item in items)
            {
                m_hotkeys.RemoveAll(h => h.Key == role && h.Value.Function.FuncID == item.Function.FuncID);
                m_hotkeys.Add(new KeyValuePair<int, HotkeyItem>(role, item));
            }
        }

        #endregion

        /// <summary>The SETTING, FOLDER and HOTKEY entries of one settings file.</summary>
        internal sealed class SettingsFile
        {
            public readonly Dictionary<Tuple<string, int>, SettingItemBase> Settings = new Dictionary<Tuple<string, int>, SettingItemBase>();
            public readonly List<KeyValuePair<int, FolderItem>> Folders = new List<KeyValuePair<int, FolderItem>>();
            public readonly List<KeyValuePair<int, HotkeyItem>> Hotkeys = new List<KeyValuePair<int, HotkeyItem>>();

            public static SettingsFile Load(string fileSpec)
            {
                var file = new SettingsFile();
                if (!File.Exists(fileSpec))
                    return file;
                var doc = new XmlDocument();
                doc.Load(fileSpec);
                foreach (XmlElement e in doc.SelectNodes(ROOT + "/SETTING"))
                {
                    SettingItemBase item = SettingItemBase.create(SettingID.getSettingIDByID(e.GetAttribute("ID")), e.GetAttribute("VALUE"));
                    item.Locked = e.GetAttribute("LOCKED") == "true";
                    item.SysOverride = e.GetAttribute("SYSOVERRIDE") == "true";
                    file.Settings[Tuple.Create(item.ID.ID.ToUpperInvariant(), int.Parse(e.GetAttribute("ROLE")))] = item;
                }
                foreach (XmlElement e in doc.SelectNodes(ROOT + "/FOLDER"))
                {
                    var folder = new FolderItem(e.GetAttribute("ID"), FolderType.getFolderTypeByID(e.GetAttribute("TYPE")), e.GetAttribute("PATH"),
                        e.GetAttribute("NAME"), e.GetAttribute("VISIBLE") != "false", e.GetAttribute("SUBFOLDERCONTENTS") == "true", e.GetAttribute("SUBFOLDERSINTREE") == "true")
                    {
                        LockedByAdminForNewUser = e.GetAttribute("LOCKEDNEW") == "true",
                        LockedByAdminForExistingUser = e.GetAttribute("LOCKEDEXISTING") == "true"
                    };
                    enFolderCreatedByAdmin createdBy;
                    if (Enum.TryParse(e.GetAttribute("CREATEDBY"), out createdBy))
                        folder.CreatedByAdmin = createdBy;
                    file.Folders.Add(new KeyValuePair<int, FolderItem>(int.Parse(e.GetAttribute("ROLE")), folder));
                }
                foreach (XmlElement e in doc.SelectNodes(ROOT + "/HOTKEY"))
                {
                    var hotkey = new HotkeyItem(new HotkeyableFunctionID((enHotkeyableFunctionIDs)Enum.Parse(typeof(enHotkeyableFunctionIDs), e.GetAttribute("FUNC"))))
                    {
                        HotkeyTab = (enHotkeyTab)int.Parse(e.GetAttribute("TAB")),
                        ScanCode = int.Parse(e.GetAttribute("KEY")),
                        Ctrl = e.GetAttribute("CTRL") == "true",
                        Alt = e.GetAttribute("ALT") == "true",
                        Shift = e.GetAttribute("SHIFT") == "true",
                        IsSpeechMikeItem = e.GetAttribute("SPEECHMIKE") == "true",
                        SpeechMikeCode = e.HasAttribute("SMCODE") ? int.Parse(e.GetAttribute("SMCODE")) : 0,
                        DeviceButtonCode = e.HasAttribute("BUTTON") ? int.Parse(e.GetAttribute("BUTTON")) : 0
                    };
                    file.Hotkeys.Add(new KeyValuePair<int, HotkeyItem>(int.Parse(e.GetAttribute("ROLE")), hotkey));
                }
                return file;
            }

            public static XmlElement WriteHotkey(XmlDocument doc, int role, HotkeyItem h)
            {
                XmlElement e = doc.CreateElement("HOTKEY");
                e.SetAttribute("ROLE", role.ToString());
                e.SetAttribute("FUNC", h.Function.FuncID.ToString());
                e.SetAttribute("TAB", ((int)h.HotkeyTab).ToString());
                e.SetAttribute("KEY", h.ScanCode.ToString());
                e.SetAttribute("CTRL", h.Ctrl ? "true" : "false");
                e.SetAttribute("ALT", h.Alt ? "true" : "false");
                e.SetAttribute("SHIFT", h.Shift ? "true" : "false");
                e.SetAttribute("SPEECHMIKE", h.IsSpeechMikeItem ? "true" : "false");
                e.SetAttribute("SMCODE", h.SpeechMikeCode.ToString());
                e.SetAttribute("BUTTON", h.DeviceButtonCode.ToString());
                return e;
            }

            public static XmlElement WriteFolder(XmlDocument doc, int role, FolderItem f)
            {
                XmlElement e = doc.CreateElement("FOLDER");
                e.SetAttribute("ID", f.ID);
                e.SetAttribute("ROLE", role.ToString());
                e.SetAttribute("TYPE", f.Type.ID);
                e.SetAttribute("PATH", f.Path);
                e.SetAttribute("NAME", f.DisplayName);
                e.SetAttribute("VISIBLE", f.Visible ? "true" : "false");
                e.SetAttribute("SUBFOLDERCONTENTS", f.ShowSubfolderContents ? "true" : "false");
                e.SetAttribute("SUBFOLDERSINTREE", f.ShowSubfoldersInTree ? "true" : "false");
                e.SetAttribute("CREATEDBY", f.CreatedByAdmin.ToString());
                e.SetAttribute("LOCKEDNEW", f.LockedByAdminForNewUser ? "true" : "false");
                e.SetAttribute("LOCKEDEXISTING", f.LockedByAdminForExistingUser ? "true" : "false");
                return e;
            }

            /// <summary>The entry for the role, else the one for both roles (ROLE 0).</summary>
            public SettingItemBase Get(string id, int role)
            {
                SettingItemBase item;
                if (Settings.TryGetValue(Tuple.Create(id.ToUpperInvariant(), role), out item) || Settings.TryGetValue(Tuple.Create(id.ToUpperInvariant(), 0), out item))
                    return item;
                return null;
            }
        }
    }
}
