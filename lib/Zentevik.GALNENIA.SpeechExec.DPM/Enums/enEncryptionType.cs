namespace Zentevik.GALNENIA.SpeechExec.DPM.Enums
{
    /// <summary>Which key the device encrypts its recordings with.</summary>
    public enum enEncryptionType
    {
        NoEncryption,
        MasterPassword,
        PerUserAccessProtection,
    }
}
