namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    /// <summary>The licensed product: Pro Dictate/Transcribe, Standard Dictate/Transcribe, or the SpeechExec suite itself.</summary>
    public enum ProductType
    {
        PD,
        PT,
        SD,
        ST,
        SpeechExec
    }
}
