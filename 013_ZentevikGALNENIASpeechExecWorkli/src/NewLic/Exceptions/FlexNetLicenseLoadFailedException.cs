/*
 * Raised when license information cannot be read; keeps the FLEX error codes but uses a fixed
 * English log text and a fixed localized message.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions
{
    public class FlexNetLicenseLoadFailedException : FlexNetBaseException
    {
        internal FlexNetLicenseLoadFailedException(FlexNetErrorCodes error)
            : base(error, "Could not retrieve license information.", Strings.ErrorCouldNotRetrieveLicenseInfo)
        {
        }
    }
}
