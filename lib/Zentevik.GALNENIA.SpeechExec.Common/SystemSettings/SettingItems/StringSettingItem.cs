/*
 * Marks a setting whose value is used as the stored text itself, with no conversion of its own.
 */
using Zentevik.GALNENIA.SpeechExec.Common.IDs;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems
{
    /// <summary>A setting holding text.</summary>
    public class StringSettingItem : SettingItemBase
    {
        public StringSettingItem(SettingID id, string value) : base(id, value) { }
    }
}
