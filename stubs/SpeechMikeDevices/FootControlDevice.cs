// Stand-in for a foot control reached through the SpeechMike device SDK (a USB device that is not
// here): it reports its LFH number, vendor, instance, firmware and serial number, and keeps the event assigned to
// each pedal of each configuration, as the real device's memory does.
using System;
using System.Collections.Generic;

namespace SpeechMikeDevices
{
    public class FootControlDevice
    {
        private readonly Dictionary<int, int> _pedalEvents = new Dictionary<int, int>();

        /// <summary>
        /// The devices that are plugged in. At start one foot control is: its LFH number comes from the
        /// setting FOOTCONTROL_LFH (default 2330, the four-pedal model); FOOTCONTROL_LFH=0 means none.
        /// </summary>
        public static readonly List<FootControlDevice> Connected = new List<FootControlDevice>();

        static FootControlDevice()
        {
            int lfh;
            if (!int.TryParse(Environment.GetEnvironmentVariable("FOOTCONTROL_LFH"), out lfh))
            {
                lfh = 2330;
            }
            if (lfh != 0)
            {
                Connected.Add(new FootControlDevice(lfh));
            }
        }

        public FootControlDevice(int lfhNumber)
        {
            LFHNumber = lfhNumber;
            InstanceID = 1;
            FirmwareVersion = "1";
        }

        public int LFHNumber { get; set; }

        public int VendorID { get; set; }

        public int InstanceID { get; set; }

        public string FirmwareVersion { get; set; }

        /// <summary>The serial number the device reports; null for models that have none.</summary>
        public string SerialNumber { get; set; }

        /// <summary>The event code stored for the pedal (1 to 4) of a configuration; 0 when none was written.</summary>
        public int GetPedalEvent(int configuration, int pedal)
        {
            int code;
            return _pedalEvents.TryGetValue(configuration * 16 + pedal, out code) ? code : 0;
        }

        public void SetPedalEvent(int configuration, int pedal, int code)
        {
            _pedalEvents[configuration * 16 + pedal] = code;
        }

        /// <summary>Whether a wireless device has lost its base station; a wired foot control never has.</summary>
        public bool IsOutOfRange { get; set; }

        /// <summary>Raised when a pedal of a connected device is pressed, with the pedal's number (1 to 4).</summary>
        public static event Action<FootControlDevice, int> PedalPressed;

        /// <summary>The user presses the pedal.</summary>
        public void PressPedal(int pedal)
        {
            PedalPressed?.Invoke(this, pedal);
        }

        /// <summary>Back to the state as shipped: no pedal event stored.</summary>
        public void Reset()
        {
            _pedalEvents.Clear();
        }
    }
}
