/*
 * An exception for a failed delete that pairs a technical message with a localized user message,
 * and can keep the underlying error as its inner exception.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions.FileOperation;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility.Exceptions
{
    /// <summary>A dictation could not be deleted.</summary>
    public class FileDeleteException : FileOperationException
    {
        public FileDeleteException(string message, string localizedMessage) : base(message, localizedMessage) { }

        public FileDeleteException(string message, string localizedMessage, Exception innerException) : base(message, localizedMessage, innerException) { }
    }
}
