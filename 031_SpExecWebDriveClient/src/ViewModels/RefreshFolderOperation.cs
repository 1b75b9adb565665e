namespace SpExec.WebDrive.Client.ViewModels
{
    public enum RefreshFolderOperation
    {
        Completed,
        Interrupted,
        AutoRefreshDisabled
    }
}
