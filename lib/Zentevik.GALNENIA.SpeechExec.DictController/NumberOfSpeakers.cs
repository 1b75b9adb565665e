namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>The number of speakers that a transcription service is told of.</summary>
    public enum NumberOfSpeakers
    {
        NsSpeaker1,
        TwoSpeakers,
        ThreeSpeakers,
        FourOrFiveSpeakers,
        SixShpeakers,
        TranscriptionService
    }
}
