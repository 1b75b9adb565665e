namespace Zentevik.GALNENIA.SpeechExec.Updater
{
    /// <summary>Why the last update check failed.</summary>
    public enum UpdaterErrorInformation
    {
        None,
    }
}
