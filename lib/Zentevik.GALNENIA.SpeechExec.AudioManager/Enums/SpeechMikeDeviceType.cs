namespace Zentevik.GALNENIA.SpeechExec.AudioManager.Enums
{
    /// <summary>The kinds of SpeechMike devices that can be counted.</summary>
    public enum SpeechMikeDeviceType
    {
        DeviceTypeNotSet,
        SpeechMikeControlDevice,
        SpeechMikeRemoteControl,
        FootControlUsb,
        // The names the worklist toolbar counts devices by.
        DictationUnit = SpeechMikeControlDevice,
        RemoteControl = SpeechMikeRemoteControl,
        PocketMemo = FootControlUsb + 1,
        All,
        // The names the worklist's device checks count by; Default is the device type a wizard
        // or reset picks itself. The casts -1 and -2 that callers use also mean every device.
        Default = DeviceTypeNotSet,
        SpeechMikeTypeAny = All,
        DictationDeviceUsb,
        SpeechMikeTypePremium,
        SpeechMikeTypeLFHAny,
        SpeechMikeTypeHDAny,
        SpeechMikeTypeWirelessSlide,
        SpeechOneCombinedDevice,
    }
}
