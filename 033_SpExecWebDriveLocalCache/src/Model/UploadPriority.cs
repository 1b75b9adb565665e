namespace SpExec.WebDrive.LocalCache.Model
{
    // Stored as a byte; the upload queue shows the highest value first.
    public enum UploadPriority : byte
    {
        Normal = 100,
        Opened = 125,
        Fast = 150,
        Critical = 200
    }
}
