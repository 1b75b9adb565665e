namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    /// <summary>The type of a SpeechDrive folder for the current user (LIVEFOLDERS.FolderTypeForCurrentUser).</summary>
    public enum WebDriveFolderTypes
    {
        Generic = 0,
        Pending = 1,
        TodoSuspended = 2,
        TodoFinish = 3,
        Archive = 4
    }
}
