/*
 * Reads and moves product licences on SmartKey dongles through SmartKeyApi. RequestLicense checks
 * three places in order and records the first hit in LicenseInformation: a licence already on this
 * computer, then a connected key that holds a full licence, then any old-generation key. The
 * availability checks and the download and upload moves choose a key with the same kind of search.
 * Every search goes through FindKey, which asks SmartKeyApi for the connected keys again on each
 * call, so no key list is kept between calls.
 */
using System;
using System.Linq;
using SmartKey;
using Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing
{
    /// <summary>
    /// The licence of a product on the licence dongle (SmartKey): a full licence or a 30-day licence moved from
    /// a key to this computer, or a full licence on a connected key.
    /// </summary>
    public class DongleLicenseManager
    {
        /// <summary>
        /// Holds NONE until the first RequestLicense, and each RequestLicense that reaches an
        /// outcome replaces it with a new object; if a SmartKeyApi call throws, the previous value
        /// stays.
        /// </summary>
        public DongleLicenseInformation LicenseInformation { get; private set; } = new DongleLicenseInformation(DongleLicenseState.NONE, "", 0f);

        /// <summary>Reads the licence state of the product; throws a DongleBaseException when it has no licence.</summary>
        public void RequestLicense(DongleLicenseId licenseId)
        {
            // The enum value is passed as the product number, so an alias such as ProdBase sends
            // the same number (3) as SpExPro_Dictate_Unlimited.
            SmartKeyLicense license = SmartKeyApi.ReadComputerLicense((int)licenseId);
            SmartKeyInfo key;
            if (license != null)
                LicenseInformation = new DongleLicenseInformation(license.IsFull ? DongleLicenseState.FULL_LICENSE : DongleLicenseState.SMART_LICENSE, license.SerialNumber, license.RemainingDays);
            else if ((key = FindKey(k => k.FullLicenseIds.Contains((int)licenseId))) != null)
                LicenseInformation = new DongleLicenseInformation(DongleLicenseState.FULL_LICENSE_AVAILABLE, key.SerialNumber, 0f);
            else if ((key = FindKey(k => k.IsOldGeneration)) != null)
                LicenseInformation = new DongleLicenseInformation(DongleLicenseState.OLD_DONGLE, key.SerialNumber, 0f);
            else
            {
                // Reset before throwing, so a caller that catches the exception reads NONE rather
                // than the result for an earlier product.
                LicenseInformation = new DongleLicenseInformation(DongleLicenseState.NONE, "", 0f);
                throw new DongleBaseException("No licence of " + ConvertLicenseIdToProperAppName(licenseId) + " was found. Connect the SmartKey that holds it.");
            }
        }

        public bool IsConnectedDongleAvailableForDownload(DongleLicenseId licenseId, bool fullLicense)
        {
            // Uses the same search as DownloadLicense, so true here means DownloadLicense with the
            // same arguments will find a key, as long as the connected keys don't change in
            // between.
            return FindKey(k => (fullLicense ? k.FullLicenseIds : k.TrialLicenseIds).Contains((int)licenseId)) != null;
        }

        /// <summary>A full licence goes back to the key that gave the product's 30-day (recovery) licence.</summary>
        public bool IsConnectedDongleAvailableForUpload(DongleLicenseId licenseId)
        {
            return FindKey(k => k.TrialLicenseIds.Contains((int)licenseId)) != null;
        }

        public void DownloadLicense(DongleLicenseId licenseId, bool fullLicense)
        {
            SmartKeyInfo key = FindKey(k => (fullLicense ? k.FullLicenseIds : k.TrialLicenseIds).Contains((int)licenseId));
            if (key == null)
                throw new DongleBaseException("No SmartKey with a licence of " + ConvertLicenseIdToProperAppName(licenseId) + " is connected.");
            // A download and an upload differ in the last argument, which is true here and false
            // in UploadLicense; the third argument is the caller's choice here but always true for
            // an upload.
            SmartKeyApi.MoveLicense(key.SerialNumber, (int)licenseId, fullLicense, true);
        }

        public void UploadLicense(DongleLicenseId licenseId)
        {
            SmartKeyInfo key = FindKey(k => k.TrialLicenseIds.Contains((int)licenseId));
            if (key == null)
                throw new DongleBaseException("No SmartKey that takes back the licence of " + ConvertLicenseIdToProperAppName(licenseId) + " is connected.");
            SmartKeyApi.MoveLicense(key.SerialNumber, (int)licenseId, true, false);
        }

        /// <summary>The licences of SpeechExec 6.0 and later; the SE 5.0 ones come with a 30-day licence.</summary>
        public bool IsSE60License(DongleLicenseId licenseId)
        {
            // Works on the enum name. The SE50 values (0 to 2) have no aliases, and the aliases of
            // newer values don't start with SE50_ either, so the result is the same whichever name
            // ToString picks. An int outside the enum prints as digits and counts as 6.0.
            return !licenseId.ToString().StartsWith("SE50_", StringComparison.Ordinal);
        }

        public string ConvertLicenseIdToProperAppName(DongleLicenseId licenseId)
        {
            switch (licenseId)
            {
                case DongleLicenseId.SpExPro_Dictate_Unlimited: return "SpeechExec Pro Dictate";
                case DongleLicenseId.SpExPro_Transcribe_Unlimited: return "SpeechExec Pro Transcribe";
                case DongleLicenseId.SpEx_Transcribe_Unlimited: return "SpeechExec Transcribe";
                case DongleLicenseId.SpEx_Enterprise_Unlimited: return "SpeechExec Enterprise";
                case DongleLicenseId.SE50_Dictate_AnyTime: return "Pro Dictate 5.0";
                case DongleLicenseId.SE50_Transcribe_AnyTime: return "Pro Transcribe 5.0";
                // Reached by SE50_Dictaphone_AnyTime and by any number outside the enum.
                default: return "Transcribe 5.0";
            }
        }

        private static SmartKeyInfo FindKey(Func<SmartKeyInfo, bool> match)
        {
            // Returns the first matching key in the order SmartKeyApi returns them, or null when
            // none matches.
            return SmartKeyApi.FindKeys().FirstOrDefault(match);
        }
    }
}
