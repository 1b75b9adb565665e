namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows.CreateAccountWizard.Data
{
    /// <summary>A SpeechLive account the account wizard created.</summary>
    public class CreateSpeechLiveAccountResult
    {
        public int AccountID { get; set; }

        public string Email { get; set; }

        public string Password { get; set; }
    }
}
