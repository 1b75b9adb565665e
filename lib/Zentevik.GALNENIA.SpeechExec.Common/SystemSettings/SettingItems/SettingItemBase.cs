using Zentevik.GALNENIA.SpeechExec.Common.IDs;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems
{
    /// <summary>
    /// One setting: its id, its value as stored, and its locks. A setting <see cref="Locked"/> by the administrator
    /// can't be changed by the user; with <see cref="SysOverride"/> the system default replaces the user's value.
    /// </summary>
    public class SettingItemBase
    {
        public SettingItemBase(SettingID id, string value)
        {
            ID = id;
            Value = value ?? "";
        }

        public SettingID ID { get; private set; }

        public string Value { get; set; }

        public bool Locked { get; set; }

        public bool SysOverride { get; set; }

        /// <summary>The item of the kind that the id names.</summary>
        public static SettingItemBase create(SettingID id, string value)
        {
            switch (id.Kind)
            {
                case SettingKind.Bool: return new BoolSettingItem(id, value);
                case SettingKind.Int: return new IntSettingItem(id, value);
                case SettingKind.Audio: return new AudioSettingItem(id, value);
                default: return new StringSettingItem(id, value);
            }
        }

        public SettingItemBase Clone()
        {
            SettingItemBase copy = create(ID, Value);
            copy.Locked = Locked;
            copy.SysOverride = SysOverride;
            return copy;
        }
    }
}
