/*
 * Wraps the updater library for the worklist. It decides from user settings and the stored
 * last-check date whether an automatic check of the application or of the DPM device firmware is
 * due. It runs the check and download on a thread-pool worker while a modal progress window blocks
 * the caller, and later installs what was downloaded. The single SWUpdateHelper instance created
 * by initialize() holds the shared state: running flags read and written under a lock, downloaded
 * flags, and the last completion results that the install methods read. UpdaterPerformerBase
 * forwards a SoftwareUpdater's events so the helper can attach and detach handlers per run, and
 * SWUpdateProgressThreadParam carries options, cancel state and the SWUpdateRetVal result between
 * the caller and the worker.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Updater;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.DPM.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DPMPathWatcher;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    /// <summary>
    /// This singleton class is containing wrapper functions for the underlying update mechanism.
    /// </summary>
    internal sealed class SWUpdateHelper
    {
        #region Update constants

        /// <summary>
        /// Only the file name matters here; UpdaterPerformerBase.LocalConfigFile places it in the
        /// executable's directory.
        /// </summary>
        internal const String DPM_UPD_LOCAL_CONFIG_FILE_NAME = "Galnenia.SpeechExec.dpm.update.config";

        /// <summary>
        /// IDs that key the stored last-check date per user role;
        /// RoleDependentSpeechExecAppUpdateInfoID picks one of these four for the application
        /// check.
        /// </summary>
        internal const String UPDATEINFO_PRODICTATE_ID                 = "PROD";
        internal const String UPDATEINFO_PROTRANSCRIBE_ID              = "PROT";
        internal const String UPDATEINFO_DICTATE_ID                    = "DICT";
        internal const String UPDATEINFO_TRANSCRIBE_ID                 = "TRAN";
        /// <summary>
        /// Key for the stored DPM firmware check date; unlike the application ID it does not vary
        /// by app type or role.
        /// </summary>
        internal const String UPDATEINFO_DPM_ID                        = "DPM";

        #endregion

        #region Member variables / attributes

        //Flags for update check procedure status
        private Boolean m_bIsSpeechExecUpdateDownloaded       = false;
        /// <summary>
        /// Set true only by the completion handlers, after a download that succeeded and was not
        /// aborted by the user; installDPMFirmwareUpgrade clears the DPM flag once it has tried to
        /// copy the file.
        /// </summary>
        private Boolean m_bIsDPMUpdateDownloaded              = false;

        /// <summary>
        /// Written from the worker thread and read from other threads, so every access goes through
        /// lock(m_I).
        /// </summary>
        private Boolean m_bIsSpeechExecApplicationUpdateDownloadRunning = false;
        private Boolean m_bIsDPMUpdateDownloadRunning                   = false;

        //Flags for the last
        private UpdateCompleteEventArgs m_LastSpeechExecApplicationUpdateResults = null;
        /// <summary>
        /// Completion arguments of the latest download; installSpeechExecAppUpdate passes the
        /// application results on, and the DPM install and delete methods take the firmware path
        /// from Binaries[0].
        /// </summary>
        private UpdateCompleteEventArgs m_LastDPMUpdateResults                   = null;

        //The one and only instance of this class
        private static SWUpdateHelper m_I = null;
        #endregion


        /// <summary>
        /// Parameter of the run that shows a progress window; the download progress handler reads
        /// it to update or cancel that window. It is null outside such a run.
        /// </summary>
        private SWUpdateProgressThreadParam m_actualThreadParam = null;

        //Private constructor to disable any instantiation from the outside!
        private SWUpdateHelper()
        {
        }

        #region Public properties

        //The one and only class instance
        internal static SWUpdateHelper I
        {
            get
            {
                // Null until initialize() has run.
                return m_I;
            }
        }

        //Naming of the local configuration file is dependent of the current role/SpeechExec application!
        internal String SPEECHEXEC_UPD_LOCAL_CONFIG_FILE_NAME
        {
            get
            {
                // For Pro the role decides: an author gets the dictate file, any other role the
                // transcribe file. An unknown app type gives an empty name, which LocalConfigFile
                // passes on unchanged.
                switch (WorklistMainClass.AppType)
                {
                    case WorklistAppType.Pro:
                        if (RoleInfo.IsAuthor)
                        {
                            return "Galnenia.SpeechExec.Prodictate.update.config";
                        }
                        else
                        {
                            return "Galnenia.SpeechExec.Protranscribe.update.config";
                        }
                    case WorklistAppType.Dictate:
                        return "Galnenia.SpeechExec.Dictate.update.config";
                    case WorklistAppType.Transcribe:
                        return "Galnenia.SpeechExec.Transcribe.update.config";
                    default:
                        return "";
                }
            }
        }

        internal String RoleDependentSpeechExecAppUpdateInfoID
        {
            get
            {
                // Uses the same app-type and role mapping as the config file name, so the stored
                // check date and the config file refer to the same variant; an unknown type gives
                // an empty ID.
                switch (WorklistMainClass.AppType)
                {
                    case WorklistAppType.Pro:
                        if (RoleInfo.IsAuthor)
                        {
                            return UPDATEINFO_PRODICTATE_ID;
                        }
                        else
                        {
                            return UPDATEINFO_PROTRANSCRIBE_ID;
                        }
                    case WorklistAppType.Dictate:
                        return UPDATEINFO_DICTATE_ID;
                    case WorklistAppType.Transcribe:
                        return UPDATEINFO_TRANSCRIBE_ID;
                    default:
                        return "";
                }
            }
        }

        internal Boolean UPD_CheckAutoForSpeechExecEnabled
        {
            get
            {
                // Read from the user settings on every access, so a changed setting applies to the
                // next check without a restart.
                return UserSettController.I.getBoolItem(SettingIDs.UPD_CheckAutoForSpeechexecEnabled).BoolValue;
            }
        }

        internal Boolean UPD_CheckAutoForDPMEnabled
        {
            get
            {
                return UserSettController.I.getBoolItem(SettingIDs.UPD_CheckAutoForDPMEnabled).BoolValue;
            }
        }
        
        internal Int32 UPD_CheckAutoForDPMDays
        {
            get
            {
                return UserSettController.I.getIntItem(SettingIDs.UPD_CheckAutoForDPMDays).IntValue;
            }
        }

        internal Int32 UPD_CheckAutoForSpeechexecDays
        {
            get
            {
                return UserSettController.I.getIntItem(SettingIDs.UPD_CheckAutoForSpeechexecDays).IntValue;
            }
        }

        internal Boolean IsUpdateCheckForSpeechExecNecessary
        {
            get
            {
                // Combines the enabled setting, the day interval and the role-dependent ID; the
                // rules are in calculateUpdateCheckNecessary.
                return calculateUpdateCheckNecessary(UPD_CheckAutoForSpeechExecEnabled, UPD_CheckAutoForSpeechexecDays, I.RoleDependentSpeechExecAppUpdateInfoID);
            }
        }

        internal Boolean IsUpdateCheckForDPMNecessary
        {
            get
            {
                // Checked first, so while a third-party device is connected neither the settings
                // nor the stored date are read.
                if (DPMController.I.IsThirdPartyDeviceConnected)
                    return false;   //No automatic updates for third party recorder supported!

                return calculateUpdateCheckNecessary(UPD_CheckAutoForDPMEnabled, UPD_CheckAutoForDPMDays, UPDATEINFO_DPM_ID);
            }
        }

        /// <summary>
        /// Decides whether an automatic check is due: never when disabled, always when no date is
        /// stored, otherwise when the whole calendar days since the last check reach iRecheckDays.
        /// </summary>
        private Boolean calculateUpdateCheckNecessary(Boolean bEnabledFlag, Int32 iRecheckDays, String sUpdateInfoID)
        {
            if (!bEnabledFlag)
                return false;

            UpdaterInfo storedUpdateInfo = LocalPreferencesManager.I.loadUpdaterInfo(RoleInfo.UserRoleAsInt, sUpdateInfoID);

            // A missing record or a DateTime.MinValue date counts as never checked.
            if (storedUpdateInfo is null || storedUpdateInfo.LastRunDateTime == DateTime.MinValue)
            {
                return true;
            }

            DateTime dCurrentDateTime = DateTime.Now;
            // Both dates are cut to midnight so the count is in calendar days, not 24-hour spans.
            // A last check at 23:50 yesterday and now 00:10 gives 1 day, so with iRecheckDays of 1
            // a check is due.
            dCurrentDateTime = new DateTime(dCurrentDateTime.Year, dCurrentDateTime.Month, dCurrentDateTime.Day, 0, 0, 0);
            DateTime dOldDateTime = new DateTime(storedUpdateInfo.LastRunDateTime.Year, storedUpdateInfo.LastRunDateTime.Month, storedUpdateInfo.LastRunDateTime.Day, 0, 0, 0);

            TimeSpan tsTimeDifference = dCurrentDateTime - dOldDateTime;

            // Floor is exact here because both values are midnights. A stored date later than
            // today gives a negative count, which stays below any interval of zero or more.
            Int32 iDaysDifference = (Int32)Math.Floor(tsTimeDifference.TotalDays);

            // With an interval of 0 a check is due on every call once the setting is enabled.
            return (iDaysDifference >= iRecheckDays);
        }

        internal Boolean IsSpeechExecApplicationUpdateDownloadRunning
        {
            get
            {
                lock (m_I)
                {
                    return m_bIsSpeechExecApplicationUpdateDownloadRunning;
                }
            }
        }

        private void setIsSpeechExecApplicationUpdateDownloadRunning(Boolean bRunning)
        {
            lock (m_I)
            {
                m_bIsSpeechExecApplicationUpdateDownloadRunning = bRunning;
            }
        }

        internal Boolean IsDPMUpdateDownloadRunning
        {
            get
            {
                lock (m_I)
                {
                    return m_bIsDPMUpdateDownloadRunning;
                }
            }
        }

        private void setIsDPMUpdateDownloadRunning(Boolean bRunning)
        {
            lock (m_I)
            {
                m_bIsDPMUpdateDownloadRunning = bRunning;
            }
        }

        internal Boolean IsSpeechExecUpdateDownloaded
        {
            get
            {
                // Set only in onSpeechExecAppUpdateDownloadComplete; no code shown here sets it
                // back to false.
                return m_bIsSpeechExecUpdateDownloaded;
            }
        }

        internal UpdateCompleteEventArgs LastSpeechExecApplicationUpdateResults
        {
            get
            {
                return m_LastSpeechExecApplicationUpdateResults;
            }
        }

        internal UpdateCompleteEventArgs LastDPMUpdateResults
        {
            get
            {
                return m_LastDPMUpdateResults;
            }
        }

        internal Boolean IsDPMUpdateDownloaded
        {
            get
            {
                return m_bIsDPMUpdateDownloaded;
            }
            set
            {
                // installDPMFirmwareUpgrade clears the flag through this setter.
                m_bIsDPMUpdateDownloaded = value;
            }
        }
        #endregion

        //This is the only way to really instantiate the singleton class
        internal static void initialize()
        {
            m_I = new SWUpdateHelper();
        }

        //Read the most recent proxy information from the user settings.
        internal ProxySettings UPD_ProxyInfoFromStoredUserSettings
        {
            get
            {
                return UserSettController.QuickAccess.WL_Proxy_Settings;
            }
        }

        internal void checkForUpdatesAtStartup()
        {
            // Both conditions are evaluated once, so the messages below refer only to the checks
            // that actually ran.
            Boolean bCheckSpeechExecForUpdates = IsUpdateCheckForSpeechExecNecessary;
            Boolean bCheckDPMForUpdates = IsUpdateCheckForDPMNecessary;

            if (bCheckSpeechExecForUpdates || bCheckDPMForUpdates)
            {
                // Blocks until the progress window closes; the downloaded flags read below are
                // raised by the download completion handlers.
                checkForUpdates(bCheckSpeechExecForUpdates, bCheckDPMForUpdates, UPD_ProxyInfoFromStoredUserSettings);
            }

            // This branch only tells the user what happens next; installation goes through
            // installSpeechExecAppUpdate.
            if (bCheckSpeechExecForUpdates && IsSpeechExecUpdateDownloaded)
            {
                FormManager.MsgBox(WLStrings.MESSAGE_APPLICATION_UPDATE_STEPS_EXPLANATION,
                    WLStrings.FORM_TITLE_UPDATE_HAS_BEEN_DOWNLOADED,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            if (bCheckDPMForUpdates && IsDPMUpdateDownloaded)
            {
                // The firmware copy starts immediately and may keep asking the user to connect the
                // device.
                installDPMFirmwareUpgrade();
            }
        }

        /// <summary>
        /// Runs a check, and a download of anything found, on a pool thread while a cancellable
        /// modal progress window is shown; returns the result the worker filled in.
        /// </summary>
        internal SWUpdateRetVal checkForUpdates(Boolean bCheckSpeechExecUpdates, Boolean bCheckDPMUpdates, ProxySettings proxyInfo)
        {
            SWUpdateProgressThreadParam threadParam = new SWUpdateProgressThreadParam();
            threadParam.RunInNewThread = true;
            threadParam.CheckDPMUpdates = bCheckDPMUpdates;
            threadParam.CheckSpeechExecUpdates = bCheckSpeechExecUpdates;
            threadParam.ShowProgressIndication = true;
            threadParam.ShowUIForChecking = true;
            threadParam.ProxyInfo = proxyInfo;

            using (FrmProgressWindow checkingForUpdates = new FrmProgressWindow())
            {
                checkingForUpdates.Text = WLStrings.FORM_TITLE_CHECKING_FOR_UPDATES;
                checkingForUpdates.CancelButtonEnabled = true;

                // The form is passed to the worker through the parameter object, so the worker can
                // drive this window.
                threadParam.CallbackObject = checkingForUpdates;

                // Queued before ShowDialog because ShowDialog blocks this thread until the window
                // is closed.
                ThreadPool.QueueUserWorkItem(new WaitCallback(innerCheckForUpdatesInThread), threadParam);
                checkingForUpdates.ShowDialog(FormManager.I.TopMostForm);
            }

            // Read after the window has closed. If the user cancelled, availability flags that
            // would have been set after the cancel stay false.
            return threadParam.UpdateReturnValues;
        }

        //Simple wrapper to check for DPM firmware version compatibility with our app.
        internal Boolean IsDPMFirmwareUpdatePossible(enDpmDeviceType devType, String strFirmware)
        {
            // A new wrapper is built only to reach the static compatibility check; its own updater
            // takes no part in the answer.
            UpdaterPerformerBase upd = new UpdaterPerformerBase();
            return upd.IsDPMFirmwareUpdatePossible(devType, strFirmware);
        }

        internal void installSpeechExecAppUpdate()
        {
            // Does nothing unless a download completed successfully and was not aborted by the
            // user.
            if (IsSpeechExecUpdateDownloaded)
            {
                SoftwareUpdater.StartInstallation(m_LastSpeechExecApplicationUpdateResults);
            }
        }

        /// <summary>
        /// Deletes the downloaded firmware file named by the first entry of the last DPM results;
        /// any exception is shown to the user and logged instead of being thrown.
        /// </summary>
        internal void deleteDownloadedDPMFirmware()
        {
            try
            {
                String firmwareFile = m_LastDPMUpdateResults.Binaries[0] as String;
                if ((firmwareFile is null) || (firmwareFile == ""))
                {
                    Trace.LogError("installDPMFirmwareUpgrade: Firmware file info is empty in LastDPMUpdateResults.Binaries");
                    return;
                }

                DirectoryHelper.deleteFileSafe(firmwareFile);
            }
            catch (Exception exp)
            {
                ErrorHelper.ShowErrorMessage(exp);
                Trace.LogError(exp);
            }
        }

        internal void installDPMFirmwareUpgrade()
        {
            // Does nothing unless a DPM download completed successfully.
            if (IsDPMUpdateDownloaded)
            {
                Boolean bCancelPressed = false;
                Boolean bEverythingOK = false;

                //Repeat check for connected device until the user connected the device or presses the CANCEL button of the message box.
                do
                {
                    // All three must hold: a device is connected, its firmware can be updated, and
                    // its drive is writable. Each failed round asks Retry or Cancel, and Retry
                    // tests all three again.
                    bEverythingOK =   (DPMController.I.IsConnected) &&
                                      (DPMController.I.IsDPMFirmwareUpdatePossibleWithConnectedDPM) &&
                                      (DPMController.I.IsDPMDriveWritable);
                    if (!bEverythingOK)
                    {
                        bCancelPressed = (DialogResult.Cancel == FormManager.MsgBox(WLStrings.MESSAGE_DPM_UPDATE_CANT_START_REASONS,
                                WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                                MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning));
                    }
                }
                while (!(bCancelPressed | bEverythingOK));

                //Cancel pressed?
                if (bCancelPressed)
                {
                    // Returning here leaves IsDPMUpdateDownloaded set, so a later call offers the
                    // install again.
                    return;
                }

                try
                {
                    // Binaries[0] must hold the local path of the downloaded firmware file;
                    // without it nothing is copied.
                    if (m_LastDPMUpdateResults == null || m_LastDPMUpdateResults.Binaries == null || m_LastDPMUpdateResults.Binaries.Count == 0)
                    {
                        Trace.LogError("installDPMFirmwareUpgrade: Couldn't find firmware file info in LastDPMUpdateResults.Binaries");
                        return;
                    }

                    String firmwareFile = m_LastDPMUpdateResults.Binaries[0] as String;
                    if ((firmwareFile is null) || (firmwareFile == ""))
                    {
                        Trace.LogError("installDPMFirmwareUpgrade: Firmware file info is empty in LastDPMUpdateResults.Binaries");
                        return;
                    }

                    // The file keeps its name and goes to the root of the device drive; any file
                    // of that name there is deleted first.
                    String strTargflePath = Path.Combine(DPMController.I.DriveLetter, DirectoryHelper.getFileName(firmwareFile, true));
                    DirectoryHelper.deleteFileSafe(strTargflePath);
                    try
                    {
                        DirectoryHelper.copyFileWithReadOnlyClear(firmwareFile, strTargflePath);
                    }
                    catch (Exception ex)
                    {
                        // After a failed copy the error is shown and the disconnect prompt below
                        // is skipped.
                        ErrorHelper.ShowErrorMessage(ex);
                        // return if copy faild.
                        return;
                    }
                }
                finally
                {
                    // Runs on every path past the connect loop, including the early returns and a
                    // failed copy, so each download is offered for installation only once.
                    this.IsDPMUpdateDownloaded = false;
                }

                // Reached only after a successful copy.
                FormManager.MsgBox(WLStrings.MESSAGE_DPM_FIRMWARE_FILE_COPIED_DISCONNECT_NOW,
                    WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Worker body. It first checks DPM and then the application without downloading, then
        /// downloads what was found in the same order, skipping any later step once the progress
        /// window reports a cancel. The finally block clears the shared parameter and ends the
        /// progress window.
        /// </summary>
        private void innerCheckForUpdatesInThread(object oThreadParam)
        {
            // Set so that localized strings and dialogs shown from this pool thread use the
            // application's culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfoManager.CurrentSpeechExecCultureInfo;

            SWUpdateProgressThreadParam threadParam = oThreadParam as SWUpdateProgressThreadParam;

            try
            {
                if (threadParam == null)
                {
                    // The finally block below still runs for this exception.
                    throw new ArgumentException("Incorrect thread parameter.", "oThreadParam");
                }

                if (threadParam.ShowProgressIndication)
                {
                    threadParam.BeginEndCallback.Begin();
                    // Stored only when progress is shown, so the download progress handler ignores
                    // runs without a window.
                    m_actualThreadParam = threadParam;
                }

                //Check for updates of the running app...
                UpdaterPerformerBase suDeviceFirmware = null;
                if (threadParam.CheckDPMUpdates && !threadParam.IsProgressCancelPressed)
                {
                    suDeviceFirmware = new UpdaterPerformerBase();
                    suDeviceFirmware.reConfigure(threadParam.ProxyInfo);
                    // Must follow reConfigure, which clears the config file.
                    suDeviceFirmware.LocalConfigFile= DPM_UPD_LOCAL_CONFIG_FILE_NAME;

                    if (threadParam.ShowProgressIndication)
                    {
                        threadParam.ProgressCallback.SetProgressLabel(WLStrings.FORM_TITLE_CHECKING_FOR_DPM_UPDATES);
                    }

                    // Check only, with download off; the download is a second call further down.
                    SWUpdateRetVal suRetVal = suDeviceFirmware.checkForUpdateForDPMAndDownload(threadParam.ShowUIForChecking, false);

                    //Save the last performed update check day...
                    LocalPreferencesManager.I.storeUpdaterInfo(RoleInfo.UserRoleAsInt, UPDATEINFO_DPM_ID, DateTime.Now);

                    // Assigned here; the application check below ORs its own error in, so a
                    // failure in either check is reported.
                    threadParam.UpdateReturnValues.ConnectionError = suRetVal.ConnectionError;

                    if (suRetVal.DPMUpdateAvailable)
                    {
                        Trace.Log("DPM firmware update available.");

                        //Check again for cancel pressing, after previous dialog boxes
                        if (!threadParam.IsProgressCancelPressed)
                        {
                            // A cancel during the check's dialogs discards the update that was
                            // found.
                            threadParam.UpdateReturnValues.DPMUpdateAvailable = true;
                        }
                    }
                }

                //Check for updates of the speechexec application...
                UpdaterPerformerBase suSpeechExec = null;
                if (threadParam.CheckSpeechExecUpdates && !threadParam.IsProgressCancelPressed)
                {
                    suSpeechExec = new UpdaterPerformerBase();
                    suSpeechExec.reConfigure(threadParam.ProxyInfo);
                    // Set after reConfigure for the same reason as the DPM config file.
                    suSpeechExec.LocalConfigFile = SPEECHEXEC_UPD_LOCAL_CONFIG_FILE_NAME;

                    if (threadParam.ShowProgressIndication)
                    {
                        threadParam.ProgressCallback.SetProgressLabel(WLStrings.FORM_TITLE_CHECKING_FOR_SW_UPDATES);
                    }

                    //Save the last performed update check day...
                    LocalPreferencesManager.I.storeUpdaterInfo(RoleInfo.UserRoleAsInt, RoleDependentSpeechExecAppUpdateInfoID, DateTime.Now);

                    // The check date was stored before this call, so the day counts as checked
                    // even if this call throws.
                    SWUpdateRetVal suRetVal = suSpeechExec.checkForUpdateAndDownload(threadParam.ShowUIForChecking, false);

                    threadParam.UpdateReturnValues.ConnectionError |= suRetVal.ConnectionError;
                    // Only the application check supplies detailed error information.
                    threadParam.UpdateReturnValues.DetailedErrorInfo = suRetVal.DetailedErrorInfo;

                    if (suRetVal.SpeechExecUpdateAvailable)
                    {
                        Trace.Log("SpeechExec app. update available.");

                        //Check again for cancel pressing, after previous dialog boxes
                        if (!threadParam.IsProgressCancelPressed)
                        {
                            threadParam.UpdateReturnValues.SpeechExecUpdateAvailable = true;
                        }
                    }
                }

                //Download the devices firmware update
                if ((threadParam.CheckDPMUpdates) && (!threadParam.IsProgressCancelPressed) && (threadParam.UpdateReturnValues.DPMUpdateAvailable))
                {
                    // suDeviceFirmware is not null here, because DPMUpdateAvailable can only have
                    // been set inside the check block above.
                    try
                    {
                        if (threadParam.ShowProgressIndication && !threadParam.ProgressCallback.IsAborting)
                        {
                            // Progress is forwarded only while a window is shown and not aborting.
                            suDeviceFirmware.DownloadProgressEvent += new SoftwareUpdater.DownloadProgressEventHandler(onSWUpdaterDownloadProgressEvent);
                        }
                        suDeviceFirmware.QueryDownloadUpdateEvent += new SoftwareUpdater.QueryDownloadUpdateEventHandler(onSWUpdatersQueryDownloadUpdateEvent);

                        if (!threadParam.IsProgressCancelPressed)
                        {
                            // Set before the download starts and cleared in the finally block,
                            // whatever the outcome.
                            setIsDPMUpdateDownloadRunning(true);
                            suDeviceFirmware.UpdateDownloadCompleteEvent += new SoftwareUpdater.UpdateCompleteEventHandler(onDPMUpdateDownloadComplete);
                            try
                            {
                                // With download on, this call checks again and then downloads; its
                                // results arrive through onDPMUpdateDownloadComplete.
                                suDeviceFirmware.checkForUpdateForDPMAndDownload(threadParam.ShowUIForChecking, true);
                            }
                            catch (Exception exp)
                            {
                                // Download errors are shown, not rethrown, so the application
                                // download below can still run.
                                ErrorHelper.ShowErrorMessage(exp);
                            }
                        }
                    }
                    finally
                    {
                        try
                        {
                            // Each removal is wrapped on its own so that one failure does not skip
                            // the others or the flag reset.
                            suDeviceFirmware.DownloadProgressEvent -= new SoftwareUpdater.DownloadProgressEventHandler(onSWUpdaterDownloadProgressEvent);
                        }
                        catch { }

                        try
                        {
                            suDeviceFirmware.UpdateDownloadCompleteEvent -= new SoftwareUpdater.UpdateCompleteEventHandler(onDPMUpdateDownloadComplete);
                        }
                        catch { }

                        try
                        {
                            suDeviceFirmware.QueryDownloadUpdateEvent -= new SoftwareUpdater.QueryDownloadUpdateEventHandler(onSWUpdatersQueryDownloadUpdateEvent);
                        }
                        catch { }
                        setIsDPMUpdateDownloadRunning(false);
                    }
                }

                //Download the SpeechExec update
                if ((threadParam.CheckSpeechExecUpdates) && (!threadParam.IsProgressCancelPressed) && (threadParam.UpdateReturnValues.SpeechExecUpdateAvailable))
                {
                    // suSpeechExec is not null here for the same reason as suDeviceFirmware in the
                    // DPM download.
                    try
                    {
                        if (threadParam.ShowProgressIndication && !threadParam.ProgressCallback.IsAborting)
                        {
                            suSpeechExec.DownloadProgressEvent += new SoftwareUpdater.DownloadProgressEventHandler(onSWUpdaterDownloadProgressEvent);
                        }
                        suSpeechExec.QueryDownloadUpdateEvent += new SoftwareUpdater.QueryDownloadUpdateEventHandler(onSWUpdatersQueryDownloadUpdateEvent);

                        if (!threadParam.IsProgressCancelPressed)
                        {
                            setIsSpeechExecApplicationUpdateDownloadRunning(true);
                            suSpeechExec.UpdateDownloadCompleteEvent += new SoftwareUpdater.UpdateCompleteEventHandler(onSpeechExecAppUpdateDownloadComplete);
                            try
                            {
                                // Results arrive through onSpeechExecAppUpdateDownloadComplete.
                                suSpeechExec.checkForUpdateAndDownload(threadParam.ShowUIForChecking, true);
                            }
                            catch (Exception exp)
                            {
                                ErrorHelper.ShowErrorMessage(exp);
                            }
                        }
                    }
                    finally
                    {
                        try
                        {
                            suSpeechExec.DownloadProgressEvent -= new SoftwareUpdater.DownloadProgressEventHandler(onSWUpdaterDownloadProgressEvent);
                        }
                        catch { }

                        try
                        {
                            suSpeechExec.UpdateDownloadCompleteEvent -= new SoftwareUpdater.UpdateCompleteEventHandler(onSpeechExecAppUpdateDownloadComplete);
                        }
                        catch { }

                        try
                        {
                            suSpeechExec.QueryDownloadUpdateEvent -= new SoftwareUpdater.QueryDownloadUpdateEventHandler(onSWUpdatersQueryDownloadUpdateEvent);
                        }
                        catch { }
                        setIsSpeechExecApplicationUpdateDownloadRunning(false);
                    }
                }
            }
            finally
            {
                // Cleared first so that later progress events find no parameter and are ignored.
                m_actualThreadParam = null;
                // End is called only when a progress callback exists, and any error from it is
                // swallowed.
                if (threadParam.ProgressCallback != null)
                {
                    try
                    {
                        threadParam.BeginEndCallback.End();
                    }
                    catch {}
                }
            }
        }

        //// Event handling for events from the device and speechexec application updaters...
        private void onSWUpdatersQueryDownloadUpdateEvent(QueryDownloadUpdateEventArgs e)
        {
            // The query from the updater is handed to the main worklist form to answer.
            FormManager.I.WLMain.swUpdatersQueryDownloadUpdateInWLThread(e);
        }

        /// <summary>
        /// Feeds download progress to the progress window. When the window is aborting, it sets
        /// bCancelDownload, which the ref parameter passes back to the updater, marks the run as
        /// user-cancelled and ends the window.
        /// </summary>
        private void onSWUpdaterDownloadProgressEvent(String strFilename, int progressPercent, ref bool bCancelDownload)
        {
            if (m_actualThreadParam != null && m_actualThreadParam.ProgressCallback != null)
            {
                if (m_actualThreadParam.ProgressCallback.IsAborting)
                {
                    bCancelDownload = true;
                    m_actualThreadParam.UserCancelled = true;
                    m_actualThreadParam.BeginEndCallback.End();
                }
                else
                {
                    m_actualThreadParam.ProgressCallback.SetProgressLabel(string.Format(WLStrings.DOWNLOADING_FILE_X_ELLIPSIS, strFilename));
                    m_actualThreadParam.ProgressCallback.StepTo(progressPercent);
                }
            }
        }

        /// <summary>
        /// On success the check date is stored again; a failure that carries an exception is shown.
        /// The results are kept in either case, and the downloaded flag is raised only for a
        /// success that was not aborted by the user.
        /// </summary>
        private void onSpeechExecAppUpdateDownloadComplete(object sender, UpdateCompleteEventArgs e)
        {
            if (e.UpdateSucceeded)
            {
                LocalPreferencesManager.I.storeUpdaterInfo(RoleInfo.UserRoleAsInt, RoleDependentSpeechExecAppUpdateInfoID, DateTime.Now);
            }
            else if (e.FailureException != null)
            {
                ErrorHelper.ShowErrorMessage(e.FailureException);
            }

            m_LastSpeechExecApplicationUpdateResults = e;
            setIsSpeechExecApplicationUpdateDownloadRunning(false);
            if (e.UpdateSucceeded && !e.AbortedByUser)
            {
                m_bIsSpeechExecUpdateDownloaded = true;
            }
        }

        /// <summary>
        /// Same handling as the application handler, but the date goes under the DPM ID and the
        /// results and flag are the DPM ones.
        /// </summary>
        private void onDPMUpdateDownloadComplete(object sender, UpdateCompleteEventArgs e)
        {
            if (e.UpdateSucceeded)
            {
                LocalPreferencesManager.I.storeUpdaterInfo(RoleInfo.UserRoleAsInt, UPDATEINFO_DPM_ID, DateTime.Now);
            }
            else if (e.FailureException != null)
            {
                ErrorHelper.ShowErrorMessage(e.FailureException);
            }

            m_LastDPMUpdateResults = e;
            setIsSpeechExecApplicationUpdateDownloadRunning(false); // e.g. if it was a regular check..., not DPM specific!

            if (e.UpdateSucceeded && !e.AbortedByUser)
            {
                m_bIsDPMUpdateDownloaded = true;
            }
        }
    }

    /* Class UpdaterPerformerBase
     * 
     * This class is currently used as a wrapper to walk around the WinForms <--> WPF update problems!
     * 
     */
    class UpdaterPerformerBase
    {
        /// <summary>
        /// Events re-exposed from the inner updater; callers attach and detach per run on this
        /// wrapper instead of on SoftwareUpdater.
        /// </summary>
        internal event SoftwareUpdater.DownloadProgressEventHandler DownloadProgressEvent;
        internal event SoftwareUpdater.UpdateCompleteEventHandler UpdateDownloadCompleteEvent;
        internal event SoftwareUpdater.QueryDownloadUpdateEventHandler QueryDownloadUpdateEvent;

        /// <summary>
        /// Each wrapper owns its own updater, so the DPM and application checks keep separate
        /// proxy, config file and UI settings.
        /// </summary>
        SoftwareUpdater m_upd = new SoftwareUpdater();

        //Update progress event reconnection
        internal UpdaterPerformerBase()
        {
            // Subscribed once for the wrapper's lifetime; the handlers forward only while
            // something is attached to the matching event.
            m_upd.OnDownloadProgress += new SoftwareUpdater.DownloadProgressEventHandler(onUpdaterOnDownloadProgress);
            m_upd.OnUpdateComplete += new SoftwareUpdater.UpdateCompleteEventHandler(onUpdaterOnUpdateComplete);
            m_upd.OnQueryDownloadUpdate += new SoftwareUpdater.QueryDownloadUpdateEventHandler(onUpdaterOnQueryDownloadUpdate);
        }

        //This is normally the first function to call if the proxy info has been changed
        internal void reConfigure(ProxySettings proxyInfo)
        {
            // Also clears the config file, so LocalConfigFile must be set after this call.
            reConfigureProxy(proxyInfo);
            m_upd.LocalConfigFile = "";
        }

        //This function doesn't destroy the configuration file reference setting!
        protected void reConfigureProxy(ProxySettings proxyInfo)
        {
            m_upd.Proxy = proxyInfo;
        }

        internal String LocalConfigFile
        {
            set
            {
                if ((value != null) && (value != ""))
                {
                    // Any directory in the value is dropped and the name is placed in the
                    // executable's folder; for example, sub\a.config becomes <exe
                    // folder>\a.config.
                    value = Path.Combine(DirectoryHelper.getDirectory(Application.ExecutablePath), Path.GetFileName(value));
                }

                // Null or empty values are passed on unchanged.
                m_upd.LocalConfigFile = value;
            }
        }

        //Here we are updating the WPF messge box work around that changing the current update process parameters.
        internal SWUpdateRetVal checkForUpdateAndDownload(bool bShowUI, bool bDownloadIfUpdateAvailable)
        {
            // Checks for an application update. Only when asked, with no connection error and an
            // update available, it downloads in a second updater call, whose result then replaces
            // the availability.
            SWUpdateRetVal retVal = new SWUpdateRetVal();

            m_upd.ShowUI = bShowUI;

            // The topmost form is passed to the updater for every check and download call.
            IWin32Window topMostForm = WindowHelpers.GetFormManager().TopMostForm;

            retVal.SpeechExecUpdateAvailable = m_upd.CheckForUpdates(topMostForm, out retVal.ConnectionError);
            retVal.DetailedErrorInfo = m_upd.ErrorInformation;

            if ((!retVal.ConnectionError) && (retVal.SpeechExecUpdateAvailable) && bDownloadIfUpdateAvailable)
            {
                m_upd.DownloadAsync = false;
                retVal.SpeechExecUpdateAvailable = m_upd.CheckForUpdatesAndDownload(topMostForm);
            }

            return retVal;
        }

        //Here we are updating the WPF messge box work around that changing the current update process parameters.
        internal SWUpdateRetVal checkForUpdateForDPMAndDownload(bool bShowUI, bool bDownloadIfUpdateAvailable)
        {
            // DPMUpdateAvailable starts false, and ConnectionError stays false on every early
            // return below.
            SWUpdateRetVal retVal = new SWUpdateRetVal();

            retVal.DPMUpdateAvailable = false;

            // No controller, an empty drive letter or a third-party device means no firmware
            // check.
            if (DPMController.I == null || DPMController.I.DriveLetter == "" || DPMController.I.IsThirdPartyDeviceConnected)
                return retVal;

            m_upd.ShowUI = bShowUI;

            enDpmDeviceType devType = DPMController.I.PhysicalDeviceType;
            String strFirmware = DPMController.I.FirmwareVersion;
            String strFirmwareBuildNumber = DPMController.I.FirmwareBuildNumber;
            String strMACAddress = DPMController.I.MACAddress;

            // Skips the server query when the installed firmware cannot be updated by this
            // application.
            if (!IsDPMFirmwareUpdatePossible(devType, strFirmware))
            {
                return retVal;
            }

            // Connection errors are written straight into the result through the out parameter.
            if (!m_upd.CheckForDpmFirmwareUpdates(WindowHelpers.GetFormManager().TopMostForm, devType, strFirmware, strFirmwareBuildNumber, strMACAddress, out retVal.ConnectionError))
            {
                retVal.DPMUpdateAvailable = false;
                return retVal;
            }

            retVal.DPMUpdateAvailable = true;

            if (bDownloadIfUpdateAvailable)
            {
                m_upd.DownloadAsync = false;
                // Its return value is ignored: the result still reports an update as available,
                // and the outcome arrives through the completion event.
                m_upd.CheckForDpmFirmwareUpdatesAndDownload(WindowHelpers.GetFormManager().TopMostForm, devType, strFirmware, strFirmwareBuildNumber);
            }

            return retVal;
        }

        //Simple wrapper to check for DPM firmware version compatibility with our app.
        internal Boolean IsDPMFirmwareUpdatePossible(enDpmDeviceType devType, String strFirmware)
        {
            // A static check on device type and firmware string that does not use this wrapper's
            // updater.
            return SoftwareUpdater.IsFirmwareUpdatePossible(devType, strFirmware);
        }

        //Event handling for events from the device and speechexec application updaters...
        private void onUpdaterOnDownloadProgress(String strFilename, int progressPercent, ref bool bCancelDownload)
        {
            OnDownloadProgressEvent(strFilename, progressPercent, ref bCancelDownload);
        }

        /// <summary>
        /// Being virtual, a derived class can override how progress is forwarded; the ref flag lets
        /// a handler cancel the download.
        /// </summary>
        protected virtual void OnDownloadProgressEvent (String sFilename, Int32 iProgressPercent, ref bool bCancelDownload)
        {
            if (this.DownloadProgressEvent != null)
            {
                this.DownloadProgressEvent (sFilename, iProgressPercent, ref bCancelDownload);
            }
        }

        private void onUpdaterOnUpdateComplete(object sender, UpdateCompleteEventArgs e)
        {
            if (this.UpdateDownloadCompleteEvent != null)
            {
                // Raised only while a handler is attached; otherwise the completion is dropped.
                this.UpdateDownloadCompleteEvent(sender, e);
            }
        }

        private void onUpdaterOnQueryDownloadUpdate(QueryDownloadUpdateEventArgs e)
        {
            if (this.QueryDownloadUpdateEvent != null)
            {
                this.QueryDownloadUpdateEvent(e);
            }
        }
    }

    /// <summary>
    /// Per-run options and state shared by the caller of checkForUpdates, the worker and the
    /// download progress handler.
    /// </summary>
    internal class SWUpdateProgressThreadParam : ProgressOpThreadParamBase
    {
        internal Boolean CheckSpeechExecUpdates               = false;
        internal Boolean CheckDPMUpdates                      = false;
        internal Boolean ShowUIForChecking                    = false;
        internal Boolean ShowProgressIndication               = false;
        /// <summary>
        /// Set by the progress handler when the window aborts a download.
        /// </summary>
        internal Boolean UserCancelled                        = false;
        internal ProxySettings ProxyInfo                      = null;

        internal Boolean IsProgressCancelPressed
        {
            get
            {
                // False when there is no progress callback, so a run without a window cannot be
                // cancelled this way.
                return ((ProgressCallback != null) && ProgressCallback.IsAborting);
            }
        }

        /// <summary>
        /// Created with the parameter and filled by the worker; checkForUpdates returns it.
        /// </summary>
        internal SWUpdateRetVal UpdateReturnValues            = new SWUpdateRetVal();
    }

    internal class SWUpdateRetVal
    {
        /// <summary>
        /// The defaults mean no update and no error until a check sets them.
        /// </summary>
        internal Boolean SpeechExecUpdateAvailable            = false;
        internal Boolean DPMUpdateAvailable                   = false;
        internal Boolean ConnectionError                      = false;
        internal UpdaterErrorInformation DetailedErrorInfo    = UpdaterErrorInformation.None;
    }

}
