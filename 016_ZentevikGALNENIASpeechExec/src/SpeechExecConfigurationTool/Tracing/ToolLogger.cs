using System;
using System.IO;

namespace Zentevik.GALNENIA.SpeechExec.SpeechExecConfigurationTool.Tracing
{
    ///<summary>
    /// A simple logger, where pased messages are immediately saved to the log file.
    ///</summary> 
    internal static class ToolLogger
    {
        private static string logFilePath;

        static ToolLogger()
        {
            // Message exception checkmarx No Encryption False Positive
            logFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Zentevik Speech\SpeechExec\Logging\SpeechExecConfigurationTool.log");
        }

        /// <summary>
        /// Append log entry
        /// </summary>
        public static void Log(string logEntry)
        {
            Trace.LogEnter("ToolLogger", "Log", "{0}", logEntry);
            File.AppendAllText(logFilePath, logEntry + "\n");
        }

        /// <summary>
        /// Clear the log
        /// </summary>
        public static void ClearLog()
        {
            Trace.LogEnter("ToolLogger", "ClearLog");
            File.WriteAllText(logFilePath, "");
        }
    }
}
