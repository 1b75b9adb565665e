namespace SpExec.Recorder.Types.UI
{
    public enum RecorderToolbarButton
    {
        Volume,
        Speed,
        Tone,
        RecordingVolume,
        RecordMode,
        GotoIndex,
        AudioSettings,
        DictationProperties,
        SwitchToCompact,
        Help
    }
}
