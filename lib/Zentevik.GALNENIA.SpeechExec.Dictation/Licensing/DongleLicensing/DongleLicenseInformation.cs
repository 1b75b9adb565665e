namespace Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing
{
    /// <summary>The licence state last read, the serial number of its key and the days left of a 30-day licence.</summary>
    public class DongleLicenseInformation
    {
        public DongleLicenseInformation(DongleLicenseState state, string serialNumber, float remainingTime)
        {
            AcquiredLicenseState = state;
            SerialNumber = serialNumber;
            RemainingTime = remainingTime;
        }

        public DongleLicenseState AcquiredLicenseState { get; }
        public string SerialNumber { get; }
        public float RemainingTime { get; }
    }
}
