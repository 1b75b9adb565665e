// Stand-in for the USB licence dongle SDK: what a connected key reports.
namespace SmartKey
{
    public class SmartKeyInfo
    {
        public string SerialNumber { get; set; }
        public bool IsOldGeneration { get; set; }
        public int[] FullLicenseIds { get; set; }
        public int[] TrialLicenseIds { get; set; }
    }
}
