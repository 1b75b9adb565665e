/*
 * Exception type that only passes a message to ExecBaseException and adds no state of its own.
 */
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;

namespace SpExec.Recorder.UI.Wpf.Exceptions
{
    public class CustomButtonAlreadyExistsException : ExecBaseException
    {
         public CustomButtonAlreadyExistsException(string message)
            : base(message)
        { }
    }
}
