/*
 * Wraps a failed file operation, keeping the cause as the inner exception.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions
{
    /// <summary>A file operation failed.</summary>
    public class ExIOError : ExecBaseException
    {
        public ExIOError(string message, Exception innerException) : base(message, innerException) { }
    }
}
