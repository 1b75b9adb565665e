using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.Exceptions
{
    /// <summary>Importing the backup of the current Dragon user failed.</summary>
    public class CurrentUserBackupImportFailedException : RecognitionBaseException
    {
        public CurrentUserBackupImportFailedException(string message, string localizedMessage, Exception innerException)
            : base(message, localizedMessage, innerException)
        {
        }
    }
}
