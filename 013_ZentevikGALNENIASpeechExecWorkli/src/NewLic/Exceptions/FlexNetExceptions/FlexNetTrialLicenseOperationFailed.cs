/*
 * Trial license operation failure whose log and localized messages come from the base major-error
 * resource lookup.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions
{
    public class FlexNetTrialLicenseOperationFailed : FlexNetBaseException
    {
        internal FlexNetTrialLicenseOperationFailed(FlexNetErrorCodes error) 
            : base(error)
        {
        }
    }
}
