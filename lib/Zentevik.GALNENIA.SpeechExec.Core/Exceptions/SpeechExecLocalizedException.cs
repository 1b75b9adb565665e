using System;

namespace Zentevik.GALNENIA.SpeechExec.Core.Exceptions
{
    /// <summary>An exception that carries a message for the user besides the one for the log.</summary>
    public class SpeechExecLocalizedException : SpeechExecBaseException
    {
        public SpeechExecLocalizedException(string message) : this(message, message, null) { }

        public SpeechExecLocalizedException(string message, Exception innerException) : this(message, message, innerException) { }

        public SpeechExecLocalizedException(string message, string localizedMessage) : this(message, localizedMessage, null) { }

        public SpeechExecLocalizedException(string message, string localizedMessage, Exception innerException)
            : base(message, innerException)
        {
            LocalizedMessage = localizedMessage;
        }

        /// <summary>The text shown to the user.</summary>
        public string LocalizedMessage { get; set; }
    }
}
