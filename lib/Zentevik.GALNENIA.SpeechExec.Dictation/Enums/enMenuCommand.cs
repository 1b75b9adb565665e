namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>Menu commands of the recorder window.</summary>
    public enum enMenuCommand
    {
        PLAY,
        CONTINUOUS_PLAY,
        SKIP_BACKWARD
    }
}
