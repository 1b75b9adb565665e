using System;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data.SpeechProfile
{
    /// <summary>An account-message request: the user's log-in and product, and what is asked for.</summary>
    public class AppMessagesData
    {
        public Guid CRI { get; set; }

        public string ProfileEmail { get; set; }

        /// <summary>The password encrypted with the request's CRI, in Base64.</summary>
        public string PasswordBase64 { get; set; }

        public string ProductKey { get; set; }

        public bool IsTrial { get; set; }

        public int DaysBeforeExpiration { get; set; }

        public string ApplicationLevel { get; set; }

        public bool IsRequestingPartnerInfo { get; set; }

        public bool IsRequestingSpeechLiveExpirationDate { get; set; }

        public ClientApplicationInformation ClientApplicationInformation { get; set; }
    }
}
