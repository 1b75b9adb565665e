/*
 * Identifies the calling application, selecting its registry subkey, mutex and key.
 */
namespace Zentevik.GALNENIA.SpeechExec.Analytics
{
    public enum TelemetryClientApp
    {
        Dictate,
        Transcribe,
        ProDictate,
        ProTranscribe,
        SpeechExecSpeechMikeApp
    }
}
