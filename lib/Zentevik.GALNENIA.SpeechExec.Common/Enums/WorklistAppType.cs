namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    /// <summary>The working style of the application: one role (dictate or transcribe) or the Worklist with both.</summary>
    public enum WorklistAppType
    {
        Undefined = 0,
        Worklist = 1,
        Standard = 2,
        Dictate = 3,
        Transcribe = 4,
        Pro = 5,
        /// <summary>The administrator's Enterprise Manager.</summary>
        Enterprise = 6,
        Umbrella = Worklist,
        Dictation = Dictate,
        Transcription = Transcribe
    }
}
