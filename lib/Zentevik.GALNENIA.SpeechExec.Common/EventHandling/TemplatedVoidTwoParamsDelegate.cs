namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A handler with two parameters and no result.</summary>
    public delegate void TemplatedVoidTwoParamsDelegate<T1, T2>(T1 param1, T2 param2);
}
