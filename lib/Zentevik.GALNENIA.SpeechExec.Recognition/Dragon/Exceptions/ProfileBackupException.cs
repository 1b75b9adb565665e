/*
 * Derives from RecognitionBaseException directly, so a catch of DragonBaseException does not take
 * this backup error.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.Exceptions
{
    /// <summary>Backing up the current Dragon profile failed.</summary>
    public class ProfileBackupException : RecognitionBaseException
    {
        public ProfileBackupException(string message, string localizedMessage, Exception innerException)
            : base(message, localizedMessage, innerException)
        {
        }
    }
}
