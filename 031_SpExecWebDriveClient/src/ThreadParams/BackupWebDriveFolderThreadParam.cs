namespace SpExec.WebDrive.Client.ThreadParams
{
    /// <summary>Copying the dictations of a web-drive folder to a local target folder.</summary>
    public class BackupWebDriveFolderThreadParam : WebDriveThreadParamBase
    {
        public BackupWebDriveFolderThreadParam(string localFolderPath, string targetFolderPath)
        {
            LocalFolderPath = localFolderPath;
            TargetFolderPath = targetFolderPath;
        }

        public string LocalFolderPath { get; }

        public string TargetFolderPath { get; }

        public int NumberOfBackedUpDictations { get; set; }
    }
}
