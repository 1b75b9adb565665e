namespace SpExec.Recorder.Types.Audio
{
    public enum AudioChannelMode
    {
        Mono,
        Stereo,
        Left,
        Right
    }
}
