namespace Zentevik.GALNENIA.SpeechExec.Dictation.Licensing
{
    /// <summary>The kind of licence asked of the enterprise licence server.</summary>
    public enum LicenseSubType
    {
        BaseLicense,
        UpdateLicense
    }
}
