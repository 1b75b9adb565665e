using System;
using System.Windows.Threading;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.WebDriveServer;

namespace SpExec.WebDrive.Client.Activation.ViewModels
{
    /// <summary>
    /// The SpeechDrive configuration wizard: signing in to an account and choosing its subscription. Both steps need the
    /// SpeechDrive account servers, which this build does not contact, so the wizard refuses them: it ends without
    /// settings (<see cref="WebDriveSettings"/> stays null) and the caller keeps its settings.
    /// </summary>
    public class ConfigurationWizardVM : IDisposable
    {
        public ConfigurationWizardVM(UserRole userRole, string loginName, string encryptedPassword, Dispatcher dispatcher)
        {
            UserRole = userRole;
            LoginName = loginName;
            EncryptedPassword = encryptedPassword;
            Dispatcher = dispatcher;
        }

        /// <summary>Asked for the account ID of the user signed in to the licence (when opened from the new-user wizard).</summary>
        public event Func<int> GetLoggedInUsersAccountID;

        public UserRole UserRole { get; private set; }
        public string LoginName { get; private set; }
        public string EncryptedPassword { get; private set; }
        public Dispatcher Dispatcher { get; private set; }

        /// <summary>The settings the wizard configured, or null when it ended without any.</summary>
        public DSAPPSETTINGS WebDriveSettings { get; private set; }

        /// <summary>What the wizard tells the user.</summary>
        public string Message
        {
            get { return Properties.Resources.AccountServerUnavailable; }
        }

        public void Dispose()
        {
            GetLoggedInUsersAccountID = null;
        }
    }
}
