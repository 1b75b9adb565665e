/*
 * Raised when FLEX online proxy configuration fails; keeps the error codes but uses a fixed log
 * text and fixed localized message.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions
{
    internal class FlexNetOnlineConfigurationFailedException : FlexNetBaseException
    {
        internal FlexNetOnlineConfigurationFailedException(FlexNetErrorCodes error)
            : base(error, "Proxy cannot be set.", Strings.FlexNetOnlineConfugurationFailed)
        {
        }
    }
}
