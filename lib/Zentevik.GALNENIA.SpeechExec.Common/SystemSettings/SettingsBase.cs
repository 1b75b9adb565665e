using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings
{
    /// <summary>A settings file (system defaults or a user's settings) with its settings per role.</summary>
    public abstract class SettingsBase
    {
        /// <summary>The file the settings were read from; <see cref="saveToFile()"/> writes it.</summary>
        public string FileName { get; protected set; }

        public abstract SettingsType SettingsType { get; }

        public abstract SettingItemBase getItem(SettingID id, int role);

        /// <summary>The settings the file holds for the role.</summary>
        public abstract SettingItemBase[] getItemArray(int role);

        /// <summary>Stores the item (its value and locks) for the role.</summary>
        public abstract void setItem(SettingItemBase item, int role);

        public abstract void setItem(SettingID id, string value, int role);

        public abstract FolderItem[] getFolderItems(int role);

        public void saveToFile()
        {
            saveToFile(FileName);
        }

        public abstract void saveToFile(string fileSpec);
    }
}
