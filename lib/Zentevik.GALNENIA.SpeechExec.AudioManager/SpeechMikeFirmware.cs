using System;

namespace Zentevik.GALNENIA.SpeechExec.AudioManager
{
    /// <summary>The firmware versions a SpeechMike device reports for its parts; null where it has no such part.</summary>
    public class SpeechMikeFirmware
    {
        public Version Main { get; set; }

        public Version AirBridge { get; set; }

        public int? MobilePartMinor { get; set; }

        public int? DockPartMinor { get; set; }

        public int? RemoteControlMinor { get; set; }
    }
}
