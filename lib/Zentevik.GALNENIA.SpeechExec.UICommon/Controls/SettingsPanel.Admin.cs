/*
 * Drives the settings panel in administrator mode against one role's settings.
 * transferSettingsToControls copies the role's items into a case-insensitive working map and shows
 * the selected page. From then on, each page change lists the working items whose IDs start with
 * that page's prefixes and adds the page's action buttons. An action raises one of the panel's
 * events with the current working values and, unless the handler cancels, stores the answers in
 * the map; the first edit of a setting pulls its item from the settings object. Nothing reaches
 * the settings object before transferSettingsFromControls, and the validators check folders and
 * schedules ahead of that call.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SpExec.Common.Profiles;
using SpExec.Common.Profiles.Delivery;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings.Datasets;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>
    /// The panel on its own, as the administrator's wizard uses it: it edits a settings file (<see cref="SettingsObject"/>)
    /// for one role. Edits and the page actions' results stay in working copies until <see cref="transferSettingsFromControls"/>
    /// writes the changed ones to the settings object.
    /// </summary>
    public partial class SettingsPanel
    {
        /// <summary>The tab pages inside a page.</summary>
        public enum SelectableTabPage
        {
            Settings
        }

        /// <summary>The setting ID prefixes of the items each page lists.</summary>
        internal static readonly Dictionary<TreeNodeKeysEnum, string[]> PagePrefixes = new Dictionary<TreeNodeKeysEnum, string[]>
        {
            { TreeNodeKeysEnum.General, new[] { "WL_", "USER_", "NEW_", "NOTIF_", "LIST_", "UPD_", "ENCR_", "RULES_" } },
            { TreeNodeKeysEnum.Folders, new[] { "FOLDER_", "DEL_", "DELETED_", "AUTO_", "MAN_" } },
            { TreeNodeKeysEnum.Filters, new[] { "WL_FILTERS" } },
            { TreeNodeKeysEnum.DPM, new[] { "DPM_" } },
            { TreeNodeKeysEnum.DPM_AdvSettings, new[] { "DPM_" } },
            { TreeNodeKeysEnum.FootControl, new[] { "FOOT_" } },
            { TreeNodeKeysEnum.SpeechMike, new[] { "SPEECH_", "BAR_" } },
            { TreeNodeKeysEnum.SoundsAndAudioDevices, new[] { "AUDIO_", "PR_" } },
            { TreeNodeKeysEnum.SR, new[] { "SR_" } },
            { TreeNodeKeysEnum.SR_DragonAndSpeechLive, new[] { "SR_" } },
            { TreeNodeKeysEnum.SR_Troubleshooting, new[] { "SR_" } },
            { TreeNodeKeysEnum.DeliverySpeechAirDownload, new[] { "WEB_", "DICT_" } },
            { TreeNodeKeysEnum.DeliverySpeechOneDeviceConfig, new[] { "ENTERPRISE_" } },
        };

        /// <summary>
        /// Working copies keyed by the setting ID string, ignoring case; a later item with the same
        /// ID replaces an earlier one.
        /// </summary>
        private readonly Dictionary<string, SettingItemBase> m_work = new Dictionary<string, SettingItemBase>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Set once the page-change handler is attached, so repeated loads don't attach it again
        /// and showAdminPage runs once per change.
        /// </summary>
        private bool m_adminPagesHooked;

        /// <summary>
        /// The events below are raised by the page actions. When an action's event has no handler,
        /// that action does nothing.
        /// </summary>
        public event EditUserDefaultDictationPropertiesEventHandler EditUserDefaultDictationProperties;
        public event EditDictationPropertiesVisibilityAndOrderEventHandler EditDictationPropertiesVisibilityAndOrder;
        public event EditDictationPropertiesVisibilityAndOrderEventHandler EditDictationListColumnsVisibilityAndOrder;
        public event Action<EditRenameByDictationPropertiesEventArgs> EditRenameByDictationProperties;
        public event Action<RequestDictationPropertiesEventArgs> EditPlayRecUserLabels;
        public event Action<RequestDictationPropertiesEventArgs> EditAutoReusedDictationPropertiesIDs;
        public event Action<RequestDictationPropertiesEventArgs> EditCreateFinishedSubfolderPropertiesIDs;
        public event Action<RequestDictationPropertiesEventArgs> EditBarcodeTargetPropertiesIDs;
        public event Action<EditProfileEventArgs> EditDeliveryProfile;
        public event Action<EditEmailContentsEventArgs> EditEmailContents;
        public event EventHandler CheckDPMUpdateNowButtonClicked;
        public event EventHandler CheckSpeechExecUpdateNowButtonClicked;
        public event LinkLabelLinkClickedEventHandler SoundsAndAudioDevicesPropertiesLinkLabelClicked;

        /// <summary>
        /// When this is null, transfers do nothing, pages list no actions, and the folder checks
        /// see no folders.
        /// </summary>
        public SettingsBase SettingsObject { get; set; }
        public SettingsWorkingStyleEnum WorkingStyle { get; set; }
        public SelectableTabPage SelectedTabPageInNode { get; set; }
        public enOperatingMode OperatingMode { get; set; }
        public WorklistAppType AppType { get; set; }
        public enWorklistUserRoleEnum UserRole { get; set; }
        public bool IsSRLicenseAvailable { get; set; }
        public bool IsDpmConnected { get; set; }
        public bool PurgeNowEnabled { get; set; }
        public IDpmAccessor DpmConnectionStatus { get; set; }
        public IWorklistFunctionality WorklistFunctionality { get; set; }
        public StringCollection RelationshipFolderIDs { get; set; }
        public List<string> EnabledCriteriaPropIdsForDpmSr { get; set; }
        public string[] DialupProfiles { get; set; }
        /// <summary>
        /// Columns offered by the dictation properties editor; SelectableDictListColumns serves the
        /// list columns editor in the same way.
        /// </summary>
        public GridColumnCollection SelectableColumns { get; set; }
        public GridColumnCollection SelectableDictListColumns { get; set; }
        public VisPropCheckItem[] VisDictationProperties { get; set; }
        public string[] SelectableDictPropsForCommandLine { get; set; }
        public Dictionary<FolderType, Image> FolderIcons { get; set; }

        /// <summary>The key (name) of the selected page; a key that names no page is ignored.</summary>
        public string SelectedTreeNodeKey
        {
            get { return SelectedPage.ToString(); }
            set
            {
                TreeNodeKeysEnum page;
                // The generic Enum.TryParse matches names case-sensitively, so "general" selects
                // no page and leaves the selection unchanged.
                if (Enum.TryParse(value, out page))
                    SelectedPage = page;
            }
        }

        private int role
        {
            // The role as the integer that the settings object takes for its per-role lookups.
            get { return (int)UserRole; }
        }

        /// <summary>Forgets the settings object and the edits, as when the role changes.</summary>
        public void ResetInAdminMode()
        {
            SettingsObject = null;
            resetAdminDefaultableControls();
        }

        /// <summary>Forgets the working copies of the settings and clears the page.</summary>
        public void resetAdminDefaultableControls()
        {
            m_work.Clear();
            // An empty array clears the listed items.
            showItems(new SettingItemBase[0]);
        }

        /// <summary>Takes working copies of the role's settings from the settings object and shows the selected page.</summary>
        public void transferSettingsToControls()
        {
            // Any earlier edits are dropped, because the map is rebuilt from the settings object
            // on each call.
            m_work.Clear();
            if (SettingsObject != null)
            {
                foreach (SettingItemBase item in SettingsObject.getItemArray(role))
                    m_work[item.ID.ID] = item;
            }
            if (!m_adminPagesHooked)
            {
                m_adminPagesHooked = true;
                SelectedPageChanged += (s, e) => showAdminPage();
            }
            // Shows the current page now, without waiting for a page change.
            showAdminPage();
        }

        /// <summary>Writes each working copy whose value or lock differs from the settings object's to it.</summary>
        public void transferSettingsFromControls()
        {
            if (SettingsObject == null)
                return;
            foreach (SettingItemBase item in m_work.Values)
            {
                SettingItemBase stored = SettingsObject.getItem(item.ID, role);
                // String inequality compares the text, so a copy whose value and lock both match
                // is skipped. Only settings that differ are written back for this role.
                if (stored.Value != item.Value || stored.Locked != item.Locked)
                    SettingsObject.setItem(item, role);
            }
        }

        /// <summary>Locks all settings of the role, so that the user can't change them.</summary>
        public void LockAllLockableControls()
        {
            // Only the working copies change here; the locks reach the settings object at the next
            // transferSettingsFromControls.
            foreach (SettingItemBase item in m_work.Values)
                item.Locked = true;
            showAdminPage();
        }

        public void selectFirstTreeNode()
        {
            // Sets the page and also shows it directly, so the list is current even if the page
            // was already General.
            SelectedPage = TreeNodeKeysEnum.General;
            showAdminPage();
        }

        /// <summary>Every folder of the role has a name.</summary>
        public bool ValidateFolderNames()
        {
            // With no settings object there are no folders, and All over an empty sequence gives
            // true.
            return folders().All(f => !string.IsNullOrWhiteSpace(f.DisplayName));
        }

        /// <summary>
        /// Every adaptation schedule of the role (a setting whose ID starts with SR_ADAPTATION_SCHEDULE, its value the days
        /// of the week it runs on, separated by commas) names at least one day.
        /// </summary>
        public bool ValidateAdaptationSchedules()
        {
            string[] days = Enum.GetNames(typeof(DayOfWeek));
            // Example: "Monday, Friday" splits into "Monday" and " Friday", which match the day
            // names once trimmed and compared ignoring case, so the schedule passes. An empty
            // value splits into one empty entry and fails. With no schedule settings at all, the
            // check passes.
            return m_work.Values.Where(i => i.ID.ID.StartsWith("SR_ADAPTATION_SCHEDULE", StringComparison.OrdinalIgnoreCase))
                .All(i => i.Value.Split(',').Any(d => days.Contains(d.Trim(), StringComparer.OrdinalIgnoreCase)));
        }

        /// <summary>The folders of the role (name and path) whose path is empty or holds characters a path can't hold.</summary>
        public KeyValuePair<string, string>[] ValidateNotTransferredFolderSettings()
        {
            char[] invalid = Path.GetInvalidPathChars();
            // Placeholders are removed first, so only the literal rest of each path is checked
            // against the invalid path characters; a blank path is reported without that check.
            return folders()
                .Where(f => string.IsNullOrWhiteSpace(f.Path) || VariableList.removeAllPlaceholdersFromPath(f.Path).IndexOfAny(invalid) >= 0)
                .Select(f => new KeyValuePair<string, string>(f.DisplayName, f.Path)).ToArray();
        }

        private FolderItem[] folders()
        {
            // Null folder entries are dropped before any check sees them.
            return SettingsObject == null ? new FolderItem[0] : SettingsObject.getFolderItems(role).Where(f => f != null).ToArray();
        }

        private void showAdminPage()
        {
            TreeNodeKeysEnum page = SelectedPage;
            // The prefix match is ordinal and case-sensitive. Pages can overlap: WL_FILTERS shows
            // under both General (through WL_) and Filters, and both DPM pages list every DPM_
            // item. Items are sorted by ID in ordinal order.
            showItems(m_work.Values.Where(i => PagePrefixes[page].Any(p => i.ID.ID.StartsWith(p, StringComparison.Ordinal)))
                .OrderBy(i => i.ID.ID, StringComparer.Ordinal).ToArray());
            // The actions below read and write through the settings object, so without one the
            // page only lists the items.
            if (SettingsObject == null)
                return;
            switch (page)
            {
                case TreeNodeKeysEnum.General:
                    // Each addAction pairs a caption with what a click runs. The update and device
                    // buttons only raise their events and store nothing.
                    addAction("Check for updates now", () => CheckSpeechExecUpdateNowButtonClicked?.Invoke(this, EventArgs.Empty));
                    addAction("Dictation properties...", () => editVisibility(EditDictationPropertiesVisibilityAndOrder, SettingIDs.Dict_HiddenDictPropIDs, SettingIDs.Dict_DictPropsOrder, SelectableColumns));
                    addAction("Default properties...", editUserDefaults);
                    addAction("Rename by properties...", editRenameBy);
                    addAction("Recorder labels...", () => requestIDs(EditPlayRecUserLabels, SettingIDs.PR_UserLabelIDs));
                    addAction("Barcode properties...", () => requestIDs(EditBarcodeTargetPropertiesIDs, SettingIDs.BarCode_ScanToPropertyIDs));
                    addAction("Reused properties...", () => requestIDs(EditAutoReusedDictationPropertiesIDs, SettingIDs.Dict_AutoReusePreviousDictPropIDs));
                    addAction("E-mail profile...", editMailProfile);
                    addAction("E-mail contents...", editMailContents);
                    break;
                case TreeNodeKeysEnum.Folders:
                    addAction("Subfolders by properties...", () => requestIDs(EditCreateFinishedSubfolderPropertiesIDs, SettingIDs.Rules_CreateFinishSubfolderByDictPropertyIDs));
                    addAction("List columns...", () => editVisibility(EditDictationListColumnsVisibilityAndOrder, SettingIDs.WL_HiddenDictationListColumnIDs, SettingIDs.WL_DictationListColumnsOrder, SelectableDictListColumns));
                    break;
                case TreeNodeKeysEnum.DPM:
                case TreeNodeKeysEnum.DPM_AdvSettings:
                    addAction("Check for device updates", () => CheckDPMUpdateNowButtonClicked?.Invoke(this, EventArgs.Empty));
                    break;
                case TreeNodeKeysEnum.SoundsAndAudioDevices:
                    addAction("Sounds and audio devices...", () => SoundsAndAudioDevicesPropertiesLinkLabelClicked?.Invoke(this, new LinkLabelLinkClickedEventArgs(new LinkLabel.Link())));
                    break;
            }
        }

        /// <summary>The working value of the setting (the settings object's when there is no working copy).</summary>
        private string value(SettingID id)
        {
            SettingItemBase item;
            // Reading doesn't create a working copy; only store does. The fallback needs a
            // settings object, which showAdminPage guarantees before offering any action.
            return m_work.TryGetValue(id.ID, out item) ? item.Value : SettingsObject.getItem(id, role).Value;
        }

        private void store(SettingID id, string newValue)
        {
            SettingItemBase item;
            // On the first edit, the settings object's item becomes the working copy, so later
            // reads and transferSettingsFromControls see the new value.
            if (!m_work.TryGetValue(id.ID, out item))
                m_work[id.ID] = item = SettingsObject.getItem(id, role);
            // A null answer is stored as an empty string.
            item.Value = newValue ?? "";
        }

        private void requestIDs(Action<RequestDictationPropertiesEventArgs> handler, SettingID id)
        {
            // Without a handler, nothing changes and the page isn't redrawn.
            if (handler == null)
                return;
            var e = new RequestDictationPropertiesEventArgs { DictPropIDs = value(id) };
            handler(e);
            // A canceled request keeps the old value, but the page is redrawn either way.
            if (!e.Cancel)
                store(id, e.DictPropIDs);
            showAdminPage();
        }

        private void editRenameBy()
        {
            if (EditRenameByDictationProperties == null)
                return;
            // NeedSeparator asks the handler to edit the separator along with the property IDs;
            // both are stored after an edit that isn't canceled.
            var e = new EditRenameByDictationPropertiesEventArgs
            {
                NeedSeparator = true,
                DictPropIDs = value(SettingIDs.Dict_RenameNewDictFilenameDictPropIDs),
                Separator = value(SettingIDs.Dict_RenameNewDictFilenameSeparator)
            };
            EditRenameByDictationProperties(e);
            if (e.Cancel)
                return;
            store(SettingIDs.Dict_RenameNewDictFilenameDictPropIDs, e.DictPropIDs);
            store(SettingIDs.Dict_RenameNewDictFilenameSeparator, e.Separator);
            // Redraws the page so the listed items show the stored values.
            showAdminPage();
        }

        private void editVisibility(EditDictationPropertiesVisibilityAndOrderEventHandler handler, SettingID hiddenID, SettingID orderID, GridColumnCollection columns)
        {
            if (handler == null)
                return;
            var e = new EditDictationPropertiesVisibilityAndOrderEventArgs
            {
                HiddenProperties = value(hiddenID),
                PropertiesOrder = value(orderID),
                GridColumns = columns
            };
            handler(e);
            if (e.Cancel)
                return;
            // The hidden list and the order are written as a pair, never one without the other.
            store(hiddenID, e.HiddenProperties);
            store(orderID, e.PropertiesOrder);
            showAdminPage();
        }

        /// <summary>Edits the default dictation properties of the active author profile.</summary>
        private void editUserDefaults()
        {
            // profileList decodes a fresh collection on each call, so edits to its profiles last
            // only once the collection is encoded again and stored.
            ProfileCollection profiles = profileList(SettingIDs.Rules_AuthorProfiles);
            string active = value(SettingIDs.Rules_ActiveAuthorProfileName);
            // The active profile name is matched to the profile keys ignoring case. No match, or
            // no handler, means nothing happens.
            AuthorProfile profile = profiles.OfType<AuthorProfile>().FirstOrDefault(p => string.Equals(p.Key, active, StringComparison.OrdinalIgnoreCase));
            if (profile == null || EditUserDefaultDictationProperties == null)
                return;
            var e = new EditUserDefaultDictationPropertiesEventArgs { AuthorProfileName = profile.Key, Base64String = profile.DefaultDictationProperties };
            EditUserDefaultDictationProperties(e);
            if (e.Cancel)
                return;
            profile.DefaultDictationProperties = e.Base64String;
            // The whole author profile list is stored again, now holding the one changed profile.
            store(SettingIDs.Rules_AuthorProfiles, XMLProfileListHelper.toBase64(profiles));
        }

        /// <summary>Edits the e-mail profile that a finished dictation is sent with.</summary>
        private void editMailProfile()
        {
            ProfileCollection profiles = profileList(SettingIDs.WL_EMailProfiles);
            // The profile that finished dictations are mailed with, taken from the decoded
            // collection.
            ProfileBase profile = activeMailProfile(profiles);
            if (profile == null || EditDeliveryProfile == null)
                return;
            var e = new EditProfileEventArgs { Profile = profile };
            EditDeliveryProfile(e);
            // The handler edits the profile object in place; because that object belongs to
            // profiles, encoding the collection again keeps the change.
            if (!e.Cancel)
                store(SettingIDs.WL_EMailProfiles, XMLProfileListHelper.toBase64(profiles));
        }

        /// <summary>Edits the preset contents of the e-mail that a finished dictation is sent with.</summary>
        private void editMailContents()
        {
            if (EditEmailContents == null)
                return;
            var e = new EditEmailContentsEventArgs
            {
                ActiveMailProfile = activeMailProfile(profileList(SettingIDs.WL_EMailProfiles)),
                ActiveMailProfileName = value(SettingIDs.Dict_ActiveMailProfileIDWhenDictFinished),
                MailContentsXML = value(SettingIDs.Dict_MailContentsXMLWhenDictFinished),
                AlwaysDisplayMailDialog = value(SettingIDs.Dict_AlwaysDisplayMailDialogWhenDictFinished) == "true",
                QuickSend = value(SettingIDs.Del_EmailUseQuickSend) == "true"
            };
            EditEmailContents(e);
            if (e.Cancel)
                return;
            // Only the contents and the always-display flag are written back. The profile name and
            // QuickSend go to the handler alone.
            store(SettingIDs.Dict_MailContentsXMLWhenDictFinished, e.MailContentsXML);
            store(SettingIDs.Dict_AlwaysDisplayMailDialogWhenDictFinished, e.AlwaysDisplayMailDialog ? "true" : "false");
            showAdminPage();
        }

        private EMailProfileBase activeMailProfile(ProfileCollection profiles)
        {
            string active = value(SettingIDs.Dict_ActiveMailProfileIDWhenDictFinished);
            // Null when the stored ID names no profile of the e-mail kind.
            return profiles.OfType<EMailProfileBase>().FirstOrDefault(p => string.Equals(p.Key, active, StringComparison.OrdinalIgnoreCase));
        }

        private ProfileCollection profileList(SettingID id)
        {
            string stored = value(id);
            // An empty setting gives an empty collection instead of being decoded.
            return string.IsNullOrEmpty(stored) ? new ProfileCollection() : XMLProfileListHelper.fromBase64(stored);
        }
    }
}
