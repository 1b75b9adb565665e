namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    /// <summary>The administration tool an application runs as, if any.</summary>
    public enum ManagerAppType
    {
        None = 0
    }
}
