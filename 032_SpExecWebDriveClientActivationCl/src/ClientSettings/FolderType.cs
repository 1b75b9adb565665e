namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    /// <summary>The SpeechDrive folder types that a client asks for by name; the values are those of <see cref="WebDriveFolderTypes"/>.</summary>
    public enum FolderType
    {
        PendingFolder = WebDriveFolderTypes.Pending
    }
}
