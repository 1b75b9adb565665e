namespace SpExec.WebDrive.Client.Activation.Properties
{
    /// <summary>Texts of the activation views.</summary>
    internal static class Resources
    {
        internal const string AccountServerUnavailable = "The SpeechDrive account server cannot be reached from this installation, so no account can be configured.";
    }
}
