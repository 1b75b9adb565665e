using System;

namespace SpExec.WebDrive.Client.Activation.ClientState
{
    /// <summary>Tells of each change of the client state (the Worklist's client state controller implements it).</summary>
    public interface IClientStateController
    {
        event Action<ClientStateChangedEventArgs> AggregatedClientStateChanged;
    }
}
