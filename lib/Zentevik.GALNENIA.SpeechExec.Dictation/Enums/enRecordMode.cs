namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>How recording treats the existing sound.</summary>
    public enum enRecordMode
    {
        INSERT,
        OVERWRITE,
        APPEND
    }
}
