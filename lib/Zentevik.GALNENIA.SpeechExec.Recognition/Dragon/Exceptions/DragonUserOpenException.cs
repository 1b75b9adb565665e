/*
 * OnlineRecognizerModel.OpenUser raises this when the engine fails to open a user with an
 * IOException.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.Exceptions
{
    /// <summary>The Dragon profile could not be opened.</summary>
    public class DragonUserOpenException : DragonBaseException
    {
        /// <summary>
        /// Both messages and the cause go to the base type unchanged.
        /// </summary>
        public DragonUserOpenException(string message, string localizedMessage, Exception innerException)
            : base(message, localizedMessage, innerException)
        {
        }
    }
}
