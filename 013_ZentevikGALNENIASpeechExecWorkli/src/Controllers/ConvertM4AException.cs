/*
 * Exception type for the M4A conversion path, carrying a plain message, a localized message and
 * the underlying cause; M4AConvertHelper wraps every conversion failure in it.
 */
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using System;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    internal class ConvertM4AException : SpeechExecLocalizedException
    {
        internal ConvertM4AException(
            string message,
            string localizedMessage,
            Exception innerException)
            : base(message, localizedMessage, innerException)
        {
            Trace.LogEnter("ConvertM4AException", "ConvertM4AException");
        }
    }
}
