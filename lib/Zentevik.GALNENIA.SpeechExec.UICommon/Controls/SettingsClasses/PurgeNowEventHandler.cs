namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses
{
    /// <summary>Purges the archive and the backup folder now, with the given ages in days and whether documents are kept.</summary>
    public delegate void PurgeNowEventHandler(bool purgeArchive, int archiveDays, bool archiveKeepDocs, bool purgeBackup, int backupDays, bool backupKeepDocs);
}
