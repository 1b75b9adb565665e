namespace SpExec.Recorder.Types.Audio
{
    public enum AudioStateDescriptionColor
    {
        White,
        Blue,
        Orange,
        Yellow,
        LightBlue,
        LightOrange,
        Tan,
        Green
    }
}
