/*
 * Delegate for the RecognitionDone event, raised when a Recognize call ends.
 */
namespace Zentevik.GALNENIA.SpeechExec.SR
{
    public delegate void RecognitionDone_EventHandler(RecognitionDoneEventArg a_oEventArg);
}
