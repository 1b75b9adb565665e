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
        DictationRecording,
        DictationPaused,
        DictationPlaying,
        DictationFastForward,
        DictationFastRewind,
        SpecialInstructionsRecording,
        SpecialInstructionsStopped,
        SpecialInstructionsPlaying
    }
}
