namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions
{
    /// <summary>An argument that the operation can't work with.</summary>
    public class ExArgument : ExecBaseException
    {
        public ExArgument(string message) : base(message) { }
    }
}
