namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    /// <summary>The page the recorder settings dialog opens at.</summary>
    public enum DPMAdvancedSettingsPage
    {
        Unknown,
        GeneralSettingsPage,
        DownloadSettingsPage,
        DownloadSettings
    }
}
