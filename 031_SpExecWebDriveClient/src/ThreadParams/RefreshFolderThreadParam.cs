/*
 * Input of a folder refresh that cannot change after construction: which folders, whether the user
 * started it in the UI, and whether errors are shown.
 */
namespace SpExec.WebDrive.Client.ThreadParams
{
    /// <summary>Refreshing web-drive folders (all of them when LocalFolderPaths is null).</summary>
    public class RefreshFolderThreadParam : WebDriveThreadParamBase
    {
        public RefreshFolderThreadParam(string[] localFolderPaths, bool startedByUserInUI, bool showError)
        {
            LocalFolderPaths = localFolderPaths;
            StartedByUserInUI = startedByUserInUI;
            ShowError = showError;
        }

        /// <summary>
        /// The caller's array is stored as is, not copied.
        /// </summary>
        public string[] LocalFolderPaths { get; }

        public bool StartedByUserInUI { get; }

        public bool ShowError { get; }
    }
}
