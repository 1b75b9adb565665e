/*
 * Six dequeue outcomes with implicit values 0 to 5; NotInQueue is 0 and the default.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue
{
    public enum DequeueResult
    {
        NotInQueue,
        ExistsOnServer,
        Dequeued,
        CannotDequeueIsUploading,
        CannotDequeueIsUploaded,
        CannotDequeueIsInConflictState
    }
}
