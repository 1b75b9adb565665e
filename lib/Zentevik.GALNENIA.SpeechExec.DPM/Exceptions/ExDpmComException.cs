using System;

namespace Zentevik.GALNENIA.SpeechExec.DPM.Exceptions
{
    /// <summary>The device or its settings refused an operation; ErrorString is the error's code.</summary>
    public class ExDpmComException : Exception
    {
        public ExDpmComException(string errorString, string message)
            : base(message)
        {
            ErrorString = errorString;
        }

        public string ErrorString { get; private set; }
    }
}
