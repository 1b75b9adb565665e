namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data.SpeechProfile
{
    /// <summary>The answer to an account-message request: the message with its placeholders filled in, if any.</summary>
    public class AppMessagesResponse : ServiceResponse
    {
        public AppMessages MessageJSONPlaceHoldersReplacedByServer { get; set; }
    }
}
