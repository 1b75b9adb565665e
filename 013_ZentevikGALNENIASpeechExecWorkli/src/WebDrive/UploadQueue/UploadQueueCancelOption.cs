/*
 * Three cancel options; DoNotShowWarning is 0 and the default.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue
{
    public enum UploadQueueCancelOption
    {
        DoNotShowWarning,
        ShowWarningWithYesAsDefault,
        ShowWarningWithNoAsDefault
    }
}
