using System;

namespace SpExec.WebDrive.Client.Activation.ClientSettings
{
    /// <summary>Handed to the Worklist when the SpeechDrive settings changed: the new settings and the services they enable.</summary>
    public class SELiveClientSettingsChangedEventArgs : EventArgs
    {
        public DSAPPSETTINGS AppSettingsDS { get; set; }
        public bool IsTSEnabled { get; set; }
        public bool IsSREnabled { get; set; }
    }
}
