namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>What the title bar shows.</summary>
    public enum enTitleBarText
    {
        Filename,
        UserText
    }
}
