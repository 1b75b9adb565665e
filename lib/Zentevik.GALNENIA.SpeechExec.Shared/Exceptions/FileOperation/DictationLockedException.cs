namespace Zentevik.GALNENIA.SpeechExec.Shared.Exceptions.FileOperation
{
    /// <summary>The dictation is locked (opened by someone), so the operation is refused.</summary>
    public class DictationLockedException : FileOperationException
    {
        public DictationLockedException(string message, string localizedMessage) : base(message, localizedMessage) { }
    }
}
