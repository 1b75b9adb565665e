namespace SpExec.WebDrive.Client.ViewModels.SingleDictationOperations
{
    public enum DocumentOperationType
    {
        Attach,
        Detach,
        Synchronize
    }
}
