namespace Zentevik.GALNENIA.SpeechExec.SmartKeyLicenseTool
{
    /// <summary>What the licence tool was started to do.</summary>
    public enum enAppMode
    {
        Download,
        Upload,
        Get
    }
}
