namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    /// <summary>
    /// Offline Activation method to use for activation process.
    /// </summary>
    public enum OfflineActivationMode
    {
        WebSite,
        Email,
        FaxPhone
    }
}
