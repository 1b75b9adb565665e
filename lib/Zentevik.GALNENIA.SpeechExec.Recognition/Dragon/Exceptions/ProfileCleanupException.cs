using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.Exceptions
{
    /// <summary>Removing the profile backup files after the adaptation failed.</summary>
    public class ProfileCleanupException : RecognitionBaseException
    {
        public ProfileCleanupException(string message, string localizedMessage, Exception innerException)
            : base(message, localizedMessage, innerException)
        {
        }
    }
}
