namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A function with two parameters.</summary>
    public delegate TResult TemplatedTwoParamsDelegate<TResult, T1, T2>(T1 param1, T2 param2);
}
