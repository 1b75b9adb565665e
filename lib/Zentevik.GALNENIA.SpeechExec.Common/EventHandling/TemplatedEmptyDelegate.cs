namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A function without parameters.</summary>
    public delegate TResult TemplatedEmptyDelegate<TResult>();
}
