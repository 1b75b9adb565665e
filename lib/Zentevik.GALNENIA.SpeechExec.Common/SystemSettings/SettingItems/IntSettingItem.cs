/*
 * Reads and writes a stored setting as an int, leaving the conversion in both directions to
 * NumberHelper.
 */
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems
{
    /// <summary>A setting holding a whole number.</summary>
    public class IntSettingItem : SettingItemBase
    {
        public IntSettingItem(SettingID id, string value) : base(id, value) { }

        public int IntValue
        {
            get { return NumberHelper.innerStringToInt(Value); }
            // Setting IntValue replaces the stored text, so the next read converts it back through
            // NumberHelper.
            set { Value = NumberHelper.intToInnerString(value); }
        }
    }
}
