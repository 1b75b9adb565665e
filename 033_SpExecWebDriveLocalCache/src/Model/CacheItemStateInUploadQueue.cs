/*
 * Four states a cache item can hold relative to the upload queue.
 */
namespace SpExec.WebDrive.LocalCache.Model
{
    public enum CacheItemStateInUploadQueue
    {
        NotInUploadQueue,
        ExistsOnServer,
        OnlyExistsLocally,
        WaitingForDeleteInUploadQueue
    }
}
