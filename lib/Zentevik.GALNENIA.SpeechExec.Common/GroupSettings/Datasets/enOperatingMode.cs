namespace Zentevik.GALNENIA.SpeechExec.Common.GroupSettings.Datasets
{
    /// <summary>The mode the administrator's settings editor works in.</summary>
    public enum enOperatingMode
    {
        Undefined = 0
    }
}
