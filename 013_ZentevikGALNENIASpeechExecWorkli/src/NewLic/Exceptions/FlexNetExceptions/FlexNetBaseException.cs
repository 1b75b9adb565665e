/*
 * Common base for FLEX licensing exceptions: keeps the major, minor and system error codes
 * alongside an English log message and a localized message, and every constructor funnels into the
 * three-argument one.
 */
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Resources;
using System.Globalization;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions.FlexNetExceptions
{
    public abstract class FlexNetBaseException : SpeechExecLocalizedException
    {
        /// <summary>The message of the major error: English for the log, and in the user's language.</summary>
        internal FlexNetBaseException(FlexNetErrorCodes error)
            : this(error,
                   FlexNetErrorStrings.ResourceManager.GetString("FlexNetErrors" + error.MajorError, new CultureInfo("en")) ?? "Unknown error code: " + error,
                   FlexNetErrorStrings.ResourceManager.GetString("FlexNetErrors" + error.MajorError) ?? error.ToString())
        {
        }

        /// <summary>
        /// Uses one text for both the log message and the localized message.
        /// </summary>
        internal FlexNetBaseException(FlexNetErrorCodes error, string message)
            : this(error, message, message)
        {
        }

        internal FlexNetBaseException(FlexNetErrorCodes error, string message, string localizedMessage)
            : base(message, localizedMessage)
        {
            ErrorCodes = error;
        }

        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        public FlexNetErrorCodes ErrorCodes { get; private set; }

        /// <summary>
        /// Fills Strings.TextFlexNetErrorDetails with the current LocalizedMessage and the three
        /// codes, so it reflects any replacement a subclass made after construction.
        /// </summary>
        public string DetailedErrorMessage
        {
            get
            {
                return string.Format(Strings.TextFlexNetErrorDetails, LocalizedMessage,
                    ErrorCodes.MajorError, ErrorCodes.MinorError, ErrorCodes.SystemError);
            }
        }
    }
}
