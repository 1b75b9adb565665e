namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions
{
    /// <summary>A file that was to be created exists already.</summary>
    public class ExFileExists : ExecBaseException
    {
        public ExFileExists() { }
    }
}
