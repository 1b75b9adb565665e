namespace Zentevik.GALNENIA.SpeechExec.AudioManager
{
    /// <summary>What a connected SpeechMike device reports about itself.</summary>
    public class SpeechMikeDeviceInfo
    {
        public int LFHNumber { get; set; }

        public int VendorID { get; set; }

        public int InstanceID { get; set; }

        public string FirmwareVersion { get; set; }

        public SpeechMikeFirmware Firmware { get; set; } = new SpeechMikeFirmware();

        /// <summary>The serial number; null when the device reports none.</summary>
        public string SerialNumber { get; set; }

        public bool IsSpeechMikeOrFootControlOrSpeechOne { get; set; }
    }
}
