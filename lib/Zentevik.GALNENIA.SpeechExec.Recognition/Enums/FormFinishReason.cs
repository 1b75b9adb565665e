namespace Zentevik.GALNENIA.SpeechExec.Recognition.Enums
{
    /// <summary>Why the recognition or correction window was closed.</summary>
    public enum FormFinishReason
    {
        Undefined,
        Cancel,
        Finish,
        Suspend
    }
}
