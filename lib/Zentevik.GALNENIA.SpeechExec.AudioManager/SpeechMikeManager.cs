using SpeechMikeDevices;
using Zentevik.GALNENIA.SpeechExec.AudioManager.Enums;

namespace Zentevik.GALNENIA.SpeechExec.AudioManager
{
    /// <summary>
    /// The program's access to the connected SpeechMike devices: how many of a kind are plugged in, what
    /// each reports, and the pedal assignments of the foot control. Devices are indexed recorders first,
    /// then remote controls, then foot controls; the device SDK here knows foot controls only.
    /// </summary>
    public class SpeechMikeManager
    {
        private static readonly SpeechMikeManager s_instance = new SpeechMikeManager();

        public static SpeechMikeManager I
        {
            get { return s_instance; }
        }

        public int GetNumberOfDevices(SpeechMikeDeviceType deviceType)
        {
            switch (deviceType)
            {
                case SpeechMikeDeviceType.SpeechMikeControlDevice:
                case SpeechMikeDeviceType.FootControlUsb:
                case SpeechMikeDeviceType.All:
                    return FootControlDevice.Connected.Count;
                default:
                    return 0;
            }
        }

        /// <summary>The device at the index, or null when there is none.</summary>
        public SpeechMikeDeviceInfo GetDeviceInfo(int index)
        {
            if (index < 0 || index >= FootControlDevice.Connected.Count)
            {
                return null;
            }
            FootControlDevice device = FootControlDevice.Connected[index];
            return new SpeechMikeDeviceInfo
            {
                LFHNumber = device.LFHNumber,
                VendorID = device.VendorID,
                InstanceID = device.InstanceID,
                FirmwareVersion = device.FirmwareVersion,
            };
        }

        public SpeechMikeControlDeviceEvent GetFootControlPedalMessage(SpeechMikeDeviceID deviceId, int pedal)
        {
            return (SpeechMikeControlDeviceEvent)FootControl.GetPedalEvent((int)deviceId, pedal);
        }

        public void SetFootControlPedalMessage(SpeechMikeDeviceID deviceId, int pedal, SpeechMikeControlDeviceEvent controlEvent)
        {
            FootControl.SetPedalEvent((int)deviceId, pedal, (int)controlEvent);
        }

        private static FootControlDevice FootControl
        {
            get { return FootControlDevice.Connected[0]; }
        }
    }
}
