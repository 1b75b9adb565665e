using System;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Recognition
{
    /// <summary>The base of the recognition errors: a message for the log and one for the user.</summary>
    public abstract class RecognitionBaseException : SpeechExecLocalizedException
    {
        protected RecognitionBaseException(string message, string localizedMessage, Exception innerException)
            : base(message, localizedMessage, innerException)
        {
        }
    }
}
