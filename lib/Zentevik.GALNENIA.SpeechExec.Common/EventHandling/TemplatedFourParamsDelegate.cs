namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A function with four parameters.</summary>
    public delegate TResult TemplatedFourParamsDelegate<TResult, T1, T2, T3, T4>(T1 param1, T2 param2, T3 param3, T4 param4);
}
