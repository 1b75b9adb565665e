namespace Zentevik.GALNENIA.SpeechExec.AudioCustomControls
{
    /// <summary>The audio setting a slider changes (the recognition window and the correction window name them differently).</summary>
    public enum enAudioType
    {
        enVolume = 0,
        TYPEVOLUME = enVolume,
        enSpeed = 1,
        TYPESPEED = enSpeed,
        enTone = 2,
        TYPETONE = enTone,
        enBalance = 3
    }
}
