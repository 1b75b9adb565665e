using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Core
{
    /// <summary>A component was used before it was initialized.</summary>
    public class NotInitializedException : SpeechExecLocalizedException
    {
        public NotInitializedException(string message, string localizedMessage) : base(message, localizedMessage)
        {
        }
    }
}
