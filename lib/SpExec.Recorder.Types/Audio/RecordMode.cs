namespace SpExec.Recorder.Types.Audio
{
    public enum RecordMode
    {
        Insert,
        Overwrite,
        Append
    }
}
