// Stand-in for the USB licence dongle SDK: this machine has no SmartKey and the stand-in reaches no USB device,
// so no key is found, no licence has been moved to this computer, and a move finds no key to talk to.
using System;

namespace SmartKey
{
    public static class SmartKeyApi
    {
        /// <summary>The keys connected to this computer.</summary>
        public static SmartKeyInfo[] FindKeys()
        {
            return new SmartKeyInfo[0];
        }

        /// <summary>The licence of the given id that was moved from a key to this computer, or null.</summary>
        public static SmartKeyLicense ReadComputerLicense(int licenseId)
        {
            return null;
        }

        /// <summary>Moves a licence between the key with the given serial number and this computer.</summary>
        public static void MoveLicense(string serialNumber, int licenseId, bool fullLicense, bool toComputer)
        {
            if (Array.Find(FindKeys(), key => key.SerialNumber == serialNumber) == null)
                throw new InvalidOperationException("SmartKey " + serialNumber + " is not connected.");
            throw new NotSupportedException("The stand-in cannot write to a SmartKey.");
        }
    }
}
