/*
 * Whether the user accepted or declined the licence agreement.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows.EULA
{
    public enum EULAAcceptResult
    {
        Accepted,
        Declined
    }
}
