using System;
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

        private SpeechMikeManager()
        {
            FootControlDevice.PedalPressed += (device, pedal) =>
            {
                var button = (SpeechMikeControlDeviceEvent)device.GetPedalEvent((int)SpeechMikeDeviceID.FootControlNormal, pedal);
                if (button != SpeechMikeControlDeviceEvent.None)
                    ButtonPressed?.Invoke(button);
            };
        }

        /// <summary>A button or pedal was pressed: the event the device has stored for it.</summary>
        public event Action<SpeechMikeControlDeviceEvent> ButtonPressed;

        // The device SDK here has a fixed device list and no barcode scanner: these are never raised.
        public event Action<string> BarcodeScanned;
        public event Action<SpeechMikeDeviceInfo> DeviceConnected;
        public event Action DeviceDisconnected;

        /// <summary>Takes the devices back after Deactivate; the stand-in SDK holds no device, so there is nothing to take.</summary>
        public void Activate()
        {
        }

        /// <summary>Lets another program (a device configuration tool) use the devices; nothing to release here.</summary>
        public void Deactivate()
        {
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
                    // Callers pass -1 and -2 for "every device type".
                    return (int)deviceType < 0 ? FootControlDevice.Connected.Count : 0;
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
                Firmware = new SpeechMikeFirmware { Main = Version.TryParse(device.FirmwareVersion, out Version main) ? main : null },
                SerialNumber = device.SerialNumber,
                IsSpeechMikeOrFootControlOrSpeechOne = true,
            };
        }

        /// <summary>Resets the device at the index to its shipped settings; false when there is none.</summary>
        public bool ResetDevice(int index)
        {
            if (index < 0 || index >= FootControlDevice.Connected.Count)
            {
                return false;
            }
            FootControlDevice.Connected[index].Reset();
            return true;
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
