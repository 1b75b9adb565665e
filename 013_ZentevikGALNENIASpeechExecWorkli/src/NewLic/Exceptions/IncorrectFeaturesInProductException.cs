/*
 * Thrown by the feature check when licensed features or their versions do not match; takes a
 * single message.
 */
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions
{
    public class IncorrectFeaturesInProductException : SpeechExecLocalizedException
    {
        public IncorrectFeaturesInProductException(string message)
            : base(message)
        {
        }
    }
}
