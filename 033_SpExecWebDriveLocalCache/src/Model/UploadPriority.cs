namespace SpExec.WebDrive.LocalCache.Model
{
    public enum UploadPriority : byte
    {
        Normal = 100
    }
}
