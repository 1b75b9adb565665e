using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.LocalCache;

using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    /// <summary>Holds the SpeechDrive client settings of the running application (the Worklist loads and saves them).</summary>
    public class WebDriveSettingsController
    {
        private const string SpeechDriveRegistryKey = @"SOFTWARE\Zentevik Speech\SpeechExec\SpeechDrive";

        public virtual DSAPPSETTINGS Settings { get; set; }

        /// <summary>Raised after settings were loaded or changed: the Worklist stores them and updates its tools.</summary>
        public virtual event Action<SELiveClientSettingsChangedEventArgs> SELiveClientSettingsChanged;

        public virtual event Func<bool> ChangeAccountDialogDisplayed;
        public virtual event Action ChangeAccountDialogClosed;
        public virtual event Func<bool> PreviewSwitchingOffWebDrive;
        public virtual event Func<bool> PreviewChangingUser;

        /// <summary>Set by the settings dialog when the user asked to open the Dragon and SpeechLive settings.</summary>
        public virtual bool OpenDragonAndSpeechLive { get; set; }

        public virtual void Initialize(MainController mainController)
        {
            Trace.LogEnter("WebDriveSettingsController", "Initialize");
            mainController.UserSettingsRetrieved += (subscriptionId, user, transcriptionService, ndevSr) =>
            {
                if (Settings == null)
                    return;
                if (transcriptionService != null)
                {
                    Settings.APPSETTINGS.SetSettingValue("WebDrive_TranscriptionServiceEnabledInAccount", transcriptionService.IsTranscriptionServiceEnabled);
                    Settings.APPSETTINGS.SetSettingValue("WebDrive_MultiSpeakerTranscriptionEnabledInAccount", transcriptionService.IsMultiSpeakerTranscriptionEnabled);
                }
                if (user != null && user.FolderConfiguration != null && SetLiveFolders(Settings, subscriptionId, user.FolderConfiguration.Folders))
                    OnSettingsChanged();
            };
        }

        /// <summary>
        /// Keeps the subscription's LIVEFOLDERS rows in step with the server's folder list: new folders are added, gone ones
        /// removed, the type of the others updated (their names and visibility stay as the user set them). Returns whether a row changed.
        /// </summary>
        public static bool SetLiveFolders(DSAPPSETTINGS settings, int subscriptionId, WebDriveServer.WebDriveFolder[] folders)
        {
            bool changed = false;
            foreach (var row in settings.LIVEFOLDERS.Where(r => r.SubscriptionID == subscriptionId && folders.All(f => f.FolderId != r.FolderID)).ToList())
            {
                row.Delete();
                changed = true;
            }
            foreach (var folder in folders)
            {
                int type = (int)GetWebDriveFolderType(folder.FolderType);
                var row = settings.LIVEFOLDERS.FirstOrDefault(r => r.RowState != System.Data.DataRowState.Deleted && r.SubscriptionID == subscriptionId && r.FolderID == folder.FolderId);
                if (row == null)
                    settings.LIVEFOLDERS.AddLIVEFOLDERSRow(subscriptionId, folder.FolderId, type, folder.GetFriendlyName());
                else if (row.FolderTypeForCurrentUser != type)
                    row.FolderTypeForCurrentUser = type;
                else
                    continue;
                changed = true;
            }
            settings.LIVEFOLDERS.AcceptChanges();
            return changed;
        }

        /// <summary>
        /// The server's folder types as the folder tree knows them. The tree holds no mapping of its own: this is the plainest
        /// the names give (Inbox and Priority hold pending jobs, Development the suspended ones, DevelopmentJobs the finished ones).
        /// </summary>
        private static WebDriveFolderTypes GetWebDriveFolderType(WebDriveServer.UserFolderType folderType)
        {
            switch (folderType)
            {
                case WebDriveServer.UserFolderType.Inbox:
                case WebDriveServer.UserFolderType.Priority:
                    return WebDriveFolderTypes.Pending;
                case WebDriveServer.UserFolderType.Development:
                    return WebDriveFolderTypes.TodoSuspended;
                case WebDriveServer.UserFolderType.DevelopmentJobs:
                    return WebDriveFolderTypes.TodoFinish;
                case WebDriveServer.UserFolderType.Archived:
                    return WebDriveFolderTypes.Archive;
                default:
                    return WebDriveFolderTypes.Generic;
            }
        }

        /// <summary>Takes the settings as the current ones and tells the listeners.</summary>
        public virtual void LoadSettings(DSAPPSETTINGS settings)
        {
            Trace.LogEnter("WebDriveSettingsController", "LoadSettings");
            Settings = settings ?? new DSAPPSETTINGS();
            OnSettingsChanged();
        }

        public virtual bool IsWebDriveEnabled
        {
            get { return Settings != null && Settings.APPSETTINGS.GetSettingValue("WebDrive_UseWebDrive", false); }
        }

        public virtual bool IsTranscriptionServiceEnabled
        {
            get { return IsWebDriveEnabled && Settings.APPSETTINGS.GetSettingValue("WebDrive_UseTranscriptionService", false); }
        }

        public virtual bool IsVoiceRecognitionEnabled
        {
            get { return IsWebDriveEnabled && Settings.APPSETTINGS.GetSettingValue("WebDrive_UseVoiceRecognition", false); }
        }

        public virtual bool IsMultiSpeakersTranscriptionAvailable
        {
            get { return IsWebDriveEnabled && Settings.APPSETTINGS.GetSettingValue("WebDrive_MultiSpeakerTranscriptionEnabledInAccount", false); }
        }

        public virtual bool FirstArchiveFolderRefreshCompleted
        {
            get { return Settings != null && Settings.APPSETTINGS.GetSettingValue("WebDrive_FirstArchiveFolderRefreshCompleted", false); }
            set { Settings.APPSETTINGS.SetSettingValue("WebDrive_FirstArchiveFolderRefreshCompleted", value); }
        }

        public virtual bool IsAutoRefreshArchiveFolderEnabled
        {
            get { return Settings != null && Settings.APPSETTINGS.GetSettingValue("WebDrive_AutoRefreshArchiveFolder", false); }
        }

        public virtual bool IsRefreshWhileWorkingEnabled
        {
            get { return Settings != null && Settings.APPSETTINGS.GetSettingValue("WebDrive_RefreshWhileWorking", false); }
        }

        /// <summary>The folder refresh interval that the registry value SpeechDriveFolderRefreshIntervalSeconds sets, or -1 without one.</summary>
        public virtual int GetSpeechDriveFolderRefreshIntervalSecondsFromRegistry()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(SpeechDriveRegistryKey))
            {
                object value = key == null ? null : key.GetValue("SpeechDriveFolderRefreshIntervalSeconds");
                int seconds;
                return value != null && int.TryParse(value.ToString(), out seconds) ? seconds : -1;
            }
        }

        /// <summary>The local path of the first folder of this type in the current subscription, or null.</summary>
        public virtual string GetSELiveFolderPath(WebDriveFolderTypes folderType)
        {
            return GetSELiveFolderPaths(folderType).FirstOrDefault();
        }

        public virtual List<string> GetSELiveFolderPaths(WebDriveFolderTypes folderType)
        {
            return GetSELiveFoldersForType(folderType).Values.ToList();
        }

        /// <summary>The folders of this type in the current subscription: the friendly name by local path.</summary>
        public virtual Dictionary<string, string> GetSELiveFoldersForType(WebDriveFolderTypes folderType)
        {
            var result = new Dictionary<string, string>();
            if (Settings == null)
                return result;
            int subscriptionId = Settings.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionId", 0);
            var pathProvider = ObjectFactory.GetInstance<LocalCacheFolderPathProvider>();
            foreach (var row in Settings.LIVEFOLDERS.Where(r => r.SubscriptionID == subscriptionId && r.FolderTypeForCurrentUser == (int)folderType))
            {
                result[row.GetFriendlyName()] = pathProvider.GetLocalCacheDictationsFolderForSubscriptionIDFolderId(row.SubscriptionID, row.FolderID);
            }
            return result;
        }

        public virtual void ChangeSELiveFolderProperties(SELiveFolderKey folderKey, SELiveFolderPropertiesChangeInfo changes)
        {
            var row = Settings.LIVEFOLDERS.FirstOrDefault(r => r.SubscriptionID == folderKey.SubscriptionID && r.FolderID == folderKey.FolderID);
            if (row == null)
                return;
            if (changes.FriendlyName != null) row.FriendlyName = changes.FriendlyName;
            if (changes.IsVisible.HasValue) row.IsVisible = changes.IsVisible.Value;
            if (changes.IsSubfoldersVisible.HasValue) row.IsSubfoldersVisible = changes.IsSubfoldersVisible.Value;
            if (changes.IsSubDictationsVisible.HasValue) row.IsSubDictationsVisible = changes.IsSubDictationsVisible.Value;
            OnSettingsChanged();
        }

        /// <summary>Changes the to-do folder (the FOLDERS row; its tree node key is made anew on each build).</summary>
        public virtual void ChangeFolderProperties(string folderKey, SELiveFolderPropertiesChangeInfo changes)
        {
            var row = Settings.FOLDERS.FirstOrDefault();
            if (row == null)
                return;
            if (changes.FriendlyName != null) row.FriendlyName = changes.FriendlyName;
            if (changes.IsVisible.HasValue) row.IsVisible = changes.IsVisible.Value;
            if (changes.IsSubfoldersVisible.HasValue) row.IsSubfoldersVisible = changes.IsSubfoldersVisible.Value;
            if (changes.IsSubDictationsVisible.HasValue) row.IsSubDictationsVisible = changes.IsSubDictationsVisible.Value;
            OnSettingsChanged();
        }

        public virtual void ChangeSubscriptionNameAndBlobPassword(string subscriptionName, string encryptedBlobPassword)
        {
            Settings.APPSETTINGS.SetSettingValue("WebDrive_SubscriptionName", subscriptionName);
            Settings.APPSETTINGS.SetSettingValue("WebDrive_BlobPassword", encryptedBlobPassword);
            OnSettingsChanged();
        }

        /// <summary>Forgets the account, its folders and every setting but the proxy settings.</summary>
        public virtual void DeleteNonProxySettings()
        {
            var settings = new DSAPPSETTINGS();
            if (Settings != null)
            {
                foreach (var row in Settings.APPSETTINGS.Where(r => r.ID.StartsWith("WebDrive_Proxy", StringComparison.Ordinal)))
                    settings.APPSETTINGS.SetSettingValue(row.ID, row.VALUE);
            }
            LoadSettings(settings);
        }

        /// <summary>Stores the credentials of an account (the password encrypted by the caller).</summary>
        public virtual void AddUserCredentials(int subscriptionId, string accountName, string encryptedPassword)
        {
            if (Settings == null)
                Settings = new DSAPPSETTINGS();
            Settings.APPSETTINGS.SetSettingValue("WebDrive_SubscriptionId", subscriptionId);
            Settings.APPSETTINGS.SetSettingValue("WebDrive_AccountName", accountName);
            Settings.APPSETTINGS.SetSettingValue("WebDrive_AccountPassword", encryptedPassword);
        }

        /// <summary>Switches SpeechDrive on for the account without showing a dialog.</summary>
        public virtual void UpdateSettingsSilently(int subscriptionId, string accountName, string encryptedPassword)
        {
            if (PreviewChangingUser != null && Settings != null
                && Settings.APPSETTINGS.GetSettingValue("WebDrive_AccountName", string.Empty) != accountName && !PreviewChangingUser())
                return;
            AddUserCredentials(subscriptionId, accountName, encryptedPassword);
            Settings.APPSETTINGS.SetSettingValue("WebDrive_UseWebDrive", true);
            OnSettingsChanged();
        }

        /// <summary>The settings dialog is the configuration wizard for the current account; the settings it stores become the current ones.</summary>
        public virtual void ShowSettingsDialog(IntPtr owner, bool openedFromNewUserWizard)
        {
            if (ChangeAccountDialogDisplayed != null && !ChangeAccountDialogDisplayed())
                return;
            try
            {
                var role = Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.AppType.I.IsAuthor ? WebDriveServer.UserRole.Author : WebDriveServer.UserRole.Secretary;
                using (var vm = new ViewModels.ConfigurationWizardVM(role, Settings == null ? null : Settings.APPSETTINGS.GetSettingValue("WebDrive_AccountName", (string)null),
                    Settings == null ? null : Settings.APPSETTINGS.GetSettingValue("WebDrive_AccountPassword", (string)null), System.Windows.Threading.Dispatcher.CurrentDispatcher))
                {
                    ShowWizard(vm, owner);
                    if (vm.WebDriveSettings != null)
                        LoadSettings(vm.WebDriveSettings);
                }
            }
            finally
            {
                if (ChangeAccountDialogClosed != null)
                    ChangeAccountDialogClosed();
            }
        }

        /// <summary>Shows the wizard's window for the view model; where WPF cannot show (Mono), the host puts another in its place.</summary>
        public static Action<ViewModels.ConfigurationWizardVM, IntPtr> ShowWizard = ShowWizardWindow;

        private static void ShowWizardWindow(ViewModels.ConfigurationWizardVM vm, IntPtr owner)
        {
            new Windows.WndConfigurationWizard(vm).ShowDialog(owner);
        }

        protected virtual void OnSettingsChanged()
        {
            var handler = SELiveClientSettingsChanged;
            if (handler != null)
                handler(new SELiveClientSettingsChangedEventArgs { AppSettingsDS = Settings, IsTSEnabled = IsTranscriptionServiceEnabled, IsSREnabled = IsVoiceRecognitionEnabled });
        }
    }
}
