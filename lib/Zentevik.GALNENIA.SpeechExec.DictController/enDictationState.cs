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
        Archived,
        AdaptationPending,
        AdaptationInProgress,
        TranscriptionServiceInProgress,
        /// <summary>No state: not set, kept as it is, or any state where a filter is meant.</summary>
        None
    }
}
