namespace SpExec.WebDrive.Client.BackupWebDriveFolder
{
    /// <summary>The outcome of a SpeechDrive folder backup.</summary>
    public class BackupWebDriveFolderResult
    {
        public bool WasBackupSuccessful { get; set; }

        public int NumberOfBackedUpDictations { get; set; }
    }
}
