namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Data.SpeechProfile
{
    /// <summary>What an account-message request asks for.</summary>
    public enum AppMessagesRequestType
    {
        PartnerInfo,
        SpeechLiveExpirationDate
    }
}
