namespace Zentevik.GALNENIA.SpeechExec.UICommon.Enums
{
    /// <summary>Where dictations downloaded from a recorder go.</summary>
    public enum DpmDownloadTargetLocationSettingType
    {
        AsAssigned,
        AlwaysAsk,
        AskSpeechexecWebDrive,
        PreferSpeechLive,
        SpeechLive
    }
}
