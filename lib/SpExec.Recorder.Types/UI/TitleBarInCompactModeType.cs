namespace SpExec.Recorder.Types.UI
{
    public enum TitleBarInCompactModeType
    {
        VisibleAlways,
        VisibleInCompactModeOnly,
        VisibleNever,
        Disappear
    }
}
