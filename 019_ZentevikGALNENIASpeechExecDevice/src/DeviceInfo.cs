namespace Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard
{
    /// <summary>What the wizard reports about the connected device: its name, firmware and serial number ("" where unknown).</summary>
    public class DeviceInfo
    {
        public string DeviceName { get; set; } = "";

        public string FirmwareVersion { get; set; } = "";

        public string SerialNumber { get; set; } = "";
    }
}
