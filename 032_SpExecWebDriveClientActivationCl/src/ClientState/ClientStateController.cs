/*
 * Folds the settings and the connection state into one ClientState value. Initialize subscribes
 * Update to connection status changes and to settings changes. Update picks the first matching
 * state in this order: unconfigured, switched off, then offline or online.
 */
using System;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Controllers;

using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.WebDrive.Client.Activation.ClientState
{
    /// <summary>
    /// Aggregates the SpeechDrive settings (account configured, SpeechDrive switched on) and the connection state into
    /// one client state, and tells of each change.
    /// </summary>
    public class ClientStateController : IClientStateController
    {
        private ConnectionManager _connectionManager;
        private WebDriveSettingsController _settingsController;

        public virtual event Action<ClientStateChangedEventArgs> AggregatedClientStateChanged;

        public virtual AggregatedClientState ClientState { get; private set; }

        public virtual void Initialize(ConnectionManager connectionManager, WebDriveSettingsController settingsController)
        {
            Trace.LogEnter("ClientStateController", "Initialize");
            _connectionManager = connectionManager;
            _settingsController = settingsController;
            _connectionManager.StatusChanged += state => Update();
            _settingsController.SELiveClientSettingsChanged += args => Update();
            // The first run sets ClientState right away instead of waiting for the first event.
            Update();
        }

        protected virtual void Update()
        {
            var settings = _settingsController.Settings;
            AggregatedClientState state;
            // A subscription ID of 0 or an empty account name means UnConfigured. This check comes
            // before the enabled flag, so an unconfigured client is never reported as disabled.
            if (settings == null || settings.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionId", 0) == 0
                || string.IsNullOrEmpty(settings.APPSETTINGS.GetSettingValue("WebDrive_AccountName", string.Empty)))
                state = AggregatedClientState.UnConfigured;
            else if (!_settingsController.IsWebDriveEnabled)
                state = AggregatedClientState.InDisabledMode;
            else
                state = _connectionManager.IsOffline ? AggregatedClientState.InOfflineMode : AggregatedClientState.InOnlineMode;

            ClientState = state;
            var handler = AggregatedClientStateChanged;
            // The event fires on every Update, even when the state is unchanged, and carries the
            // settings object, which may be null.
            if (handler != null)
                handler(new ClientStateChangedEventArgs(state, settings));
        }
    }
}
