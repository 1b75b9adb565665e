/*
 * Settings page identifiers counting up from Default at 0, so SR_DragonAndSpeechLive is 9 and
 * SpeechOneDeviceConfig is 12.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    internal enum enGeneralSettingsNode
    {
        Default = 0,

        Folders,

        DPM,
        DPMAdvSettings,

        FootControl,
        SpeechMike,
        Filters,
        SoundsAndAudioDevices,

        SR,
        SR_DragonAndSpeechLive,
        /// <summary>
        /// Both aliases share value 9, so SR_Troubleshooting continues at 10, and converting 9 to
        /// text may give any of the three names.
        /// </summary>
        gsnSpeechLiveSettings = SR_DragonAndSpeechLive,
        gsnDragonSettings = SR_DragonAndSpeechLive,
        SR_Troubleshooting,

        SpeechAirDownload,

        SpeechOneDeviceConfig
    }
}
