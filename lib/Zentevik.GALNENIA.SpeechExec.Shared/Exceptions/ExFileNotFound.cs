namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions
{
    /// <summary>A file that was to be used does not exist.</summary>
    public class ExFileNotFound : ExecBaseException
    {
        public ExFileNotFound(string message) : base(message) { }

        public ExFileNotFound(string message, string fileSpec) : base(message) { FileSpec = fileSpec; }

        public string FileSpec { get; private set; }
    }
}
