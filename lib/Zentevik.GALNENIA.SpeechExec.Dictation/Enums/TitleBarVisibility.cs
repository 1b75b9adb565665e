namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>When the recorder window shows its title bar.</summary>
    public enum TitleBarVisibility
    {
        Always,
        CompactMode,
        Never
    }
}
