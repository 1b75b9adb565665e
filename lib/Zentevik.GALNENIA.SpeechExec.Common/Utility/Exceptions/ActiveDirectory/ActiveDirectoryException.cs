using System.Runtime.InteropServices;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility.Exceptions.ActiveDirectory
{
    /// <summary>An Active Directory query failed, with a text for the user.</summary>
    public class ActiveDirectoryException : SpeechExecLocalizedException
    {
        private const int E_ACCESSDENIED = unchecked((int)0x80070005);
        private const int ERROR_LOGON_FAILURE = unchecked((int)0x8007052E);
        private const int ERROR_NO_SUCH_DOMAIN = unchecked((int)0x8007054B);
        private const int ERROR_DS_SERVER_DOWN = unchecked((int)0x8007203A);

        public ActiveDirectoryException(string message, string localizedMessage, COMException innerException)
            : base(message, localizedMessage, innerException) { }

        /// <summary>
        /// Throws an <see cref="ActiveDirectoryException"/> for the directory's COM failure. A failure of an unknown
        /// kind is thrown with its own text, or, with <paramref name="onlyKnownErrors"/>, not at all: the method
        /// returns and the caller handles the original exception.
        /// </summary>
        public static void ThrowSelf(COMException comException, bool onlyKnownErrors)
        {
            string localized;
            switch (comException.ErrorCode)
            {
                case ERROR_DS_SERVER_DOWN:
                case ERROR_NO_SUCH_DOMAIN:
                    localized = CommonErrorStrings.ERROR_AD_NOT_REACHABLE;
                    break;
                case ERROR_LOGON_FAILURE:
                case E_ACCESSDENIED:
                    localized = CommonErrorStrings.ERROR_AD_ACCESS_DENIED;
                    break;
                default:
                    if (onlyKnownErrors)
                        return;
                    localized = comException.Message;
                    break;
            }
            throw new ActiveDirectoryException(comException.Message, localized, comException);
        }
    }
}
