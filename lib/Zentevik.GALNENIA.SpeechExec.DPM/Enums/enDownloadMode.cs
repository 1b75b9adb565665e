namespace Zentevik.GALNENIA.SpeechExec.DPM.Enums
{
    /// <summary>When recordings are taken from a connected device: at once, or when the user asks for it.</summary>
    public enum enDownloadMode
    {
        Automatic,
        SemiAutomatic,
    }
}
