using System;

namespace SELive.ActivationStarter.Exceptions
{
    /// <summary>The command line is not a valid activation request.</summary>
    public class InvalidCommandLineException : ApplicationException
    {
        public InvalidCommandLineException() : base("The command line is not a valid activation request!")
        {
        }

        public InvalidCommandLineException(string message) : base(message)
        {
        }

        public InvalidCommandLineException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
