/*
 * Wraps one module logger, fetched in the static constructor, along with a startup banner built
 * from the entry assembly's name and version, the OS and the DPI scale. Most methods check that
 * the logger exists and that the matching level is enabled, then write the banner before the first
 * message through a shared flag. The error methods fall back to Logger.LogError when that check
 * fails. The enter and return helpers swallow formatting and write failures, so tracing never
 * breaks the caller.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;	

namespace Zentevik.GALNENIA.SpeechExec
{
	/// <summary>
	/// summary for Trace
	/// </summary>
	[ExcludeFromCodeCoverage]
	internal class Trace
	{
		/// <summary>
		/// Named after this assembly; every method checks it for null before use.
		/// </summary>
		private static ILog ModuleLogger = null;
		/// <summary>
		/// Stays empty if the entry assembly is null or building the banner throws.
		/// </summary>
		private static string m_sStartupInfo = "";

		static Trace()
		{
			ModuleLogger = Logger.GetLogger(typeof(Trace).Assembly.GetName().Name);
			// Any failure while gathering the banner parts is swallowed, and the banner string is
			// then left empty.
			try
			{
				Assembly entryAssembly = Assembly.GetEntryAssembly();
				// GetEntryAssembly can return null, for example when the process was started from
				// unmanaged code.
				if (entryAssembly != null)
				{
					AssemblyName name = entryAssembly.GetName();
					m_sStartupInfo = Environment.NewLine + "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-" + Environment.NewLine
						+ "Entry assembly: " + name.Name + Environment.NewLine
						+ "File version  : " + name.Version.ToString()
						+ String.Format("{0}OS            : {1}, {2}", Environment.NewLine, Environment.OSVersion, OSFriendlyNameHelper.FriendlyName)
						+ GetSensitiveInformation()
						+ String.Format("{0}DPI scaling   : {1}%", Environment.NewLine, (int)(DpiHelper.GetScaleFactor(false) * 100))
						+ Environment.NewLine
						+ "*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-\n";
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Contributes nothing to the banner, because it returns an empty string.
		/// </summary>
		private static string GetSensitiveInformation()
		{
			string toDistributorHost = "";

			return toDistributorHost;
		}

		/// <summary>
		/// Log an informational logging message.
		/// </summary>
		internal static void Log(string message)
		{
			if (ModuleLogger != null && ModuleLogger.IsInfoEnabled)
			{
				// The banner goes out before the message, so it is the first entry this logger
				// writes.
				innerLogStartupInfo();
				innerLogInfo(message);
			}
		}

		/// <summary>
		/// CallerMemberName fills in the caller, so LogC("done") inside Create logs "Create -
		/// done".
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
		/// For example, a value of 5 returned from Load logs "Load return value: 5".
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
			// The flag lives outside this class, so once any caller has set it, later banners are
			// skipped.
			if (Internal.SELogging.StartupTimeLogFlag.AssemblyInfoHasBeenLogged)
			{
				return;
			}

			// The flag is set before writing, so a failing write is never retried; Fatal is the
			// highest level.
			Internal.SELogging.StartupTimeLogFlag.AssemblyInfoHasBeenLogged = true;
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
		/// Log a usage oriented logging message.
		/// </summary>
		internal static void LogUsage(string message)
		{
			if (ModuleLogger != null && ModuleLogger.IsUsageLogEnabled)
			{
				innerLogStartupInfo();
				ModuleLogger.UsageLog(message);
			}
		}

		internal static bool IsLogEnabled()
		{
			return ModuleLogger != null && ModuleLogger.IsInfoEnabled;
		}

		/// <summary>
		/// Log a warning logging message.
		/// </summary>
		internal static void LogWarning(string message)
		{
			// Unlike the other writers, this one writes no banner and has no fallback when
			// warnings are disabled.
			if (ModuleLogger != null && ModuleLogger.IsWarnEnabled)
			{
				ModuleLogger.Warn(message);
			}
		}

		internal static void LogErrorC(Exception exception, [CallerMemberName] string functionName = "")
		{
			// A null exception becomes the text "<no error message provided>" and is passed on
			// with no exception details.
			string message = exception != null ? exception.Message : null;
			LogErrorC(message ?? "<no error message provided>", exception, functionName);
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
				// The fallback receives only the message, without the function name or exception
				// text.
				Logger.LogError(message);
			}
		}

		/// <summary>
		/// Log an error logging message.
		/// </summary>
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

		/// <summary>
		/// A call with only a message binds here rather than to the overload with an optional
		/// exception, since C# prefers the candidate that needs no default arguments.
		/// </summary>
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

		internal static bool IsLogErrorEnabled()
		{
			return ModuleLogger != null && ModuleLogger.IsErrorEnabled;
		}

		internal static void LogError(Exception ex)
		{
			if (ModuleLogger != null && ModuleLogger.IsErrorEnabled)
			{
				innerLogStartupInfo();
				string result = ExceptionManager.ExceptionString(ex);
				ModuleLogger.Error(result);	
			}
			else
			{
				Logger.LogError(ex);
			}
		}

		/// <summary>
		/// If formatting fails, the error goes to the console and the call still logs
		/// "Class.Function()" with empty arguments.
		/// </summary>
		internal static void LogEnter(string ClassName, string functionName, string argumentFormat, params object[] args)
		{
			if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
			{
				innerLogStartupInfo();
		        var logString = "";
                try
                {
                    logString=String.Format(argumentFormat ?? "", args);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + logString + ")");
                }
                catch { }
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
				catch { }
			}
		}


		internal static void LogEnter([CallerMemberName] string functionName = "")
		{
			// With no class name the entry reads ".Create()" when called from Create.
			LogEnterC("", "", functionName);
		}

		internal static void LogEnter(string ClassName, string functionName)
		{
			if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
			{
				innerLogStartupInfo();
				ModuleLogger.Debug(ClassName + "." + functionName + "()");
			}
		}

		/// <summary>
		/// Same format as LogEnter; a bad format string leaves the arguments out, and a failing
		/// write is ignored.
		/// </summary>
		internal static void LogReturn(string ClassName, string functionName, string argumentFormat = null, params object[] args)
		{
			if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
			{
				innerLogStartupInfo();
				try
				{
				    var logString = "";
				    try
				    {
				        logString = String.Format(argumentFormat ?? "", args);
				    }
				    catch (Exception e)
				    {
				        Console.WriteLine(e);
				    }
                    ModuleLogger.Debug(ClassName + "." + functionName + "("+ logString + ")");
				}
                catch { }
			}
		}

		internal static void LogDebug(string format, params object[] args)
		{
			if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
			{
				innerLogStartupInfo();
				// A format is applied only when arguments are given, so braces in a plain message
				// are logged literally.
				if (args.Length > 0)
				{
					ModuleLogger.Debug(String.Format(format, args)); 
				}
				else
				{
					ModuleLogger.Debug(format);
				}
			}
		}

		internal static void LogDebug(Exception ex)
		{
			if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
			{
				innerLogStartupInfo();
				string result = ExceptionManager.ExceptionString(ex);
				ModuleLogger.Debug(result);
			}
		}

		internal static void PublishException(Exception exception)
		{
			// Hands the exception to ExceptionManager whatever the log levels are, because no
			// logger check is made here.
			ExceptionManager.Publish(exception);			
		}
	}  // end of class Trace
}  // end of namespace
