/*
 * A single license error kind, CheckPendingShortCodeFailed, with value 0.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    public enum LicenseError
    {
        CheckPendingShortCodeFailed
    }
}
