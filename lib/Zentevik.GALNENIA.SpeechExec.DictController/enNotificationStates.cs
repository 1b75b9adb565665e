namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>The dictation states an e-mail notification can be requested for (a dictation's SendNotifications holds their values).</summary>
    public enum enNotificationStates
    {
        WorkDone
    }
}
