namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>What the workflow state of a dictation allows.</summary>
    public static class Utilities
    {
        public static bool isDictationInProgress(enDictationState state)
        {
            return state == enDictationState.DictationInProgress || state == enDictationState.TranscriptionInProgress
                || state == enDictationState.SpeechRecognitionInProgress || state == enDictationState.CorrectionInProgress;
        }

        /// <summary>The states have no adaptation step: no dictation is one.</summary>
        public static bool isAdaptationDictation(enDictationState state)
        {
            return false;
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

        public static bool IsDictationEligibleForTSOrSpeechLiveSR(IDictationProperty dictation)
        {
            return !dictation.Encrypted && IsDictationEligibleForTSOrSpeechLiveSRByState(dictation.State);
        }
    }
}
