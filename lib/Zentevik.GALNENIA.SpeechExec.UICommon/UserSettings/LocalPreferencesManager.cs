using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings
{
    /// <summary>
    /// The preferences that stay on this machine (shown panels, expanded and selected folders, filtering,
    /// update checks), per user role, in one XML file in the user's local preferences folder.
    /// Every store writes the file at once.
    /// </summary>
    public sealed class LocalPreferencesManager
    {
        private const string FILE_NAME = "LocalPreferences.xml";

        /// <summary>
        /// Guards m_doc for every read, write and save, so a save never runs while another thread
        /// changes the tree.
        /// </summary>
        private readonly object m_lock = new object();
        private readonly XDocument m_doc;

        public static LocalPreferencesManager I { get; private set; }

        /// <summary>Creates the instance on the file in the user's local preferences folder.</summary>
        public static void create()
        {
            I = new LocalPreferencesManager(DirectoryHelper.LOCAL_USER_PREF_FOLDER + FILE_NAME);
        }

        public LocalPreferencesManager(string filePath)
        {
            LocalPreferencesFilePath = filePath;
            // A missing, unreadable or malformed file falls back to an empty document: the old
            // preferences are ignored, and the next store overwrites the file.
            try
            {
                m_doc = File.Exists(filePath) ? XDocument.Load(filePath) : null;
            }
            catch (Exception)
            {
                m_doc = null;
            }
            // Whatever the load gave, the document ends up with a root, which every get and set
            // dereferences.
            if (m_doc == null || m_doc.Root == null)
                m_doc = new XDocument(new XElement("LocalPreferences"));
        }

        public string LocalPreferencesFilePath { get; }

        public void storeUIItemInfo(int userRole, string itemID, bool visible)
        {
            set(key("UIItem", userRole, itemID), visible.ToString());
        }

        public UIItemInfo loadUIItemInfo(int userRole, string itemID)
        {
            string value = get(key("UIItem", userRole, itemID));
            // bool.Parse throws on text that is not a true/false word, for example a hand-edited
            // value.
            return value == null ? null : new UIItemInfo(bool.Parse(value));
        }

        public void storeUIItemInfoWithWidth(int userRole, string itemID, int width)
        {
            set(key("UIItemWidth", userRole, itemID), width.ToString(CultureInfo.InvariantCulture));
        }

        public UIItemInfoWithWidth loadUIItemInfoWithWidth(int userRole, string itemID)
        {
            string value = get(key("UIItemWidth", userRole, itemID));
            // Invariant culture on both sides, so a width stored as 1250 reads back as 1250
            // whatever the current culture.
            return value == null ? null : new UIItemInfoWithWidth(int.Parse(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The "o" round-trip format keeps the DateTimeKind, and RoundtripKind on load restores it,
        /// so a UTC time comes back as UTC.
        /// </summary>
        public void storeUpdaterInfo(int userRole, string updateInfoID, DateTime lastRun)
        {
            set(key("Updater", userRole, updateInfoID), lastRun.ToString("o", CultureInfo.InvariantCulture));
        }

        public UpdaterInfo loadUpdaterInfo(int userRole, string updateInfoID)
        {
            string value = get(key("Updater", userRole, updateInfoID));
            return value == null ? null : new UpdaterInfo(DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));
        }

        /// <summary>
        /// Makes two writes and so saves the file twice; a null filter is stored as an empty
        /// string, which loadFilteringInfo turns back into null.
        /// </summary>
        public void storeFilteringInfo(int userRole, bool filterActive, GridFilter filter)
        {
            set(key("FilterActive", userRole), filterActive.ToString());
            set(key("Filter", userRole), filter == null ? "" : Base64Helper.ToBase64WithXmlSerializer(filter));
        }

        public FilteringInfo loadFilteringInfo(int userRole)
        {
            string active = get(key("FilterActive", userRole));
            // The FilterActive key alone decides whether anything was stored; the filter key is
            // read only after it.
            if (active == null)
                return null;
            string filter = get(key("Filter", userRole));
            return new FilteringInfo(bool.Parse(active),
                string.IsNullOrEmpty(filter) ? null : Base64Helper.FromBase64WithXmlSerializer<GridFilter>(filter));
        }

        public void clearFolderExpandedStateInfo(int userRole, WorklistAppType appType)
        {
            // The trailing bar keeps, for example, a prefix ending "|A|" from also matching keys
            // of an app type whose name merely starts with A.
            string prefix = key("FolderExpanded", userRole, appType.ToString()) + "|";
            lock (m_lock)
            {
                // Removes every matching item in one pass and saves once, not once per removed
                // item.
                m_doc.Root.Elements("Item").Where(e => ((string)e.Attribute("Key")).StartsWith(prefix, StringComparison.Ordinal)).Remove();
                save();
            }
        }

        public void storeFolderExpandedStateInfo(int userRole, WorklistAppType appType, string nodeKey, bool expanded)
        {
            set(key("FolderExpanded", userRole, appType.ToString(), nodeKey), expanded.ToString());
        }

        public FolderExpandedStateInfo loadFolderExpandedStateInfo(int userRole, WorklistAppType appType, string nodeKey)
        {
            string value = get(key("FolderExpanded", userRole, appType.ToString(), nodeKey));
            return value == null ? null : new FolderExpandedStateInfo(bool.Parse(value));
        }

        /// <summary>
        /// Stores the type's ID, and an empty string for a null path, in two writes with one save
        /// each.
        /// </summary>
        public void storeSelectedFolderInfo(int userRole, FolderType folderType, string folderPath)
        {
            set(key("SelectedFolderType", userRole), folderType.ID);
            set(key("SelectedFolderPath", userRole), folderPath ?? "");
        }

        public SelectedFolderInfo loadSelectedFolderInfo(int userRole)
        {
            // With no stored ID an empty string is looked up; a null type gives null, and the
            // returned path may be empty or null.
            FolderType type = FolderType.getFolderTypeByID(get(key("SelectedFolderType", userRole)) ?? "");
            return type == null ? null : new SelectedFolderInfo(type, get(key("SelectedFolderPath", userRole)));
        }

        /// <summary>The IDs of the dictation properties hidden on this machine (a comma separated list; none when nothing is stored).</summary>
        public HiddenDictPropertiesInfo loadHiddenDictationPropertiesInfo(int userRole)
        {
            // Goes through the array constructor, so nothing stored gives an empty array, not
            // null; a stored "a,,b" gives the two IDs a and b.
            return new HiddenDictPropertiesInfo((get(key("HiddenDictProps", userRole)) ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>Puts the window (found by its Name) where it was when its settings were stored: bounds and maximized state.</summary>
        public void loadFormAttributes(Form form)
        {
            // Keyed by form name alone, without a user role.
            string value = get("Form|" + form.Name);
            if (value == null)
                return;
            // Expects the five parts storeFormSettings writes, such as "100,50,800,600,Maximized";
            // fewer parts throw IndexOutOfRangeException.
            string[] parts = value.Split(',');
            // Manual start position, so the form keeps the bounds set next instead of being placed
            // by Windows.
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture),
                int.Parse(parts[2], CultureInfo.InvariantCulture), int.Parse(parts[3], CultureInfo.InvariantCulture));
            form.WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), parts[4]);
        }

        public void storeFormSettings(Form form)
        {
            // When the form is maximized or minimized, RestoreBounds holds its normal size. That
            // size is stored, so un-maximizing after a restore returns the form to it.
            Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            set("Form|" + form.Name, string.Join(",", bounds.X, bounds.Y, bounds.Width, bounds.Height, form.WindowState));
        }

        public void StoredDoNotShowTeasersSwitchedOn()
        {
            set("DoNotShowTeasers", true.ToString());
        }

        /// <summary>
        /// For example, key("UIItem", 2, "Toolbar") gives "UIItem|2|Toolbar"; with no IDs it gives
        /// "UIItem|2".
        /// </summary>
        private static string key(string kind, int userRole, params string[] ids)
        {
            return string.Join("|", new[] { kind, userRole.ToString(CultureInfo.InvariantCulture) }.Concat(ids));
        }

        private string get(string itemKey)
        {
            // Null both when no item has the key and when the item has no Value attribute.
            lock (m_lock)
                return (string)m_doc.Root.Elements("Item").FirstOrDefault(e => (string)e.Attribute("Key") == itemKey)?.Attribute("Value");
        }

        private void set(string itemKey, string value)
        {
            lock (m_lock)
            {
                // set adds at most one item per key, so the first match is the only one.
                XElement item = m_doc.Root.Elements("Item").FirstOrDefault(e => (string)e.Attribute("Key") == itemKey);
                if (item == null)
                    m_doc.Root.Add(item = new XElement("Item", new XAttribute("Key", itemKey)));
                item.SetAttributeValue("Value", value);
                save();
            }
        }

        private void save()
        {
            // CreateDirectory also succeeds when the folder exists; any error from it or from Save
            // reaches the store method's caller.
            Directory.CreateDirectory(Path.GetDirectoryName(LocalPreferencesFilePath));
            m_doc.Save(LocalPreferencesFilePath);
        }
    }
}
