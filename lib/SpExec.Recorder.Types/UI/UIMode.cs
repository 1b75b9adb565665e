namespace SpExec.Recorder.Types.UI
{
    public enum UIMode
    {
        Compact,
        Expanded
    }
}
