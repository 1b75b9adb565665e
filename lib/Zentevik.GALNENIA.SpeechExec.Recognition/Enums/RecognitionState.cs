namespace Zentevik.GALNENIA.SpeechExec.Recognition.Enums
{
    /// <summary>The state of online recognition: the engine's recorder states, the online view model's own states,
    /// and the states the volume meters show. The display text of a state is the toolbar string "AUDIO_STATE_" + its upper-case name.</summary>
    public enum RecognitionState
    {
        None = 0,
        Unknown,
        NotInitialized,
        Started,
        Stopped,
        Recording,
        RecStandby,
        RecordStandby,
        RecStandbyAfterPlaying,
        Playing,
        Rewinding,
        FastForwarding,
        ScanningAfterRecording,
        ScanningAfterPlaying,
        PausedAfterRecording,
        PausedAfterPlaying,
        PlaybackSpeedDecrease,
        PlaybackSpeedIncrease,
        PlaybackMoveForward,
        PlaybackMoveBackward,
        WaitingForReco,
        AudioPaused,
        CorrectionMode,
        CorrectionCommandNotPossible
    }
}
