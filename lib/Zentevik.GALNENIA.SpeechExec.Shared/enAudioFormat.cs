namespace Zentevik.GALNENIA.SpeechExec.Shared
{
    /// <summary>The recording format of a dictation: the DSS format of the device, or a custom WAVEFORMATEX.</summary>
    public enum enAudioFormat
    {
        enAudFormatOfDSS = 0,
        CUSTOM = 1
    }
}
