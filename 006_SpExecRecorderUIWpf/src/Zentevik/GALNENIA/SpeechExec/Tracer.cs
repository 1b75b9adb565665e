using System.Diagnostics;
using System.Reflection;

namespace Zentevik.GALNENIA.SpeechExec
{
    /// <summary>
    /// Logs the entry of the calling method, whose class and name it takes from the call stack, through <see cref="Trace"/>.
    /// </summary>
    internal static class Tracer
    {
        internal static void LogEnter()
        {
            LogEnter(string.Empty);
        }

        internal static void LogEnter(string argumentFormat, params object[] args)
        {
            MethodBase caller = new StackFrame(1).GetMethod();
            if (caller != null && caller.Name == nameof(LogEnter))
                caller = new StackFrame(2).GetMethod();
            Trace.LogEnter(caller?.DeclaringType?.Name, caller?.Name, argumentFormat, args);
        }
    }
}
