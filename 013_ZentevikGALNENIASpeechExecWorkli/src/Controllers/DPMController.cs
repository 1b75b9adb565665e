/*
 * Links the worklist application to a connected dictation device through one DpmHandler, held in a
 * static instance that initialize builds and deinitialize tears down; the static ...Safe methods
 * do nothing while no instance exists. Handler events drive most of the flow. On ready, the
 * controller may read the device's settings, synchronize its clock, point the DPM node at the
 * drive and start an automatic download; on disconnect, it undoes that UI state, and both cases
 * raise DpmConnectionStatusChanged. Settings move between the handler, the device and INI files in
 * the user preference folder: a default file loaded at startup, plus one file per device type. The
 * PIN, PUK, encryption and reset commands check for exactly one connected device before touching
 * it. Two WinForms timers sequence the device's display icons, and a flag read under a lock marks
 * a running download so that a second start request is skipped.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;

using System.IO;
using System.Reflection;

using global::Zentevik.GALNENIA.SpeechExec.DPM;
using global::Zentevik.GALNENIA.SpeechExec.DPM.Enums;
using global::Zentevik.GALNENIA.SpeechExec.DPM.Helpers;
using global::Zentevik.GALNENIA.SpeechExec.DictController;

using global::Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using global::Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using global::Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using global::Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using global::Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using global::Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using global::Zentevik.GALNENIA.SpeechExec.DPM.Exceptions;
using global::Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using global::SpeechExec.Core.UI.WinForms.Dialogs;
using global::System.Threading;

using global::Zentevik.GALNENIA.SpeechExec.Analytics;

using global::Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using global::SpExec.Functionality.Main;
using global::SpExec.Common.Profiles;


namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    /// <summary>
    /// One instance wraps one DpmHandler; the IDpmAccessor members at the end read the same
    /// handler.
    /// </summary>
    internal sealed class DPMController : global::Zentevik.GALNENIA.SpeechExec.Common.Interfaces.IDpmAccessor
    {
        /// <summary>
        /// Private, so instances come only from initialize; the constructor only traces, and the
        /// real setup happens in initializeInstance.
        /// </summary>
        private DPMController()
        {
            Trace.LogEnter(GetType().Name, nameof(DPMController));
        }

        /// <summary>
        /// Returns the current instance, which is null before initialize and after deinitialize;
        /// instance members assume that the handler has been created.
        /// </summary>
        internal static DPMController I
        {
            get { return m_I; }
        }

        /// <summary>
        /// The new instance is fully initialized before it is stored in m_I, so static callers
        /// never reach a half-built controller; if initializeInstance throws, m_I keeps its earlier
        /// value.
        /// </summary>
        internal static void initialize()
        {
            Trace.LogEnter(typeof(DPMController).Name, MethodBase.GetCurrentMethod().Name);
            DPMController dpm = new DPMController();
            dpm.initializeInstance();
            m_I = dpm;
        }

        /// <summary>
        /// Does nothing when there is no instance; otherwise it unhooks events and deinitializes
        /// the handler before clearing m_I, after which each static ...Safe method returns without
        /// acting.
        /// </summary>
        internal static void deinitialize()
        {
            Trace.LogEnter(typeof(DPMController).Name, MethodBase.GetCurrentMethod().Name);
            if (m_I == null)
                return;
            m_I.deinitializeInstance();
            m_I = null;
        }

        /// <summary>
        /// Ignores the call while no instance exists and swallows any exception from the handler,
        /// so a failed icon change never reaches the caller.
        /// </summary>
        internal static void showTransferSymbolSafe()
        {
            Trace.LogEnter(typeof(DPMController).Name, MethodBase.GetCurrentMethod().Name);

            if (m_I != null)
            {
                try
                {
                    m_I.showTransferSymbol();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// When IsOSWin2000 is true, the success icon is not shown now: the 30-second success
        /// delayer is restarted, and its tick shows the icon. Otherwise the icon is shown at once,
        /// which in turn starts the 5-second timer that brings back the connected icon. Only the
        /// immediate branch is wrapped in a try.
        /// </summary>
        internal static void showSuccessSymbolDelayedSafe()
        {
            Trace.LogEnter(typeof(DPMController).Name, MethodBase.GetCurrentMethod().Name);

            if (m_I != null)
            {
                if (!WorklistMainClass.IsOSWin2000)
                {
                    try
                    {
                        m_I.showSuccessSymbol();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    m_I.startSuccessIconDelayerTimerSafe();
                }
            }
        }

        /// <summary>
        /// Same pattern as the other static wrappers, except that the null check sits inside the
        /// try.
        /// </summary>
        internal static void showConnectedSymbolSafe()
        {
            Trace.LogEnter(typeof(DPMController).Name, MethodBase.GetCurrentMethod().Name);
            try
            {
                if (m_I != null)
                {
                    m_I.showConnectedSymbol();
                }
            }
            catch
            {
            }
        }

        internal static void showFailureSymbolSafe()
        {
            Trace.LogEnter(typeof(DPMController).Name, MethodBase.GetCurrentMethod().Name);

            if (m_I != null)
            {
                try
                {
                    m_I.showFailureSymbol();
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Gives direct access to the handler for callers that need members this class does not
        /// wrap.
        /// </summary>
        internal DpmHandler DPM
        {
            get { return m_dpm; }
        }

        /// <summary>
        /// True when the handler reports IsReady; most device operations below test this before
        /// they talk to the device.
        /// </summary>
        internal bool IsConnected
        {
            get { return m_dpm.IsReady; }
        }


        /// <summary>
        /// Returns the drive letter trimmed, or null when the handler has none. updateDPMNodeFolder
        /// and GetSuitableDictationsForDragonTraining read the untrimmed m_dpm.DriveLetter instead.
        /// </summary>
        internal String DriveLetter
        {
            get
            {
                String ret = m_dpm.DriveLetter;
                if (ret != null)
                {
                    ret = ret.Trim();
                }
                return ret;
            }
        }

        /// <summary>
        /// Returns the active author profile name cut to at most DPM_MAX_KEYWORD_STRINGLEN (15)
        /// characters. For example, the 20-character name AuthorProfileNumber1 becomes
        /// AuthorProfileNu, while a name of 15 or fewer characters passes unchanged.
        /// </summary>
        internal String Rules_ActiveAuthorProfileName
        {
            get
            {
                if (DPM_MAX_KEYWORD_STRINGLEN < UserSettController.QuickAccess.Rules_ActiveAuthorProfileName.Length)
                {
                    return UserSettController.QuickAccess.Rules_ActiveAuthorProfileName.Substring(0,
                                                                                             DPM_MAX_KEYWORD_STRINGLEN);
                }
                return UserSettController.QuickAccess.Rules_ActiveAuthorProfileName;
            }
        }

        internal bool IsThirdPartyDeviceConnected
        {
            get { return m_dpm.IsThirdPartyDeviceConnected; }
        }

        /// <summary>
        /// True only when a DPM4 is connected and its author PIN list is in use; the DPM4 test runs
        /// first, so the list flag is not read otherwise.
        /// </summary>
        internal bool IsAuthorPinListUsed
        {
            get { return m_dpm.IsDpm4Connected && m_dpm.IsAuthorPinListUsed; }
        }

        /// <summary>
        /// Reverses initializeInstance. Device and button handlers are removed first, so no event
        /// arrives during teardown. The idle hook and the watcher subscription are dropped next;
        /// either may already be gone, because the idle handler removes itself. Only then is the
        /// handler deinitialized.
        /// </summary>
        private void deinitializeInstance()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            disableDeviceEventHandlers();
            Application.Idle -= onApplicationIdle;
            global::Zentevik.GALNENIA.SpeechExec.DPMPathWatcher.DPMPathWatcher.I.ManualPathAvailableEvent -= startManualPathDPMDownloadIfNotRunning;
            // De-initialize Device Handler
            m_dpm.Deinitialize();
        }

        /// <summary>
        /// The handler is created and initialized before the default INI is copied and imported
        /// into it. Stored settings are therefore loaded before the device event handlers are
        /// attached, so the first device event finds them in the handler. The idle hook comes last
        /// because the main form, which the manual path watcher needs, may not exist yet.
        /// </summary>
        private void initializeInstance()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            // Initialize Device Handler
            m_dpm = new DpmHandler();
            // The handler receives the default author usage text and the profile name already cut
            // to 15 characters.
            m_dpm.Initialize(WLStrings.DPM_DEFAULT_AUTHOR_USAGE_TEXT, Rules_ActiveAuthorProfileName);
            // Copies the installed dpm_default.ini only when the user copy is missing, then
            // imports the user copy into the handler; a failure in either step is logged and
            // startup continues.
            createUserDefSettFileFromInstalledDefSettFile();
            loadSettingsFromDefSettFileSafe();
            enableDeviceEventHandlers();
            initializeDelayerTimers();
            // These two handler events are hooked here rather than in enableDeviceEventHandlers,
            // but disableDeviceEventHandlers removes them as well.
            m_dpm.DPMEventDeviceReady += m_dpm_DPMEventDeviceReady;
            m_dpm.RequestNumberOfDpms += m_dpm_RequestNumberOfDpms;
            // The handler gets the main form through this lambda each time it asks, so it receives
            // the form once that form has been created.
            m_dpm.RequestSynchronizingObject += () => WorklistMainClass.I.NormalMainForm;
            // Idle fires repeatedly; onApplicationIdle unhooks itself once the main form has a
            // window handle.
            Application.Idle += onApplicationIdle;
        }

        /// <summary>Once the main window is there, the manual path watcher is joined to it.</summary>
        private void onApplicationIdle(object sender, EventArgs e)
        {
            // Each idle pass returns early until the main form exists and has a handle. The
            // handler is removed before the join, so the watcher is joined only once.
            FrmWorkListMain mainForm = WorklistMainClass.I.NormalMainForm;
            if (mainForm == null || !mainForm.IsHandleCreated)
                return;
            Application.Idle -= onApplicationIdle;
            joinManualPathWatcher(mainForm);
        }

        /// <summary>The watcher tells on the window's thread when the manual DPM path becomes reachable, which starts the download.</summary>
        private void joinManualPathWatcher(Form mainForm)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            global::Zentevik.GALNENIA.SpeechExec.DPMPathWatcher.DPMPathWatcher watcher = global::Zentevik.GALNENIA.SpeechExec.DPMPathWatcher.DPMPathWatcher.I;
            watcher.Initialize(UserSettController.QuickAccess.DPM_ManuallyAssignedPath.Trim(), mainForm);
            watcher.ManualPathAvailableEvent += startManualPathDPMDownloadIfNotRunning;
            // The download handler is subscribed regardless of settings, but the watcher is
            // started only when both auto-download and manual path assignment are enabled;
            // otherwise it stays initialized but idle.
            if (UserSettController.QuickAccess.DPM_AutoDownloadEnabled && UserSettController.QuickAccess.DPM_AssignPathManuallyEnabled)
                watcher.Start();
        }

        /// <summary>
        /// Posts m_dpm.OnDeviceReady to the main form's thread with BeginInvoke, so the handler's
        /// own ready processing runs on the UI thread and this call returns at once. If the main
        /// form is missing or cannot invoke, the exception is logged and the notification is
        /// dropped.
        /// </summary>
        private void m_dpm_DPMEventDeviceReady(int obj)
        {
            try
            {
                WorklistMainClass.I.NormalMainForm.BeginInvoke(new global::Zentevik.GALNENIA.SpeechExec.Common.EventHandling.TemplatedVoidDelegate<int>(m_dpm.OnDeviceReady), obj);
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }

        /// <summary>
        /// Error string that the DPM component reports for an invalid character. The import, export
        /// and transfer error paths compare against it to choose the dedicated text instead of the
        /// generic error-code text.
        /// </summary>
        readonly string DPMCTRL_EXCEPTION_ERRORCODE_INVALID_CHARACTER = "dpmCtrlInvalidCharacter";

        /// <summary>
        /// Answers the handler's RequestNumberOfDpms with NumberOfDPMs read through
        /// SpeechMike2ConfigHelper.I.
        /// </summary>
        private int m_dpm_RequestNumberOfDpms()
        {
            return SpeechMike2ConfigHelper.I.NumberOfDPMs;
        }

        /// <summary>
        /// The success delayer is created only when IsOSWin2000 is true, so every use of
        /// m_timSuccessIconDPMDelayer checks for null; the connected delayer always exists.
        /// Intervals are in milliseconds, so 30000 is 30 s and 5000 is 5 s. Both ticks run on the
        /// UI thread because these are WinForms timers.
        /// </summary>
        private void initializeDelayerTimers()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (WorklistMainClass.IsOSWin2000)
            {
                m_timSuccessIconDPMDelayer = new System.Windows.Forms.Timer();
                m_timSuccessIconDPMDelayer.Interval = 30000;
                m_timSuccessIconDPMDelayer.Stop();
                m_timSuccessIconDPMDelayer.Tick += onDPMSuccessIconDelayerTimer_Elapsed;
            }
            m_timConnectedIconDPMDelayer = new System.Windows.Forms.Timer();
            m_timConnectedIconDPMDelayer.Interval = 5000;
            m_timConnectedIconDPMDelayer.Stop();
            m_timConnectedIconDPMDelayer.Tick += onDPMConnectedIconDelayerTimer_Elapsed;
        }

        /// <summary>
        /// Subscribes to the handler's scan, ready, analytics and disconnect events, and to
        /// DPMDLClicked raised through PlayRecController.I.
        /// </summary>
        private void enableDeviceEventHandlers()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            m_dpm.BarcodeStringScanned += onBarcodeStringScanned;
            m_dpm.DeviceReady += onDeviceReady;
            m_dpm.DeviceReadyWithAnalyticsInfo += onDeviceReadyWithAnalyticsInfo;
            m_dpm.DeviceDisconnected += onDeviceDisconnected;
            PlayRecController.I.DPMDLClicked += onDPMDLClicked;
        }

        /// <summary>
        /// Each removal sits in its own try, so one failing unsubscription does not stop the rest;
        /// nothing runs when the handler was never created.
        /// </summary>
        private void disableDeviceEventHandlers()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (m_dpm != null)
            {
                try
                {
                    m_dpm.BarcodeStringScanned -= onBarcodeStringScanned;
                }
                catch
                {
                }
                try
                {
                    m_dpm.DeviceReady -= onDeviceReady;
                }
                catch
                {
                }
                try
                {
                    m_dpm.DeviceReadyWithAnalyticsInfo -= onDeviceReadyWithAnalyticsInfo;
                }
                catch
                {
                }
                try
                {
                    m_dpm.DeviceDisconnected -= onDeviceDisconnected;
                }
                catch
                {
                }
                try
                {
                    PlayRecController.I.DPMDLClicked -= onDPMDLClicked;
                }
                catch
                {
                }
                try
                {
                    m_dpm.DPMEventDeviceReady -= m_dpm_DPMEventDeviceReady;
                }
                catch
                {
                }
                try
                {
                    m_dpm.RequestNumberOfDpms -= m_dpm_RequestNumberOfDpms;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Seeds the per-user dpm_default.ini from the installation folder. An existing user copy
        /// is never overwritten, a missing installed file means nothing is copied, and a copy error
        /// is only logged.
        /// </summary>
        private void createUserDefSettFileFromInstalledDefSettFile()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            String installedSettFile = global::Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.CommonRegistrySettings.CommonInstance.InstallationPath +
                                       "dpm_default.ini";
            try
            {
                if (!global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.CommonFastFileExists(DpmDefaultSettFile) &&
                    global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.CommonFastFileExists(installedSettFile))
                {
                    global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.copyFileWithReadOnlyClear(installedSettFile, DpmDefaultSettFile);
                }
            }
            catch (Exception ex)
            {
                Trace.LogError("Couldn't copy installed DPM def. file. Error:" + ex.Message);
            }
        }

        internal bool IgnoreNextJogDialReleasedEvent
        {
            private get { return m_bIgnoreNextJogDialReleasedEvent; }
            set { m_bIgnoreNextJogDialReleasedEvent = value; }
        }

        /// <summary>
        /// Sends a device-connected telemetry event with the LFH string, the firmware version, and
        /// the MAC address after HashAndEncodeSerial. Any failure, including a null info object, is
        /// only logged.
        /// </summary>
        private void onDeviceReadyWithAnalyticsInfo(IDPMAnalyticsInfo analyticsInfo)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            try
            {
                SEProTelemetry.TrackEvent(
                    SEProTelemetryHelper.SEProTelemetryEvent_DeviceConnected,
                    ("lfh", analyticsInfo.LFHString),
                    ("serial", analyticsInfo.MACAddress.HashAndEncodeSerial()),
                    ("fw", analyticsInfo.FirmwareVersion)
                );
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }

        /// <summary>
        /// Runs when the handler reports a ready device. For devices that are not third-party, it
        /// optionally reads the device's settings without prompts and synchronizes the clock. It
        /// may then bring the application forward, point the dictation wrapper and the DPM node at
        /// the drive, enable the settings menu items and the toolbar button, and start an automatic
        /// download.
        /// </summary>
        private void onDeviceReady(long Id)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);

            try
            {
                if (!IsThirdPartyDeviceConnected)
                {
                    if (UserSettController.QuickAccess.DPM_LoadDPMSettingsAutomatically)
                    {
                        // Waits 250 ms on the thread that raised the event before the settings are
                        // read; both false arguments suppress the confirmation and completion
                        // messages.
                        Thread.Sleep(250);
                        transferSettingsFromDPM(false, false);
                    }
                    if (UserSettController.QuickAccess.DPM_SynchronizeTimeEnabled)
                    {
                        synchTimeWithPC();
                    }
                }
                if (UserSettController.QuickAccess.WL_ShowAppWhenDPMConnected)
                {
                    // Activates the application only when the player window is not visible, and
                    // not at all when PlayRecController.I is null.
                    if (PlayRecController.I != null && !PlayRecController.I.IsPlayerVisible)
                    {
                        global::Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement.FunctionalityHandlers.activateApplication();
                    }
                }
                DictContWrapper.DPM2Path = m_dpm.DriveLetter;
                updateDPMNodeFolder();
                // update enables and disables the functionalities properly
                FunctionalityController.enableFunctionality(FunctionalityID.MNU_DPM_DOWNLOAD_SETT_FROM_DEVICE);
                FunctionalityController.enableFunctionality(FunctionalityID.MNU_DPM_UPLOAD_SETT_TO_DEVICE);
                WorklistMainClass.I.MainToolbarVM.SetFunctionalityVisibility(MainFunctionality.DPMDL_DOWNLOADSETTING, true);

                // An automatic download needs all three conditions: the handler in Automatic mode,
                // auto-download enabled, and no manually assigned path. Manual-path downloads are
                // started by the path watcher, and SemiAutomatic mode waits for onDPMDLClicked.
                if (m_dpm.DownloadMode == enDownloadMode.Automatic
                    && (UserSettController.QuickAccess.DPM_AutoDownloadEnabled
                        && !UserSettController.QuickAccess.DPM_AssignPathManuallyEnabled))
                {
                    startDPMDownloadIfNotRunning();
                }
            }
            finally
            {
                // The finally clears both suppression flags even when a step above throws. The
                // exception still propagates, and DpmConnectionStatusChanged is then not raised
                // for this connect.
                m_bDPMDownloadSupressedCreateNewDict = false;
                m_bDPMDownloadSupressedRecoveryDict = false;
            }
            // Listeners receive connected = true, the UI device type text and whether the device
            // is QP-capable.
            if (null != DpmConnectionStatusChanged)
            {
                DpmConnectionStatusChanged(new global::Zentevik.GALNENIA.SpeechExec.Common.EventHandling.DpmConnectionStatusArgs(true, UIDeviceTypeString, IsQPCapable));
            }
        }

        private void onBarcodeStringScanned(long Id, string barcode)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}", barcode);
            // Only the top-most form is offered the barcode, and only when it implements
            // IBarcodeScan and reports IsActive; otherwise the scan is dropped. The barcode
            // settings are read into the args on each scan, so a changed setting applies from the
            // next scan on.
            global::Zentevik.GALNENIA.SpeechExec.Common.Interfaces.IBarcodeScan scanner = FormManager.I.TopMostForm as global::Zentevik.GALNENIA.SpeechExec.Common.Interfaces.IBarcodeScan;
            if ((scanner != null) && scanner.IsActive)
            {
                global::Zentevik.GALNENIA.SpeechExec.Common.Interfaces.BarcodeScanArgs args = new global::Zentevik.GALNENIA.SpeechExec.Common.Interfaces.BarcodeScanArgs(barcode);
                args.ConfirmScan = UserSettController.QuickAccess.BarCode_ConfirmScan;
                args.EventTriggeredScan = UserSettController.QuickAccess.BarCode_EnableEventTriggeredScan;
                args.ScanToPropertyIDs = UserSettController.QuickAccess.BarCode_ScanToPropertyIDs;
                scanner.NewBarcodeScanned(args);
            }
        }

        /// <summary>
        /// Returns without a call when no device is ready.
        /// </summary>
        private void synchTimeWithPC()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (IsConnected)
            {
                m_dpm.SynchronizeDateTime();
            }
        }

        /// <summary>
        /// Stops both icon timers so that no pending icon change fires after the disconnect. It
        /// clears the dictation path, and disables the same menu items and toolbar button that
        /// onDeviceReady enabled.
        /// </summary>
        private void onDeviceDisconnected(long Id)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            stopSuccessIconDelayerTimerSafe();
            stopConnectedIconDelayerTimerSafe();
            DictContWrapper.DictFileMan.DPM2Path = "";
            FunctionalityController.disableFunctionality(FunctionalityID.MNU_DPM_DOWNLOAD_SETT_FROM_DEVICE);
            FunctionalityController.disableFunctionality(FunctionalityID.MNU_DPM_UPLOAD_SETT_TO_DEVICE);
            WorklistMainClass.I.MainToolbarVM.SetFunctionalityVisibility(MainFunctionality.DPMDL_DOWNLOADSETTING, false);

            // The node is deselected during the refresh and its earlier selection state is
            // restored afterwards, so the folder change runs on an unselected node without losing
            // whether the user had selected it.
            bool bFolderIsSelected = DPMNode.I.Selected;
            DPMNode.I.Selected = false;
            updateDPMNodeFolder();
            DPMNode.I.Selected = bFolderIsSelected;

            if (null != DpmConnectionStatusChanged)
            {
                // A disconnect is reported as false, with an empty device type and no QP
                // capability.
                DpmConnectionStatusChanged(new global::Zentevik.GALNENIA.SpeechExec.Common.EventHandling.DpmConnectionStatusArgs(false, "", false));
            }
        }


        /// <summary>
        /// The DPMDL button starts a download only in SemiAutomatic mode; in any other mode the
        /// click is ignored here.
        /// </summary>
        private void onDPMDLClicked(object sender, EventArgs e)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (m_dpm.DownloadMode == enDownloadMode.SemiAutomatic)
            {
                startDPMDownloadIfNotRunning();
            }
        }

        /// <summary>
        /// Requires a ready device. The running flag stays set for the duration of
        /// FUNC_DPM_AUTO_DOWNLOAD and is cleared in finally even if the call throws, so a request
        /// that arrives while the flag is set is skipped, not queued.
        /// </summary>
        private void startDPMDownloadIfNotRunning()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (IsConnected && !DPMDownloadRunning)
            {
                try
                {
                    DPMDownloadRunning = true;
                    FunctionalityController.executeFunctionality(FunctionalityID.FUNC_DPM_AUTO_DOWNLOAD);
                }
                finally
                {
                    DPMDownloadRunning = false;
                }
            }
        }

        /// <summary>
        /// Handles the path watcher's availability event. Unlike startDPMDownloadIfNotRunning, it
        /// does not require a connected device, since the source is the manually assigned folder.
        /// It shares the same running flag, so either start method is skipped while the other holds
        /// the flag.
        /// </summary>
        internal void startManualPathDPMDownloadIfNotRunning()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (!DPMDownloadRunning)
            {
                try
                {
                    DPMDownloadRunning = true;
                    DPMAutoDownloadHelper.I.performDPMAutoDownload(enDPMDownloadType.FromManualPath);
                }
                finally
                {
                    DPMDownloadRunning = false;
                }
            }
        }

        /// <summary>
        /// Each read and each write takes m_lockObj.
        /// </summary>
        internal bool DPMDownloadRunning
        {
            get
            {
                lock (m_lockObj)
                {
                    return m_bDPMDownloadRunning;
                }
            }
            set
            {
                lock (m_lockObj)
                {
                    m_bDPMDownloadRunning = value;
                }
            }
        }

        internal bool DPMDownloadSupressedRecoveryDict
        {
            set { m_bDPMDownloadSupressedRecoveryDict = value; }
        }

        internal bool DPMDownloadSupressedCreateNewDict
        {
            set { m_bDPMDownloadSupressedCreateNewDict = value; }
        }

        /// <summary>
        /// A download counts as possible whenever a manual path is configured, even with no device
        /// connected.
        /// </summary>
        internal bool IsDPMDownloadPossible
        {
            get { return UserSettController.QuickAccess.DPM_AssignPathManuallyEnabled || IsConnected; }
        }

        /// <summary>
        /// Enables the Start DPM download menu item and shows the toolbar button only while
        /// IsDPMDownloadPossible holds; the property is evaluated once for each.
        /// </summary>
        internal void updateStartDPMDownloadFunctionality()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);

            FunctionalityController.setFunctionalityEnabledState(FunctionalityID.MNU_FILE_START_DPM_DOWNLOAD, IsDPMDownloadPossible, true);
            WorklistMainClass.I.MainToolbarVM.SetFunctionalityVisibility(MainFunctionality.DownloadFilesFromDpm, IsDPMDownloadPossible);
        }

        /// <summary>
        /// A manual path, when enabled, takes precedence over the device's drive letter; with
        /// neither, the node receives an empty or null path. After the path is set, the node is
        /// refreshed and the download command state is updated, so one call does all three.
        /// </summary>
        internal void updateDPMNodeFolder()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            String folderPath = "";
            if (UserSettController.QuickAccess.DPM_AssignPathManuallyEnabled)
            {
                folderPath = UserSettController.QuickAccess.DPM_ManuallyAssignedPath;
            }
            else
            {
                folderPath = m_dpm.DriveLetter;
            }
            DPMNode.I.FolderPath = folderPath;
            DPMNode.I.refreshInfoWithReselect();
            updateStartDPMDownloadFunctionality();
        }

        /// <summary>
        /// An empty drive letter returns false without touching the file system; otherwise the
        /// writability test runs, and any exception is logged and reported as not writable.
        /// </summary>
        internal bool IsDPMDriveWritable
        {
            get
            {
                string driveLetter = DriveLetter;
                if (driveLetter == "")
                {
                    return false;
                }
                bool ret = false;
                try
                {
                    ret = global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.directoryWritable(driveLetter);
                }
                catch (Exception ex)
                {
                    Trace.LogError("IsDPMDriveWritable: " + ex.Message);
                }
                return ret;
            }
        }

        internal string FirmwareVersion
        {
            get
            {
                return m_dpm.FirmwareVersion;
            }
        }

        internal string FirmwareBuildNumber
        {
            get
            {
                return m_dpm.FirmwareBuildNumber;
            }
        }

        internal string MACAddress
        {
            get
            {
                return m_dpm.MACAddress;
            }
        }

        /// <summary>
        /// Requires a ready device; the update helper then decides from the physical device type
        /// and the firmware version.
        /// </summary>
        internal bool IsDPMFirmwareUpdatePossibleWithConnectedDPM
        {
            get
            {
                return IsConnected && SWUpdateHelper.I.IsDPMFirmwareUpdatePossible(PhysicalDeviceType, FirmwareVersion);
            }
        }

        internal bool DeleteFilesAfterDownload
        {
            get
            {
                return m_dpm.DeleteFilesAfterDownload;
            }
        }

        /// <summary>
        /// True for the three DTS device types listed; any other type gives false.
        /// </summary>
        internal bool IsDTSDevice
        {
            get { return m_dpm.DpmDeviceType == enDpmDeviceType.Zentevik_DPM6700_DTS_Device || m_dpm.DpmDeviceType == enDpmDeviceType.GALNENIA_eData_DTS_Device || m_dpm.DpmDeviceType == enDpmDeviceType.BEO_DTE_DTS_Device; }
        }

        internal enDpmDeviceType PhysicalDeviceType
        {
            get
            {
                return m_dpm.DpmDeviceType;
            }
        }

        /// <summary>
        /// Third-party devices always use AllFiles; other devices use the filter configured in the
        /// handler.
        /// </summary>
        internal Zentevik.GALNENIA.SpeechExec.DPM.enDownloadFilter DownloadFilter
        {
            get { return IsThirdPartyDeviceConnected ? Zentevik.GALNENIA.SpeechExec.DPM.enDownloadFilter.AllFiles : m_dpm.DownloadFilter; }
        }

        internal string Keyword1String
        {
            get
            {
                return m_dpm.Keyword1String;
            }
        }

        /// <summary>
        /// Builds the about-box line from three fields, each shown as a dash when the handler is
        /// null or not connected. Firmware joins version and build as version + ".b" + build, so
        /// version 1.2 with build 345 shows 1.2.b345. Any exception is logged and the result is the
        /// empty string.
        /// </summary>
        internal String DPMInfoForAboutBox
        {
            get
            {
                string ret = "";
                try
                {
                    bool isdpmConnected = null != m_dpm && m_dpm.IsConnected;

                    string strDeviceType = !isdpmConnected ? "-" : UIDeviceTypeString;
                    string strFirmwareVersion = !isdpmConnected ? "-" : (m_dpm.FirmwareVersion + ".b" + m_dpm.FirmwareBuildNumber);
                    string strMACAddress = !isdpmConnected ? "-" : m_dpm.MACAddress;

                    ret = WLStrings.DPM_ABOUT_BOX_INFO;
                    ret = string.Format(ret, strDeviceType, strFirmwareVersion, strMACAddress);
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                }
                return ret;
            }
        }

        internal bool IsDpm4Connected
        {
            get
            {
                return m_dpm.IsDpm4Connected;
            }
        }

        internal enDpmDeviceType UIDeviceType
        {
            get { return m_dpm.DpmDeviceTypeUI; }
        }

        /// <summary>
        /// Display text for the UI device type, used in the about box, the reset warning and the
        /// connection-status event.
        /// </summary>
        internal String UIDeviceTypeString
        {
            get
            {
                return DPMDeviceTypeEnum.getItemText(UIDeviceType);
            }
        }

        /// <summary>
        /// Path of the user's dpm_default.ini in LOCAL_USER_PREF_FOLDER, built on first read and
        /// cached afterwards.
        /// </summary>
        string m_DpmDefaultSettFile = null;
        private string DpmDefaultSettFile
        {
            get
            {
                if (null == m_DpmDefaultSettFile)
                {
                    m_DpmDefaultSettFile = global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.LOCAL_USER_PREF_FOLDER + "dpm_default.ini";
                }
                return m_DpmDefaultSettFile;
            }
        }

        /// <summary>
        /// Menu entry for uploading settings. Third-party devices are refused; otherwise the
        /// device-dependent INI for the connected type is passed to the private overload.
        /// </summary>
        internal bool transferSettingsToDPM()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (IsThirdPartyDeviceConnected)
            {
                FormManager.MsgBox(
                    WLStrings.MESSAGE_ERROR_THIRD_PARTY_DEVICE_IS_NOT_SUPPORTED,
                    WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return false;
            }

            string sDeviceDependentSettFileNameWithPath = getDeviceDependentSettFile(m_dpm.DpmDeviceType);
            return transferSettingsToDPM(sDeviceDependentSettFileNameWithPath);
        }

        /// <summary>
        /// Shows the wait cursor on the top-most form for the whole call and restores it in
        /// finally. With a device ready, an existing settings file is first imported into the
        /// handler and the device, then the handler pushes its settings. Returns true only when
        /// that push succeeds; a false from TransferSettingsToDevice is reported as a device-type
        /// mismatch. With no device ready, the user is told and false is returned.
        /// </summary>
        private bool transferSettingsToDPM(string deviceSettFile)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}", deviceSettFile);
            try
            {
                FormManager.I.TopMostForm.FormCursor = Cursors.WaitCursor;
                if (IsConnected)
                {
                    try
                    {
                        // A missing file is not an error; the handler's current settings are
                        // transferred as they are.
                        if (global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.CommonFastFileExists(deviceSettFile))
                        {
                            if (!importDPMSettingsFromFile(deviceSettFile, true, true)) //there was a problem, already messaged in importDPMSettingsFromFile, now cancel
                            {
                                return false;
                            }
                        }
                        if (!m_dpm.TransferSettingsToDevice())
                        {
                            FormManager.MsgBox(
                                WLStrings.MESSAGE_ERROR_DIFFERENT_DEVICE_TYPES_WHEN_TRANSFERRING,
                                WLStrings.MESSAGE_TITLE_UPLOAD_SETT_TO_DPM,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            return false;
                        }
                        FormManager.MsgBox(
                            WLStrings.MESSAGE_UPLOAD_SETT_TO_DPM_IS_DONE,
                            WLStrings.MESSAGE_TITLE_UPLOAD_SETT_TO_DPM,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Trace.LogError(ex);
                        FormManager.MsgBox(
                            WLStrings.MESSAGE_ERROR_WHEN_UPLOADING_SETT_TO_DPM,
                            WLStrings.MESSAGE_TITLE_UPLOAD_SETT_TO_DPM,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                        // After an exception, the device-dependent file is overwritten with the
                        // settings read back from the device (the true argument means export from
                        // the device), and the method falls through to return false.
                        exportDPMSettingsToFile(getDeviceDependentSettFile(m_dpm.DpmDeviceType), true, true);
                    }
                }
                else
                {
                    FormManager.MsgBox(
                        WLStrings.MESSAGE_ERROR_NO_DPM_CONNECTED_WHEN_UPLOADING_SETT_TO_DPM,
                        WLStrings.MESSAGE_TITLE_UPLOAD_SETT_TO_DPM,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                }
            }
            finally
            {
                FormManager.I.TopMostForm.FormCursor = Cursors.Default;
            }
            return false;
        }

        /// <summary>
        /// Menu entry for downloading settings: asks for confirmation and reports completion, then
        /// stores the result in the device-dependent file and, through
        /// saveSettingsToDefSettFileSafe, in the default file. Both file writes happen even when
        /// the download failed or was declined; the return value is that of the download step
        /// alone.
        /// </summary>
        internal bool transferSettingsFromDPM()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (IsThirdPartyDeviceConnected)
            {
                FormManager.MsgBox(
                    WLStrings.MESSAGE_ERROR_THIRD_PARTY_DEVICE_IS_NOT_SUPPORTED,
                    WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return false;
            }

            bool ret = transferSettingsFromDPM(true, true);
            exportDPMSettingsToFile(getDeviceDependentSettFile(m_dpm.DpmDeviceType), true, true);
            // to make default always the actual settings
            saveSettingsToDefSettFileSafe();
            return ret;
        }

        /// <summary>
        /// After the success icon, the connected timer is restarted, so 5 s later
        /// onDPMConnectedIconDelayerTimer_Elapsed shows the connected icon again.
        /// </summary>
        internal void showSuccessSymbol()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            m_dpm.DisplaySymbol(enSymbol.Success);
            startConnectedIconDelayerTimerSafe();
        }

        /// <summary>
        /// Errors are swallowed here too, which covers the connected timer's tick, since it calls
        /// this method directly without a wrapper.
        /// </summary>
        internal void showConnectedSymbol()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            try
            {
                m_dpm.DisplaySymbol(enSymbol.Connected);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stopping the success delayer first keeps a pending delayed success icon from replacing
        /// the transfer icon.
        /// </summary>
        internal void showTransferSymbol()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            stopSuccessIconDelayerTimerSafe();
            m_dpm.DisplaySymbol(enSymbol.Transfer);
        }

        /// <summary>
        /// For the same reason, a pending delayed success icon is cancelled before the failure icon
        /// is shown.
        /// </summary>
        internal void showFailureSymbol()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            stopSuccessIconDelayerTimerSafe();
            m_dpm.DisplaySymbol(enSymbol.Failure);
        }

        /// <summary>
        /// The dialog opens in the folder last used for a DPM INI import or export; that folder is
        /// updated only when a file is chosen, since cancel returns first.
        /// </summary>
        internal void importDPMSettingsFromFile()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (IsThirdPartyDeviceConnected)
            {
                FormManager.MsgBox(
                    WLStrings.MESSAGE_ERROR_THIRD_PARTY_DEVICE_IS_NOT_SUPPORTED,
                    WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            String sFileSpec = "";
            using (OpenFileDialog dlg = FileDialogHelper.getOpenFileDialog(m_sConfigDirectory, WLStrings.FILE_FILTER_DPM_INI_FILES))
            {
                if (DialogResult.Cancel == dlg.ShowDialog(FormManager.I.TopMostForm))
                {
                    return;
                }
                sFileSpec = dlg.FileName;
                m_sConfigDirectory = Path.GetDirectoryName(dlg.FileName);
            }

            // Imports into both the handler and the device, which requires exactly one connected
            // device; success is reported with the upload-done message.
            if (importDPMSettingsFromFile(sFileSpec, true, true))
            {
                FormManager.MsgBox(
                    WLStrings.MESSAGE_UPLOAD_SETT_TO_DPM_IS_DONE,
                    WLStrings.MESSAGE_TITLE_UPLOAD_SETT_TO_DPM,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// A null, empty or whitespace-only path returns false without any message. When
        /// bImportToDPM is true, exactly one device must be connected, and that check shows its own
        /// messages even when bShowError is false. bShowError governs only the messages for
        /// exceptions from ImportSettings: a COM error with the invalid-character code gets the
        /// dedicated line, any other code goes into the generic error-code line, and other
        /// exceptions show their Message.
        /// </summary>
        private bool importDPMSettingsFromFile(String sFileSpec, bool bImportToDPM, bool bShowError)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}, {1}, {2}", sFileSpec, bImportToDPM, bShowError);
            // no filename gets out
            if (sFileSpec == null)
            {
                return false;
            }

            sFileSpec = sFileSpec.Trim();
            if (sFileSpec == "")
            {
                return false;
            }

            if (bImportToDPM && !isOnlyOneDPMConnected(WLStrings.MESSAGE_ERROR_DPM_NO_CONNECTED_DEVICE, WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES))
            {
                return false;
            }

            try
            {
                m_dpm.ImportSettings(sFileSpec, bImportToDPM);
            }
            catch (ExDpmComException exc)
            {
                Trace.LogError(exc);
                if (bShowError)
                {
                    string sMessage = string.Format(Zentevik.GALNENIA.SpeechExec.DPM.Resources.DPMStrings.MESSAGE_ERROR_IMPORT_DPM_SETTINGS_FAILED, Path.GetFileName(sFileSpec));
                    if (exc.ErrorString == DPMCTRL_EXCEPTION_ERRORCODE_INVALID_CHARACTER)
                    {
                        FormManager.MsgBoxError(sMessage + "\n" + WLStrings.TEXT_DPM_ERROR_CODE_INVALID_CHARACTER);
                    }
                    else
                    {
                        FormManager.MsgBoxError(sMessage + "\n" + string.Format(WLStrings.TEXT_DPM_ERROR_CODE, exc.ErrorString));
                    }
                }
                return false;
            }
            catch (Exception exc)
            {
                Trace.LogError(exc);
                if (bShowError)
                {
                    FormManager.MsgBoxError(exc.Message);
                }
                return false;
            }
            return true;
        }

        internal void exportDPMSettingsToFile()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (IsThirdPartyDeviceConnected)
            {
                FormManager.MsgBox(
                    WLStrings.MESSAGE_ERROR_THIRD_PARTY_DEVICE_IS_NOT_SUPPORTED,
                    WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            String sFileSpec = "";
            using (SaveFileDialog dlg = FileDialogHelper.getSaveFileDialog(m_sConfigDirectory, WLStrings.FILE_FILTER_DPM_INI_FILES))
            {
                if (DialogResult.Cancel == dlg.ShowDialog(FormManager.I.TopMostForm))
                {
                    return;
                }
                sFileSpec = dlg.FileName;
                m_sConfigDirectory = Path.GetDirectoryName(dlg.FileName);
            }
            if (exportDPMSettingsToFile(sFileSpec, true, true))
            {
                FormManager.MsgBox(
                    WLStrings.MESSAGE_DOWNLOAD_SETT_FROM_DPM_IS_DONE,
                    WLStrings.MESSAGE_TITLE_UPLOAD_SETT_TO_DPM,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Mirrors importDPMSettingsFromFile, with the export error texts and the same silent
        /// rejection of blank paths. The existing target file is removed through deleteFileSafe
        /// before ExportSettings writes it; bExportFromDPM chooses between reading from the device
        /// and writing the handler's current settings.
        /// </summary>
        private bool exportDPMSettingsToFile(String sFileSpec, bool bExportFromDPM, bool bShowError)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}, {1}, {2}", sFileSpec, bExportFromDPM, bShowError);
            // no filename gets out
            if (sFileSpec == null)
            {
                return false;
            }

            sFileSpec = sFileSpec.Trim();
            if (sFileSpec == "")
            {
                return false;
            }

            if (bExportFromDPM && !isOnlyOneDPMConnected(WLStrings.MESSAGE_ERROR_DPM_NO_CONNECTED_DEVICE, WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES))
            {
                return false;
            }

            try
            {
                // remove old settnigsfile before exporting
                global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.deleteFileSafe(sFileSpec);
                m_dpm.ExportSettings(sFileSpec, bExportFromDPM);
            }
            catch (ExDpmComException exc)
            {
                Trace.LogError(exc);
                if (bShowError)
                {
                    string sMessage = string.Format(WLStrings.MESSAGE_ERROR_EXPORT_DPM_SETTINGS_FAILED, Path.GetFileName(sFileSpec));
                    if (exc.ErrorString == DPMCTRL_EXCEPTION_ERRORCODE_INVALID_CHARACTER)
                    {
                        FormManager.MsgBoxError(sMessage + "\n" + WLStrings.TEXT_DPM_ERROR_CODE_INVALID_CHARACTER);
                    }
                    else
                    {
                        FormManager.MsgBoxError(sMessage + "\n" + string.Format(WLStrings.TEXT_DPM_ERROR_CODE, exc.ErrorString));
                    }
                }
                return false;
            }
            catch (Exception exc)
            {
                Trace.LogError(exc);
                if (bShowError)
                {
                    FormManager.MsgBoxError(exc.Message);
                }
                return false;
            }
            return true;
        }


        /// <summary>
        /// Opens the non-wizard or wizard dialog with DPMAdvancedSettingsPage.Unknown as the
        /// requested page.
        /// </summary>
        internal DialogResult showSettingsDialog(bool bShowWizard)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}", bShowWizard);

            return showSettingsDialog(bShowWizard, UICommon.Controls.SettingsClasses.DPMAdvancedSettingsPage.Unknown);
        }

        /// <summary>
        /// Prepares the handler's settings, shows the wizard or the settings dialog, then stores
        /// and applies the result. The device type comes from a ready device or, offline, from the
        /// user's choice in a device list, which is saved to DPM_DeviceType. If that type differs
        /// from the handler's current type, settings are first loaded from the matching file or
        /// from built-in defaults. Afterwards, DPM4 settings are only saved to files, while other
        /// types are also transferred to the device.
        /// </summary>
        internal DialogResult showSettingsDialog(bool bShowWizard, global::Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses.DPMAdvancedSettingsPage advsettPage)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}", bShowWizard);
            // Protection set on the command line makes the dialog read-only.
            m_dpm.SettingsReadOnly = WorklistMainClass.CommandLineInfo.DPMProtected;

            enDpmDeviceType deviceType = UserSettController.QuickAccess.DPM_DeviceType;
            String sTempSettFile = "";
            if (m_dpm.IsReady)
            {
                // show dpm settings 
                if (SpeechMike2ConfigHelper.I == null || 1 < SpeechMike2ConfigHelper.I.NumberOfDPMs)
                {
                    // More than one device, or no helper to count them, cancels before any
                    // settings are touched.
                    FormManager.MsgBox(
                        WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES,
                        WLStrings.FORM_TITLE_ERROR_TOO_MUCH_DEVICES,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return DialogResult.Cancel;
                }
                deviceType = m_dpm.DpmDeviceType;

                if (IsThirdPartyDeviceConnected)
                {
                    FormManager.MsgBox(
                        WLStrings.MESSAGE_ERROR_THIRD_PARTY_DEVICE_IS_NOT_SUPPORTED,
                        WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    return DialogResult.Cancel;
                }

                // The temp file is cleared and the device's settings are pulled into the handler
                // without prompts. The handler's settings are then exported to the temp file
                // (false means from the handler, not from the device).
                sTempSettFile = m_dpm.getTempSettFile();
                if (global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.CommonFastFileExists(sTempSettFile))
                {
                    global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.deleteFileSafe(sTempSettFile);
                }
                // update dpm settings from device
                transferSettingsFromDPM(false, false);
                exportDPMSettingsToFile(sTempSettFile, false, true);
            }
            else
            {
                // The wizard needs a ready device; the plain settings dialog can run offline
                // against a chosen device type.
                if (bShowWizard)
                {
                    FormManager.MsgBox(
                        WLStrings.ERROR_DPM_IS_NOT_CONNECTED,
                        WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return DialogResult.Cancel;
                }
                // show device select dialog
                using (Forms.FrmDPMDeviceList frmDevType = new Forms.FrmDPMDeviceList())
                {
                    // The list is preselected with the stored type; if no item's Id matches,
                    // nothing is preselected.
                    frmDevType.DataSource = DPMDeviceTypeEnumItems.AllSupportedAsEnumValues.Clone();
                    frmDevType.Text = WLStrings.FORM_TITLE_CHOOSE_DEVICE_TYPE;
                    frmDevType.Description = WLStrings.MESSAGE_CHOOSE_DEVICE_TYPE;
                    foreach (global::Zentevik.GALNENIA.SpeechExec.Common.Property.EnumValue enumVal in frmDevType.Items)
                    {
                        if (enumVal.Value.Id == (int)deviceType)
                        {
                            frmDevType.SelectedItem = enumVal;
                            break;
                        }
                    }
                    // Only OK proceeds; the chosen type becomes the stored default, and its
                    // per-type INI becomes the file the dialog's result is saved to.
                    if (frmDevType.ShowDialog(FormManager.I.TopMostForm) == DialogResult.OK)
                    {
                        deviceType = (enDpmDeviceType)((global::Zentevik.GALNENIA.SpeechExec.Common.Property.EnumValue)frmDevType.SelectedValue).Value.Id;
                        UserSettController.QuickAccess.DPM_DeviceType = deviceType;
                        sTempSettFile = getDeviceDependentSettFile(deviceType);
                    }
                    else
                    {
                        return DialogResult.Cancel;
                    }
                }
            }

            if (deviceType != m_dpm.DpmDeviceType)
            {
                // device dependent file exists?
                if (global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.CommonFastFileExists(sTempSettFile))
                {
                    importDPMSettingsFromFile(sTempSettFile, false, true);
                }
                else
                {
                    // the file doesn't exist, apply a more or less valid set
                    StringCollection defaultDictationPropertyNames = new StringCollection();
                    // Both branches below build five property slots: Author and Worktype first,
                    // then Comments and two blanks for DPM4, or three blanks otherwise. The
                    // Worktype enum identifiers become the default enum values.
                    IDictationPropertyInformation propInfo = DictContWrapper.getDictationPropertyInfoObject("Author");
                    defaultDictationPropertyNames.Add(propInfo.DisplayName);
                    propInfo = DictContWrapper.getDictationPropertyInfoObject("Worktype");
                    defaultDictationPropertyNames.Add(propInfo.DisplayName);
                    StringCollection defaultEnums = new StringCollection();
                    if ((null != propInfo) && (null != propInfo.EnumValues))
                    {
                        foreach (IEnumDescription item in propInfo.EnumValues)
                        {
                            defaultEnums.Add(item.Identifier);
                        }
                    }
                    // For DPM4, an empty temporary file is imported and deleted before the DPM4
                    // defaults and the recording profile defaults are applied.
                    if (deviceType.IsDpm4())
                    {
                        String file = System.IO.Path.GetTempFileName();
                        using (File.CreateText(file))
                        {
                        }
                        importDPMSettingsFromFile(file, false, true);
                        global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.deleteFileSafe(file);
                        defaultDictationPropertyNames.Add(DictContWrapper.getDictationPropertyInfoObject("Comments").DisplayName);
                        defaultDictationPropertyNames.Add("");
                        defaultDictationPropertyNames.Add("");
                        m_dpm.ApplyDefaultSettingsForDpm4(deviceType, defaultDictationPropertyNames, Rules_ActiveAuthorProfileName, defaultEnums);
                        m_dpm.ApplyRecordingProfileDefaultsForDpm4(deviceType);
                    }
                    else
                    {
                        defaultDictationPropertyNames.Add("");
                        defaultDictationPropertyNames.Add("");
                        defaultDictationPropertyNames.Add("");
                        m_dpm.ApplyDefaultSettings(deviceType, defaultDictationPropertyNames, Rules_ActiveAuthorProfileName, defaultEnums);
                    }
                }
            }

            // load auhor profiles
            ProfileCollection vecProfiles = UserSettController.I.getAllAuthorProfiles();

            // create eventlinks for the events which can't be sent
            m_dpm.ConfigurePINCodeButtonClicked += changePINCode;
            m_dpm.ConfigurePUKCodeButtonClicked += changePUKCode;
            m_dpm.AcceptEncryptionSettingButtonClicked += changeEncryption;
            m_dpm.TransferKeywordsButtonClicked += transferKeywords;
            m_dpm.DiscardEncryptionChanges += discardEncryptionChanges;
            m_dpm.DiscardTransferSettingsToDifferentDeviceType += discardTransferSettingsToDifferentDeviceType;
            m_dpm.ErrorDuringTransferSettings += errorDuringTransferSettings;
            // The wizard receives the keyword mappings and the untruncated active profile name.
            // The settings dialog receives every author profile, the requested advanced page and
            // the mappings. While either dialog is open, the callbacks subscribed above handle
            // PIN, PUK, encryption, keyword and error requests.
            DialogResult result = bShowWizard
                                      ? m_dpm.ShowWizardDialog(new DpmSettingsDialogArgs(FormManager.I.TopMostForm, deviceType, UserSettController.QuickAccess.Dict_ModeDSSPro, getKeywordMappings(), UserSettController.QuickAccess.Rules_ActiveAuthorProfileName))
                                      : m_dpm.ShowSettingsDialog(new DpmSettingsDialogArgs(FormManager.I.TopMostForm, deviceType, UserSettController.QuickAccess.Dict_ModeDSSPro, vecProfiles, advsettPage, getKeywordMappings()));
            // remove eventlinks
            try
            {
                // Each callback is removed in its own try, so a failing removal does not keep the
                // rest subscribed.
                m_dpm.ConfigurePINCodeButtonClicked -= changePINCode;
            }
            catch
            {
            }
            try
            {
                m_dpm.ConfigurePUKCodeButtonClicked -= changePUKCode;
            }
            catch
            {
            }
            try
            {
                m_dpm.AcceptEncryptionSettingButtonClicked -= changeEncryption;
            }
            catch
            {
            }
            try
            {
                m_dpm.TransferKeywordsButtonClicked -= transferKeywords;
            }
            catch
            {
            }
            try
            {
                m_dpm.DiscardEncryptionChanges -= discardEncryptionChanges;
            }
            catch
            {
            }
            try
            {
                m_dpm.DiscardTransferSettingsToDifferentDeviceType -= discardTransferSettingsToDifferentDeviceType;
            }
            catch
            {
            }
            try
            {
                m_dpm.ErrorDuringTransferSettings -= errorDuringTransferSettings;
            }
            catch
            {
            }


            // Any result other than Cancel is saved.
            if (result != DialogResult.Cancel)
            {
                if (deviceType.IsDpm4())
                {
                    // DPM4 allways exports directly, no need to transfer to device
                    exportDPMSettingsToFile(sTempSettFile, false, false);
                    // to make default always the actual settings
                    saveSettingsToDefSettFileSafe();
                }
                else
                {
                    // save tmp file with device dependent name
                    if ((sTempSettFile == m_dpm.getTempSettFile()) && !IsConnected)
                    {
                        // Applies when the temp file is in use but the device is no longer ready,
                        // for example because it was unplugged while the dialog was open; the
                        // settings are then also kept in the per-type file.
                        exportDPMSettingsToFile(getDeviceDependentSettFile(deviceType), false, false);
                    }
                    // save temp file, which is always attached to dpm instance
                    exportDPMSettingsToFile(sTempSettFile, false, false);
                    // to make default always the actual settings
                    saveSettingsToDefSettFileSafe();

                    // Transfers from the temp file. With no device ready, this shows the no-device
                    // message, and the result becomes Cancel.
                    if (!transferSettingsToDPM(sTempSettFile))
                    {
                        result = DialogResult.Cancel;
                    }
                }
            }

            // The handler's temp file is removed on every path that reaches this point.
            string sTempFile = m_dpm.getTempSettFile();
            // delete tempfile for sanity
            if (global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.CommonFastFileExists(sTempFile))
            {
                global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.deleteFileSafe(sTempFile);
            }
            return result;
        }

        /// <summary>
        /// Checks in order that a device is ready, that the counting helper exists, and that it
        /// counts at most one device. The first failed check shows its message, unless that message
        /// is null, and returns false. A count of 2 gives the too-many message; a count of 0 or 1
        /// with a ready device passes.
        /// </summary>
        internal bool isOnlyOneDPMConnected(String errorNoConnected, String errorTooManyConnected)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}, {1}", errorNoConnected, errorTooManyConnected);
            if (!IsConnected || null == SpeechMike2ConfigHelper.I)
            {
                if (errorNoConnected != null)
                {
                    FormManager.MsgBox(errorNoConnected,
                           WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            if (1 < SpeechMike2ConfigHelper.I.NumberOfDPMs)
            {
                if (errorTooManyConnected != null)
                {
                    FormManager.MsgBox(errorTooManyConnected,
                           WLStrings.FORM_TITLE_ERROR_TOO_MUCH_DEVICES,
                           MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// A PIN change needs a single device with security support and remaining attempts
        /// (PINChangeAttemptNumber above 0). The dialog sets the PIN itself through m_dpm.setPIN. A
        /// non-cancelled dialog resets the counter to PIN_CHANGE_MAX_ATTEMPTS_COUNT; a cancelled
        /// one keeps the count the dialog ended with, so failed tries inside it are kept.
        /// </summary>
        internal void changePINCode(object sender, EventArgs e)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (isOnlyOneDPMConnected(WLStrings.MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_CONFIGURE_PIN_PUK, WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES))
            {
                if (!m_dpm.Security)
                {
                    FormManager.MsgBox(WLStrings.MESSAGE_ERROR_DPM_PIN_PUK_NOT_SUPPORTED,
                                       WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (0 >= m_dpm.PINChangeAttemptNumber)
                {
                    FormManager.MsgBox(String.Format(
                        Zentevik.GALNENIA.SpeechExec.UICommon.Resources.UICommonStrings.ERROR_PIN_CODE_CANNOT_BE_CHANGED_WRONG_PUK_NO_MORE_ATTEMPT,
                        DpmHandler.PIN_CHANGE_MAX_ATTEMPTS_COUNT),
                        WLStrings.FORM_TITLE_ERROR_TOO_MUCH_DEVICES,
                                          MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                using (FrmCodeDlg dlg = new FrmCodeDlg())
                {
                    dlg.Text = Zentevik.GALNENIA.SpeechExec.DPM.Resources.DPMStrings.ChangePinTitle;
                    dlg.SetPINCode = true;
                    dlg.HasPUKCode = m_dpm.HasPUK;
                    dlg.PINChangeAttemptNumber = m_dpm.PINChangeAttemptNumber;
                    dlg.OKButtonClick += UICommon.UIHelper.PINPUKCodeHelper.commonOnEncryCodeOKButtonClick;
                    dlg.SetPINEvent += m_dpm.setPIN;
                    if (DialogResult.Cancel != dlg.ShowDialog(FormManager.I.TopMostForm))
                    {
                        // Reset counter on successful reset
                        m_dpm.PINChangeAttemptNumber = DpmHandler.PIN_CHANGE_MAX_ATTEMPTS_COUNT;
                    }
                    else
                    {
                        m_dpm.PINChangeAttemptNumber = dlg.PINChangeAttemptNumber;
                    }
                }
            }
        }

        /// <summary>
        /// A PUK can be set only while the device has none; otherwise the change is refused. The
        /// code typed in the dialog is written after the dialog closes, and an exception from
        /// setPUK is shown as the cannot-be-changed message.
        /// </summary>
        internal void changePUKCode(object sender, EventArgs e)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (isOnlyOneDPMConnected(WLStrings.MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_CONFIGURE_PIN_PUK, WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES))
            {
                if (!m_dpm.Security)
                {
                    FormManager.MsgBox(WLStrings.MESSAGE_ERROR_DPM_PIN_PUK_NOT_SUPPORTED,
                                       WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (m_dpm.HasPUK)
                {
                    FormManager.MsgBox(WLStrings.MESSAGE_ERROR_DPM_PUK_CANNOT_BE_CHANGED,
                                       WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                using (FrmCodeDlg dlg = new FrmCodeDlg())
                {
                    dlg.Text = Zentevik.GALNENIA.SpeechExec.DPM.Resources.DPMStrings.ChangePukTitle;
                    dlg.SetPINCode = false;
                    dlg.OKButtonClick += UICommon.UIHelper.PINPUKCodeHelper.commonOnEncryCodeOKButtonClick;
                    if (DialogResult.Cancel != dlg.ShowDialog(FormManager.I.TopMostForm))
                    {
                        try
                        {
                            m_dpm.setPUK(dlg.NewCode1Plain);
                        }
                        catch
                        {
                            FormManager.MsgBox(WLStrings.MESSAGE_ERROR_DPM_PUK_CANNOT_BE_CHANGED,
                                       WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks for the current key, then sets the new key chosen by encType: empty for
        /// NoEncryption, the decrypted master password, or the decrypted password of the given
        /// author profile. The device check is repeated after the modal dialog, because the device
        /// can be removed while the dialog is open. An ArgumentException from the handler is shown
        /// as mismatching keys. A value outside the three cases runs no call and returns true.
        /// </summary>
        internal bool changeEncryption(enEncryptionType encType, String authorProfileName)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}", authorProfileName);

            if (!isOnlyOneDPMConnected(WLStrings.MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_SET_ENCRYPTION_KEY, WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES))
            {
                return false;
            }

            String curKey = "";
            using (FrmPwdDlg dlg = new FrmPwdDlg())
            {
                dlg.ConfirmPasswordEditable = false;
                dlg.Text = WLStrings.FORM_TITLE_CHANGE_ENCRYPTION_KEY;
                dlg.NewPassword1Label = WLStrings.LABEL_ENTER_OLD_ENCRYPTION_KEY;
                dlg.DescriptionText = WLStrings.TEXT_AUTHOR_PROFILE_PASSWORD_EXPLANATION;
                dlg.AuthorProfileExplanationLabel = WLStrings.LABEL_WARNING_EMPTY_OLD_ENCRYPTION_KEY;
                if (DialogResult.Cancel == dlg.ShowDialog(FormManager.I.TopMostForm))
                {
                    return false;
                }
                curKey = dlg.NewPassword1Plain;
            }

            if (!isOnlyOneDPMConnected(WLStrings.MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_SET_ENCRYPTION_KEY, WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES))
            {
                return false;
            }
            try
            {
                switch (encType)
                {
                    case enEncryptionType.NoEncryption:
                        //Receiver are not present anymore for DPM4, they are replaced by NotRelevantDPM4 DPMKeywordCode1, no need to set it
                        m_dpm.setEncryptionKey(curKey, "");
                        break;
                    // An empty master password aborts before any key is sent to the device.
                    case enEncryptionType.MasterPassword:
                        String masterPasswordStr = UserSettController.I.GetCurrentMasterPassword();
                        if (String.IsNullOrEmpty(masterPasswordStr))
                        {
                            // Abort change encryption - no master password yet.
                            Zentevik.GALNENIA.SpeechExec.Worklist.Forms.FormManager.MsgBox(WLStrings.MESSAGE_ERROR_ENCRYPTION_KEY_CANNOT_BE_SET_EMPTY_MASTER_PASSWORD
                                , Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        m_dpm.setEncryptionKey(curKey, FrmPwdDlg.EncryptionObject.DecryptString(masterPasswordStr));
                        break;
                    case enEncryptionType.PerUserAccessProtection:
                        m_dpm.setEncryptionKey(curKey, FrmPwdDlg.EncryptionObject.DecryptString(UserSettController.I.GetAuthorProfilePassword(authorProfileName)));
                        break;
                }
            }
            catch (ArgumentException)
            {
                FormManager.MsgBox(WLStrings.MESSAGE_ERROR_ENCRYPTION_KEYS_ARE_DIFFERENT,
                                   WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception exc)
            {
                FormManager.MsgBoxError(exc.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reports the outcome of a keyword transfer with the same texts as a settings upload.
        /// </summary>
        internal void transferKeywords(bool success)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}", success);
            if (success)
            {
                FormManager.MsgBox(
                    WLStrings.MESSAGE_UPLOAD_SETT_TO_DPM_IS_DONE,
                    WLStrings.MESSAGE_TITLE_UPLOAD_SETT_TO_DPM,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            else
            {
                FormManager.MsgBox(
                    WLStrings.MESSAGE_ERROR_WHEN_UPLOADING_SETT_TO_DPM,
                    WLStrings.MESSAGE_TITLE_UPLOAD_SETT_TO_DPM,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Asks whether encryption changes may be lost; the return value is true when the user
        /// answers No and false when the user answers Yes.
        /// </summary>
        internal bool discardEncryptionChanges()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (DialogResult.No == FormManager.MsgBox(
                Zentevik.GALNENIA.SpeechExec.UICommon.Resources.UICommonStrings.MESSAGE_ENCR_CHANGES_WILL_BE_LOST,
                WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports a device type mismatch and always returns true.
        /// </summary>
        internal bool discardTransferSettingsToDifferentDeviceType(enDpmDeviceType devType)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            FormManager.MsgBox(
                WLStrings.MESSAGE_ERROR_DIFFERENT_DEVICE_TYPES_WHEN_TRANSFERRING,
                WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            return true;
        }

        /// <summary>
        /// Chooses the message as the import and export catches do, keyed on the error string
        /// passed in.
        /// </summary>
        internal void errorDuringTransferSettings(String errorType)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}", errorType);
            string sMessage = WLStrings.MESSAGE_ERROR_WHEN_UPLOADING_SETT_TO_DPM;
            if (errorType == DPMCTRL_EXCEPTION_ERRORCODE_INVALID_CHARACTER)
            {
                FormManager.MsgBoxError(sMessage + "\n" + WLStrings.TEXT_DPM_ERROR_CODE_INVALID_CHARACTER);
            }
            else
            {
                FormManager.MsgBoxError(sMessage + "\n" + string.Format(WLStrings.TEXT_DPM_ERROR_CODE, errorType));
            }
        }
        /// <summary>
        /// Walks every DPM2 mapping and keeps, in mapping order, those mapped to DPMKeywordContent1
        /// through DPMKeywordContent5. Each entry is the property's display name or, when no
        /// information object is found, its raw name. The array can hold fewer or more than five
        /// entries, and any exception gives null, which goes straight into the dialog arguments.
        /// </summary>
        internal string[] getKeywordMappings()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            try
            {
                var ret = new System.Collections.Generic.List<string>();
                IDictationPropertyConfiguration dictConfig = null;
                DictContWrapper.DictPropController.GetDictationPropertyConfiguration(ref dictConfig);

                IDPM2MappingInfo[] dpm2MappingContainers = null;
                dictConfig.GetCompleteDPM2MappingInfo(ref dpm2MappingContainers);

                foreach (IDPM2MappingInfo mappingContainer in dpm2MappingContainers)
                {
                    if (mappingContainer.sMappedDPM2Property == "DPMKeywordContent1" ||
                        mappingContainer.sMappedDPM2Property == "DPMKeywordContent2" ||
                        mappingContainer.sMappedDPM2Property == "DPMKeywordContent3" ||
                        mappingContainer.sMappedDPM2Property == "DPMKeywordContent4" ||
                        mappingContainer.sMappedDPM2Property == "DPMKeywordContent5")
                    {
                        IDictationPropertyInformation dictInfo = null;
                        dictConfig.GetDictationPropertyInformation(mappingContainer.sNonDPM2Property, out dictInfo);
                        if (dictInfo != null)
                        {
                            ret.Add(dictInfo.DisplayName);
                        }
                        else
                        {
                            ret.Add(mappingContainer.sNonDPM2Property);
                        }
                    }
                }
                return ret.ToArray();
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// The single-device check runs before and again after the confirmation dialog, since the
        /// device can change while the dialog is open. A false from ResetDevice is reported as not
        /// possible because a PUK is already defined. Exceptions are mapped to messages by type,
        /// and localized exceptions show LocalizedMessage.
        /// </summary>
        internal void ResetDevice()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (!isOnlyOneDPMConnected(WLStrings.MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_RESET_DEVICE, WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES))
            {
                return;
            }

            if (IsThirdPartyDeviceConnected)
            {
                FormManager.MsgBox(
                    WLStrings.MESSAGE_ERROR_THIRD_PARTY_DEVICE_IS_NOT_SUPPORTED,
                    WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            // Confirmation form
            using (FrmConfirmationMessageBox confirmationMessageBox = new FrmConfirmationMessageBox())
            {
                confirmationMessageBox.Text = Zentevik.GALNENIA.SpeechExec.UICommon.Resources.UICommonStrings.FORM_TITLE_RESET_DEVICE;
                confirmationMessageBox.WarningMessage = String.Format(Zentevik.GALNENIA.SpeechExec.UICommon.Resources.UICommonStrings.MESSAGE_RESET_DEVICE_WARNING, UIDeviceTypeString);
                confirmationMessageBox.ConfirmationMessage = Zentevik.GALNENIA.SpeechExec.UICommon.Resources.UICommonStrings.MESSAGE_RESET_DEVICE_CONFIRMATION;
                confirmationMessageBox.Icon = AppSpecificResources.AppIcon;
                // Cancel
                if (confirmationMessageBox.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }

            if (!isOnlyOneDPMConnected(WLStrings.MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_RESET_DEVICE, WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES))
            {
                return;
            }

            try
            {
                if (m_dpm.ResetDevice())
                {
                    FormManager.MsgBox(
                        Zentevik.GALNENIA.SpeechExec.UICommon.Resources.UICommonStrings.MESSAGE_RESET_DEVICE_SUCCESSFUL,
                        Zentevik.GALNENIA.SpeechExec.UICommon.Resources.UICommonStrings.FORM_TITLE_RESET_DEVICE,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
                else
                {
                    FormManager.MsgBox(
                        WLStrings.MESSAGE_INFO_RESET_NOT_POSSIBLE_PUK_ALREADY_DEFINED,
                        Zentevik.GALNENIA.SpeechExec.UICommon.Resources.UICommonStrings.FORM_TITLE_RESET_DEVICE,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
            catch (DeviceNotFoundException)
            {
                FormManager.MsgBox(
                    WLStrings.MESSAGE_ERROR_DPM_MUST_BE_CONNECTED_TO_RESET_DEVICE,
                    WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            catch (ExDpmComException exc)
            {
                Trace.LogError(exc);
                FormManager.MsgBoxError(exc.Message);
            }
            catch (Zentevik.GALNENIA.SpeechExec.Core.Exceptions.SpeechExecLocalizedException exc)
            {
                Trace.LogError(exc);
                FormManager.MsgBoxError(exc.LocalizedMessage);
            }
            catch (Exception exc)
            {
                Trace.LogError(exc);
                FormManager.MsgBoxError(exc.Message);
            }
        }

        /// <summary>
        /// Acts only with a device ready. With bWithConfirmMsg, the user must answer Yes first, and
        /// bConfirmAfterDownload adds a completion message. Returns false only when
        /// TransferSettingsFromDevice throws; a declined prompt or a missing device returns true.
        /// </summary>
        private bool transferSettingsFromDPM(bool bWithConfirmMsg, bool bConfirmAfterDownload)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}, {1}", bWithConfirmMsg, bConfirmAfterDownload);
            if (IsConnected)
            {
                // Because of short-circuiting, the prompt appears only when bWithConfirmMsg is
                // true.
                if (!bWithConfirmMsg || (bWithConfirmMsg && (DialogResult.Yes == FormManager.MsgBox(
                    WLStrings.MESSAGE_CONFIRM_DOWNLOAD_SETT_FROM_DPM,
                    WLStrings.MESSAGE_TITLE_DOWNLOAD_SETT_FROM_DPM,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question))))
                {
                    try
                    {
                        m_dpm.TransferSettingsFromDevice();
                        if (bConfirmAfterDownload)
                        {
                            FormManager.MsgBox(
                                WLStrings.MESSAGE_DOWNLOAD_SETT_FROM_DPM_IS_DONE,
                                WLStrings.MESSAGE_TITLE_DOWNLOAD_SETT_FROM_DPM,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                        }
                    }
                    catch (Exception exc)
                    {
                        Trace.LogError(exc);
                        FormManager.MsgBox(
                            WLStrings.MESSAGE_ERROR_WHEN_DOWNLOADING_SETT_FROM_DPM,
                            WLStrings.MESSAGE_TITLE_DOWNLOAD_SETT_FROM_DPM,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Turns any exception from saving into a log entry and a false result.
        /// </summary>
        private bool saveSettingsToDefSettFileSafe()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            try
            {
                saveSettingsToDefSettFileEx();
                return true;
            }
            catch (Exception ex)
            {
                Trace.LogError("DPMController.saveSettingsToDefSettFileSafe: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Writes the handler's settings to the default file and, with a device connected, also to
        /// the device-dependent file. For each file, the folder is created and the old file deleted
        /// before ExportSettings(false) writes from the handler. The test uses m_dpm.IsConnected,
        /// not IsReady.
        /// </summary>
        private void saveSettingsToDefSettFileEx()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (m_dpm != null)
            {
                StringCollection scNames = new StringCollection();
                scNames.Add(DpmDefaultSettFile);
                if (m_dpm.IsConnected)
                {
                    scNames.Add(getDeviceDependentSettFile(m_dpm.DpmDeviceType));
                }
                foreach (string sSettFile in scNames)
                {
                    FileInfo fi = new FileInfo(sSettFile);
                    global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.createDirectory(fi.DirectoryName);
                    global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.deleteFileSafe(sSettFile);
                    m_dpm.ExportSettings(sSettFile, false);
                }
            }
        }

        /// <summary>
        /// Imports the default file into the handler only (false), never into a device; a missing
        /// file or a missing handler means nothing happens.
        /// </summary>
        private void loadSettingsFromDefSettFileEx()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (m_dpm != null && global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.CommonFastFileExists(DpmDefaultSettFile))
            {
                m_dpm.ImportSettings(DpmDefaultSettFile, false);
            }
        }

        private bool loadSettingsFromDefSettFileSafe()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            try
            {
                loadSettingsFromDefSettFileEx();
                return true;
            }
            catch (Exception ex)
            {
                Trace.LogError("DPMController.loadSettingsFromDefSettFileSafe: " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Builds the per-type INI name from the enum name. The first cut keeps everything from the
        /// first underscore at index 1 or later; the second keeps that text up to its next
        /// underscore. For example, Zentevik_DPM6700_DTS_Device becomes _DPM6700_DTS_Device, then
        /// _DPM6700, giving dpm_default_DPM6700.ini. A name without an underscore is appended
        /// whole, so Abc gives dpm_defaultAbc.ini.
        /// </summary>
        private string getDeviceDependentSettFile(enDpmDeviceType dpmDeviceType)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            string devTypeTag = dpmDeviceType.ToString();
            devTypeTag = devTypeTag.IndexOf("_", 1) == -1 ? devTypeTag : devTypeTag.Substring(devTypeTag.IndexOf("_", 1));
            devTypeTag = devTypeTag.IndexOf("_", 1) == -1 ? devTypeTag : devTypeTag.Substring(0, devTypeTag.IndexOf("_", 1));
            string deviceDependentSettFileName = global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.LOCAL_USER_PREF_FOLDER + Path.GetFileNameWithoutExtension("dpm_default.ini") +
                devTypeTag + Path.GetExtension("dpm_default.ini");
            return deviceDependentSettFileName;
        }

        /// <summary>
        /// One-shot: the tick stops the timer before showing success, and showSuccessSymbol then
        /// starts the connected timer, so on Windows 2000 the success icon appears after 30 s and
        /// the connected icon 5 s later.
        /// </summary>
        private void onDPMSuccessIconDelayerTimer_Elapsed(System.Object sender, System.EventArgs e)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            stopSuccessIconDelayerTimerSafe();
            showSuccessSymbol();
        }

        private void stopSuccessIconDelayerTimerSafe()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (m_timSuccessIconDPMDelayer != null)
            {
                m_timSuccessIconDPMDelayer.Stop();
            }
        }

        /// <summary>
        /// Stop followed by Start restarts the countdown from the full interval, so repeated calls
        /// delay the single tick rather than adding ticks.
        /// </summary>
        private void startSuccessIconDelayerTimerSafe()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (m_timSuccessIconDPMDelayer != null)
            {
                m_timSuccessIconDPMDelayer.Stop();
                m_timSuccessIconDPMDelayer.Start();
            }
        }

        /// <summary>
        /// Also one-shot: the timer is stopped before the connected icon is shown.
        /// </summary>
        private void onDPMConnectedIconDelayerTimer_Elapsed(System.Object sender, System.EventArgs e)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            stopConnectedIconDelayerTimerSafe();
            showConnectedSymbol();
        }

        private void stopConnectedIconDelayerTimerSafe()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (m_timConnectedIconDPMDelayer != null)
            {
                m_timConnectedIconDPMDelayer.Stop();
            }
        }

        private void startConnectedIconDelayerTimerSafe()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);
            if (m_timConnectedIconDPMDelayer != null)
            {
                m_timConnectedIconDPMDelayer.Stop();
                m_timConnectedIconDPMDelayer.Start();
            }
        }



        /// <summary>
        /// Guards m_bDPMDownloadRunning through the DPMDownloadRunning property.
        /// </summary>
        private object m_lockObj = new object();
        private bool m_bDPMDownloadRunning = false;
        private bool m_bDPMDownloadSupressedCreateNewDict = false;
        private bool m_bDPMDownloadSupressedRecoveryDict = false;
        private bool m_bIgnoreNextJogDialReleasedEvent;

        private System.Windows.Forms.Timer m_timSuccessIconDPMDelayer;
        /// <summary>
        /// Upper length limit for the author profile name passed to the handler.
        /// </summary>
        private const int DPM_MAX_KEYWORD_STRINGLEN = 15;
        private System.Windows.Forms.Timer m_timConnectedIconDPMDelayer;

        private DpmHandler m_dpm = null;


        /// <summary>
        /// Static, so the last INI folder is kept across deinitialize and initialize within the
        /// process.
        /// </summary>
        private static String m_sConfigDirectory = "";
        private static DPMController m_I = null;

        /// <summary>
        /// Raised with true at the end of onDeviceReady and with false at the end of
        /// onDeviceDisconnected.
        /// </summary>
        public event global::Zentevik.GALNENIA.SpeechExec.Common.EventHandling.DpmConnectionStatusChangedEventHandler DpmConnectionStatusChanged;

        #region IDpmAccessor Members

        /// <summary>
        /// The interface's IsConnected returns the same IsReady value as the internal property.
        /// </summary>
        bool global::Zentevik.GALNENIA.SpeechExec.Common.Interfaces.IDpmAccessor.IsConnected
        {
            get
            {
                return m_dpm.IsReady;
            }
        }

        public string DeviceTypeString
        {
            get
            {
                return UIDeviceTypeString;
            }
        }

        /// <summary>
        /// True for DPM3 and DPM4 device types as judged by Dpm3Helper.
        /// </summary>
        public bool IsQPCapable
        {
            get
            {
                return Dpm3Helper.IsDpm3Device(m_dpm.DpmDeviceType) || Dpm3Helper.IsDpm4Device(m_dpm.DpmDeviceType); // Q. Pro
            }
        }

        public void SetRecordingFormatToQP()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);

            m_dpm.SetRecordingFormatToQP();
        }

        /// <summary>
        /// Lists DS2 and DSS files on the device's drive (the extension is compared without regard
        /// to case) that are at least 4 minutes long. A 3:59 file is skipped, and a 4:00 file is
        /// taken because 4 is not below 4. With no ready device or a missing drive folder, the
        /// empty table is returned.
        /// </summary>
        public global::Zentevik.GALNENIA.SpeechExec.Common.Data.DictationFileInfo.DPMFILESDataTable GetSuitableDictationsForDragonTraining()
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);

            var finishedDictations = new global::Zentevik.GALNENIA.SpeechExec.Common.Data.DictationFileInfo.DPMFILESDataTable();

            if (!IsConnected || !global::Zentevik.GALNENIA.SpeechExec.Core.ObjectFactory.GetInstance<global::Zentevik.GALNENIA.SpeechExec.Common.Utility.IOOperation>().DirectoryExists(m_dpm.DriveLetter))
            {
                return finishedDictations;
            }

            global::Zentevik.GALNENIA.SpeechExec.DictController.IDictationProperty[] dictationProperties = new global::Zentevik.GALNENIA.SpeechExec.DictController.IDictationProperty[0];
            DictContWrapper.DictPropController.GetDictationPropertiesOfAllFiles(m_dpm.DriveLetter, out dictationProperties);

            foreach (IDictationProperty dictationProperty in dictationProperties)
            {
                // The length is computed for every file, including those later skipped by
                // extension.
                TimeSpan dictLength = GetDictationLength(dictationProperty);

                // We need only ds2 and longer than 4 mins
                if (String.Compare(Path.GetExtension(dictationProperty.DictationFileName), ".ds2", true) == 0 ||
                    String.Compare(Path.GetExtension(dictationProperty.DictationFileName), ".dss", true) == 0)
                {
                    if (dictLength.TotalMinutes < 4)
                    {
                        continue;
                    }

                    Zentevik.GALNENIA.SpeechExec.Common.Data.DictationFileInfo.DPMFILESRow item = finishedDictations.NewDPMFILESRow();
                    item.DPMDL_CREATIONDATETIME = dictationProperty.CreationDateTime;
                    item.DPMDL_DICTLENGTH = dictLength;
                    item.DPMDL_FILENAME = Path.GetFileName(dictationProperty.DictationFileName);
                    item.DPMDL_FILESPEC = dictationProperty.DictationFileName;
                    item.DPMDL_ISENCRYPTED = dictationProperty.Encrypted;
                    finishedDictations.AddDPMFILESRow(item);
                }
            }
            return finishedDictations;
        }

        /// <summary>
        /// Converts the millisecond length with intMillisecToTimeSpanSecondRounded; any failure
        /// gives zero, which the 4-minute filter then excludes.
        /// </summary>
        private TimeSpan GetDictationLength(IDictationProperty dictationProperty)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name);

            try
            {
                return global::Zentevik.GALNENIA.SpeechExec.Common.Utility.DateHelper.intMillisecToTimeSpanSecondRounded(dictationProperty.DictationLength);
            }
            catch
            {
                return new TimeSpan(0);
            }
        }

        public bool IsRecordingFormatQP
        {
            get { return m_dpm.IsRecordingFormatQP; }
        }

        /// <summary>
        /// Copies one dictation file through the IOOperation instance from ObjectFactory;
        /// exceptions from the copy reach the caller.
        /// </summary>
        public void DownloadDictationFromDPM(string sourcePath, string destinationPath)
        {
            Trace.LogEnter(GetType().Name, MethodBase.GetCurrentMethod().Name, "{0}, {1}", sourcePath, destinationPath);

            global::Zentevik.GALNENIA.SpeechExec.Core.ObjectFactory.GetInstance<global::Zentevik.GALNENIA.SpeechExec.Common.Utility.IOOperation>().CopyFile(
                sourcePath,
                destinationPath);
        }

        #endregion
    }
}
