namespace Zentevik.GALNENIA.SpeechExec.DPM
{
    /// <summary>Which recordings a download takes from the device (EOL: marked as finished on the device).</summary>
    public enum enDownloadFilter
    {
        All,
        NonEOL,
        EOLOnes,
        KeywordMatchEOLOnes,
        AllFiles,
    }
}
