/*
 * Six upload states with explicit values 0 to 5 on a byte base, so each value fits in one byte.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue
{
    public enum UploadState : byte
    {
        NotInQueue = 0,
        NotUploadedAndExistsOnlyLocally = 1,
        NotUploadedAndExistsOnServer = 2,
        UploadInProgress = 3,
        Conflicted = 4,
        RemoteStateIsUnknown = 5
    }
}
