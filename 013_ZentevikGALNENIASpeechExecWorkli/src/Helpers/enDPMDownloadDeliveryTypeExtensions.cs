/*
 * Tests whether a DPM download delivery-type flag value includes any transcription-service option,
 * or any SpeechLive speech-recognition language. Each test ORs bitwise checks, so a value
 * combining several flags counts if any one of the listed flags is present.
 */
using Zentevik.GALNENIA.SpeechExec.DPM;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    internal static class enDPMDownloadDeliveryTypeExtensions
    {
        /// <summary>
        /// True if the value shares a bit with any of the five transcription-service flags. For
        /// example, TS_3Speakers combined with another non-TS flag gives true, while a value
        /// sharing no bit with them, such as 0, gives false.
        /// </summary>
        internal static bool IsAnyKindOfTS(this enDPMDownloadDeliveryType dPMDownloadDeliveryType)
        {
            return ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.TranscriptionService) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.TS_2Speakers) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.TS_3Speakers) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.TS_45Speakers) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.TS_6Speakers) != 0);
        }
        /// <summary>
        /// Checks the 21 SpeechLive SR language flags the same way. A value that sets both a
        /// transcription-service flag and an SR flag makes this method and IsAnyKindOfTS both
        /// return true.
        /// </summary>
        internal static bool IsAnyKindOfSpeechLiveSR(this enDPMDownloadDeliveryType dPMDownloadDeliveryType)
        {
            return ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_CZ) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_DE) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_DK) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_EN_AUS) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_EN_GB) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_EN_US) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_ES) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_ES_LAM) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_FI) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_FR_CAN) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_FR_FR) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_HU) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_IT) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_NL) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_NO) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_PL) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_PT) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_RU) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_SK) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_SV) != 0) ||
                   ((dPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_TR) != 0);
        }
    }
}
