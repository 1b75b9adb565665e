/*
 * Logging front end for this module. The static constructor fetches a logger named after this
 * assembly and builds a startup banner describing the entry assembly, OS and DPI scaling. Each Log
 * method checks that the logger exists and that its level is enabled, writes the banner through
 * innerLogStartupInfo, then forwards the message. The banner is written only once because of
 * StartupTimeLogFlag, a flag kept outside this class, so it comes ahead of the first message that
 * passes a level check.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zentevik.GALNENIA.SpeechExec
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    internal partial class Trace
    {
        /// <summary>
        /// Every method below checks this for null before use.
        /// </summary>
        private static Zentevik.GALNENIA.SpeechExec.Internal.Logging.ILog ModuleLogger = null;
        private static string m_sStartupInfo = "";

        static Trace()
        {
            ModuleLogger = Zentevik.GALNENIA.SpeechExec.Internal.Logging.Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);

            // Any failure while collecting banner details is swallowed, so the type still
            // initializes and the banner stays empty.
            try
            {
                // GetEntryAssembly can return null, e.g. when the process was started from
                // unmanaged code; the banner then stays empty.
                System.Reflection.Assembly tempAssembly = System.Reflection.Assembly.GetEntryAssembly();
                if (tempAssembly != null)
                {
                    System.Reflection.AssemblyName tempAssemblyName = tempAssembly.GetName();
                    m_sStartupInfo = System.Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-"
                                     + System.Environment.NewLine
                                     + "Entry assembly: " + tempAssemblyName.Name + System.Environment.NewLine +
                                     "File version  : " + tempAssemblyName.Version.ToString() +
                                     String.Format("{0}OS            : {1}, {2}", System.Environment.NewLine, System.Environment.OSVersion, Zentevik.GALNENIA.SpeechExec.Internal.OSFriendlyNameHelper.FriendlyName) +
                                     GetSensitiveInformation() +
                                     String.Format("{0}DPI scaling   : {1}%", System.Environment.NewLine, (int)(Zentevik.GALNENIA.SpeechExec.Internal.DpiHelper.GetScaleFactor(false) * 100)) +
                                    System.Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-\n";
                }
            }
            catch { }
        }

        private static string GetSensitiveInformation()
        {
            // Adds nothing to the banner as written.
            return "";
        }

        internal static void Log(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }
        /// <summary>
        /// The compiler fills functionName with the caller's member name, so a call from Main logs
        /// "Main - message".
        /// </summary>
        internal static void LogC(string message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - " + message);
            }
        }

        /// <summary>
        /// Formats any value together with its caller, e.g. 42 returned from Count logs "Count
        /// return value: 42"; the Debug variant below does the same at Debug level.
        /// </summary>
        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(String.Format("{0} return value: {1}", functionName, message));
            }
        }

        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                innerLogDebug(String.Format("{0} return value: {1}", functionName, message));
            }
        }

        private static void innerLogStartupInfo()
        {
            if (Zentevik.GALNENIA.SpeechExec.Internal.SELogging.StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
            {
                return;
            }
            // The flag is set before the write, so every later call returns at the check above.
            Zentevik.GALNENIA.SpeechExec.Internal.SELogging.StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;
            if (ModuleLogger != null)
                ModuleLogger.Fatal(m_sStartupInfo);
        }

        private static void innerLogInfo(string message)
        {
            if (ModuleLogger != null)
                ModuleLogger.Info(message);
        }

        private static void innerLogDebug(string message)
        {
            if (ModuleLogger != null)
                ModuleLogger.Debug(message);
        }

        /// <summary>
        /// Gated by the logger's usage switch rather than by the Info or Debug level.
        /// </summary>
        internal static void LogUsage(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }
    }
}
