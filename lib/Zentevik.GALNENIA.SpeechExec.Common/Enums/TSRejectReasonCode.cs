namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    /// <summary>Why the transcription or recognition service gave a dictation back (stored as its number
    /// in the dictation's SELiveLastDictationErrorCode; 0 means no reason was given).</summary>
    public enum TSRejectReasonCode
    {
        NoDispositionRequired = 0,
        MSTNotEnabledInSELive = 1,
        BadAudioQuality = 2,
        NotEnoughCredit = 3,
        UnsupportedLanguage = 4,
        SpeakerNumberMismatch_FullCreditBack = 5,
        SpeakerNumberMismatch_ChargeAnalysisFee = 6,
        NDEVSREngineNotAvailable = 7,
        NDEVLanguageNotSupported = 8,
        NDEVErrorFromNuance = 9,
        NDEVAudioFormatNotSupported = 10,
        NDEVAudioChunkingFailed = 11,
        NDEVAudioLengthTooShort = 12,
        NDEVOther = 13,
        Other = 98,
        Unknown = 99
    }
}
