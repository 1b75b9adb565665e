namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>What happened to a file of a watched folder.</summary>
    public enum enDirectoryEventType
    {
        Created,
        Changed,
        Deleted
    }
}
