namespace SpExec.WebDrive.Client.Activation.ClientState
{
    /// <summary>The state of the SpeechDrive client as the folder tree shows it.</summary>
    public enum AggregatedClientState
    {
        Undefined,
        UnConfigured,
        InOnlineMode,
        InOfflineMode,
        InDisabledMode
    }
}
