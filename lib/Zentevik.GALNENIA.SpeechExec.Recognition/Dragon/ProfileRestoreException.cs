using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>Restoring the backup of a Dragon profile failed; IsFatalError when the profile cannot be used afterwards.</summary>
    public class ProfileRestoreException : RecognitionBaseException
    {
        public ProfileRestoreException(string message, string localizedMessage, bool isFatalError, Exception innerException)
            : base(message, localizedMessage, innerException)
        {
            IsFatalError = isFatalError;
        }

        public bool IsFatalError { get; private set; }
    }
}
