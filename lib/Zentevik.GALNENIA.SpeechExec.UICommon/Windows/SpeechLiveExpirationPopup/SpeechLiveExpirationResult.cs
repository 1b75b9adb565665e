/*
 * The button the user chose on the subscription-expiry notice.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows.SpeechLiveExpirationPopup
{
    public enum SpeechLiveExpirationResult
    {
        OK,
        DoNotShowAgain,
        VisitWebSite
    }
}
