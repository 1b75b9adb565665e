namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    /// <summary>The licensed product: Pro Dictate/Transcribe, Standard Dictate/Transcribe, or the SpeechExec suite itself.</summary>
    public enum ProductType
    {
        PD,
        PT,
        SD,
        ST,
        SpeechExec,
        // The types the licensing code of the Worklist (NewLic) uses besides the ones above.
        Dictation,
        Transcription,
        SDK,
        GspTranscription,
        Standard,
        Pro,
        Plus,
        Flex,
        SpeechExecBase,
        SpeechExecPro,
        None,
        Standalone,
        Bluetooth,
        Expansion
    }
}
