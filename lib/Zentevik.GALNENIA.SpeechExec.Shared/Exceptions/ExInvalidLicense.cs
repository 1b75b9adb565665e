namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions
{
    /// <summary>The installed licence is missing or not valid.</summary>
    public class ExInvalidLicense : Zentevik.GALNENIA.SpeechExec.Core.Exceptions.SpeechExecBaseException
    {
        public ExInvalidLicense(string message) : base(message) { }
    }
}
