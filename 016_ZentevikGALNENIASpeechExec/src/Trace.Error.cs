/*
 * Logs errors through ModuleLogger when it exists and has error level enabled, calling
 * innerLogStartupInfo first. An exception, when given, is written as a second entry built by
 * ExceptionManager.ExceptionString. When ModuleLogger is null or error logging is off,
 * Internal.Logging.Logger.LogError gets the entry instead. The overloads that take both a message
 * and an exception pass only the message to that fallback.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zentevik.GALNENIA.SpeechExec
{
    internal partial class Trace
    {
        /// <summary>
        /// A null exception gives the text "&lt;no error message provided&gt;". The caller's name
        /// is passed on explicitly, because the next overload would otherwise record this method's
        /// own name.
        /// </summary>
        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            string sMessage = exception?.Message ?? "<no error message provided>";
            LogErrorC(sMessage, exception, functionName);
        }

        /// <summary>
        /// Prefixes the caller's name to the message. For example, a call from Load with "file
        /// missing" logs "Load - file missing".
        /// </summary>
        internal static void LogErrorC(string message, Exception exception = null, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null
                && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(functionName + " - " + message);
                if (exception != null)
                {
                    ModuleLogger.Error(Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement.ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                Zentevik.GALNENIA.SpeechExec.Internal.Logging.Logger.LogError(message);
            }
        }

        internal static void LogError(string message, Exception exception = null)
        {
            if (ModuleLogger != null
                && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
                if (exception != null)
                {
                    ModuleLogger.Error(Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement.ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                Zentevik.GALNENIA.SpeechExec.Internal.Logging.Logger.LogError(message);
            }
        }

        internal static void LogError(string message)
        {
            if (ModuleLogger != null
                && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
            }
            else
            {
                Zentevik.GALNENIA.SpeechExec.Internal.Logging.Logger.LogError(message);
            }
        }

        /// <summary>
        /// Returns true only under the same test the error methods use, so a caller can check it
        /// before building a message.
        /// </summary>
        internal static bool IsLogErrorEnabled()
        {
            if (ModuleLogger != null
               && ModuleLogger.IsErrorEnabled)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the message overloads, the fallback here receives the exception itself rather
        /// than a text.
        /// </summary>
        internal static void LogError(Exception ex)
        {
            if (ModuleLogger != null
                && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement.ExceptionManager.ExceptionString(ex));
            }
            else
            {
                Zentevik.GALNENIA.SpeechExec.Internal.Logging.Logger.LogError(ex);
            }
        }
    }
}
