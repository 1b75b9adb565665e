/*
 * Wraps one enHotkeyableFunctionIDs value, set only by the constructor, so a hotkey refers to its
 * function through this object.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Constants;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems
{
    /// <summary>The function a hotkey triggers.</summary>
    public class HotkeyableFunctionID
    {
        public HotkeyableFunctionID(enHotkeyableFunctionIDs funcID)
        {
            FuncID = funcID;
        }

        public enHotkeyableFunctionIDs FuncID { get; private set; }
    }
}
