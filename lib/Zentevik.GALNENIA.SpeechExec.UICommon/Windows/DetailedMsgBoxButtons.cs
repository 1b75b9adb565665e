/*
 * Picks the buttons a detailed message box shows along its bottom.
 */
namespace Zentevik.GALNENIA.SpeechExec.UICommon.Windows
{
    public enum DetailedMsgBoxButtons
    {
        Ok,
        OkCancel,
        YesNo
    }
}
