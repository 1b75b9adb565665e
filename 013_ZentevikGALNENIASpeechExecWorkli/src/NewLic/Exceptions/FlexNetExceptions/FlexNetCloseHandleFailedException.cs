/*
 * Reported when an activation handle cannot be closed; with no FLEX codes, ErrorCodes is Empty and
 * both messages are fixed.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions
{
    public class FlexNetCloseHandleFailedException : FlexNetBaseException
    {
        internal FlexNetCloseHandleFailedException()
            : base(FlexNetErrorCodes.Empty, "Failed to close activation handle.", Strings.CloseHandleFailed)
        {
        }
    }
}
