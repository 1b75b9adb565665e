namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>The window the component shows: the player or the recorder.</summary>
    public enum enAppMode
    {
        PLAYER,
        RECORDER
    }
}
