namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A handler with one parameter and no result.</summary>
    public delegate void TemplatedVoidDelegate<T>(T param);
}
