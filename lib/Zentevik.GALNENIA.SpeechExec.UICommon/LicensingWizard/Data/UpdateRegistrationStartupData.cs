using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data
{
    /// <summary>What the update-registration page starts with: the product and the stored log-in and proxy.</summary>
    public class UpdateRegistrationStartupData
    {
        public ProductName ProductName { get; set; }

        public string LoginEmail { get; set; }

        public string LoginPassword { get; set; }

        public ProxySettings ProxySettings { get; set; }
    }
}
