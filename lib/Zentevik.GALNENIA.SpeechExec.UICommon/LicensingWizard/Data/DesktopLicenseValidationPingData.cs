namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data
{
    /// <summary>The periodic ping that keeps a SpeechLive desktop licence checked out for this device.</summary>
    public class DesktopLicenseValidationPingData
    {
        public string DeviceId { get; set; }

        public string AccountId { get; set; }

        public string UserEmail { get; set; }

        public string UserRole { get; set; }

        public string ApplicationType { get; set; }
    }
}
