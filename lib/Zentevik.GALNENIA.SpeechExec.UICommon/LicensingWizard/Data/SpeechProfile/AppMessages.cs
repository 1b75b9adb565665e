namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data.SpeechProfile
{
    /// <summary>A message the account service sends the application (names as the service writes them).</summary>
    public class AppMessages
    {
        public string subject { get; set; }

        public string body { get; set; }

        public AppMessageButton button { get; set; }
    }
}
