namespace Zentevik.GALNENIA.SpeechExec.DPM.Enums
{
    /// <summary>The symbols the device's display shows while it is connected.</summary>
    public enum enSymbol
    {
        Connected,
        Transfer,
        Success,
        Failure,
    }
}
