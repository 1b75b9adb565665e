/*
 * Exception for internal errors, with or without a message; it takes no inner exception.
 */
namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions
{
    /// <summary>An internal error.</summary>
    public class ExInternalError : ExecBaseException
    {
        public ExInternalError() { }

        public ExInternalError(string message) : base(message) { }
    }
}
