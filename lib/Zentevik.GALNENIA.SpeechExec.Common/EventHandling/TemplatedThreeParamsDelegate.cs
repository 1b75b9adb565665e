namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A function with three parameters.</summary>
    public delegate TResult TemplatedThreeParamsDelegate<TResult, T1, T2, T3>(T1 param1, T2 param2, T3 param3);
}
