/*
 * Edits a user settings object through a settings panel without writing to it at once. Each change
 * is cloned into a pending table keyed by setting ID, current() reads that table before the
 * settings object, and commitChanges writes the table back on Apply or on closing with OK.
 * showPage rebuilds the panel for a page from the known setting IDs and the user's own, then adds
 * the page's actions, which raise events or open sub-dialogs. Values those return go through
 * storeSetting into the same pending table. SettingsObject and UserRole have to be set before the
 * dialog loads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SpExec.Common.Profiles;
using SpExec.Common.Profiles.Delivery;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Filtering;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;
using Page = Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsPanel.TreeNodeKeysEnum;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>
    /// The settings dialog. It edits the settings object it is given (a page per group of settings, the items of the page
    /// listed with their values); the actions of a page (updates, recorder, SpeechMike, dictation property choices ...)
    /// are raised as events for the Worklist to carry out. OK and Apply write the changes to the settings object (Cancel
    /// drops them) and leave the saving to the caller.
    /// </summary>
    public class FrmPreferences : FrmBase
    {
        private readonly SettingsPanel m_panel = new SettingsPanel { Dock = DockStyle.Fill };
        /// <summary>
        /// Starts disabled; a staged change or an accepted sub-dialog enables it.
        /// </summary>
        private readonly Button m_apply = new Button { Text = "Apply", Enabled = false };
        /// <summary>
        /// Docked below the panel and shown only on the Filters page.
        /// </summary>
        private readonly FilterDesigner m_filterDesigner = new FilterDesigner { Dock = DockStyle.Bottom, Visible = false };
        /// <summary>
        /// Every ID changed in this dialog. Unlike the pending table it is not cleared by Apply, so
        /// the changed-flag properties cover the dialog's whole life.
        /// </summary>
        private readonly HashSet<string> m_changedIDs = new HashSet<string>();
        // the settings changed in the dialog, written to the settings object by OK and Apply
        private readonly Dictionary<string, SettingItemBase> m_pending = new Dictionary<string, SettingItemBase>();
        /// <summary>
        /// The page requested for the next load; null means General.
        /// </summary>
        private Page? m_pageAtNextShow;
        // the toolbar customizing control is a WPF control: its field has no WPF type, so that the dialog runs without WPF
        private object m_toolbarCustomizingControl;

        public event EventHandler<StringEventArg> SynchronizeDpm;
        public event EventHandler CreateSourceForDpm;
        public event PurgeNowEventHandler PurgeNowButtonClicked;
        public event EditUserDefaultDictationPropertiesEventHandler EditUserDefaultDictationProperties;
        public event Action<RequestDictationPropertiesEventArgs> EditPlayRecUserLabels;
        public event Action<EditRenameByDictationPropertiesEventArgs> EditRenameByDictationProperties;
        public event Action<RequestDictationPropertiesEventArgs> EditCreateFinishedSubfolderPropertiesIDs;
        public event Action<RequestDictationPropertiesEventArgs> EditAutoReusedDictationPropertiesIDs;
        public event Action<RequestDictationPropertiesEventArgs> EditBarcodeTargetPropertiesIDs;
        public event SWUpdaterConfigurationEventHandler CheckDPMUpdateNowButtonClicked;
        public event SWUpdaterConfigurationEventHandler CheckSpeechExecUpdateNowButtonClicked;
        public event EventHandler ConfigureDPMPinCodeButtonClicked;
        public event EventHandler ConfigureDPMPukCodeButtonClicked;
        public event DPMRelatedConfigurationEventHandler DPMRelatedConfiguration;
        public event MasterPassword2AuthorProfileEventHandler MasterPasswordChanged;
        public event EditDictationPropertiesVisibilityAndOrderEventHandler EditDictationPropertiesVisibilityAndOrder;
        public event EditDictationPropertiesVisibilityAndOrderEventHandler EditDictationListColumnsVisibilityAndOrder;
        public event EventHandler ApplyClicked;
        public event SpeechMikeRelatedConfigurationEventHandler SpeechMikeRelatedConfiguration;
        public event LinkLabelLinkClickedEventHandler SoundsAndAudioDevicesPropertiesLinkLabelClicked;
        public event Action DPMDeviceReset;
        public event Func<string, Image> GetTreeNodeImage;
        public event Action<EditProfileEventArgs> EditDeliveryProfile;
        public event Action<EditEmailContentsEventArgs> EditEmailContents;

        public FrmPreferences()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPreferences));
            Text = resources.GetString("$this.Text");
            Size = new Size(760, 520);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // Writes first, so ApplyClicked handlers find the changes in the settings object.
            m_apply.Click += (s, e) => { commitChanges(); ApplyClicked?.Invoke(this, EventArgs.Empty); };
            // Right-to-left flow puts Apply rightmost, then Cancel, with OK leftmost.
            buttons.Controls.AddRange(new Control[] { m_apply, cancel, ok });
            AcceptButton = ok;
            CancelButton = cancel;
            // The filled panel is added first, so it takes the space that the designer and the
            // button row leave.
            Controls.Add(m_panel);
            Controls.Add(m_filterDesigner);
            Controls.Add(buttons);
            // New filters are staged like any other setting, then the page is redrawn so the
            // designer shows the staged value.
            m_filterDesigner.FiltersChanged += filters => { storeSetting(SettingIDs.WL_Filters, filters); showPage(Page.Filters); };
            m_panel.SelectedPageChanged += (s, e) => showPage(m_panel.SelectedPage);
            // The panel raises SettingChanged with the changed item as sender.
            m_panel.SettingChanged += (s, e) => onSettingChanged((SettingItemBase)s);
        }

        /// <summary>
        /// With none set, every page lists no settings.
        /// </summary>
        public Common.UserSettings.UserSettings SettingsObject { get; set; }
        public WorklistAppType AppType { get; set; }
        /// <summary>
        /// Cast to int, it selects the role whose settings are read and written.
        /// </summary>
        public enWorklistUserRoleEnum UserRole { get; set; }
        public bool IsSRLicenseAvailable { get; set; }
        public bool IsDRLicenseAvailable { get; set; }
        public bool IsWebDriveEnabled { get; set; }
        public bool IsTranscriptionServiceEnabled { get; set; }
        public bool IsVoiceRecognitionEnabled { get; set; }
        public bool DPMConfigLocked { get; set; }
        public bool FolderConfigLocked { get; set; }
        public bool PurgeNowEnabled { get; set; }
        public bool IsDpmConnected { get; set; }
        public IDpmAccessor DpmConnectionStatus { get; set; }
        public IWorklistFunctionality WorklistFunctionality { get; set; }
        public System.Windows.Controls.UserControl ToolbarCustomizingControl
        {
            get { return (System.Windows.Controls.UserControl)m_toolbarCustomizingControl; }
            set { m_toolbarCustomizingControl = value; }
        }

        public List<string> EnabledCriteriaPropIdsForDpmSr { get; set; }
        public string ActiveAuthorProfileText { get; set; }
        public GridColumnCollection SelectableColumns { get; set; }
        public string[] SelectableDictPropsForCommandLine { get; set; }
        public VisPropCheckItem[] VisDictationProperties { get; set; }
        public string[] DialupProfiles { get; set; }
        public Dictionary<FolderType, Image> FolderIcons { get; set; }

        public bool ApplyButtonEnabled
        {
            get { return m_apply.Enabled; }
            set { m_apply.Enabled = value; }
        }

        /// <summary>Whether a folder setting changed in this dialog.</summary>
        public bool FolderSettingsChanged
        {
            // The prefix match is ordinal and case-sensitive: an ID starting with FOLDER_ counts,
            // one starting with folder_ does not.
            get { return m_changedIDs.Any(id => id.StartsWith("FOLDER_", StringComparison.Ordinal)); }
        }

        /// <summary>Whether the manual recorder path changed in this dialog.</summary>
        public bool DpmManualPathSettingsChanged
        {
            get { return m_changedIDs.Any(id => id.StartsWith("DPM_MANUAL", StringComparison.Ordinal)); }
        }

        /// <summary>The master password as it stands in the edited settings.</summary>
        public string MasterPassword
        {
            // A staged password wins over the stored one; a missing setting gives an empty string.
            get { return current(SettingIDs.Encr_MasterPassword)?.Value ?? ""; }
        }

        /// <summary>The password of the author profile as it stands in the edited settings; empty when there is no such profile.</summary>
        public string GetAuthorProfilePassword(string authorProfileName)
        {
            // Reads the profile list as edited. Names match ignoring case, and a missing list,
            // profile or password gives an empty string.
            string profiles = current(SettingIDs.Rules_AuthorProfiles)?.Value;
            if (string.IsNullOrEmpty(profiles))
                return string.Empty;
            return (XMLProfileListHelper.fromBase64(profiles).OfType<AuthorProfile>()
                .FirstOrDefault(p => string.Equals(p.Key, authorProfileName, StringComparison.OrdinalIgnoreCase))?.Password) ?? string.Empty;
        }

        /// <summary>
        /// Only OnLoad reads the requested page.
        /// </summary>
        public void SelectNodeAtNextShow(Page page)
        {
            m_pageAtNextShow = page;
        }

        public void selectFiltersAtNextShow()
        {
            m_pageAtNextShow = Page.Filters;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Opens the requested page, else General, and builds it at once.
            m_panel.SelectedPage = m_pageAtNextShow ?? Page.General;
            showPage(m_panel.SelectedPage);
            // Cleared so a later load without a new request opens General.
            m_pageAtNextShow = null;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Base handlers run first and may cancel. Only a close that stands with the OK result
            // writes the staged changes, so Cancel and the close box leave the settings object as
            // Apply last left it.
            if (!e.Cancel && DialogResult == DialogResult.OK)
                commitChanges();
        }

        private void showPage(Page page)
        {
            int role = (int)UserRole;
            // Each listed item is the current value, whether staged or stored.
            SettingItemBase[] items = SettingsObject == null ? new SettingItemBase[0]
                : pageSettingIDs(page, role).Select(current).ToArray();
            // && binds before ||, so the two recorder pages lock when DPMConfigLocked is set and
            // the Folders page locks when FolderConfigLocked is set.
            bool locked = (page == Page.DPM || page == Page.DPM_AdvSettings) && DPMConfigLocked || page == Page.Folders && FolderConfigLocked;
            // Locked pages show clones marked Locked, so the flag never reaches the staged or
            // stored items.
            m_panel.showItems(locked ? items.Select(lockedCopy).ToArray() : items);
            // One new proxy settings object per page build, shared by that page's update checks.
            var proxy = new ProxySettings();
            m_filterDesigner.Visible = page == Page.Filters;
            switch (page)
            {
                case Page.Filters:
                    // The designer gets the filter setting as edited and the columns it may filter
                    // on.
                    m_filterDesigner.show(current(SettingIDs.WL_Filters)?.Value, SelectableColumns);
                    break;
                case Page.General:
                    m_panel.addAction("Check for updates now", () => CheckSpeechExecUpdateNowButtonClicked?.Invoke(new SWUpdaterConfigurationEventArgs(proxy)));
                    m_panel.addAction("Customize toolbar...", customizeToolbar, m_toolbarCustomizingControl != null);
                    // The hidden properties and their order are stored back from the handler's
                    // answer.
                    m_panel.addAction("Dictation properties...", () => editVisibility(EditDictationPropertiesVisibilityAndOrder, SettingIDs.Dict_HiddenDictPropIDs, SettingIDs.Dict_DictPropsOrder));
                    m_panel.addAction("Default properties...", editUserDefaults);
                    // The rename dialog is asked to show a separator; nothing from it is staged
                    // here.
                    m_panel.addAction("Rename by properties...", () => requestProperties(EditRenameByDictationProperties, new EditRenameByDictationPropertiesEventArgs { NeedSeparator = true }));
                    m_panel.addAction("Recorder labels...", () => requestProperties(EditPlayRecUserLabels, new RequestDictationPropertiesEventArgs()));
                    m_panel.addAction("Barcode properties...", () => requestProperties(EditBarcodeTargetPropertiesIDs, new RequestDictationPropertiesEventArgs()));
                    m_panel.addAction("Reused properties...", () => requestProperties(EditAutoReusedDictationPropertiesIDs, new RequestDictationPropertiesEventArgs()));
                    m_panel.addAction("E-mail profile...", editMailProfile);
                    m_panel.addAction("E-mail contents...", editMailContents);
                    break;
                case Page.Folders:
                    m_panel.addAction("Subfolders by properties...", () => requestProperties(EditCreateFinishedSubfolderPropertiesIDs, new RequestDictationPropertiesEventArgs()));
                    // No setting IDs are passed: the column choice goes to the handler and nothing
                    // is staged here.
                    m_panel.addAction("List columns...", () => editVisibility(EditDictationListColumnsVisibilityAndOrder, null, null));
                    m_panel.addAction("Purge now", purgeNow, PurgeNowEnabled);
                    break;
                case Page.DPM:
                case Page.DPM_AdvSettings:
                    // Actions that change the device pass !DPMConfigLocked and those that talk to
                    // the device pass IsDpmConnected; Export and New source pass neither.
                    m_panel.addAction("Configure device...", () => dpm(DPMRelatedConfigurationTypeEnum.ConfigureDevice, true), !DPMConfigLocked);
                    m_panel.addAction("Configuration wizard...", () => dpm(DPMRelatedConfigurationTypeEnum.RunDpmConfigurationWizard, true), !DPMConfigLocked);
                    m_panel.addAction("Import settings...", () => dpm(DPMRelatedConfigurationTypeEnum.ImportDpmSettingsFile, false), !DPMConfigLocked);
                    m_panel.addAction("Export settings...", () => dpm(DPMRelatedConfigurationTypeEnum.ExportDpmSettingsFile, false));
                    m_panel.addAction("PIN...", () => ConfigureDPMPinCodeButtonClicked?.Invoke(this, EventArgs.Empty), IsDpmConnected);
                    m_panel.addAction("PUK...", () => ConfigureDPMPukCodeButtonClicked?.Invoke(this, EventArgs.Empty), IsDpmConnected);
                    m_panel.addAction("Reset device", () => DPMDeviceReset?.Invoke(), IsDpmConnected);
                    m_panel.addAction("Synchronize", () => SynchronizeDpm?.Invoke(this, new StringEventArg(ActiveAuthorProfileText)), IsDpmConnected);
                    m_panel.addAction("New source...", () => CreateSourceForDpm?.Invoke(this, EventArgs.Empty));
                    m_panel.addAction("Check for device updates", () => CheckDPMUpdateNowButtonClicked?.Invoke(new SWUpdaterConfigurationEventArgs(proxy)), IsDpmConnected);
                    break;
                case Page.SpeechMike:
                    m_panel.addAction("Configure SpeechMike...", () => SpeechMikeRelatedConfiguration?.Invoke(new SpeechMikeRelatedConfigurationEventArgs(SpeechMikeRelatedConfigurationTypeEnum.ConfigureSpeechMike)));
                    m_panel.addAction("Reset SpeechMike", () => SpeechMikeRelatedConfiguration?.Invoke(new SpeechMikeRelatedConfigurationEventArgs(SpeechMikeRelatedConfigurationTypeEnum.ResetSpeechMike)));
                    break;
                case Page.FootControl:
                    m_panel.addAction("Configure foot control...", () => SpeechMikeRelatedConfiguration?.Invoke(new SpeechMikeRelatedConfigurationEventArgs(SpeechMikeRelatedConfigurationTypeEnum.ConfigureFootControl)));
                    break;
                case Page.SoundsAndAudioDevices:
                    // The handler gets a click event built here around a new, empty link.
                    m_panel.addAction("Sounds and audio devices...", () => SoundsAndAudioDevicesPropertiesLinkLabelClicked?.Invoke(this, new LinkLabelLinkClickedEventArgs(new LinkLabel.Link())));
                    break;
            }
        }

        /// <summary>The settings a page lists: the known ones and the user's own whose IDs start with one of the page's prefixes.</summary>
        private IEnumerable<SettingID> pageSettingIDs(Page page, int role)
        {
            // Every public static SettingID field of SettingIDs is read by reflection, on each
            // page build.
            IEnumerable<SettingID> known = typeof(SettingIDs).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => f.GetValue(null)).OfType<SettingID>();
            // The user's own item IDs are added and Distinct drops repeats. An ID is kept when it
            // starts with one of the page's prefixes, and the IDs are sorted ordinally, so
            // upper-case IDs come before lower-case ones.
            return known.Concat(SettingsObject.getItemArray(role).Select(i => i.ID)).Distinct()
                .Where(id => SettingsPanel.PagePrefixes[page].Any(p => id.ID.StartsWith(p, StringComparison.Ordinal)))
                .OrderBy(id => id.ID, StringComparer.Ordinal);
        }

        /// <summary>The setting as it stands in the dialog: changed here, else the settings object's.</summary>
        private SettingItemBase current(SettingID id)
        {
            SettingItemBase changed;
            // A staged item is cloned, so the caller can change it without altering the staged
            // copy.
            if (m_pending.TryGetValue(id.ID, out changed))
                return changed.Clone();
            // Otherwise returns the settings object's item for the current role; null when there
            // is no settings object.
            return SettingsObject?.getItem(id, (int)UserRole);
        }

        private void commitChanges()
        {
            // Each staged item is written for the current role, in no set order.
            foreach (SettingItemBase item in m_pending.Values)
                SettingsObject.setItem(item, (int)UserRole);
            // Cleared so a second Apply does not write the same items again; the changed-ID set
            // stays.
            m_pending.Clear();
        }

        private static SettingItemBase lockedCopy(SettingItemBase item)
        {
            SettingItemBase copy = item.Clone();
            copy.Locked = true;
            return copy;
        }

        private void onSettingChanged(SettingItemBase item)
        {
            // The clone is staged under the ID text, so a later change of the same setting
            // replaces it.
            m_pending[item.ID.ID] = item.Clone();
            m_changedIDs.Add(item.ID.ID);
            ApplyButtonEnabled = true;
            // Only a master password change that has a handler goes on to look up the active
            // author profile.
            if (item.ID.ID == SettingIDs.Encr_MasterPassword.ID && MasterPasswordChanged != null)
            {
                string active = current(SettingIDs.Rules_ActiveAuthorProfileName)?.Value;
                string profiles = current(SettingIDs.Rules_AuthorProfiles)?.Value;
                // Profile names match exactly here, unlike in GetAuthorProfilePassword; with no
                // list or no match, the event is not raised.
                AuthorProfile profile = string.IsNullOrEmpty(profiles) ? null
                    : XMLProfileListHelper.fromBase64(profiles).OfType<AuthorProfile>().FirstOrDefault(p => p.Key == active);
                // The handler gets the profile and the new password value.
                if (profile != null)
                    MasterPasswordChanged(profile, item.Value);
            }
        }

        /// <summary>Shows the toolbar customizing control in a window of its own; its changes go to the toolbar and enable Apply.</summary>
        private void customizeToolbar()
        {
            System.Windows.Controls.UserControl control = ToolbarCustomizingControl;
            // When the control's data context can report changes, each change enables Apply.
            var modifier = control.DataContext as Core.Interfaces.ISettingModifier;
            EventHandler changed = (s, e) => ApplyButtonEnabled = true;
            if (modifier != null)
                modifier.SettingChanged += changed;
            // An ElementHost embeds the WPF control in the WinForms window.
            var host = new System.Windows.Forms.Integration.ElementHost { Dock = DockStyle.Fill, Child = control };
            using (var window = new Form { Text = "Customize toolbar", Size = new Size(640, 480), StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, MinimizeBox = false })
            {
                window.Controls.Add(host);
                window.ShowDialog(this);
                // The control is detached before the window is disposed, and the host with it, so
                // the control can be hosted again.
                host.Child = null;
            }
            // The handler is removed so that repeated opens do not stack more of them.
            if (modifier != null)
                modifier.SettingChanged -= changed;
        }

        /// <summary>Purges with the purge settings as they stand: the common ones for both folders, else each folder's own.</summary>
        private void purgeNow()
        {
            // Nothing is read when no handler listens.
            if (PurgeNowButtonClicked == null)
                return;
            if (flag(SettingIDs.WL_PurgeByCommonSetts))
            {
                bool all = flag(SettingIDs.WL_PurgingAllFoldersEnable);
                bool keepDocs = flag(SettingIDs.WL_DoNotPurgeAttachedDocuments);
                // Common settings give both folders the same values, e.g. 30 purging days for both
                // archive and backup; the all-folders flag enables both.
                PurgeNowButtonClicked(all, number(SettingIDs.WL_PurgingDays), keepDocs, all, number(SettingIDs.WL_PurgingDays), keepDocs);
            }
            else
            {
                // Otherwise each folder gets its own enable, days and keep-documents settings,
                // archive first, then backup.
                PurgeNowButtonClicked(flag(SettingIDs.WL_PurgeArchiveFolder), number(SettingIDs.WL_PurgeArchiveDays), flag(SettingIDs.WL_PurgeArchiveKeepDocs),
                    flag(SettingIDs.WL_PurgeBackupFolder), number(SettingIDs.WL_PurgeBackupDays), flag(SettingIDs.WL_PurgeBackupKeepDocs));
            }
        }

        private bool flag(SettingID id)
        {
            // The setting must be a BoolSettingItem, or the cast throws InvalidCastException.
            return ((BoolSettingItem)current(id)).BoolValue;
        }

        private int number(SettingID id)
        {
            // Likewise, the setting must be an IntSettingItem.
            return ((IntSettingItem)current(id)).IntValue;
        }

        private void dpm(DPMRelatedConfigurationTypeEnum type, bool needDevice)
        {
            // The advanced page asks for its general settings page; other pages pass Unknown.
            DPMRelatedConfiguration?.Invoke(new DPMRelatedConfigurationEventArgs(type,
                m_panel.SelectedPage == Page.DPM_AdvSettings ? DPMAdvancedSettingsPage.GeneralSettingsPage : DPMAdvancedSettingsPage.Unknown, needDevice));
        }

        private void requestProperties<T>(Action<T> handler, T e) where T : RequestDictationPropertiesEventArgs
        {
            // The handler works on the arguments itself. Nothing is staged here, and Apply is
            // enabled unless the handler cancels.
            if (handler == null)
                return;
            handler(e);
            if (!e.Cancel)
                ApplyButtonEnabled = true;
        }

        private void editVisibility(EditDictationPropertiesVisibilityAndOrderEventHandler handler, SettingID hiddenID, SettingID orderID)
        {
            if (handler == null)
                return;
            // A null ID sends an empty string, and so does a missing setting.
            var e = new EditDictationPropertiesVisibilityAndOrderEventArgs
            {
                HiddenProperties = hiddenID == null ? "" : current(hiddenID)?.Value ?? "",
                PropertiesOrder = orderID == null ? "" : current(orderID)?.Value ?? "",
                GridColumns = SelectableColumns
            };
            handler(e);
            // With a cancel, or with no hidden-properties ID (the list columns action), nothing is
            // staged.
            if (e.Cancel || hiddenID == null)
                return;
            storeSetting(hiddenID, e.HiddenProperties);
            storeSetting(orderID, e.PropertiesOrder);
        }

        /// <summary>
        /// Edits the e-mail profile that a finished dictation is sent with. A user without one makes it here: a new, not yet
        /// configured SMTP profile (the kind that sends without a mail program), which becomes the active profile of the
        /// delivery settings that name none.
        /// </summary>
        private void editMailProfile()
        {
            // The list and the active profile are read from the edited settings before the handler
            // check.
            ProfileCollection profiles = mailProfiles();
            EMailProfileBase profile = activeMailProfile(profiles);
            if (EditDeliveryProfile == null)
                return;
            if (profile == null)
            {
                string name = current(SettingIDs.Dict_ActiveMailProfileIDWhenDictFinished)?.Value;
                // The name comes from the active profile ID setting, else E-mail is used. E.g.
                // with that setting empty and no profiles, a new SMTP profile named E-mail is
                // added to the list.
                profile = new SMTPProfile { ProfileName = string.IsNullOrEmpty(name) ? "E-mail" : name };
                profiles.Add(profile);
            }
            var e = new EditProfileEventArgs { Profile = profile };
            EditDeliveryProfile(e);
            if (e.Cancel)
                return;
            // The whole list is serialized back, with the new or edited profile in it.
            storeSetting(SettingIDs.WL_EMailProfiles, XMLProfileListHelper.toBase64(profiles));
            foreach (SettingID active in new[] { SettingIDs.Dict_ActiveMailProfileIDWhenDictFinished, SettingIDs.ManDel_ActiveMailProfileID })
            {
                // Only an active profile setting that is still empty is pointed at this profile's
                // key, so a profile already chosen is kept.
                if (string.IsNullOrEmpty(current(active)?.Value))
                    storeSetting(active, profile.Key);
            }
        }

        /// <summary>Edits the preset contents of the e-mail that a finished dictation is sent with.</summary>
        private void editMailContents()
        {
            if (EditEmailContents == null || SettingsObject == null)
                return;
            // A flag counts as set only when its text is exactly true.
            var e = new EditEmailContentsEventArgs
            {
                ActiveMailProfile = activeMailProfile(mailProfiles()),
                ActiveMailProfileName = current(SettingIDs.Dict_ActiveMailProfileIDWhenDictFinished)?.Value,
                MailContentsXML = current(SettingIDs.Dict_MailContentsXMLWhenDictFinished)?.Value,
                AlwaysDisplayMailDialog = current(SettingIDs.Dict_AlwaysDisplayMailDialogWhenDictFinished)?.Value == "true",
                QuickSend = current(SettingIDs.Del_EmailUseQuickSend)?.Value == "true"
            };
            EditEmailContents(e);
            if (e.Cancel)
                return;
            // Only the contents and the always-display flag are staged; the quick send value is
            // passed in but not stored back.
            storeSetting(SettingIDs.Dict_MailContentsXMLWhenDictFinished, e.MailContentsXML);
            storeSetting(SettingIDs.Dict_AlwaysDisplayMailDialogWhenDictFinished, e.AlwaysDisplayMailDialog ? "true" : "false");
        }

        private ProfileCollection mailProfiles()
        {
            string stored = current(SettingIDs.WL_EMailProfiles)?.Value;
            // A missing or empty setting gives a new empty collection.
            return string.IsNullOrEmpty(stored) ? new ProfileCollection() : XMLProfileListHelper.fromBase64(stored);
        }

        private EMailProfileBase activeMailProfile(ProfileCollection profiles)
        {
            string active = current(SettingIDs.Dict_ActiveMailProfileIDWhenDictFinished)?.Value;
            // Profile keys match the active ID ignoring case; the result is null when none
            // matches.
            return profiles.OfType<EMailProfileBase>().FirstOrDefault(p => string.Equals(p.Key, active, StringComparison.OrdinalIgnoreCase));
        }

        private void storeSetting(SettingID id, string newValue)
        {
            // Clones the current item so that neither the staged nor the stored one changes in
            // place; a null value becomes empty text.
            SettingItemBase item = current(id).Clone();
            item.Value = newValue ?? "";
            // Staging through onSettingChanged records the ID, enables Apply and runs the master
            // password check.
            onSettingChanged(item);
        }

        private void editUserDefaults()
        {
            string active = current(SettingIDs.Rules_ActiveAuthorProfileName)?.Value;
            var e = new EditUserDefaultDictationPropertiesEventArgs { AuthorProfileName = active };
            // The active author profile name is passed in, and Apply is enabled unless the handler
            // cancels.
            EditUserDefaultDictationProperties?.Invoke(e);
            if (!e.Cancel)
                ApplyButtonEnabled = true;
        }
    }
}
