/*
 * Control devices; DeviceControlDelegate uses them to name an event's source.
 */
namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>The control devices.</summary>
    public enum enAudioControlDevice
    {
        ALL,
        SPEECHMIKE,
        FOOT_CONTROL,
        DPM
    }
}
