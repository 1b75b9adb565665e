namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data.SpeechProfile
{
    /// <summary>The button of an account message: its caption and link.</summary>
    public class AppMessageButton
    {
        public string caption { get; set; }

        public string link { get; set; }
    }
}
