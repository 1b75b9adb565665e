/*
 * Outcome of deleting a dictation: done, refused while uploading, or failed.
 */
namespace SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations
{
    public enum DeleteResult
    {
        Success,
        FailedBecauseBeingUploaded,
        ErrorOccured
    }
}
