namespace SpExec.WebDrive.Client.Exceptions
{
    using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
    using System;

    /// <summary>
    /// Thrown if the backup target folder is not suitable
    /// </summary>
    public class BackupTargetFolderNotSuitableException : SpeechExecBaseException
    {
        /// <summary>
        /// Default internal exception constructor.
        /// </summary>
        public BackupTargetFolderNotSuitableException() { }

        /// <summary>
        /// Default internal exception constructor.
        /// </summary>
        /// <param name="message">The error message.</param>
        public BackupTargetFolderNotSuitableException(string message) : base(message) { }
        /// <summary>
        /// Constructor for internal exceptions.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="innerException">The inner exception.</param>
        public BackupTargetFolderNotSuitableException(string message, Exception innerException) : base(message, innerException) { }


        /// <summary>
        /// Returns the BackupTargetFolderError.
        /// </summary>
        public BackupTargetFolderError BackupTargetFolderError { get; set; }
    }
}
