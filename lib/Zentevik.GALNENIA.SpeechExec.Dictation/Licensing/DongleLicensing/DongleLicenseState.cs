/*
 * The licence states that DongleLicenseManager.RequestLicense records in LicenseInformation.
 */
namespace Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing
{
    public enum DongleLicenseState
    {
        NONE,
        SMART_LICENSE,
        FULL_LICENSE,
        FULL_LICENSE_AVAILABLE,
        OLD_DONGLE
    }
}
