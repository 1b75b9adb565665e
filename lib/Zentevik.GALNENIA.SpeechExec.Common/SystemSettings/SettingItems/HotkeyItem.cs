using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems
{
    /// <summary>
    /// A key (with Ctrl, Alt, Shift) or a SpeechMike button assigned to a function, in the tabs where it works.
    /// Stored as a HOTKEY entry of the settings files.
    /// </summary>
    public class HotkeyItem
    {
        public HotkeyItem(HotkeyableFunctionID function)
        {
            Function = function;
        }

        public HotkeyableFunctionID Function { get; private set; }

        public enHotkeyTab HotkeyTab { get; set; }

        /// <summary>The key code (a <see cref="Keys"/> value without modifiers).</summary>
        public int ScanCode { get; set; }

        public bool Ctrl { get; set; }

        public bool Alt { get; set; }

        public bool Shift { get; set; }

        public bool IsSpeechMikeItem { get; set; }

        /// <summary>The SpeechMike function code the item is assigned to.</summary>
        public int SpeechMikeCode { get; set; }

        /// <summary>The code of the device button the item is assigned to.</summary>
        public int DeviceButtonCode { get; set; }

        /// <summary>The key with its modifiers; <see cref="Keys.None"/> when no key is assigned.</summary>
        public Keys KeyData
        {
            get
            {
                if (ScanCode == 0)
                    return Keys.None;
                Keys keys = (Keys)ScanCode;
                if (Ctrl) keys |= Keys.Control;
                if (Alt) keys |= Keys.Alt;
                if (Shift) keys |= Keys.Shift;
                return keys;
            }
        }

        /// <summary>The key as shown in menus, e.g. "Ctrl+Shift+F5"; empty when no key is assigned.</summary>
        public string ShortcutString
        {
            get { return ScanCode == 0 ? "" : new KeysConverter().ConvertToInvariantString(KeyData); }
        }
    }
}
