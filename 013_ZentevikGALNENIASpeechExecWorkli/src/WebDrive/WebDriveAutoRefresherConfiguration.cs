/*
 * Gives the background folder refresher its one-second tick, its refresh period in milliseconds
 * and whether a refresh may run right now. The period comes from a registry override, which is
 * read once per process and cached in static fields. Without an override it comes from the stored
 * app settings, with a floor of 30 seconds. Refresh is allowed only while the client is
 * authenticated and the main form is not minimized. The main form must also be top-most, unless a
 * transcriptionist with refresh-while-working enabled has the player or correction window open.
 */
using System;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Activation.ClientState;
using SpExec.WebDrive.Client.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive
{
    public class WebDriveAutoRefresherConfiguration : IWebDriveAutoRefresherConfiguration
    {
        private const int OneSecondInMilliseconds = 1000;

        public int TickInterval
        {
            // How often the refresher's timer ticks. This is separate from how long it waits
            // between refreshes.
            get { return OneSecondInMilliseconds; }
        }

        /// <summary>
        /// Returns refresh period from registry or from settings.
        /// This function will not take into account any state of worklist.
        /// To get period including any state management use 'RefreshPeriod' getter.
        /// </summary>
        /// <returns>Refresh period data (UNITS: milliseconds)</returns>
        private int GetStoredRefreshPeriod()
        {
            var clientSettingsManager = ObjectFactory.GetInstance<WebDriveSettingsController>();

            // The registry is read only once. The flag is set even when the read throws, so the
            // override then stays -1 and later calls skip the registry.
            if (!_refreshPeriodFromRegistryAlreadyRead)
            {
                try
                {
                    _overridenRefreshPeriodFromRegistry = clientSettingsManager.GetSpeechDriveFolderRefreshIntervalSecondsFromRegistry();
                }
                // Ignore if any error happens.
                catch { }

                _refreshPeriodFromRegistryAlreadyRead = true;
            }

            // The override is in seconds and -1 means none. For example, 45 gives 45000 ms, and
            // this value is not raised to the 30-second floor.
            if (_overridenRefreshPeriodFromRegistry != -1)
            {
                return _overridenRefreshPeriodFromRegistry * OneSecondInMilliseconds;
            }
            
            // Falls back to 60 seconds when no settings object exists. A stored value of 10 is
            // raised to 30, giving 30000 ms, and a stored 120 gives 120000 ms.
            var lastStoredRefreshPeriod = 60; // in seconds
            var settings = clientSettingsManager.Settings;
            if (settings != null)
            {
                lastStoredRefreshPeriod = settings.APPSETTINGS.GetSettingValue("WebDrive_AutoRefreshIntervalSeconds", lastStoredRefreshPeriod);
                // App should not refresh more frequently than once every 30 seconds
                lastStoredRefreshPeriod = Math.Max(lastStoredRefreshPeriod, 30);
            }

            return lastStoredRefreshPeriod * OneSecondInMilliseconds;
        }

        private int OverrideRefreshPeriodByWindowState(int refreshPeriod)
        {
            return refreshPeriod;
        }

        /// <summary>
        /// Static, so the cached override is shared by every instance and lasts for the whole
        /// process.
        /// </summary>
        private static bool _refreshPeriodFromRegistryAlreadyRead = false;
        private static int _overridenRefreshPeriodFromRegistry = -1;

        public bool IsPlayerOrCorrectionWindowOpen
        {
            get
            {
                // Applies only to transcriptionists with refresh-while-working enabled. The
                // open-form flags are tested bitwise because several form types can be open at
                // once.
                if (RoleInfo.IsTranscriptionist &&
                    ObjectFactory.GetInstance<WebDriveSettingsController>().IsRefreshWhileWorkingEnabled)
                {

                    if ((FormManager.I.CurrentlyOpenFormTypes & OpenFormTypes.DigitalRecorderPlayer) == OpenFormTypes.DigitalRecorderPlayer ||
                        (FormManager.I.CurrentlyOpenFormTypes & OpenFormTypes.CorrectionWindow) ==
                        OpenFormTypes.CorrectionWindow)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The milliseconds value from GetStoredRefreshPeriod, passed through the window-state
        /// step.
        /// </summary>
        public int RefreshPeriod
        {
            get
            {
                var lastStoredRefreshPeriod = GetStoredRefreshPeriod();
                return OverrideRefreshPeriodByWindowState(lastStoredRefreshPeriod);
            }
        }


        /// <summary>
        /// False when another form is on top and the player or correction exception does not apply,
        /// or when the client state is anything other than Authenticated.
        /// </summary>
        public bool IsRefreshEnabledByClientState
        {
            get
            {
                // This refresh method initiates background synchronization, so check if the main window is 
                // on the top. However if player or correction page is open, background refresh should be 
                // a little different - it should synchronize the folder of the current job. So in that case 
                // real top-most window should be ignored.
                if ((FormManager.I.TopMostForm != WorklistMainClass.I.MainForm && !IsPlayerOrCorrectionWindowOpen) ||
                    ObjectFactory.GetInstance<ClientStateController>().ClientState !=
                    AggregatedClientState.InOnlineMode)
                {
                    return false;
                }
                return true;
            }
        }

        private bool IsRefreshEnabledByWindowState
        {
            get
            {
                // A minimized main form turns refresh off whatever the client state is.
                if (WorklistMainClass.I.MainForm.WindowState == FormWindowState.Minimized)
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsRefreshEnabled
        {
            get
            {
                // Both conditions must hold, and the client-state check is evaluated first.
                return IsRefreshEnabledByClientState && IsRefreshEnabledByWindowState;
            }
        }
    }
}
