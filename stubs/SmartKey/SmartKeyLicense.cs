// Stand-in for the USB licence dongle SDK: a licence moved from a key to this computer.
namespace SmartKey
{
    public class SmartKeyLicense
    {
        public bool IsFull { get; set; }
        public string SerialNumber { get; set; }
        public float RemainingDays { get; set; }
    }
}
