/*
 * Localized exception for a rejected product key, taking separate log and localized messages.
 */
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions
{
    public class InvalidProductKeyException : SpeechExecLocalizedException
    {
        public InvalidProductKeyException(string message, string localizedMessage)
            : base(message, localizedMessage)
        {
        }
    }
}
