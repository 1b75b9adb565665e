namespace Zentevik.GALNENIA.SpeechExec.Dictation.Licensing.DongleLicensing
{
    public enum DongleLicenseId
    {
        SE50_Dictate_AnyTime,
        SE50_Transcribe_AnyTime,
        SE50_Dictaphone_AnyTime,
        SpExPro_Dictate_Unlimited,
        SpExPro_Transcribe_Unlimited,
        SpEx_Transcribe_Unlimited,
        SpEx_Enterprise_Unlimited,

        // the licence kinds by the names the Worklist uses: its product switch maps them to the licence tool's product names
        ProdBase = SpExPro_Dictate_Unlimited,
        TranscribeBase = SpExPro_Transcribe_Unlimited,
        PerpetualFull = SpEx_Transcribe_Unlimited,
        RequestableLicenseIdDictate = ProdBase,
        TranscriptionLicenseId = TranscribeBase,
        FinalizeLicenseId = PerpetualFull,
        AnalyticsLicenseId = SpEx_Enterprise_Unlimited
    }
}
