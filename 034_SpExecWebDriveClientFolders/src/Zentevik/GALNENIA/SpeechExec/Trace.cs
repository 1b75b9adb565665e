using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;
using Environment = System.Environment;
using Zentevik.GALNENIA.SpeechExec.Internal.SELogging;

namespace Zentevik.GALNENIA.SpeechExec
{
    /// <summary>
    /// The trace helper class is used to log messages to the file pointed by the
    /// log4net.Config file
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class Trace
    {
        private static ILog ModuleLogger = null;
        static private string m_sStartupInfo = "";


        /// <summary>Static constructor , setup of the logging module</summary>
        static Trace()
        {
            ModuleLogger = Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);
            try
            {
                // log assembly version info if an exe file is hosting this assembly
                Assembly assembly = Assembly.GetEntryAssembly();
                if (assembly != null)
                {
                    var name = assembly.GetName();

                    m_sStartupInfo = Environment.NewLine +
                        "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + Environment.NewLine +
                        "Entry assembly: " + name.Name + Environment.NewLine +
                        "File version  : " + name.Version.ToString() +
                        string.Format("{0}OS            : {1}, {2}", Environment.NewLine,
                            Environment.OSVersion, OSFriendlyNameHelper.FriendlyName) +
                        GetSensitiveInformation() +
                        string.Format("{0}DPI scaling   : {1}%", Environment.NewLine, (int)(100 * DpiHelper.GetScaleFactor(false))) + 
                        Environment.NewLine +
                        "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-\n";  
                }
            }
            catch
            {
            }
        }

        private static string GetSensitiveInformation()
        {
            return "";
        }

        /// <summary>Log a message</summary>
        /// <param name="message">The message to be logged</param>
        internal static void Log(string message)
        {
            // Note that the INFO flag is case sensitive
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(message);
            }
        }

        /// <summary>Log a message</summary>
        /// <param name="message">The message to be logged</param>
        internal static void LogC(string message, [CallerMemberName] string functionName = "")
        {
            // Note that the INFO flag is case sensitive
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();
                innerLogInfo(functionName + " - " + message);
            }
        }

        internal static void LogCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            // Note that the INFO flag is case sensitive
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                innerLogStartupInfo();

                innerLogInfo($"{functionName} return value: {message}");
            }
        }

        internal static void LogDebugCWithReturnValuePrefix<T>(T message, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                innerLogDebug($"{functionName} return value: {message}");
            }
        }

        private static void innerLogStartupInfo()
        {
            if (StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
                return;

            StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;

            if (ModuleLogger != null)
            {
                ModuleLogger.Fatal(m_sStartupInfo);
            }
        }

        private static void innerLogInfo(string message)
        {
            if (ModuleLogger != null)
            {
                ModuleLogger.Info(message);
            }
        }


        private static void innerLogDebug(string message)
        {
            if (ModuleLogger != null)
            {
                ModuleLogger.Debug(message);
            }
        }

        /// <summary>
        /// Usage log method.
        /// Basically usage logging is based on level INFO
        /// </summary>
        /// <param name="message"></param>
        internal static void LogUsage(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.UsageLog(message);
            }
        }

        /// <summary>
        /// Tells whether log is enabled. It goes to the logger interface in order to check what is the logging level
        /// </summary>
        /// <returns>True if the log is enabled</returns>
        internal static bool IsLogEnabled()
        {
            if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
            {
                return true;
            }
            return false;
        }

        /// <summary>Log a warning message</summary>
        /// <param name="message">The warning message to be logged</param>
        internal static void LogWarning(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsWarnEnabled)
            {
                ModuleLogger.Warn(message);
            }
        }

        /// <summary>Log an error message</summary>
        /// <param name="exception">The exception to be logged</param>
        internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
        {
            LogErrorC( exception?.Message ?? "<no error message provided>", exception, functionName);
        }

        internal static void LogErrorC(string message, Exception exception = null, [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(functionName + " - " + message);
                if (exception != null)
                {
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                Logger.LogError(message);
            }
        }

        /// <summary>Log an error message</summary>
        /// <param name="message">The error message to be logged</param>
        internal static void LogError(string message, Exception exception = null)
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
                if (exception != null)
                {
                    ModuleLogger.Error(ExceptionManager.ExceptionString(exception));
                }
            }
            else
            {
                Logger.LogError(message);
            }
        }

        /// <summary>Log an error message</summary>
        /// <param name="message">The error message to be logged</param>
        internal static void LogError(string message)
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(message);
            }
            else
            {
                Logger.LogError(message);
            }
        }

        /// <summary>
        /// Tells whether error log is enabled. It goes to the logger interface in order to check what is the logging level
        /// </summary>
        /// <returns>True if the error log is enabled</returns>
        internal static bool IsLogErrorEnabled()
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                return true;
            }
            return false;
        }

        /// <summary>Log an error message</summary>
        /// <param name="ex">The error message to be logged</param>
        internal static void LogError(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Error(ExceptionManager.ExceptionString(ex));
            }
            else
            {
                Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Write enter function debug message at to the logger
        /// </summary>
        /// <param name="ClassName">Class in which the entered function belogs to</param>
        /// <param name="functionName">Function to be entered</param>
        /// <param name="argumentFormat">Arguments for the entered function</param>
        /// <param name="args">Function arguments</param>
        internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                string sArg = "";

                try
                {
                   sArg = String.Format(argumentFormat ?? "", args);
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }

                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + sArg + ")");
                }
                catch
                {
                }
            }
        }

        internal static void LogEnterC(string loggedParameterInfo = "", string ClassName = "", [CallerMemberName] string functionName = "")
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + loggedParameterInfo + ")");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Write enter function debug message at to the logger
        /// </summary>
        /// <param name="ClassName">Class in which the entered function belogs to</param>
        /// <param name="functionName">Function to be entered</param>
        internal static void LogEnter(string ClassName, string functionName)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }


        /// <summary>
        /// Writes return debug message
        /// </summary>
        /// <param name="ClassName">Name of the returned class</param>
        /// <param name="functionName">Returned function</param>
        /// <param name="argumentFormat">Format of the returned message</param>
        /// <param name="args">Arguments of the returned message</param>
        internal static void LogReturn(string ClassName, string functionName, string argumentFormat=null, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try 
                {
                    string sArg = "";

                    try
                    {
                        sArg = String.Format(argumentFormat ?? "", args);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }

                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + sArg + ")");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Log a debug message, with string formatting.
        /// </summary>
        /// <param name="format">A string format (see <see cref="string.Format(string,object[])"/> for details).</param>
        /// <param name="args">Format arguments</param>
        internal static void LogDebug(String format, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();

                if (args.Length == 0)
                {
                    ModuleLogger.Debug(format);
                }
                else
                {
                    ModuleLogger.Debug(String.Format(format, args));
                }
            }
        }

        /// <summary>
        /// Log a debug exception.
        /// </summary>
        /// <param name="ex">The exception to be logges</param>
        internal static void LogDebug(Exception ex)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ExceptionManager.ExceptionString(ex));
            }
        }

        /// <summary>
        /// Publish exception
        /// </summary>
        /// <param name="exception"></param>
        internal static void PublishException(Exception exception)
        {
            ExceptionManager.Publish(exception);
        }
    }
}
