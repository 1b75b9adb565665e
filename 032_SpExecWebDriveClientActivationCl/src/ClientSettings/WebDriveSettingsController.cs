namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    /// <summary>Holds the SpeechDrive client settings of the running application (the Worklist loads and saves them).</summary>
    public class WebDriveSettingsController
    {
        public virtual DSAPPSETTINGS Settings { get; set; }
    }
}
