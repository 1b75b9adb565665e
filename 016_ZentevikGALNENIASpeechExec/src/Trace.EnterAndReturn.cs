/*
 * Logs method entry and return at debug level in the form "Class.function(arguments)" through
 * ModuleLogger, only when it exists and has debug enabled, calling innerLogStartupInfo first. The
 * argument text is either built with String.Format or passed in ready made, and LogEnterC takes
 * the method name from the caller through CallerMemberName. Three of the four methods catch and
 * discard any failure of the Debug call, so a logging error does not reach the traced method.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zentevik.GALNENIA.SpeechExec
{
    internal partial class Trace
    {
        internal static void LogEnter(string ClassName, String functionName, String argumentFormat, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                string log = "";
                try
                {
                    // A null format becomes "", which gives "Class.function()". A format that does
                    // not match args, such as "{1}" with one arg, throws FormatException. That
                    // exception is written to the console, and the argument text stays empty.
                    log = String.Format(argumentFormat ?? "", args);
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.ToString());
                }

                try
                {
                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + log + ")");
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Every parameter is optional, and the compiler fills functionName with the caller's
        /// member name. For example, a call from Save with no other arguments logs "" + "." +
        /// "Save" + "(" + "" + ")", which is ".Save()".
        /// </summary>
        internal static void LogEnterC(String loggedParameterInfo = "", String ClassName = "", [CallerMemberName] string functionName = "")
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

        internal static void LogEnter(string ClassName, String functionName)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                ModuleLogger.Debug(ClassName + "." + functionName + "()");
            }
        }

        /// <summary>
        /// Builds the same "Class.function(arguments)" text as LogEnter, so entry and return lines
        /// look alike. Here the outer try also covers the formatting step.
        /// </summary>
        internal static void LogReturn(string ClassName, String functionName, String argumentFormat = null, params object[] args)
        {
            if (ModuleLogger != null && ModuleLogger.IsDebugEnabled)
            {
                innerLogStartupInfo();
                try
                {
                    string log = "";
                    try
                    {
                        log = String.Format(argumentFormat ?? "", args);
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine(e.ToString());
                    }


                    ModuleLogger.Debug(ClassName + "." + functionName + "(" + log + ")");
                }
                catch
                {
                }
            }
        }
    }
}
