/*
 * Kinds of teaser a TeaserViewModel carries; SpeechLive is the only one.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows.Teaser
{
    public enum TeaserType
    {
        SpeechLive
    }
}
