/*
 * FLEX initialization failure built either from error codes, using the base major-error text, or
 * from a FlexNetInitResults value, using text looked up by its name.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;
using System.Globalization;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions
{
    public class FlexNetInitializationFailedException : FlexNetBaseException
    {
        internal FlexNetInitializationFailedException(FlexNetErrorCodes error)
            : base(error)
        {
            SetProperErrorMessage();
        }

        /// <summary>
        /// Looks up "FlexNetInitResult" plus the value name in English for the log and in the
        /// current UI culture for display; a missing English entry falls back to plain code text, a
        /// missing localized one to FlexNetInitResultUnknown.
        /// </summary>
        internal FlexNetInitializationFailedException(FlexNetInitResults errorCode) :
            base(FlexNetErrorCodes.Empty,
                 FlexNetErrorStrings.ResourceManager.GetString("FlexNetInitResult" + errorCode.ToString(), new CultureInfo("en")) ?? "Unknown error code: " + errorCode.ToString(),
                 FlexNetErrorStrings.ResourceManager.GetString("FlexNetInitResult" + errorCode.ToString()) ?? string.Format(FlexNetErrorStrings.FlexNetInitResultUnknown, errorCode))
        {
            SetProperErrorMessage();
        }

        /// <summary>
        /// Only OpenError with LicensingServiceNotFound replaces the localized message.
        /// </summary>
        private void SetProperErrorMessage()
        {
            if (ErrorCodes.MajorError == FlexNetMajorErrors.OpenError && ErrorCodes.MinorError == FlexNetMinorErrors.LicensingServiceNotFound)
            {
                LocalizedMessage = Strings.ErrorLicensingServiceNotFound;
            }
        }
    }
}
