using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings
{
    /// <summary>A settings file (system defaults or a user's settings) with its settings per role.</summary>
    public abstract class SettingsBase
    {
        public abstract SettingItemBase getItem(SettingID id, int role);

        public abstract FolderItem[] getFolderItems(int role);
    }
}
