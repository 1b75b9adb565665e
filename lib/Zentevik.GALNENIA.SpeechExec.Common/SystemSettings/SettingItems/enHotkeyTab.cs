using System;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems
{
    /// <summary>The tabs of the hotkey settings a hotkey belongs to (bits; stored in the TAB attribute of a HOTKEY entry).</summary>
    [Flags]
    public enum enHotkeyTab
    {
        None = 0,
        /// <summary>Assigned to a SpeechMike button.</summary>
        eSpeechMikeTab = 4,
        /// <summary>Works inside the correction and recognition modules, on their actions and toolbars.</summary>
        InModuleActionsAndToolbars = 8
    }
}
