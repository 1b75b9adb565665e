namespace SpExec.WebDrive.Client.Exceptions
{
    using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
    using System;

    /// <summary>
    /// This exception indicates that a WebDrive folder was not found
    /// </summary>
    public class WebDriveFolderNotFoundException:SpeechExecBaseException
    {
        /// <summary>
        /// Default internal exception constructor.
        /// </summary>
        public WebDriveFolderNotFoundException() { }

        /// <summary>
        /// Default internal exception constructor.
        /// </summary>
        /// <param name="message">The error message.</param>
        public WebDriveFolderNotFoundException(string message) : base(message) { }

        /// <summary>
        /// Constructor for internal exceptions.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="innerException">The inner exception.</param>
        public WebDriveFolderNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
