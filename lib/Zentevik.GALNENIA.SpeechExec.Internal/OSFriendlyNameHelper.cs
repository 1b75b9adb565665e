using System;

namespace Zentevik.GALNENIA.SpeechExec.Internal
{
    public static class OSFriendlyNameHelper
    {
        /// <summary>A readable name of the operating system, for the log.</summary>
        public static string FriendlyName
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                return string.Format("{0} {1} ({2}-bit)", os.Platform, os.VersionString, Environment.Is64BitOperatingSystem ? 64 : 32);
            }
        }
    }
}
