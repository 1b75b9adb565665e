/*
 * Short code failure carrying FLEX error codes; its messages come from the base major-error
 * lookup.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions
{
    public class FlexNetShortCodeException : FlexNetBaseException
    {
        internal FlexNetShortCodeException(FlexNetErrorCodes error) 
            : base(error)
        {
        }
    }
}
