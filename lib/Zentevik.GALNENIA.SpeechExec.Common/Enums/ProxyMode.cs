namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    /// <summary>How web requests reach the internet.</summary>
    public enum ProxyMode
    {
        NoProxy = 0,
        Custom = 1
    }
}
