namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A function with five parameters.</summary>
    public delegate TResult TemplatedFiveParamsDelegate<TResult, T1, T2, T3, T4, T5>(T1 param1, T2 param2, T3 param3, T4 param4, T5 param5);
}
