using System;

namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions
{
    /// <summary>The base of the shared exceptions.</summary>
    public class ExecBaseException : Exception
    {
        public ExecBaseException() { }

        public ExecBaseException(string message) : base(message) { }

        public ExecBaseException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>The innermost exception in the chain of <paramref name="ex"/> that is of <paramref name="type"/>, or null.</summary>
        public static Exception GetDeepestInnerException(Exception ex, Type type)
        {
            Exception found = null;
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (type.IsInstanceOfType(e))
                    found = e;
            }
            return found;
        }
    }
}
