namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>What the workflow state of a dictation allows.</summary>
    public static class Utilities
    {
        public static bool isDictationInProgress(this enDictationState state)
        {
            return state == enDictationState.DictationInProgress || state == enDictationState.TranscriptionInProgress
                || state == enDictationState.SpeechRecognitionInProgress || state == enDictationState.CorrectionInProgress;
        }

        public static bool isAdaptationDictation(enDictationState state)
        {
            return state == enDictationState.AdaptationPending || state == enDictationState.AdaptationInProgress;
        }

        /// <summary>Sent to the transcription service: waiting for or in transcription.</summary>
        public static bool IsDictationSentForTS(enDictationState state)
        {
            return state == enDictationState.TranscriptionPending || state == enDictationState.TranscriptionInProgress;
        }

        public static bool IsDictationSentForSpeechLiveSR(enDictationState state)
        {
            return state == enDictationState.SpeechRecognitionPending || state == enDictationState.SpeechRecognitionInProgress;
        }

        /// <summary>Only a finished dictation can be sent for transcription or recognition.</summary>
        public static bool IsDictationEligibleForTSOrSpeechLiveSRByState(enDictationState state)
        {
            return state == enDictationState.DictationFinished;
        }

        /// <summary>Eligible by its properties (its callers check the state on their own): an encrypted dictation is not.</summary>
        public static bool IsDictationEligibleForTSOrSpeechLiveSR(IDictationProperty dictation)
        {
            return !dictation.Encrypted;
        }
    }
}
