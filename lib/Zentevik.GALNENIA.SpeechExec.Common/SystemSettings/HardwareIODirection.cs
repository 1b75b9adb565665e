namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings
{
    /// <summary>
    /// The directions an audio conversion format is kept for. A format setting is stored once per direction, with the
    /// direction in the place of the role.
    /// </summary>
    public static class HardwareIODirection
    {
        /// <summary>Files that SpeechExec itself plays and records.</summary>
        public const int InternalSpeechExecCompatibleFiles = 10;

        /// <summary>Files played on other hardware.</summary>
        public const int ExternalHardwarePlayback = 11;
    }
}
