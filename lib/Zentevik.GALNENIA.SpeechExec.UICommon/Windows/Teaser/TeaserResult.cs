/*
 * Choices a teaser can report; Neither, the zero value, means none was made.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows.Teaser
{
    public enum TeaserResult
    {
        Neither,
        CreateSpeechLive,
        TryNow,
        BuyNow,
        DoNotShowAgain
    }
}
