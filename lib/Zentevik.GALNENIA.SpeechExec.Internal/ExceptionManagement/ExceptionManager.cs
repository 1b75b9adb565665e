/*
 * Turns an exception chain into readable text and sends it to the shared log at ERROR level
 * through Logger.
 */
using System;
using System.Text;
using Zentevik.GALNENIA.SpeechExec.Internal.Logging;

namespace Zentevik.GALNENIA.SpeechExec.Internal.ExceptionManagement
{
    public static class ExceptionManager
    {
        /// <summary>The exception with its inner exceptions, types, messages and stack traces.</summary>
        public static string ExceptionString(Exception exception)
        {
            if (exception == null)
                return "<no exception>";

            StringBuilder text = new StringBuilder();
            int level = 0;
            // Walks the InnerException chain from the outermost exception inwards. The outermost
            // exception gets no header, and the first inner one is labelled 1.
            for (Exception current = exception; current != null; current = current.InnerException, level++)
            {
                if (level > 0)
                    text.AppendLine("---- inner exception " + level + " ----");
                text.AppendLine(current.GetType().FullName + ": " + current.Message);
                // StackTrace is null for an exception that was created but never thrown, so its
                // trace line is skipped.
                if (current.StackTrace != null)
                    text.AppendLine(current.StackTrace);
            }
            return text.ToString();
        }

        /// <summary>Records an exception that was handled, in the log.</summary>
        public static void Publish(Exception exception)
        {
            // Calls Logger.Write directly, so the entry is written whatever Logger.Level is, even
            // Off.
            Logger.Write("ERROR", "ExceptionManager", ExceptionString(exception));
        }
    }
}
