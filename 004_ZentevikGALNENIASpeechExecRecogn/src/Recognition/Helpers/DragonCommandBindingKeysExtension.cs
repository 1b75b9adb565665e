using System;
using Zentevik.GALNENIA.SpeechExec.Dictation;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Recognition.Helpers
{
    /// <summary>The bindable device button of a device event or of a hotkey's stored button code.</summary>
    public static class DragonCommandBindingKeysExtension
    {
        /// <summary>The button of a press, release or double click (eDictationCommand1Pressed: DictationCommand1); null for other events.</summary>
        public static DragonCommandBindingKeys? ToDragonCommandBindingKeys(this enAudioControlDeviceEvent deviceEvent)
        {
            string name = deviceEvent.ToString();
            if (!name.StartsWith("e", StringComparison.Ordinal))
                return null;
            name = name.Substring(1);
            foreach (string gesture in new[] { "Pressed", "Released" })
            {
                if (name.EndsWith(gesture, StringComparison.Ordinal))
                    name = name.Substring(0, name.Length - gesture.Length);
            }
            DragonCommandBindingKeys key;
            return Enum.TryParse(name, out key) ? key : (DragonCommandBindingKeys?)null;
        }

        public static DragonCommandBindingKeys ToDragonCommandBindingKeys(this int deviceButtonCode)
        {
            return (DragonCommandBindingKeys)deviceButtonCode;
        }
    }
}
