using SpExec.Common.Profiles;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    /// <summary>The master password changed while the given author profile was active.</summary>
    public delegate void MasterPassword2AuthorProfileEventHandler(AuthorProfile profile, string newPassword);
}
