/*
 * Writes debug-level messages through ModuleLogger and does nothing when it is null or has debug
 * disabled. Each message first calls innerLogStartupInfo, and an exception is logged as the text
 * ExceptionManager.ExceptionString builds.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec
{
    internal partial class Trace
    {
        internal static void LogDebug(String format, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                // With no args the format is logged as it stands, so braces in a plain message are
                // not read as placeholders.
                if (args.Length > 0)
                    ModuleLogger.Debug(String.Format(format, args));
                else
                    ModuleLogger.Debug(format);
            }
        }

        internal static void LogDebug(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement.ExceptionManager.ExceptionString(ex));
            }
        }
    }
}
