namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>A handler without parameters or result.</summary>
    public delegate void VoidDelegate();
}
