/*
 * Plain data sent inside AppMessagesData about the asking application. The expiry travels both as
 * a date string and as a day count.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data.SpeechProfile
{
    /// <summary>The asking application, sent with an account-message request.</summary>
    public class ClientApplicationInformation
    {
        public string ApplicationName { get; set; }

        public string CurrentUILanguageCode { get; set; }

        public string ExpirationDate { get; set; }

        public int NrOfDaysTilExpiration { get; set; }
    }
}
