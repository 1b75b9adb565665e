namespace SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations
{
    /// <summary>How checked-out dictations are given back after the properties dialog.</summary>
    public enum EditDictationPropertiesCheckInType
    {
        /// <summary>The properties were saved: the dictations go to the upload queue with their changes.</summary>
        Normal,
        /// <summary>The dialog was canceled: only the check-out is undone on the server.</summary>
        ReleaseLock
    }
}
