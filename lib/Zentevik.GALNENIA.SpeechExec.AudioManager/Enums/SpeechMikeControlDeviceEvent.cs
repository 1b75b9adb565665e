namespace Zentevik.GALNENIA.SpeechExec.AudioManager.Enums
{
    /// <summary>The functions a foot control pedal can send.</summary>
    public enum SpeechMikeControlDeviceEvent
    {
        None,
        Stop,
        Play,
        PlayStop,
        Eol,
        REW,
        FWD,
        Record,
        Insert,
        Priority,
        Command,
        Trigger,
    }
}
