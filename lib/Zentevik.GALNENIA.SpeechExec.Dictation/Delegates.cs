/*
 * Callback signatures for the recorder's events: audio state, errors, window buttons,
 * control-device input and hotkeys.
 */
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;

namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    public delegate void StateDelegate(enAudioState state);

    public delegate void ErrorDelegate(enError error);

    public delegate void UIControlDelegate(enUIControlEvent eventType);

    /// <summary>
    /// Reports which event came and from which device.
    /// </summary>
    public delegate void DeviceControlDelegate(enAudioControlDeviceEvent controlDeviceEvent, enAudioControlDevice controlSource);

    public delegate void HotkeyDelegate(HotkeyItem hotkey);
}
