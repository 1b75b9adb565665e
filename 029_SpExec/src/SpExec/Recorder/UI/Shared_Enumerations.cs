namespace SpExec.Recorder.UI
{
    public enum RecorderAudioFunctionalityImages
    {
        Record,
        RecordMouseOver,
        RecordPressed,
        Play,
        PlayMouseOver,
        PlayPressed,
        Pause,
        PauseMouseOver,
        PausePressed,
        Stop,
        StopMouseOver,
        StopPressed,
        FastRewind,
        FastRewindMouseOver,
        FastRewindPressed,
        FastForward,
        FastForwardMouseOver,
        FastForwardPressed,
        Home,
        HomeMouseOver,
        HomePressed,
        End,
        EndMouseOver,
        EndPressed,
    }

    public enum RecorderAudioFunctionalities
    {
        Record,
        Play,
        Stop,
        FastRewind,
        FastForward,
        Home,
        End
    }    

    public enum RecorderFunctionalities
    {
        MarkBeginning,
        MarkEnd,
        Unmark,
        DeleteSelection,
        UndoDeleteSelection,
        RecordSpecialInstruction,
        PlaySpecialInstruction,
        DeleteSpecialInstruction,
        RecordSpokenInstruction,
        GoToNextSpokenInstruction,
        GoToPreviousSpokenInstruction,
        RecordIndexMarker,
        AudioSettings,
        DictationProperties,
        Finish,
        Suspend,
        Close,
        CompactMode,
        ExpandedMode,
        Help
    }

    public enum SettingChangeType
    {
        Increase,
        Decrease,
    }
}
