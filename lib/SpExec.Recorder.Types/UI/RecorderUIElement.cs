namespace SpExec.Recorder.Types.UI
{
    public enum RecorderUIElement
    {
        AudioToolbarRow,
        AudioEditGroup,
        PositionControl,
        VolumeMeter,
        SpecialInstructionGroup,
        SpecialInstructionDelete,
        SpokenInstructionGroup,
        StatusbarLabel,
        UserLabels,
        Finish,
        Suspend,
        FileCancelText,
        SwitchToCompactButton
    }
}
