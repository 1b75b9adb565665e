/*
 * Signals a failed feature checkout, naming the feature in one text used as both log and localized
 * message; ErrorCodes stays Empty.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions
{
    public class FlexNetFeatureMissingException : FlexNetBaseException
    {
        public const int ErrorCodeTerminalServicesClientNotSupported = -103;

        /// <summary>
        /// Takes no error code, so the terminal services flag is always false.
        /// </summary>
        internal FlexNetFeatureMissingException(FeatureName featureName)
            : base(FlexNetErrorCodes.Empty, string.Format("Checking out {0} feature has failed.", featureName))
        {
            IsTerminalServicesClientError = false;
        }

        /// <summary>
        /// Sets the flag only when errorCode equals ErrorCodeTerminalServicesClientNotSupported;
        /// any other code leaves it false.
        /// </summary>
        internal FlexNetFeatureMissingException(FeatureName featureName, int errorCode)
            : base(FlexNetErrorCodes.Empty, string.Format("Checking out {0} feature has failed.", featureName))
        {
            IsTerminalServicesClientError = errorCode == ErrorCodeTerminalServicesClientNotSupported;
        }

        ///<summary>
        /// Checks if FLEX error was caused by TerminalServicesClientNotSupported error code.
        ///</summary>
        public bool IsTerminalServicesClientError { get; private set; }
    }
}
