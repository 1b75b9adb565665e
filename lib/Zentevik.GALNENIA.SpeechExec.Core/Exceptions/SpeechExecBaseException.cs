/*
 * Root of the product's exception types; the three constructors pass the message and inner
 * exception straight to Exception and add no state.
 */
using System;

namespace Zentevik.GALNENIA.SpeechExec.Core.Exceptions
{
    /// <summary>The base of the product's own exceptions.</summary>
    public class SpeechExecBaseException : Exception
    {
        public SpeechExecBaseException() { }

        public SpeechExecBaseException(string message) : base(message) { }

        public SpeechExecBaseException(string message, Exception innerException) : base(message, innerException) { }
    }
}
