/*
 * Five dialog answers; CANCEL is 0, so an unset result reads as cancel.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.FileOpDialogs
{
    internal enum enFileOpDialogResult
    {
        CANCEL,
        YES,
        YES_ALL,
        NO,
        NO_ALL
    }
}
