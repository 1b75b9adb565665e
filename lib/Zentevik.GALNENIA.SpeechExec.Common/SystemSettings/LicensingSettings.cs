using Zentevik.GALNENIA.SpeechExec.Common.Enums;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings
{
    /// <summary>The licensing mode read from the user settings at start-up.</summary>
    public static class LicensingSettings
    {
        public static SpeechExecLicenseType StoredLicensingMode { get; set; }
    }
}
