/*
 * Reads a stored setting as a bool and writes it back as "true" or "false".
 */
using Zentevik.GALNENIA.SpeechExec.Common.IDs;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems
{
    /// <summary>A setting holding "true" or "false".</summary>
    public class BoolSettingItem : SettingItemBase
    {
        public BoolSettingItem(SettingID id, string value) : base(id, value) { }

        public bool BoolValue
        {
            // Any casing of true, and the text 1, count as true. Every other value, including
            // empty, is false.
            get { return string.Equals(Value, "true", System.StringComparison.OrdinalIgnoreCase) || Value == "1"; }
            set { Value = value ? "true" : "false"; }
        }
    }
}
