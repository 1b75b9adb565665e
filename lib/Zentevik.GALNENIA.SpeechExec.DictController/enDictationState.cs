namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>The workflow state of a dictation.</summary>
    public enum enDictationState
    {
        DictationInProgress,
        DictationSuspended,
        DictationFinished,
        TranscriptionPending,
        TranscriptionInProgress,
        TranscriptionSuspended,
        TranscriptionFinished,
        SpeechRecognitionPending,
        SpeechRecognitionInProgress,
        SpeechRecognitionFinished,
        CorrectionInProgress,
        CorrectionSuspended,
        Sent,
        Done,
        Archived
    }
}
