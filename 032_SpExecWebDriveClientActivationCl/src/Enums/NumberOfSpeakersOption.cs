namespace SpExec.WebDrive.Client.Activation.Enums
{
    /// <summary>How the number of speakers is chosen for a transcription order.</summary>
    public enum NumberOfSpeakersOption
    {
        AlwaysAsk
    }
}
