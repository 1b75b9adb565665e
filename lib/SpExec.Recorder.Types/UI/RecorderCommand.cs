namespace SpExec.Recorder.Types.UI
{
    public enum RecorderCommand
    {
        RecordMode,
        MarkBeginning,
        MarkEnd,
        Unmark,
        DeleteSelection,
        UndoDeleteSelection,
        SpecialInstruction,
        SpokenInstruction,
        RecordIndexMarker,
        DictationProperties,
        Finish,
        Suspend,
        Cancel
    }
}
