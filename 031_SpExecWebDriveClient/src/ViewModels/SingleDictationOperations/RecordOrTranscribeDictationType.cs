namespace SpExec.WebDrive.Client.ViewModels.SingleDictationOperations
{
    public enum RecordOrTranscribeDictationType
    {
        SynchronizeSource,
        CheckOut,
        FinishOrSuspend,
        FinishOrSuspendWithNewName,
        Delete,
        Cancel
    }
}
