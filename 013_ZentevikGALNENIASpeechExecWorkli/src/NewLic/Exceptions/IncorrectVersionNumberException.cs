/*
 * Localized exception for an incorrect version number, created from a single message text.
 */
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions
{
    public class IncorrectVersionNumberException : SpeechExecLocalizedException
    {
        public IncorrectVersionNumberException(string message)
            : base(message)
        {
        }
    }
}
