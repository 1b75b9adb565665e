namespace SpExec.WebDrive.Client.Exceptions
{
    using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

    /// <summary>
    /// This exception indicates that an operation needs SpeechDrive while the client works offline.
    /// </summary>
    public class OfflineModeException : SpeechExecBaseException
    {
        public OfflineModeException() : base("SpeechDrive is offline.") { }
    }
}
