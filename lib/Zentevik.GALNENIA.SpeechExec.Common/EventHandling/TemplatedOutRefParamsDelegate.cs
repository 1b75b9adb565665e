namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A function that gives a value back through an out and a ref parameter.</summary>
    public delegate TResult TemplatedOutRefParamsDelegate<TResult, TOut, TRef>(out TOut outParam, ref TRef refParam);
}
