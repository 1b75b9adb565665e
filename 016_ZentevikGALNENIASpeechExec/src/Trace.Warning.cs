/*
 * Reports whether info-level logging is on and writes warnings through ModuleLogger. Both do
 * nothing when ModuleLogger is null or the level is off.
 */
using System.Runtime.CompilerServices;

namespace Zentevik.GALNENIA.SpeechExec
{
    internal partial class Trace
    {
        internal static bool IsLogEnabled()
        {
            if (ModuleLogger != null
                && ModuleLogger.IsInfoEnabled)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the error methods, this one calls no innerLogStartupInfo and has no fallback
        /// logger.
        /// </summary>
        internal static void LogWarning(string message)
        {
            if (ModuleLogger != null
                && ModuleLogger.IsWarnEnabled)
            {
                ModuleLogger.Warn(message);
            }
        }
    }
}
