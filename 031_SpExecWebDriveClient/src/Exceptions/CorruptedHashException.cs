namespace SpExec.WebDrive.Client.Exceptions
{
    using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

    /// <summary>
    /// This exception indicates that hash failed
    /// </summary>
    public class CorruptedHashException:SpeechExecLocalizedException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">the exception message</param>
        /// <param name="localizedMessage">the multilingual message</param>
        public CorruptedHashException(string message, string localizedMessage):base(message, localizedMessage)
        {
        }
    }

}
