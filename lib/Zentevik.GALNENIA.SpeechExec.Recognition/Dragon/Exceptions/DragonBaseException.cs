using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.Exceptions
{
    /// <summary>The base of the errors of the Dragon engine's calls.</summary>
    public abstract class DragonBaseException : RecognitionBaseException
    {
        protected DragonBaseException(string message, string localizedMessage, Exception innerException)
            : base(message, localizedMessage, innerException)
        {
        }
    }
}
