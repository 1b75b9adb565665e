namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>Toolbar buttons of the recorder window.</summary>
    public enum enToolbarButton
    {
        Play
    }
}
