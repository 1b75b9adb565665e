using System;

namespace Zentevik.GALNENIA.SpeechExec.AudioManager
{
    public static class DeviceInfoHelpers
    {
        /// <summary>The version as "major.minor", with the build and revision appended where the device reports them.</summary>
        public static string FormatFirmwareVersion(this Version version)
        {
            return version.ToString();
        }
    }
}
