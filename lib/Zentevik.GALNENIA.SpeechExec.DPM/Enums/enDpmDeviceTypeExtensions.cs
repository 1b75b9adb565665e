/*
 * Lets a device type be asked IsDpm4() directly, answered by Dpm3Helper.
 */
using Zentevik.GALNENIA.SpeechExec.DPM.Helpers;

namespace Zentevik.GALNENIA.SpeechExec.DPM.Enums
{
    public static class enDpmDeviceTypeExtensions
    {
        public static bool IsDpm4(this enDpmDeviceType deviceType)
        {
            return Dpm3Helper.IsDpm4Device(deviceType);
        }
    }
}
