/*
 * Sorts device types into two fixed groups by exact member match. IsDpm3Device accepts two mobile
 * recorder members. IsDpm4Device accepts seven listed members. A type that is not listed returns
 * false from both.
 */
using Zentevik.GALNENIA.SpeechExec.DPM.Enums;

namespace Zentevik.GALNENIA.SpeechExec.DPM.Helpers
{
    /// <summary>Tells the device generations apart.</summary>
    public static class Dpm3Helper
    {
        public static bool IsDpm3Device(enDpmDeviceType deviceType)
        {
            return deviceType == enDpmDeviceType.DpmDeviceMobileRecorder
                || deviceType == enDpmDeviceType.DpmDeviceMobileRecorderFiveColor;
        }

        public static bool IsDpm4Device(enDpmDeviceType deviceType)
        {
            // The plain MobileRecorder and MobileRecorderFiveColor members count only for
            // IsDpm3Device; their numbered and Plus variants count only here.
            switch (deviceType)
            {
                case enDpmDeviceType.DpmDeviceSpeechMouse10:
                case enDpmDeviceType.DpmDeviceSpeechMouse11:
                case enDpmDeviceType.DpmDeviceMobileRecorder10:
                case enDpmDeviceType.DpmDeviceMobileRecorderFiveColor10:
                case enDpmDeviceType.DpmDeviceMobileRecorderFiveColorWifi10:
                case enDpmDeviceType.DpmDeviceMobileRecorder11:
                case enDpmDeviceType.DpmDeviceMobileRecorder10Plus:
                    return true;
                default:
                    return false;
            }
        }
    }
}
