namespace Zentevik.GALNENIA.SpeechExec.Core.EventHandling
{
    /// <summary>A method with no parameters and no result (events such as a form's first paint).</summary>
    public delegate void VoidDelegate();
}
