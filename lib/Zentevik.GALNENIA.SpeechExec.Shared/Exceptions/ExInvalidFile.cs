namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions
{
    /// <summary>A file that isn't of the expected kind.</summary>
    public class ExInvalidFile : ExecBaseException
    {
        public ExInvalidFile(string message) : base(message) { }
    }
}
