/*
 * The kinds a dictation's DictationType can hold. Normal is the default value, zero.
 */
namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>The kind of a dictation.</summary>
    public enum DictationType
    {
        Normal,
        Dictate,
        Transcribing,
        AutoPlayMode,
        TypeSpeechLiveSR,
        TypeWITranscriptionService
    }
}
