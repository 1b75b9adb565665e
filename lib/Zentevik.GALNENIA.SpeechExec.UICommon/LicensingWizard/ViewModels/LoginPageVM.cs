using Zentevik.GALNENIA.SpeechExec.Common.Enums;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.ViewModels
{
    /// <summary>The log-in page: the account's e-mail and password, the kind of licence and whether to log in automatically.</summary>
    public class LoginPageVM
    {
        public LoginPageVM(string emailAddress, string password, SpeechExecLicenseType licenseType, bool autoLogin)
        {
            EmailAddress = new InputValue<string>(emailAddress ?? "");
            Password = new InputValue<string>(password ?? "");
            SelectedLicenseType = licenseType;
            AutoLogin = autoLogin;
        }

        public InputValue<string> EmailAddress { get; }

        public InputValue<string> Password { get; }

        /// <summary>The licence the log-in is for: SpeechLive or SpeechProfile.</summary>
        public SpeechExecLicenseType SelectedLicenseType { get; set; }

        public bool AutoLogin { get; set; }
    }
}
