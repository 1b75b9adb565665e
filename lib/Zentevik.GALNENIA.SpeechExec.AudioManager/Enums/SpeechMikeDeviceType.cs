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
        PocketMemo,
        All,
    }
}
