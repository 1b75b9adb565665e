/*
 * License revocation failure that shows the connection-failed message whenever the major error is
 * ConnectionFailed, and otherwise keeps the constructor's text.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions
{
    public class FlexNetRevocationFailedException : FlexNetBaseException
    {
        internal FlexNetRevocationFailedException(FlexNetErrorCodes error)
            : base(error)
        {
            SetProperErrorMessage();
        }

        /// <summary>
        /// The server message goes through Strings.ErrorInActivationServer and serves as both log
        /// and localized text.
        /// </summary>
        internal FlexNetRevocationFailedException(FlexNetErrorCodes error, string message)
            : base(error, string.Format(Strings.ErrorInActivationServer, message))
        {
            SetProperErrorMessage();
        }

        /// <summary>
        /// Called after the base constructor, so ErrorCodes is already set.
        /// </summary>
        private void SetProperErrorMessage()
        {
            if (ErrorCodes.MajorError == FlexNetMajorErrors.ConnectionFailed)
            {
                this.LocalizedMessage = Strings.ErrorConnectionFailedToOperationServer;
            }
        }
    }
}
