/*
 * Holds the engine's advanced options as plain auto-properties. No property checks its value, so
 * any int, zero or negative included, is kept as given, and each one reads false or 0 until it is
 * set.
 */
namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>The speech engine's advanced options.</summary>
    public class DragonAdvancedOptions
    {
        public int PauseRequiredBeforeCommandsMs { get; set; }
        public bool EnableMouseMotionCommands { get; set; }
        public int MouseMovementSpeed { get; set; }
        public bool EnableRecognitionModeCommands { get; set; }
        public bool StoreCorrectionsInArchive { get; set; }
        public int CorrectionsArchiveSizeMs { get; set; }
        public bool ConserveDiskSpaceForUserFiles { get; set; }
        public bool NoBackupSpeaker { get; set; }
        public int SavesCountToBackupUser { get; set; }
        public int ComputeSpeed { get; set; }
    }
}
