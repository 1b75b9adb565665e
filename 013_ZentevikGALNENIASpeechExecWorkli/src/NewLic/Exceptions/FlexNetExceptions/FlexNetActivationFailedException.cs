/*
 * Activation failure exception that replaces the generic localized text with a specific one when
 * the FLEX error codes point to a known cause.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions
{
    public class FlexNetActivationFailedException : FlexNetBaseException
    {
        /// <summary>
        /// SystemError values checked when the server rejects activation information.
        /// </summary>
        internal const int SystemErrorNoMoreLicenses = 15;
        internal const int SystemErrorInvalidProductKeyOrVendorData = 14;
        internal FlexNetActivationFailedException(FlexNetErrorCodes error)
            : base(error)
        {
            SetProperErrorMessage();
        }

        /// <summary>
        /// The server message is formatted into Strings.ErrorInActivationServer and used for both
        /// the log and the localized text unless SetProperErrorMessage replaces the latter.
        /// </summary>
        internal FlexNetActivationFailedException(FlexNetErrorCodes error, string message)
            : base(error, string.Format(Strings.ErrorInActivationServer, message))
        {
            SetProperErrorMessage();
        }

        /// <summary>
        /// Runs after the base constructor has stored ErrorCodes. ConnectionFailed wins regardless
        /// of the minor error; a rejected activation maps only the two known SystemError values. An
        /// empty result leaves the constructor's message untouched.
        /// </summary>
        private void SetProperErrorMessage()
        {
            string localizedMessage = "";

            if (ErrorCodes.MajorError == FlexNetMajorErrors.ConnectionFailed)
            {
                localizedMessage = Strings.ErrorConnectionFailedToOperationServer;
            }
            else if (ErrorCodes.MajorError == FlexNetMajorErrors.OperationsError &&
                     ErrorCodes.MinorError == FlexNetMinorErrors.ActivationInfoRejected)
            {
                if (ErrorCodes.SystemError == SystemErrorNoMoreLicenses)
                {
                    localizedMessage = Strings.ErrorNoLicenseAvailableForActivation;
                }
                else if (ErrorCodes.SystemError == SystemErrorInvalidProductKeyOrVendorData)
                {
                    localizedMessage = Strings.ErrorIncorrectProductKeyForActivation;
                }
            }

            if (!string.IsNullOrEmpty(localizedMessage))
                LocalizedMessage = localizedMessage;
        }
    }
}
