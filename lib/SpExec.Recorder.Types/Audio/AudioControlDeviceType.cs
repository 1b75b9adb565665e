namespace SpExec.Recorder.Types.Audio
{
    public enum AudioControlDeviceType
    {
        Plugged
    }
}
