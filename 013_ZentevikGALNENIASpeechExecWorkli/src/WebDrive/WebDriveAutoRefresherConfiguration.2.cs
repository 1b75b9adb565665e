/*
 * Supplies the auto-refresher with its timing and gating values: a fixed one-second tick, a
 * refresh period in milliseconds, and whether a refresh may run now. The period comes from a
 * registry override read once per process into static fields. Without an override it falls back to
 * an application setting with a 30-second floor. Refresh is allowed only when the main form is not
 * minimized and the client state is Ready. The main worklist must also be on top, or a
 * transcriptionist with refresh-while-working enabled must have a player or correction window
 * open.
 */
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using System;
using System.Windows.Forms;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.Activation.ClientState;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive
{
    /// <summary>
    /// Delivers refresh configuration informations.
    /// </summary>
    public class WebDriveAutoRefresherConfiguration : IWebDriveAutoRefresherConfiguration
    {
        /// <summary>
        /// Timer ticks every second
        /// </summary>
        private const int OneSecondInMilliseconds = 1000;

        /// <summary>
        /// Timer tick interval in milliseconds
        /// </summary>
        public int TickInterval { get { return OneSecondInMilliseconds; } }

        /// <summary>
        /// Static, so it is shared by all instances: the registry is consulted at most once per
        /// process, even if that read fails.
        /// </summary>
        private static bool _refreshPeriodFromRegistryAlreadyRead = false;
        /// <summary>
        /// A value of -1 means there is no registry override; any other value is a period in
        /// seconds.
        /// </summary>
        private static int _overridenRefreshPeriodFromRegistry = -1;

        /// <summary>
        /// Fetches periodically configured refresh period from AppSquare.
        /// </summary>
        /// <returns><see cref="Int32"/>; Number of milliseconds to wait between refreshes.</returns>
        private int GetStoredRefreshPeriod()
        {
            WebDriveSettingsController settingsController = ObjectFactory.GetInstance<WebDriveSettingsController>();

            if (!_refreshPeriodFromRegistryAlreadyRead)
            {
                // If the registry read throws, the override stays -1 and the flag below is still
                // set, so from then on the application setting is used without retrying the
                // registry.
                try
                {
                    _overridenRefreshPeriodFromRegistry = settingsController.GetSpeechDriveFolderRefreshIntervalSecondsFromRegistry();
                }
                catch
                {
                }
                _refreshPeriodFromRegistryAlreadyRead = true;
            }

            if (_overridenRefreshPeriodFromRegistry != -1)
            {
                // The registry override has no lower bound, unlike the application setting; for
                // example a registry value of 10 gives 10 * 1000 = 10000 ms.
                return _overridenRefreshPeriodFromRegistry * OneSecondInMilliseconds;
            }

            // Used when no settings are loaded: 60 s, returned as 60000 ms.
            int refreshPeriodSeconds = 60;
            DSAPPSETTINGS settings = settingsController.Settings;
            if (settings != null)
            {
                refreshPeriodSeconds = settings.APPSETTINGS.GetSettingValue("WebDrive_AutoRefreshIntervalSeconds", 60);
                // Applies a floor of 30 s: a configured 20 becomes 30, giving 30000 ms, while 45
                // stays 45 and gives 45000 ms.
                refreshPeriodSeconds = Math.Max(refreshPeriodSeconds, 30);
            }

            return refreshPeriodSeconds * OneSecondInMilliseconds;
        }

        private int OverrideRefreshPeriodByWindowState(int refreshPeriod)
        {
            return refreshPeriod;
        }

        /// <summary>
        /// Tells, is refresh window the worklist.
        /// </summary>
        public bool IsPlayerOrCorrectionWindowOpen
        {
            get
            {
                if (RoleInfo.IsTranscriptionist)
                {
                    WebDriveSettingsController settingsController = ObjectFactory.GetInstance<WebDriveSettingsController>();

                    if (settingsController.IsRefreshWhileWorkingEnabled)
                    {
                        // Bit-flag test on the set of currently open form types; either a digital
                        // recorder player or a correction window is enough.
                        if (((FormManager.I.CurrentlyOpenFormTypes & OpenFormTypes.DigitalRecorderPlayer) == OpenFormTypes.DigitalRecorderPlayer) ||
                            ((FormManager.I.CurrentlyOpenFormTypes & OpenFormTypes.CorrectionWindow) == OpenFormTypes.CorrectionWindow))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Fetches or calculates refresh period. Refresh period tells, how often synchronization with the server should occur.
        /// </summary>
        public int RefreshPeriod
        {
            get
            {
                int normalRefreshPeriod = GetStoredRefreshPeriod();
                int refreshPeriod = OverrideRefreshPeriodByWindowState(normalRefreshPeriod);

                return refreshPeriod;
            }
        }

        /// <summary>
        /// Tells is application in state, where refreshing should be executed.
        /// </summary>
        public bool IsRefreshEnabledByClientState
        {
            get
            {
                // The window condition and a Ready aggregated client state must both hold.
                return ((FormManager.I.TopMostForm == WorklistMainClass.I.MainForm) || IsPlayerOrCorrectionWindowOpen) && ObjectFactory.GetInstance<ClientStateController>().ClientState == AggregatedClientState.Ready;
            }
        }

        private bool IsRefreshEnabledByWindowState
        {
            get
            {
                // Minimizing the main worklist form blocks refresh whatever the client state is.
                if (WorklistMainClass.I.MainForm.WindowState == FormWindowState.Minimized)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Indicates, is sync process able to start.
        /// </summary>
        public bool IsRefreshEnabled
        {
            get
            {
                return IsRefreshEnabledByClientState && IsRefreshEnabledByWindowState;
            }
        }
    }
}
