namespace SpExec.Recorder.Types.UI
{
    public enum TitleBarAdditionalInfoType
    {
        None,
        CurrentPosition,
        RemainingLength,
        ProgressPercent
    }
}
