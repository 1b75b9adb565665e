using Zentevik.GALNENIA.SpeechExec.DPM.Enums;

namespace Zentevik.GALNENIA.SpeechExec.DPM.Helpers
{
    public static class DPMDeviceTypeEnum
    {
        /// <summary>The text a list shows for a device type.</summary>
        public static string getItemText(enDpmDeviceType deviceType)
        {
            return deviceType.ToString().Replace('_', ' ');
        }
    }
}
