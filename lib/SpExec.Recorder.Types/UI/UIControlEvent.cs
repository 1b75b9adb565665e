namespace SpExec.Recorder.Types.UI
{
    public enum UIControlEvent
    {
        Finish,
        Suspend,
        Close,
        Exit,
        DictationProperties,
        Custom1Control,
        Custom2Control,
        Custom3Control,
        Custom4Control
    }
}
