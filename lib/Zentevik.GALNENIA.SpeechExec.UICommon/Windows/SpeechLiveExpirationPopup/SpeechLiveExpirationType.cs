namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows.SpeechLiveExpirationPopup
{
    /// <summary>The subscription expires soon (Warning) or has ended and its data will be removed (Removal).</summary>
    public enum SpeechLiveExpirationType
    {
        Warning,
        Removal
    }
}
