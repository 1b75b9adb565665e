namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A function with one parameter.</summary>
    public delegate TResult TemplatedDelegate<TResult, TParam>(TParam param);
}
