namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    /// <summary>Which settings a settings object holds.</summary>
    public enum SettingsType
    {
        System,
        User,
        UserSettings = User
    }
}
