/*
 * An exception for a failed copy that carries a technical message and a localized one for the
 * user, and optionally wraps the error that caused it.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions.FileOperation;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility.Exceptions
{
    /// <summary>A dictation could not be copied.</summary>
    public class FileCopyException : FileOperationException
    {
        public FileCopyException(string message, string localizedMessage) : base(message, localizedMessage) { }

        public FileCopyException(string message, string localizedMessage, Exception innerException) : base(message, localizedMessage, innerException) { }
    }
}
