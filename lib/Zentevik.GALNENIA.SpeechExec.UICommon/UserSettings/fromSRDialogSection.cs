namespace Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings
{
    /// <summary>The speech recognition windows whose layout the local preferences keep (in place of a user role).</summary>
    public enum fromSRDialogSection
    {
        crdSRWindow
    }
}
