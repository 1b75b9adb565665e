namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>Whose settings a settings page edits: any user, one user (user admin) or the system defaults (system admin).</summary>
    public enum SettingsWorkingStyleEnum
    {
        ssAny,
        SingleUser,
        SystemAdmin
    }
}
