namespace SpExec.Recorder.Types.Audio
{
    /// <summary>The state of the recorder's audio: the states the audio manager sets, and the ones the enable rules test.</summary>
    public enum AudioState
    {
        Unknown = 0,
        Close,
        Stop,
        Playback,
        Pause,
        Record,
        RecordPause,
        RecordStandby,
        AppendPaused,
        OpenedRecording,
        Files,
        Locked,
        FastForwardControl,
        FastRewindControl,
        SpecialInstructionRecording,
        SpecialInstructionPlayback,
        SpecialInstructionStandbyRecording,
        SpecialInstructionStandbyPlayback,
        SpokenInstructionRecording,
        // The names the recorder layout uses for the same states.
        DictationRecording = Record,
        DictationPaused = RecordPause,
        DictationPlaying = Playback,
        DictationFastForward = FastForwardControl,
        DictationFastRewind = FastRewindControl,
        SpecialInstructionsRecording = SpecialInstructionRecording,
        SpecialInstructionsStopped = SpecialInstructionStandbyRecording,
        SpecialInstructionsPlaying = SpecialInstructionPlayback
    }
}
