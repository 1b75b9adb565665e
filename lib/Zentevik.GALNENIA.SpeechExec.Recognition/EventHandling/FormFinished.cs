using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;

namespace Zentevik.GALNENIA.SpeechExec.Common.EventHandling
{
    /// <summary>The recognition or correction window's work ended, for the reason given.</summary>
    public delegate void FormFinished(FormFinishReason reason);
}
