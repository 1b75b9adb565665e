namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>The layout of the recorder window.</summary>
    public enum enUIMode
    {
        STANDARD,
        COMPACT
    }
}
