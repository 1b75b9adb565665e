/*
 * Holds the values the licensing wizard opens with and has no logic of its own. LicensingWizardVM
 * loads the log-in fields into its login page and copies ProductKey, turning null into an empty
 * string. It keeps this object so that the proxy step can replace ProxySettings.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Enums;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data
{
    /// <summary>What the licensing wizard starts with: the page, the product and its key, the stored log-in and proxy.</summary>
    public class LicensingWizardStartupData
    {
        public LicensingWizardPage StartPage { get; set; }

        public SpeechExecLicenseType LicenseType { get; set; }

        public ProductType ProductType { get; set; }

        public ProductName ProductName { get; set; }

        public string ProductKey { get; set; }

        public string ProductTitle { get; set; }

        public string ProductVersion { get; set; }

        public string LoginEmail { get; set; }

        public string LoginPassword { get; set; }

        public string LastSpeechLiveLogonDate { get; set; }

        public string LastSpeechProfileLogonDate { get; set; }

        public bool IsAutoLoginEnabled { get; set; }

        public ProxySettings ProxySettings { get; set; }

        /// <summary>
        /// Used together with TrialExpirationDateUtc: an activated trial whose expiry is now or
        /// already past opens the wizard as ReactivateExpired.
        /// </summary>
        public bool IsTrialLicenseActivated { get; set; }

        /// <summary>
        /// Compared with DateTime.UtcNow, so it must hold a UTC time.
        /// </summary>
        public DateTime TrialExpirationDateUtc { get; set; }
    }
}
