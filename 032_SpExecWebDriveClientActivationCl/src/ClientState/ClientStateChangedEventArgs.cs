using SpExec.WebDrive.Client.Activation.ClientSettings;

namespace SpExec.WebDrive.Client.Activation.ClientState
{
    public class ClientStateChangedEventArgs
    {
        public ClientStateChangedEventArgs(AggregatedClientState clientState, DSAPPSETTINGS clientSettings)
        {
            ClientState = clientState;
            ClientSettings = clientSettings;
        }

        public AggregatedClientState ClientState { get; private set; }

        /// <summary>The client settings at the time of the change (with the folders to show).</summary>
        public DSAPPSETTINGS ClientSettings { get; private set; }
    }
}
