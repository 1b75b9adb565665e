using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SpeechExec.Recognition.Settings.UI.Toolbar
{
    /// <summary>The keys that, pressed with Ctrl, run the editors' fixed shortcuts.</summary>
    public static class RtfHotkeyManager
    {
        private static readonly Dictionary<RtfHotkeys, Keys> _hotkeys = new Dictionary<RtfHotkeys, Keys>
        {
            { RtfHotkeys.Bold, Keys.B },
            { RtfHotkeys.Italic, Keys.I },
            { RtfHotkeys.Underline, Keys.U },
            { RtfHotkeys.AlignLeft, Keys.L },
            { RtfHotkeys.AlignCenter, Keys.E },
            { RtfHotkeys.AlignRight, Keys.R },
            { RtfHotkeys.Undo, Keys.Z },
            { RtfHotkeys.Redo, Keys.Y },
            { RtfHotkeys.Copy, Keys.C }
        };

        // Tool keys (the correction toolbar's) whose Ctrl shortcut is fixed.
        private static readonly Dictionary<string, Keys> _toolShortcuts = new Dictionary<string, Keys>
        {
            { "print", Keys.P },
            { "find", Keys.F }
        };

        /// <summary>The shortcut that key (pressed with Ctrl) runs, or NoHotkey.</summary>
        public static RtfHotkeys GetHotkey(Keys key)
        {
            return _hotkeys.Where(h => h.Value == key).Select(h => h.Key).FirstOrDefault();
        }

        /// <summary>The key that, with Ctrl, runs the tool of the given key; Keys.None when it has none.</summary>
        public static Keys GetHardCodedShortCut(string toolKey)
        {
            Keys key;
            return _toolShortcuts.TryGetValue(toolKey, out key) ? key : Keys.None;
        }
    }
}
