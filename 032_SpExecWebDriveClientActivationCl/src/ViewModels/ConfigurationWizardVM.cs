using System;
using System.Linq;
using System.ServiceModel;
using System.Windows.Threading;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Broker;
using SpExec.WebDrive.Client.ClientSettings;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.WebDriveServer;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Resources = SpExec.WebDrive.Client.Properties.Resources;

namespace SpExec.WebDrive.Client.Activation.ViewModels
{
    /// <summary>
    /// The SpeechDrive configuration wizard: signing in to an account (the broker lists its subscriptions), choosing a
    /// subscription, whether to use the transcription service, and storing the account. It works on the Worklist's <see cref="AzureController"/>; when it ends
    /// without settings (<see cref="WebDriveSettings"/> stays null) the caller keeps its own, and <see cref="Message"/> tells why.
    /// </summary>
    public class ConfigurationWizardVM : IDisposable
    {
        public ConfigurationWizardVM(UserRole userRole, string loginName, string encryptedPassword, Dispatcher dispatcher)
        {
            UserRole = userRole;
            LoginName = loginName;
            EncryptedPassword = encryptedPassword;
            Dispatcher = dispatcher;
            Password = string.IsNullOrEmpty(encryptedPassword) ? string.Empty : Encryption.I.DecryptString(encryptedPassword);
            UseTranscriptionService = ObjectFactory.GetInstance<WebDriveSettingsController>().IsTranscriptionServiceEnabled;
        }

        /// <summary>Asked for the account ID of the user signed in to the licence (when opened from the new-user wizard).</summary>
        public event Func<int> GetLoggedInUsersAccountID;

        public UserRole UserRole { get; private set; }
        public string LoginName { get; set; }
        public string EncryptedPassword { get; private set; }
        public Dispatcher Dispatcher { get; private set; }

        /// <summary>The password the user typed (or the stored one).</summary>
        public string Password { get; set; }

        /// <summary>The account's subscriptions, once signed in.</summary>
        public SubscriptionContext[] Subscriptions { get; private set; }

        public SubscriptionContext SelectedSubscription { get; set; }

        /// <summary>The user's choice on the transcription service page: send dictations for transcription (where the account offers it).</summary>
        public bool UseTranscriptionService { get; set; }

        /// <summary>The settings the wizard configured, or null when it ended without any.</summary>
        public DSAPPSETTINGS WebDriveSettings { get; private set; }

        /// <summary>What the wizard tells the user: the error of the last step, if any.</summary>
        public string Message { get; private set; }

        /// <summary>Signs in with the e-mail address, the password and the role, and lists the account's subscriptions.</summary>
        public bool SignIn()
        {
            Trace.LogEnter("ConfigurationWizardVM", "SignIn", "{0}", LoginName);
            try
            {
                Subscriptions = ObjectFactory.GetInstance<AzureController>().GetAssociatedSubscriptionList(LoginName, Password, (int)UserRole).AssociatedSubscriptions;
                var handler = GetLoggedInUsersAccountID;
                int accountId = handler == null ? 0 : handler();
                SelectedSubscription = Subscriptions.FirstOrDefault(s => s.SubscriptionId == accountId) ?? Subscriptions.FirstOrDefault();
                Message = SelectedSubscription == null ? Resources.LoginErrorAccountNotFound : null;
            }
            catch (Exception ex)
            {
                Message = GetErrorMessage(ex);
            }
            return Message == null;
        }

        /// <summary>
        /// Connects the Worklist's clients to the chosen subscription, reads the user's folders and stores the account in
        /// <see cref="WebDriveSettings"/> (beside the current settings, which it starts from).
        /// </summary>
        public bool Finish()
        {
            Trace.LogEnter("ConfigurationWizardVM", "Finish");
            try
            {
                int subscriptionId = SelectedSubscription.SubscriptionId;
                string encryptedPassword = Encryption.I.EncryptString(Password);
                var azureController = ObjectFactory.GetInstance<AzureController>();
                azureController.ReinitializeSELiveServiceClients(subscriptionId,
                    new ClientEndpointBehavior(new ClientMessageInspector(new UserAccount(subscriptionId, LoginName, encryptedPassword, UserRole))));
                var userSettings = azureController.SELiveServiceClient.GetUserSettings(LoginName, UserRole);
                var transcriptionService = azureController.SELiveServiceClient.GetTranscriptionServiceAccountSettings();

                var settings = new DSAPPSETTINGS();
                var current = ObjectFactory.GetInstance<WebDriveSettingsController>().Settings;
                if (current != null)
                    settings.Merge(current);
                settings.APPSETTINGS.SetSettingValue("WebDrive_UseWebDrive", true);
                settings.APPSETTINGS.SetSettingValue("WebDrive_SubscriptionId", subscriptionId);
                settings.APPSETTINGS.SetSettingValue("WebDrive_SubscriptionName", SelectedSubscription.SubscriptionName);
                settings.APPSETTINGS.SetSettingValue("WebDrive_AccountName", LoginName);
                settings.APPSETTINGS.SetSettingValue("WebDrive_AccountPassword", encryptedPassword);
                settings.APPSETTINGS.SetSettingValue("WebDrive_BlobPassword", Encryption.I.EncryptString(SelectedSubscription.SessionInfo));
                settings.APPSETTINGS.SetSettingValue("WebDrive_TranscriptionServiceEnabledInAccount", transcriptionService.IsTranscriptionServiceEnabled);
                settings.APPSETTINGS.SetSettingValue("WebDrive_UseTranscriptionService", transcriptionService.IsTranscriptionServiceEnabled && UseTranscriptionService);
                WebDriveSettingsController.SetLiveFolders(settings, subscriptionId, userSettings.FolderConfiguration.Folders);
                WebDriveSettings = settings;
                Message = null;
            }
            catch (Exception ex)
            {
                Message = GetErrorMessage(ex);
            }
            return Message == null;
        }

        private static string GetErrorMessage(Exception ex)
        {
            Trace.LogError(ex);
            if (ex is FaultException<AuthenticationFault> || ex is FaultException<UserDoesNotExistOrPasswordIsInvalidFault>)
                return Resources.LoginErrorUserDoesNotExistOrPasswordIsInvalid;
            if (ex is SELiveServiceClientInitializationFailedException)
                return ((SELiveServiceClientInitializationFailedException)ex).LocalizedMessage;
            if (ex is CommunicationException || ex is TimeoutException)
                return Resources.ErrorCouldNotConnectToSELiveServer;
            return Resources.ErrorUnknownError;
        }

        public void Dispose()
        {
            GetLoggedInUsersAccountID = null;
        }
    }
}
