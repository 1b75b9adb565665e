/*
 * Four telemetry dictation kinds; ClassicRecording is 0 and the default.
 */
namespace Zentevik.GALNENIA.SpeechExec.Analytics
{
    public enum SEProTelemetryDictationType
    {
        ClassicRecording,
        SRDragonNaturallySpeaking,
        SRSpeechKit,
        DragonOfflineSR
    }
}
