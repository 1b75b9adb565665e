using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;

namespace Zentevik.GALNENIA.SpeechExec.Common.UserSettings
{
    /// <summary>Settings of one user, whose role-less members work on the user's role.</summary>
    public abstract class UserSettingsBase : SettingsBase
    {
        public abstract FolderItem[] getFolderItems();
    }
}
