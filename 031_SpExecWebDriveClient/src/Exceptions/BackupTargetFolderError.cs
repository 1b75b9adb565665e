/*
 * Backup target folder error codes numbered zero to four, with Unknown as the last one.
 */
namespace SpExec.WebDrive.Client.Exceptions
{
    public enum BackupTargetFolderError
    {
        FolderDoesNotExists = 0,
        FolderIsNotEmpty,
        FolderIsWebDriveBackStorage,
        FolderIsNotWriteable,
        Unknown
    }
}
