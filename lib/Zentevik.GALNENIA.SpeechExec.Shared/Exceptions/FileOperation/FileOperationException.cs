using System;

namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions.FileOperation
{
    /// <summary>A file operation on dictations failed; <see cref="LocalizedMessage"/> is the text shown to the user.</summary>
    public class FileOperationException : ExecBaseException
    {
        public FileOperationException(string message, string localizedMessage) : this(message, localizedMessage, null) { }

        public FileOperationException(string message, string localizedMessage, Exception innerException)
            : base(message, innerException)
        {
            LocalizedMessage = localizedMessage;
        }

        public string LocalizedMessage { get; private set; }
    }
}
