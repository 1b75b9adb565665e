using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing;

namespace Zentevik.GALNENIA.SpeechExec.Dictation.Licensing
{
    /// <summary>The licensing of the dictation module for one product licence id, checked with the licence dongle.</summary>
    public class LicenseController
    {
        private DongleLicenseId m_licenseId;

        public DongleLicenseManager DongleLicenseManager { get; } = new DongleLicenseManager();

        public void Initialize(object owner, int options, int licenseId)
        {
            m_licenseId = (DongleLicenseId)licenseId;
        }

        /// <summary>Refreshes the licence information; throws a DongleBaseException when the product has no licence.</summary>
        public void RequestLicense()
        {
            DongleLicenseManager.RequestLicense(m_licenseId);
        }

        /// <summary>
        /// Asks the enterprise licence server for a licence of the kind; true when it was denied. No licence
        /// server can be reached from here, so every request is denied.
        /// </summary>
        public bool RequestLicenseEx(LicenseSubType subType)
        {
            return true;
        }
    }
}
