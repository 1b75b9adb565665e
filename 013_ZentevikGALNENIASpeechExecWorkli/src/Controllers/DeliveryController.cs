using SpExec.Common.Profiles;
using SpExec.Common.Profiles.Delivery;
using SpExec.Core.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Delivery;
using Zentevik.GALNENIA.SpeechExec.Delivery.Mapi;
using Zentevik.GALNENIA.SpeechExec.Delivery.PlugIns;
using Zentevik.GALNENIA.SpeechExec.Delivery.Templates;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;
using UserSettings = Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    /// <summary>
    /// das sollte ein singleton sein...
    /// </summary>
    internal sealed class DeliveryController
    {
        /// <summary>
        /// Prefix of every receiving folder name built by createReceivingFolderName.
        /// deleteUnusedReceivingFolders searches with its own literal "RCV*" pattern, so the
        /// constant and that pattern have to change together.
        /// </summary>
        private const string RECEIVING_FOLDER_PREFIX = "RCV";

        // just to save, that this controller is singleton!!!!
        private static DeliveryController m_I = null;
        /// <summary>
        /// Progress form for sending passes. CreateProgressFormIfNeeded creates it lazily, once, as
        /// a non-top-level form, and innerStart later makes it top-level when it is shown. Every
        /// handler checks it for null, because performer events can arrive before it exists.
        /// </summary>
        private FrmDeliveryProgress m_frmPrg;
        /// <summary>
        /// Delivery object used on the caller's side to prepare templates, apply plugin settings
        /// and submit items. While it is null, IsDeliverySubsystemAvailable reports false. The
        /// performer sends with its own, separate Delivery instance.
        /// </summary>
        private Zentevik.GALNENIA.SpeechExec.Delivery.Delivery m_objDel;
        /// <summary>
        /// Runs sending passes on a dedicated thread. Its events are raised on that thread, so the
        /// handlers below run there too.
        /// </summary>
        private DeliveryPerformer m_delPerformer;
        /// <summary>
        /// Auto-send timer. Its Elapsed event comes on a thread-pool thread, which is why
        /// startByTimer has to marshal to the main form before starting a pass.
        /// </summary>
        private System.Timers.Timer m_timDelivery;
        /// <summary>
        /// Empty means no receiving folder has been chosen yet. makeReceivingFolder fills it at
        /// most once until deinitializeInstance deletes the folder and resets the field to empty.
        /// </summary>
        private string m_sReceivingPath = "";
        /// <summary>
        /// Inbox, outbox and sent-items paths, copied from user settings by
        /// UpdateDeliveryFolderPaths. The performer reads them at the start of every pass, so a
        /// settings change takes effect on the next pass.
        /// </summary>
        private string m_sInbox = "";
        private string m_sOutbox = "";
        private string m_sSentItems = "";
        /// <summary>
        /// Static, so it outlives any single DeliveryController instance. initialize() sets it and
        /// redemptionDeinit logs it off and clears it. It stays null when creating it failed.
        /// </summary>
        private static Redemption32Controller _redemption32BitController;

        /// <summary>
        /// Private, so the only way to get an instance is through initialize().
        /// </summary>
        private DeliveryController()
        {
            Trace.LogEnter("DeliveryController", "DeliveryController");
        }

        #region "statics"

        /// <summary>
        /// Null before initialize() and after deinitialize(). The static availability properties
        /// below check IsDeliverySubsystemAvailable before they touch members of this instance.
        /// </summary>
        internal static DeliveryController I
        {
            get { return m_I; }
        }

        internal static void initialize()
        {
		    Trace.LogEnter("DeliveryController", "initialize");
            // always reinit...
            deinitialize();
            m_I = new DeliveryController();
            m_I.initializeInstance();

            RedemptionFactory.Initialize();
            // A failure here is only logged. _redemption32BitController then stays null, and
            // redemptionDeinit accepts that.
            try
            {
                _redemption32BitController = RedemptionFactory.InitializeFor32BitExecution();
            }
            catch (Exception exception)
            {
                Trace.LogError(exception);
            }
        }

        /// <summary>
        /// Releases the static 32-bit controller even when no instance exists. Called with nothing
        /// initialized, it only logs and returns, so repeated calls do nothing more.
        /// </summary>
        internal static void deinitialize()
        {
		    Trace.LogEnter("DeliveryController", "deinitialize");
            redemptionDeinit();
            if (m_I == null)
                return;
            m_I.deinitializeInstance();
            m_I = null;
        }

        private static void redemptionDeinit()
        {
            // Reads the static into a local, logs off through that local and then clears the
            // static, so later calls find null and skip the LogOff.
            var redemption = _redemption32BitController;
            if (redemption != null)
            {
                redemption.LogOff();
                redemption = null;
                _redemption32BitController = null;
            }
        }

        #endregion

        #region "deliveryfolder folder and methods"

       
        /// <summary>
        /// Picks a folder only while m_sReceivingPath is empty, so repeated calls (the performer
        /// calls this at the start of every pass) keep the same folder. The first choice is a fresh
        /// RCV name under the user temp path, with a trailing backslash. If directoryWritable
        /// reports that this folder (or an earlier one) cannot be written, a new name under the
        /// system temp directory replaces it and that directory is created explicitly.
        /// </summary>
        internal void makeReceivingFolder()
        {
		    Trace.LogEnter("DeliveryController", "makeReceivingFolder");
            if (m_sReceivingPath == "")
            {
                //try to create folder from user temp path...
                m_sReceivingPath = Common.Utility.DirectoryHelper.addMissingBackslash(createReceivingFolderName(UserSettings.UserSettController.QuickAccess.USER_TEMP_PATH));
            }

            if (!Common.Utility.DirectoryHelper.directoryWritable(ReceivingPath))
            {
                //error creating/writing in user temp path, create in system temp path...
                m_sReceivingPath = createReceivingFolderName(Common.Utility.DirectoryHelper.getTempDirectory());
                Common.Utility.DirectoryHelper.createDirectory(ReceivingPath);
            }
        }

        /// <summary>
        /// Builds base + "RCV" + Environment.TickCount + "_" + the first 5 hex digits of a new GUID
        /// in "N" format (32 digits, no hyphens). For a base of C:\Temp and a tick count of 123456
        /// this gives something like C:\Temp\RCV123456_3f9a1. The GUID part keeps two names made in
        /// the same tick apart. TickCount turns negative after about 24.9 days of uptime, which
        /// then adds a minus sign to the name.
        /// </summary>
        private string createReceivingFolderName(string sBaseFolder)
        {
		    Trace.LogEnter("DeliveryController", "createReceivingFolderName", "{0}", sBaseFolder);
            return Path.Combine(sBaseFolder,
                                RECEIVING_FOLDER_PREFIX + Environment.TickCount.ToString() +
                                "_" + Guid.NewGuid().ToString("N").Substring(0, 5));
        }
        #endregion

        #region "delivery plugins ..."

        /// <summary>
        /// Adds one LogItem per plugin to logItems and returns the overall result of
        /// Delivery.TestPlugins. Without a Delivery object it adds a single "not initialized" item
        /// and returns false, without testing anything.
        /// </summary>
        internal bool TestPlugins(ArrayList logItems)
        {
		    Trace.LogEnter("DeliveryController", "TestPlugins");
            if (m_objDel == null)
            {
                LogItem li = new LogItem();
                li.ItemName = WLStrings.MESSAGE_TITLE_DELIVERY_GENERIC;
                li.Description = CommonErrorStrings.SPX_E_NOT_INITIALIZED;
                li.FullDescription = CommonErrorStrings.SPX_E_NOT_INITIALIZED;
                logItems.Add(li);
                return false;
            }

            // Both tables are filled by the plugins and keyed by plugin ID: the first holds short
            // descriptions and the second full ones, read for the same key below. The initial
            // capacity of 6 matches the six IDs the switch knows.
            Hashtable paramsFromPlugins = new Hashtable(6);
            Hashtable paramsFullFromPlugins = new Hashtable(6);
            bool _retval = m_objDel.TestPlugins(paramsFromPlugins, paramsFullFromPlugins);

            foreach (string pluginID in paramsFromPlugins.Keys)
            {
                LogItem li = new LogItem();
                li.Description = paramsFromPlugins[pluginID].ToString();
                li.FullDescription = paramsFullFromPlugins[pluginID].ToString();
                // Turns known plugin IDs into display names. An ID not listed here still gets a
                // LogItem, but its ItemName stays unset.
                switch (pluginID)
                {
                    case "PlugInSMAPI":
                        li.ItemName = WLStrings.DELIVERY_SIMPLE_MAPI;
                        break;

                    case "PlugInMAPI":
                        li.ItemName = WLStrings.DELIVERY_EXTENDED_MAPI;
                        break;

                    case "PlugInPOPSMTP":
                        li.ItemName = WLStrings.DELIVERY_SMTP_POP;
                        break;

                    case "PlugInFTP":
                        li.ItemName = WLStrings.DELIVERY_FTP;
                        break;

                    case "PlugInGroupwise":
                        li.ItemName = WLStrings.DELIVERY_NOVELL_GROUPWISE;
                        break;

                    case "PlugInNotes":
                        li.ItemName = WLStrings.DELIVERY_LOTUS_NOTES;
                        break;
                }

                logItems.Add(li);
            }
            return _retval;
        }

        #endregion

        #region "helpers ..."

        /// <summary>
        /// Called during initialization and again on every user-settings change. The traces still
        /// name initializeInstance because that was where the first call came from.
        /// </summary>
        private void UpdateDeliveryFolderPaths()
        {
		    Trace.LogEnter("DeliveryController", "UpdateDeliveryFolderPaths");
            m_sInbox = UserSettings.UserSettController.QuickAccess.USER_INBOX_PATH;
            Trace.Log("DeliveryController.initializeInstance: inbox. path: " + m_sInbox);
            m_sOutbox = UserSettings.UserSettController.QuickAccess.USER_OUTBOX_PATH;
            Trace.Log("DeliveryController.initializeInstance: outbox. path: " + m_sOutbox);
            m_sSentItems = UserSettings.UserSettController.QuickAccess.USER_SENT_FOLDER_PATH;
            Trace.Log("DeliveryController.initializeInstance: sentitems path: " + m_sSentItems);
        }

        /// <summary>
        /// Creates the form only once. It subscribes the Stop button to requestStop through
        /// FrmDeliveryProgress_StopClick and leaves the form non-top-level until innerStart shows
        /// it.
        /// </summary>
        private void CreateProgressFormIfNeeded()
        {
		    Trace.LogEnter("DeliveryController", "CreateProgressFormIfNeeded");
            if (m_frmPrg != null)
                return;

            try
            {
                m_frmPrg = new FrmDeliveryProgress();
                m_frmPrg.StopClick += new EventHandler(FrmDeliveryProgress_StopClick);
                m_frmPrg.TopLevel = false;
                //For creating handle
                var _handle = m_frmPrg.Handle;
            }
            catch (Exception ex)
            {
                Trace.LogError("Delivery progress form cannot be initialised!");
                Trace.LogError(ex);
                // A failure here tears down the whole instance, as a failed initializeInstance
                // does, and then tells the user.
                deinitializeInstance();
                FormManager.MsgBox(ErrorHelper.ErrorString(ex),
                        "Delivery initialisation error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        #endregion 

        #region "initializeInstance ..."

        /// <summary>
        /// The order matters. Old temp directories and empty receiving folders go first, then the
        /// new receiving folder is chosen and the folder paths are read, because
        /// Delivery.Initialize needs all of them. The performer, the settings subscription, the
        /// menu state and the timer are set up only after that. Any exception tears down whatever
        /// was built and shows a message box, leaving the instance in place but unavailable.
        /// </summary>
        private void initializeInstance()
        {
		    Trace.LogEnter("DeliveryController", "initializeInstance");
            try
            {

                // create the object that routes the dictation...
                m_objDel = new Delivery.Delivery();
                Delivery.Delivery.DeleteTempDirectories();

                // The cleanup removes every empty RCV* folder under the user temp path. Running it
                // before makeReceivingFolder keeps it from removing the folder this instance is
                // about to use.
                deleteUnusedReceivingFolders();
                makeReceivingFolder();
                Trace.Log("DeliveryController.initializeInstance: receiving path: " + m_sReceivingPath);
                UpdateDeliveryFolderPaths();

                RedemptionFactory.Initialize();
                m_objDel.Initialize(DictContWrapper.DictPropController,
                    m_sInbox, m_sOutbox, m_sSentItems, ReceivingPath,
                    LocalPreferencesManager.I.LocalPreferencesFilePath);

                initDeliveryPerformer();

                //enable/disable audio submit menu according to user settings...
                UserSettController.UserSettingsChanged +=
                    new DelUserSettingsChanged(onUserSettingsChanged);

                // Sets the Send Now menu state from the profiles just loaded.
                enableDeliverySendNowIfPossible();

                // The timer is created stopped and its handler is attached before setDeliveryTimer
                // is allowed to enable it.
                m_timDelivery = new System.Timers.Timer();
                m_timDelivery.Stop();
                m_timDelivery.Elapsed += new System.Timers.ElapsedEventHandler(onDeliveryTimerElapsed);
                setDeliveryTimer();
            }
            catch (Exception ex)
            {
                Trace.LogError("Delivery cannot be initialised!");
                Trace.LogError(ex);
                deinitializeInstance();
                FormManager.MsgBox(ErrorHelper.ErrorString(ex),
                        "Delivery initialisation error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// A Stop click only has an effect while a pass is running. Even then it only requests a
        /// stop, which the delivery thread picks up at its next check.
        /// </summary>
        private void FrmDeliveryProgress_StopClick(object sender, EventArgs e)
        {
		    Trace.LogEnter("DeliveryController", "FrmDeliveryProgress_StopClick");
            if (IsDeliveryRunning)
                requestStop();
        }

        /// <summary>
        /// Turns the auto-send timer on or off from user settings. It stays off when the settings
        /// controller is missing, when auto-send is disabled, or when the interval is zero minutes.
        /// Otherwise the minutes become milliseconds: 5 minutes gives 5 * 60 * 1000 = 300000.
        /// innerStart stops the timer whenever a pass starts, and the thread-stopped handler calls
        /// this method again to re-arm it.
        /// </summary>
        private void setDeliveryTimer()
        {
		    Trace.LogEnter("DeliveryController", "setDeliveryTimer");
            bool _enable =
                (UserSettings.UserSettController.I != null
                    && UserSettings.UserSettController.QuickAccess.WL_AutoSendEnabled);

            if (!_enable)
            {
                m_timDelivery.Stop();
                return;
            }

            int _delay = UserSettings.UserSettController.I.getIntItem(SettingIDs.WL_AutoSendMinutes).IntValue;

            _delay = _delay * 60 * 1000; //in msec...
            if (_delay == 0)
            {
                m_timDelivery.Stop();
                return;
            }

            // When the timer is already running with the same interval, it is left alone so its
            // current count goes on. When the interval changed, it is stopped first, and setting
            // Enabled below starts the count again from zero.
            if (m_timDelivery.Enabled)
            {
                if (m_timDelivery.Interval != _delay)
                {
                    m_timDelivery.Stop();
                    m_timDelivery.Interval = _delay;
                }
            }
            else
            {
                m_timDelivery.Interval = _delay;
            }

            // _enable can only be true here, because every false case returned earlier.
            m_timDelivery.Enabled = _enable;
        }

        /// <summary>
        /// Runs on a timer thread. A pass starts only while the Send Now functionality is enabled,
        /// which enableDeliverySendNowIfPossible keeps in step with profile availability.
        /// </summary>
        private void onDeliveryTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
		    Trace.LogEnter("DeliveryController", "onDeliveryTimerElapsed");
            if (FunctionalityController.isFunctionalityEnabled(FunctionalityID.MNU_FILE_SEND_NOW))
                startByTimer();
        }

        /// <summary>
        /// Applies setting changes at once: it re-reads the folder paths, updates the Send Now
        /// state and resets the auto-send interval.
        /// </summary>
        private void onUserSettingsChanged(UserSettings.UserSettingsChangedEventArgs e)
        {
		    Trace.LogEnter("DeliveryController", "onUserSettingsChanged");
            //handles changes on fly...
            //set delivery paths...
            UpdateDeliveryFolderPaths();

            enableDeliverySendNowIfPossible();

            setDeliveryTimer();
        }

        /// <summary>
        /// Creates the performer and wires all five of its events. Every one of them is raised from
        /// the delivery thread, so the handlers must not assume they run on the UI thread.
        /// </summary>
        private void initDeliveryPerformer()
        {
		    Trace.LogEnter("DeliveryController", "initDeliveryPerformer");
            m_delPerformer = new DeliveryPerformer();
            m_delPerformer.DeliveryThreadStopped +=
                  new EventHandler(
                   m_delPerformer_DeliveryThreadStopped);
            m_delPerformer.DeliveryProgressItemPrepared +=
                new DelDeliveryProgressItemPrepared(
                 m_delPerformer_DeliveryProgressItemPrepared);
            m_delPerformer.DeliveryProgressItemUpdated +=
                new DelDeliveryProgressItemUpdated(
                 m_delPerformer_DeliveryProgressItemUpdated);
            m_delPerformer.DeliveryInitSuccessful +=
                  new EventHandler(
                   m_delPerformer_DeliveryInitSuccessful);
            m_delPerformer.DeliveryRoutingStarted +=
                  new EventHandler(
                   m_delPerformer_DeliveryRoutingStarted);

        }

        #endregion

        #region "deinitialize and destruct"

        /// <summary>
        /// Also runs from the finalizer and from failed initialization, so each step copes with
        /// state that was never set up: null checks guard the timer and form, and empty catches
        /// guard the event removals and the form's Close and Dispose. The receiving folder is
        /// deleted together with its contents before the paths are cleared, so a later
        /// makeReceivingFolder picks a new one.
        /// </summary>
        private void deinitializeInstance()
        {
		    Trace.LogEnter("DeliveryController", "deinitializeInstance");
            DirectoryHelper.deleteDirectorySafe(m_sReceivingPath, true);

            m_sReceivingPath = "";
            m_sInbox = "";
            m_sOutbox = "";
            m_sSentItems = "";

            if (m_timDelivery != null)
            {
                m_timDelivery.Stop();
                m_timDelivery.Elapsed -= new System.Timers.ElapsedEventHandler(onDeliveryTimerElapsed);
            }

            try
            {
                UserSettController.UserSettingsChanged -= 
                    new DelUserSettingsChanged(onUserSettingsChanged);
            }
            catch
            {
            }

            try
            {
                if (m_frmPrg != null)
                    m_frmPrg.StopClick -= new EventHandler(FrmDeliveryProgress_StopClick);
            }
            catch
            {
            }

            try
            {
                if (m_frmPrg != null)
                    m_frmPrg.Close();
            }
            catch
            {
            }
            try
            {
                if (m_frmPrg != null)
                    m_frmPrg.Dispose();
            }
            catch
            {
            }

            // Dropping m_objDel is what makes IsDeliverySubsystemAvailable, and every availability
            // property built on it, report false from now on.
            if (m_objDel != null)
            {
                m_objDel = null;
            }
        }

        /// <summary>
        /// Finalizers run on the finalizer thread, so any exception from teardown is swallowed here
        /// rather than allowed to escape.
        /// </summary>
        ~DeliveryController()
        {
            try
            {
                deinitializeInstance();
            }
            catch
            { }
        }
        #endregion
        #region "public properties..."

        /// <summary>
        /// These private path accessors are read by the nested DeliveryPerformer through
        /// DeliveryController.I when it initializes its own Delivery object.
        /// </summary>
        private string ReceivingPath
        {
            get { return m_sReceivingPath; }
        }

        private string InboxPath
        {
            get { return m_sInbox; }
        }

        private string OutboxPath
        {
            get { return m_sOutbox; }
        }

        private string SentItemsPath
        {
            get { return m_sSentItems; }
        }

        /// <summary>
        /// True only when an instance exists and its Delivery object was created, that is,
        /// initialization did not fail.
        /// </summary>
        internal static bool IsDeliverySubsystemAvailable
        {
            get
            {
                return (m_I != null && m_I.m_objDel != null);
            }
        }

        /// <summary>
        /// any email or ftp transfer is possible
        /// </summary>
        internal static bool IsDeliveryTransferPossible
        {
            get
            {
                // Requires an active e-mail or FTP profile plus a performer. It does not look at
                // the manual-enable flags or at quick send.
                return
                        ((IsAnyEmailAvailable || IsAnyFTPAvailable) && I.m_delPerformer != null);
            }
        }

        /// <summary>
        /// email transfer is possible, independently on ManDel_EMailEnabled
        /// </summary>
        internal static bool IsAnyEmailAvailable
        {
            get
            {
                // Checks only that the manual active e-mail profile resolves.
                // Del_EmailUseQuickSend and ManDel_EMailEnabled play no part here.
                return (IsDeliverySubsystemAvailable && I.getManDelActiveEmailProfile() != null);
            }
        }

        /// <summary>
        /// email transfer is possible for emails sent from (manual) menu (ManDel_EMailEnabled)
        /// </summary>
        internal static bool IsManDelEmailAvailable
        {
            get
            {
                // Quick send counts as a way to mail even without a profile, because the manual
                // send paths can then go through the default mail program.
                return (IsDeliverySubsystemAvailable && UserSettController.QuickAccess.ManDel_EMailEnabled
                    && (I.getManDelActiveEmailProfile() != null
                    || UserSettController.QuickAccess.Del_EmailUseQuickSend));
            }
        }

        /// <summary>
        /// email transfer is possible for emails sent after dictation is finished (Dict_SendByMailWhenDictFinished)
        /// </summary>
        internal static bool IsDictFinishDelEmailAvailable
        {
            get
            {
                // Checks the manual active profile (ManDel_ActiveMailProfileID). The
                // dictation-finished send path itself looks up
                // Dict_ActiveMailProfileIDWhenDictFinished.
                return (IsDeliverySubsystemAvailable && UserSettController.QuickAccess.Dict_SendByMailWhenDictFinished
                    && (I.getManDelActiveEmailProfile() != null
                    || UserSettController.QuickAccess.Del_EmailUseQuickSend));
            }
        }

        /// <summary>
        /// FTP transfer is possible, independently on ManDel_FTPEnabled
        /// </summary>
        internal static bool IsAnyFTPAvailable
        {
            get
            {
                // The FTP profile comes from WL_FTPActiveProfileID, the one FTP profile setting
                // every FTP path in this class uses.
                return (IsDeliverySubsystemAvailable && I.getManDelActiveFTPProfile() != null);
            }
        }

        /// <summary>
        /// FTP transfer is possible for dictations sent from (manual) menu (ManDel_FTPEnabled)
        /// </summary>
        internal static bool IsManDelFTPAvailable
        {
            get
            {
                return (IsDeliverySubsystemAvailable && UserSettController.QuickAccess.ManDel_FTPEnabled
                    && I.getManDelActiveFTPProfile() != null);
            }
        }

        /// <summary>
        /// FTP transfer is possible for dictations sent after dictation is finished (Dict_SendByFTPWhenDictFinished)
        /// </summary>
        internal static bool IsDictFinishDelFTPAvailable
        {
            get
            {
                return (IsDeliverySubsystemAvailable && UserSettController.QuickAccess.Dict_SendByFTPWhenDictFinished
                    && I.getManDelActiveFTPProfile() != null);
            }
        }

        /// <summary>
        /// Reads the performer's running flag under its lock. It is false when there is no
        /// performer.
        /// </summary>
        internal bool IsDeliveryRunning
        {
            get
            {
                return (m_delPerformer != null && m_delPerformer.DeliveryRunning);
            }
        }

        /// <summary>
        /// Returns IntPtr.Zero unless the form exists, is not disposed and is visible. An exception
        /// while reading Handle also gives IntPtr.Zero.
        /// </summary>
        internal IntPtr ProgressWindowHandle
        {
            get
            {
                IntPtr _retval = IntPtr.Zero;
                if (m_frmPrg != null && !m_frmPrg.IsDisposed && m_frmPrg.Visible)
                {
                    try
                    {
                        _retval = m_frmPrg.Handle;
                    }
                    catch
                    {
                    }
                }
                return _retval;
            }
        }

        #endregion

        #region "delivery profile methods ..."

        /// <summary>
        /// Profile used for e-mailing dictations after a device download. The batch mail path falls
        /// back to the manual profile when this one does not resolve.
        /// </summary>
        private EMailProfileBase getDPMDownloadDelActiveEmailProfile()
        {
		    Trace.LogEnter("DeliveryController", "getDPMDownloadDelActiveEmailProfile");
            return getActiveProfile(SettingIDs.DPM_ActiveMailProfileIDAfterDownload,
                SettingIDs.WL_EMailProfiles) as EMailProfileBase;
        }

        private EMailProfileBase getDictFinishDelActiveEmailProfile()
        {
		    Trace.LogEnter("DeliveryController", "getDictFinishDelActiveEmailProfile");
            return getActiveProfile(SettingIDs.Dict_ActiveMailProfileIDWhenDictFinished,
                SettingIDs.WL_EMailProfiles) as EMailProfileBase;
        }

        /// <summary>
        /// Download-time FTP uses the same profile as manual FTP, through the single
        /// WL_FTPActiveProfileID setting.
        /// </summary>
        private FTPProfile getDPMDownloadDelActiveFTPProfile()
        {
		    Trace.LogEnter("DeliveryController", "getDPMDownloadDelActiveFTPProfile");
            return getManDelActiveFTPProfile();
        }

        /// <summary>
        /// Same as above: dictation-finished FTP shares the manual FTP profile.
        /// </summary>
        private FTPProfile getDictFinishDelActiveFTPProfile()
        {
		    Trace.LogEnter("DeliveryController", "getDictFinishDelActiveFTPProfile");
            return getManDelActiveFTPProfile();
        }

        private EMailProfileBase getManDelActiveEmailProfile()
        {
		    Trace.LogEnter("DeliveryController", "getManDelActiveEmailProfile");
            return getActiveProfile(SettingIDs.ManDel_ActiveMailProfileID,
                SettingIDs.WL_EMailProfiles) as EMailProfileBase;
        }

        private FTPProfile getManDelActiveFTPProfile()
        {
		    Trace.LogEnter("DeliveryController", "getManDelActiveFTPProfile");
            return getActiveProfile(SettingIDs.WL_FTPActiveProfileID,
                SettingIDs.WL_FTPProfiles) as FTPProfile;
        }

        /// <summary>
        /// Resolves a profile in two steps: the active ID from one setting, then that ID in a
        /// profile collection from another. It returns null when the settings controller is
        /// missing, when reading the ID throws, when the ID is empty, when the collection is
        /// missing or lacks the ID, or when the entry is not a DeliveryProfileBase.
        /// </summary>
        private DeliveryProfileBase getActiveProfile(SettingID activeProfileSettID,
                                        SettingID profileCollSettID)
        {
		    Trace.LogEnter("DeliveryController", "getActiveProfile");
            string _aktivProfile_id = "";

            try
            {
                _aktivProfile_id =
                    UserSettController.I?.getStringItem(activeProfileSettID)?.Value;
            }
            catch
            {
            }

            if (string.IsNullOrEmpty(_aktivProfile_id))
                return null;

            // UserSettController.I is not null-checked here because a non-empty ID could only have
            // been read through it.
            ProfileCollection _coll =
                    UserSettController.I.getProfileColl(profileCollSettID);

            if (_coll != null && _coll.Exists(_aktivProfile_id))
                return _coll[_aktivProfile_id] as DeliveryProfileBase;

            return null;

        }
        #endregion

        #region delivery methods and tools

        /// <summary>
        /// Shorthand that always shows errors to the user instead of throwing.
        /// </summary>
        internal bool dictFinishEMailDeliverDictationIfConfigured(string sDictFileSpec)
        {
		    Trace.LogEnter("DeliveryController", "dictFinishEMailDeliverDictationIfConfigured", "{0}", sDictFileSpec);
            return dictFinishEMailDeliverDictationIfConfigured(sDictFileSpec, true);
        }

        /// <summary>
        /// Does nothing and returns false unless dictation-finished mailing is enabled. Quick send
        /// comes first and bypasses profiles entirely. Otherwise the profile's plugin receives the
        /// profile's special settings before the dictation is queued with the dictation-finished
        /// mail contents and dialog flag. With bHandleError an exception is shown and false is
        /// returned; without it the exception is rethrown.
        /// </summary>
        internal bool dictFinishEMailDeliverDictationIfConfigured(string sDictFileSpec,
                                                                  bool bHandleError)
        {
		    Trace.LogEnter("DeliveryController", "dictFinishEMailDeliverDictationIfConfigured", "{0}, {1}", sDictFileSpec, bHandleError);
            Trace.Log("start dictFinishEMailDeliverDictationIfConfigured");
            string _dlvrPluginID = "";
            try
            {

                if (UserSettController.QuickAccess.Dict_SendByMailWhenDictFinished)
                {
                    if (UserSettController.QuickAccess.Del_EmailUseQuickSend)
                    {
                        return quickSendDictationsWithDefaultProgram(sDictFileSpec,
                            UserSettController.QuickAccess.Dict_MailContentsXMLWhenDictFinished);
                    }

                    EMailProfileBase _activeMailProfile = getDictFinishDelActiveEmailProfile();
                    if (_activeMailProfile == null)
                    {
                        Trace.Log("dictFinishEMailDeliverDictationIfConfigured: No active e-mail profile");
                        return false;
                    }
                    _dlvrPluginID = DeliveryUIHelper.I.getPluginIDFromProfile(_activeMailProfile);
                    m_objDel.ApplyXMLSettingsString(_dlvrPluginID, _activeMailProfile.SpecialSettingString);
                    return queueDictation(sDictFileSpec, _dlvrPluginID,
                        UserSettController.QuickAccess.Dict_MailContentsXMLWhenDictFinished,
                        UserSettController.QuickAccess.Dict_AlwaysDisplayMailDialogWhenDictFinished);
                }
                else
                    Trace.Log("dictFinishEMailDeliverDictationIfConfigured: E-mail is not enabled");
            }
            catch (Exception ex)
            {
                // A shown error falls through to the final return false. Only the rethrow path
                // lets the caller see the exception.
                if (bHandleError)
                    ErrorHelper.ShowErrorMessage(ex);
                else
                    throw;
            }
            return false;
        }

        /// <summary>
        /// Returns the file specs queued by either transfer. Null or empty input returns an empty
        /// collection. E-mail runs first; FTP results already present are skipped, so each file
        /// appears once: e-mail [a, b] plus FTP [b, c] gives [a, b, c].
        /// </summary>
        internal StringCollection batchDeliverDPMDownloadedDictationsIfConfigured(
                    DpmDownloadItem[] dpmDownloadItems, bool bDoEmail, bool bDoFTP)
        {
            Trace.LogEnter("DeliveryController", "batchDeliverDPMDownloadedDictationsIfConfigured", "{0}, {1}", bDoEmail, bDoFTP);
            var _retval = new StringCollection();
            if (dpmDownloadItems == null || dpmDownloadItems.Length == 0)
                return _retval;

            //liefern digitate zu email
            if (bDoEmail)
                _retval.AddRange(batchDeliverDPMDownloadedDictationsViaEmail(dpmDownloadItems));

            //liefern digitate zu ftp
            if (bDoFTP)
            {
                var _resultAddress = batchDeliverDPMDownloadedDictationsViaFtp(dpmDownloadItems)
                                        .Where(dict => !_retval.Contains(dict)).ToArray();
                _retval.AddRange(_resultAddress);
            }
            return _retval;
        }

        /// <summary>
        /// prepares email parameters (from profile, from dpm), and delivers mails via batch delivery
        /// </summary>
        /// <returns>returns list of filespecs of successfully queued delivery items</returns>
        private string[] batchDeliverDPMDownloadedDictationsViaEmail(DpmDownloadItem[] dpmDownloadItems)
        {
            Trace.LogEnter("DeliveryController", "batchDeliverDPMDownloadedDictationsViaEmail");
            var _retval = new List<string>();

            // erstellt file liste für email
            var _mailDictItemPaths = new List<string>();
            
            // Selects items whose delivery type has the Email bit set, combined bits included. As
            // a legacy case it also selects items with type None when DPM_SendByMailAfterDownload
            // is on.
            foreach (var item in dpmDownloadItems)
            {             
                if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.Email) == enDPMDownloadDeliveryType.Email)
                {
                    _mailDictItemPaths.Add(item.DownloadedFilePath);
                }
                else if (item.DPMDownloadDeliveryType == enDPMDownloadDeliveryType.None
                    && UserSettController.QuickAccess.DPM_SendByMailAfterDownload)
                {
                    // for legacy behavior
                    _mailDictItemPaths.Add(item.DownloadedFilePath);
                }
            }

            string[] _mailDictItemPathList = _mailDictItemPaths.ToArray();
            // With nothing selected, no profile lookup happens and an empty array is returned.
            var _sendMails = _mailDictItemPathList.Length != 0;

            //if no need for email sent return empty
            if (!_sendMails)
                return _retval.ToArray();

            //get some vars for reuse
            var _pluginID = "";
            bool _forceMailDialog = false;

            // The DPM-specific profile is used when DPM mailing is configured. If it does not
            // resolve, _useDpmSettings is switched off, so the profile, the mail contents and the
            // dialog flag below all come from the manual settings together.
            bool _useDpmSettings = UserSettController.QuickAccess.DPM_SendByMailAfterDownload;
            EMailProfileBase _eMailProfile = (_useDpmSettings)
                                                ? getDPMDownloadDelActiveEmailProfile()
                                                 : getManDelActiveEmailProfile();

            if (_useDpmSettings && _eMailProfile == null)
            {
                //if user desires to have separate configuration for DPM, but it isn't specified,
                //then use manual delivery setting also for DPM automatic delivery
                _useDpmSettings = false;
                _eMailProfile = getManDelActiveEmailProfile();
            }

            var _preConfEmailContents = _useDpmSettings
                            ? UserSettController.QuickAccess.DPM_MailContentsXMLAfterDownload
                            : UserSettController.QuickAccess.ManDel_MailContentsXML;

            //email dlvr is poss. EITHER if there is active profile, OR quicksend is configured...
            if (_eMailProfile == null && !UserSettController.QuickAccess.Del_EmailUseQuickSend)
            {
                _sendMails = false;
            }
            else
            {
                if (UserSettController.QuickAccess.Del_EmailUseQuickSend)
                {
                    // Quick send mails all selected files in one call and is done, so _sendMails
                    // is cleared to skip the batch below. Success reports every file as queued;
                    // failure reports none.
                    _sendMails = false;

                    if (quickSendDictationsWithDefaultProgram(_mailDictItemPathList,
                        _preConfEmailContents))
                        _retval.AddRange(_mailDictItemPathList);
                }
                else
                {
                    _pluginID = DeliveryUIHelper.I.getPluginIDFromProfile(_eMailProfile);

                    // An empty plugin ID for the profile means no batch is started.
                    _sendMails = (_pluginID != "");

                    if (_sendMails)
                    {
                        _forceMailDialog =
                            (_useDpmSettings)
                                    ? UserSettController.QuickAccess.DPM_AlwaysDisplayMailDialogAfterDownload
                                    : UserSettController.QuickAccess.ManDel_AlwaysDisplayMailDialog;
                    }

                }
            }

            //if we don't have to send ANY mails, return result
            if (!_sendMails)
                return _retval.ToArray();

            // zum versenden der e-mail bekommt mman den aktiv eingestellten plugin
            // soweit eingestellt
            m_objDel.ApplyXMLSettingsString(_pluginID, _eMailProfile.SpecialSettingString);

            // Applying the profile's special settings to the plugin first makes the batch queue
            // with that configuration. The batch then e-mails only, with FTP off.
            return startBatchDelivery(_mailDictItemPathList, true, _pluginID,
                    _forceMailDialog, _preConfEmailContents, false,
                    WLStrings.MESSAGE_TITLE_DELIVERY_GENERIC);
        }

        /// <summary>
        /// Selects items that are neither for speech recognition (SR bit clear) nor any kind of TS,
        /// and only while DPM_SendByFTPAfterDownload is on. When that setting is off the list stays
        /// empty and an empty array is returned at once.
        /// </summary>
        private string[] batchDeliverDPMDownloadedDictationsViaFtp(DpmDownloadItem[] dpmDownloadItems)
        {
            Trace.LogEnter("DeliveryController", "batchDeliverDPMDownloadedDictationsViaFtp");

            var _retval = new List<string>();
            // erstellt file liste für ftp
            var _ftpDictItemPaths = new List<string>();
            foreach (var item in dpmDownloadItems)
            {
                // _ftpDictItemPaths only contains files not meant for SR or TS
                if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SR) == 0
                    && !item.DPMDownloadDeliveryType.IsAnyKindOfTS()
                    && UserSettController.QuickAccess.DPM_SendByFTPAfterDownload)
                {
                    _ftpDictItemPaths.Add(item.DownloadedFilePath);
                }
            }

            var _ftpDictItemPathList = _ftpDictItemPaths.ToArray();
            //if there are no ftp paths to deliver, just return
            if (_ftpDictItemPathList.Length == 0)
                return _retval.ToArray();

            // Past the empty-list return, _doFtp is always true, so the DPM FTP getter is the one
            // called, and it reads the same setting as the manual one.
            bool _doFtp = UserSettController.QuickAccess.DPM_SendByFTPAfterDownload;
            FTPProfile _ftpProfile = (_doFtp) ? getDPMDownloadDelActiveFTPProfile() :
                                                getManDelActiveFTPProfile();

            if (_doFtp && _ftpProfile == null)
                _ftpProfile = getManDelActiveFTPProfile();

            // The worker queues FTP through getManDelActiveFTPProfile itself. This call only
            // decides whether FTP runs at all: with no profile, the batch runs with neither
            // transfer enabled, queues nothing and returns an empty array.
            return startBatchDelivery(_ftpDictItemPathList, false, string.Empty,
                     false, string.Empty, _ftpProfile != null,
                     WLStrings.MESSAGE_TITLE_DELIVERY_GENERIC);
        }

        /// <summary>
        /// Hands the files to doBatchDeliveryInThread on a thread-pool thread and blocks the caller
        /// in a modal progress window owned by the main form. The window's modal message loop lets
        /// the worker's Invoke calls (the mail wizard in invokedApplySettingsAndCreateXML) run on
        /// the UI thread while the caller waits. The queued files are read only after ShowDialog
        /// returns.
        /// </summary>
        private string[] startBatchDelivery(string[] arrFileSpecs, bool bDoEmail, string sEmailPluginID,
                bool bAlwaysDispEmailDialog, string sPreConfEmailContents, bool bDoFtp, string sProgressDialogText)
        {
		    Trace.LogEnter("DeliveryController", "startBatchDelivery", "{0}, {1}, {2}, {3}, {4}, {5}",
                bDoEmail, sEmailPluginID, bAlwaysDispEmailDialog, sPreConfEmailContents, bDoFtp, sProgressDialogText);

            DeliveryThreadParam _deliveryParam = new DeliveryThreadParam();
            _deliveryParam.RunInNewThread = true;
            _deliveryParam.DoEMail = bDoEmail;
            _deliveryParam.EmailPluginID = sEmailPluginID;
            _deliveryParam.PreConfEmailContents = sPreConfEmailContents;
            _deliveryParam.AlwaysDispEmailDialog = bAlwaysDispEmailDialog;
            _deliveryParam.DoFTP = bDoFtp;
            _deliveryParam.FileSpecs = arrFileSpecs;

            //queue the deliveries
            using (FrmProgressWindow _progressWnd = new FrmProgressWindow())
            {
                _progressWnd.Text = sProgressDialogText;
                // The progress window is the callback object, which the worker uses for progress,
                // abort checks and the final End.
                _deliveryParam.CallbackObject = _progressWnd;
                //start batch delivery je nachdem gewaehlte methode email oder ftp
                ThreadPool.QueueUserWorkItem(doBatchDeliveryInThread, _deliveryParam);
                //show progress
                _progressWnd.ShowDialog(WorklistMainClass.I.MainForm);
            }

            string[] _retval = new string[_deliveryParam.SuccessfullyQueuedFiles.Count];
            _deliveryParam.SuccessfullyQueuedFiles.CopyTo(_retval, 0);
            return _retval;
        }

        /// <summary>
        /// Queues each file in order on a pool thread, stopping when the progress window reports an
        /// abort or when any file throws. The files after a failing one are not tried. Progress
        /// starts at Begin(0, n) and advances by one per file. End is called in finally, so the
        /// window is told the run finished even after an error.
        /// </summary>
        private void doBatchDeliveryInThread(object threadParam)
        {
		    Trace.LogEnter("DeliveryController", "doBatchDeliveryInThread");
            DeliveryThreadParam _param = threadParam as DeliveryThreadParam;

            bool _runInNewThread = _param.RunInNewThread;

            bool _errorHappenedInMail = false;
            string[] _filesToDeliver = _param.FileSpecs;

            if (_runInNewThread && (_filesToDeliver.Length > 0))
                _param.ProgressCallback.Begin(0, _filesToDeliver.Length);
            

            try
            {
                bool _successfullyQueued = false;
                // _successfullyQueued is reset for every file, so a success carries over to no
                // other file.
                for (int i = 0; i < _filesToDeliver.Length; i++)
                {
                    _successfullyQueued = false;
                    var _dictationFile = _filesToDeliver[i];

                    if ((_runInNewThread) && (_param.ProgressCallback.IsAborting))
                    {
                        break;
                    }

                    try
                    {
                        if (_runInNewThread && !_param.ProgressCallback.IsAborting)
                        {
                            _param.ProgressCallback.SetProgressLabel(
                                    DirectoryHelper.getFileName(_dictationFile));
                        }

                        //start the operation
                        if (_param.DoEMail)
                        {
                            // Goes through the static DeliveryController.I, not this instance,
                            // because the method runs on a worker thread.
                            _successfullyQueued = DeliveryController.I.queueDictation(_dictationFile,
                                                            _param.EmailPluginID,
                                                            _param.PreConfEmailContents,
                                                            _param.AlwaysDispEmailDialog);
                        }
                        // FTP uses the manual FTP profile, read again for every file. When both
                        // transfers are on, the FTP result overwrites the e-mail result, so the
                        // file counts as queued only if FTP succeeded.
                        if (_param.DoFTP)
                        {
                            _successfullyQueued = DeliveryController.I.queueDictationToFTP(
                                                                        _dictationFile,
                                                                        getManDelActiveFTPProfile());
                        }
                        if (_successfullyQueued)
                            _param.SuccessfullyQueuedFiles.Add(_dictationFile);
                    }
                    catch (Exception ex)
                    {
                        // Set for any exception, FTP ones included, despite the name. It ends the
                        // whole loop after the current file.
                        _errorHappenedInMail = true;
                        Trace.LogError(ex);
                    }

                    //Stop on error
                    if (_errorHappenedInMail)
                    {
                        break;
                    }

                    if (_runInNewThread && !_param.ProgressCallback.IsAborting)
                    {
                        _param.ProgressCallback.Increment(1);
                    }

                    if (_runInNewThread && _param.ProgressCallback.IsAborting)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only by exceptions outside the per-file try, such as those from the
                // progress callback calls.
                ErrorHelper.ShowErrorMessage(ex);
            }
            finally
            {
                if (_runInNewThread)
                    _param.BeginEndCallback.End();
            }
        }

        /// <summary>
        /// Shorthand that always shows errors to the user instead of throwing.
        /// </summary>
        internal bool dictFinishFTPDeliverDictationIfConfigured(string sDictFileSpec)
        {
		    Trace.LogEnter("DeliveryController", "dictFinishFTPDeliverDictationIfConfigured", "{0}", sDictFileSpec);
            return dictFinishFTPDeliverDictationIfConfigured(sDictFileSpec, true);
        }

        /// <summary>
        /// Queues the dictation to FTP only when dictation-finished FTP is enabled and an FTP
        /// profile resolves. Otherwise it logs and returns false. Errors are shown or rethrown
        /// according to bHandleError, as in the e-mail variant.
        /// </summary>
        internal bool dictFinishFTPDeliverDictationIfConfigured(string sDictFileSpec, bool bHandleError)
        {
		    Trace.LogEnter("DeliveryController", "dictFinishFTPDeliverDictationIfConfigured", "{0}, {1}", sDictFileSpec, bHandleError);
            Trace.Log("start manualFTPDeliverDictationIfConfigured");
            try
            {
                if (UserSettController.QuickAccess.Dict_SendByFTPWhenDictFinished)
                {
                    FTPProfile _activeFTPProfile = getDictFinishDelActiveFTPProfile();
                    if (_activeFTPProfile == null)
                    {
                        Trace.Log("dictFinishFTPDeliverDictationIfConfigured: No active FTP profile");
                        return false;
                    }
                    return queueDictationToFTP(sDictFileSpec, _activeFTPProfile);
                }
                else
                    Trace.Log("dictFinishFTPDeliverDictationIfConfigured: FTP is not enabled");
            }
            catch (Exception ex)
            {
                if (bHandleError)
                    ErrorHelper.ShowErrorMessage(ex);
                else
                    throw;
            }
            return false;

        }

        /// <summary>
        /// Mails a notification for a dictation's XML file to the given addresses. Quick send comes
        /// first. Otherwise the manual profile's plugin is used, and without an active profile
        /// nothing happens. ManDel_EMailEnabled is not checked here.
        /// </summary>
        internal void manualEMailTranscriptionistNotificationsIfConfigured(string sDictXMLSpec,
            string[] arrToAddresses, bool bForceAttachmentsDialog)
        {
		    Trace.LogEnter("DeliveryController", "manualEMailTranscriptionistNotificationsIfConfigured", "{0}, {1}", sDictXMLSpec, bForceAttachmentsDialog);
            Trace.Log("start manualEMailTranscriptionistNotificationsIfConfigured");

            if (UserSettController.QuickAccess.Del_EmailUseQuickSend)
            {
                quickSendNotificationWithDefaultProgram(sDictXMLSpec, arrToAddresses);
                return;
            }

            string _dlvrPluginID = "";

            EMailProfileBase _activeMailProfile = getManDelActiveEmailProfile();
            if (_activeMailProfile == null)
            {
                Trace.Log("manualEMailTranscriptionistNotificationsIfConfigured: No active e-mail profile");
                return;
            }
            _dlvrPluginID = DeliveryUIHelper.I.getPluginIDFromProfile(_activeMailProfile);

            queueNotification(sDictXMLSpec, _dlvrPluginID, arrToAddresses, bForceAttachmentsDialog);
        }

        /// <summary>
        /// Implicit parameters are mail recipients and message body template
        /// resource; implicit file parameters are attachments file specification
        /// and subject.
        /// </summary>
        /// <param name="content">message body content</param>
        internal bool QuickSendDictationContentWithDefaultProgram(string content)
        {
		    // Sends text content through the default mail program, with the manual mail-contents
		    // XML supplying recipients and template.
		    Trace.LogEnter("DeliveryController", "QuickSendDictationContentWithDefaultProgram");
            var mailSettingsXml = UserSettController.QuickAccess.ManDel_MailContentsXML;
            return m_objDel.QuickSendDictationContentWithDefaultProgram(content, mailSettingsXml);
        }

        /// <summary>
        /// Implicit parameters are mail recipients and message body template
        /// resource; file specified is attachment and file name is subject.
        /// </summary>
        internal bool QuickSendDictationDocumentWithDefaultProgram(string filePath)
        {
		    // Same as above, with the file as the attachment.
		    Trace.LogEnter("DeliveryController", "QuickSendDictationDocumentWithDefaultProgram", "{0}", filePath);
            var mailSettingsXml = UserSettController.QuickAccess.ManDel_MailContentsXML;
            return m_objDel.QuickSendDictationDocumentWithDefaultProgram(filePath, mailSettingsXml);
        }

        /// <summary>
        /// Sends a notification for a dictation in the email application specified
        /// in the .NET mail settings. Specifically sets the quickSendmail setting
        /// parameter, which overrides every other mail settings.
        /// </summary>
        /// <param name="sXmlFileSpec">The dictation notification for.</param>
        /// <param name="recipients">Recipients to notify.</param>
        /// <returns></returns>
        internal bool quickSendNotificationWithDefaultProgram(string sXmlFileSpec, string[] recipients)
        {
		    // The XML spec goes out as the only file, with an empty string as the second argument.
		    Trace.LogEnter("DeliveryController", "quickSendNotificationWithDefaultProgram", "{0}", sXmlFileSpec);
            return m_objDel.QuickSendNotification(new string[] { sXmlFileSpec }, "", recipients);
        }

        /// <summary>
        /// Wraps one dictation spec into an array for the batch overload.
        /// </summary>
        internal bool quickSendDictationsWithDefaultProgram(string sDictFileSpecs, string mailSettingsXml)
        {
		    Trace.LogEnter("DeliveryController", "quickSendDictationsWithDefaultProgram", "{0}, {1}", sDictFileSpecs, mailSettingsXml);
            return quickSendDictationsWithDefaultProgram(new string[] { sDictFileSpecs },
                mailSettingsXml);
        }

        /// <summary>
        /// Collects every file belonging to each dictation as an attachment, plus a "; "-separated
        /// list of the dictation file names for the message. Nothing is sent, and false is
        /// returned, when no attachment is found at all.
        /// </summary>
        internal bool quickSendDictationsWithDefaultProgram(string[] sDictFileSpecs, string mailSettingsXml)
        {
		    Trace.LogEnter("DeliveryController", "quickSendDictationsWithDefaultProgram", "{0}", mailSettingsXml);
            var attachments = new ArrayList();
            string[] dictFiles = null;
            var dictationNames = "";
            foreach (var dictSpec in sDictFileSpecs)
            {
                var dictationDir = Path.GetDirectoryName(dictSpec);
                DictContWrapper.DictFileMan.GetDictationFiles(ref dictFiles, dictSpec);
                // If none of the dictation's files ends in .xml (compared in lower case), its
                // properties are saved and the file list is read again, so the properties file is
                // attached as well.
                if (dictFiles.Where(dictFile => dictFile.ToLower().EndsWith(".xml")).Count() == 0)
                {
                    // force all dictation props to be saved (some have been modified and not saved -
                    // but they are selected for mailing ! )
                    DictContWrapper.getDictationPropertyObject(dictSpec).SaveDictationProperties();
                    // update file names
                    DictContWrapper.DictFileMan.GetDictationFiles(ref dictFiles, dictSpec);
                }

                foreach (var dictFile in dictFiles)
                {
                    // GetDictationFiles yields names that are joined here with the dictation's own
                    // directory.
                    attachments.Add(Path.Combine(dictationDir, dictFile));
                }
                StringHelper.addPostfixIfNotEmpty(ref dictationNames, "; ");
                dictationNames += Path.GetFileName(dictSpec);
            }

            return attachments.Count > 0
                && m_objDel.QuickSend((string[])attachments.ToArray(typeof(string)), mailSettingsXml,
                dictationNames,
                Zentevik.GALNENIA.SpeechExec.Delivery.Templates.enMsgTypes.EMail
            );             
        }

        /// <summary>
        /// Queues a manual e-mail send when manual e-mail is enabled and a profile resolves, and
        /// returns false otherwise. There is no try/catch here, so exceptions from queueDictation
        /// (a missing file, for instance) reach the caller.
        /// </summary>
        internal bool manualEMailDeliverDictationIfConfigured(string sDictFileSpec)
        {
		    Trace.LogEnter("DeliveryController", "manualEMailDeliverDictationIfConfigured", "{0}", sDictFileSpec);
            Trace.Log("start manualEMailDeliverDictationIfConfigured");
            string _dlvrPluginID = "";
            
            if (UserSettController.QuickAccess.ManDel_EMailEnabled)
            {
                EMailProfileBase _activeMailProfile = getManDelActiveEmailProfile();
                if (_activeMailProfile == null)
                {
                    Trace.Log("manualEMailDeliverDictationIfConfigured: No active e-mail profile");
                    return false;
                }
                _dlvrPluginID = DeliveryUIHelper.I.getPluginIDFromProfile(_activeMailProfile);
                // Looks the same profile up again and applies its special settings to that
                // profile's plugin before the dictation is queued.
                applyEMailConfiguration(m_objDel);
                return queueDictation(sDictFileSpec, _dlvrPluginID, 
                    UserSettController.QuickAccess.ManDel_MailContentsXML,
                    UserSettController.QuickAccess.ManDel_AlwaysDisplayMailDialog);
            }
            else
                Trace.Log("manualEMailDeliverDictationIfConfigured: E-mail is not enabled");
            return false;
        }

        /// <summary>
        /// Manual FTP counterpart: it needs ManDel_FTPEnabled and the FTP profile, and returns
        /// false otherwise.
        /// </summary>
        internal bool manualFTPDeliverDictationIfConfigured(string sDictFileSpec)
        {
		    Trace.LogEnter("DeliveryController", "manualFTPDeliverDictationIfConfigured", "{0}", sDictFileSpec);
            Trace.Log("start manualFTPDeliverDictationIfConfigured");
            if (UserSettController.QuickAccess.ManDel_FTPEnabled)
            {
                FTPProfile _activeFTPProfile = getManDelActiveFTPProfile();
                if (_activeFTPProfile == null)
                {
                    Trace.Log("manualFTPDeliverDictationIfConfigured: No active FTP profile");
                    return false;
                }
                return queueDictationToFTP(sDictFileSpec, _activeFTPProfile);
            }
            else
                Trace.Log("manualFTPDeliverDictationIfConfigured: FTP is not enabled");
            return false;
        }

        /// <summary>
        /// Always uses the "PlugInFTP" plugin. The profile's special settings travel in the
        /// mail-contents parameter, and queueDictation applies them to the FTP plugin once it sees
        /// an FTP template. The dialog is never forced for FTP.
        /// </summary>
        internal bool queueDictationToFTP(string sDictFileSpec, FTPProfile oFTPProfile)
        {
		    Trace.LogEnter("DeliveryController", "queueDictationToFTP", "{0}", sDictFileSpec);
            if (oFTPProfile != null)
            {
                string _preConfMailContentsXML
                    = oFTPProfile.SpecialSettingString;
                //always false because we are doing FTP
                return queueDictation(sDictFileSpec, "PlugInFTP",
                    _preConfMailContentsXML, false);
            }
            return false;
        }

        #region sending messages


        private void setMailTemplateToAddresses(MailTemplateClass template, string[] arrToAddresses)
        {
		    Trace.LogEnter("DeliveryController", "setMailTemplateToAddresses");
            template.To = arrToAddresses;
        }

        /// <summary>
        /// Returns null when the template is null, which addAttachmentsToColl treats as no
        /// attachments.
        /// </summary>
        private string[] getMailTemplateAttachments(MailTemplateClass template)
        {
		    Trace.LogEnter("DeliveryController", "getMailTemplateAttachments");
            if (template != null)
                return template.Attachments;
            return null;
        }
        /// <summary>
        /// Creates collTarget when it is null and adds only file specs not already present (exact
        /// string match). A null or empty array leaves the collection as it is.
        /// </summary>
        private void addAttachmentsToColl(string[] arrAttachFiles, ref StringCollection collTarget)
        {
		    Trace.LogEnter("DeliveryController", "addAttachmentsToColl");
            if (collTarget == null)
                collTarget = new StringCollection();
            if (arrAttachFiles == null || arrAttachFiles.Length == 0)
                return;
            int _colCnt = arrAttachFiles.Length;
            for (int i = 0; i < _colCnt; i++)
            {
                if (!collTarget.Contains(arrAttachFiles[i]))
                    collTarget.Add(arrAttachFiles[i]);
            }
        }

        /// <summary>
        /// Prepares a notification template, runs the settings wizard on the UI thread, copies the
        /// XML file plus any template attachments into the template's attachment folder, and
        /// submits the item. If the result is not a mail template it logs and returns. If the
        /// wizard is aborted or a copy fails, the attachment folder is deleted in finally.
        /// </summary>
        internal void queueNotification(string sDictXMLSpec, string sDlvrPluginID,
                                        string[] arrToAddresses, bool bForceMailDialogDisplay)
        {
		    Trace.LogEnter("DeliveryController", "queueNotification", "{0}, {1}, {2}", sDictXMLSpec, sDlvrPluginID, bForceMailDialogDisplay);
            TemplateClass _dlvrTemplate = null;
            Trace.Log("queueNotification.PrepareSendDictation: " + sDictXMLSpec + "\n [" + sDlvrPluginID + "] pluginID");
            string _sDictFile = DirectoryHelper.getFileName(sDictXMLSpec, true); 
            m_objDel.PrepareSendNotification(sDlvrPluginID, _sDictFile, ref _dlvrTemplate);
            MailTemplateClass _mailTemplate = _dlvrTemplate as MailTemplateClass;

            if (_mailTemplate == null)
            {
                Trace.Log("queueNotification: Unable to create delivery template!");
                return;
            }
            setMailTemplateToAddresses(_mailTemplate, arrToAddresses);
            
            // Starts as true so that an exception anywhere before submission leaves the cleanup in
            // finally active.
            bool _aborted = true;
            var _receivingTempPath = "";
            try
            {
                _mailTemplate.DictationFile = _sDictFile;
                // The dictation file name from getFileName serves both as DictationFile and as the
                // subject.
                _mailTemplate.Subject = _sDictFile; 
                Trace.Log("queueNotification: ApplySettingsAndCreateXML");
                if (bForceMailDialogDisplay)
                    _mailTemplate.ShowSendMsgDialog = MailTemplateClass.enShowSendDialog.Always;

                //user can see dictation file name directly in dialog title...
                applyDialogTitlePostfix(_mailTemplate, Path.GetFileName(_sDictFile));

                var _resultData = new ApplySettingsAndCreateXMLInfo();
                _resultData = invokedApplySettingsAndCreateXML(_mailTemplate);
                _aborted = _resultData.Aborted;
                // The attachment folder is read after the wizard, so it is the path the template
                // holds once settings have been applied.
                _receivingTempPath = Common.Utility.DirectoryHelper.addMissingBackslash(_mailTemplate.AttachmentPath);
                
                if (!_aborted)
                {
                    // add attachment and dic files to mail attachment list
                    StringCollection _files = new StringCollection();
                    // The XML file comes first; addAttachmentsToColl then adds the template's
                    // attachments, dropping any duplicate of it.
                    _files.Add(sDictXMLSpec);
                    addAttachmentsToColl(getMailTemplateAttachments(_mailTemplate), ref _files);

                    //move therese files to receiving path temp
                    Trace.Log("queueNotification: copyFile to: " + _receivingTempPath);
                    //we do not want to move but to copy these files to temp
                    var _receivingFilename = "";
                    foreach (var file in _files)
                    {
                        _sDictFile = DirectoryHelper.getFileName(file, true);
                        _receivingFilename = _receivingTempPath + _sDictFile;
                        Trace.Log("queueNotification: copy to: " + file);
                        //clear Readonly flag first
                        Common.Utility.DirectoryHelper.clearReadOnlyFileAttributeSafe(_receivingFilename);
                        try
                        {
                            Common.Utility.DirectoryHelper.copyFile(file, _receivingTempPath + _sDictFile);
                            //clear Readonly flag afterwards
                            Common.Utility.DirectoryHelper.clearReadOnlyFileAttributeSafe(_receivingFilename);
                        }
                        catch (Exception ex)
                        {
                            Trace.LogError(ex);
                            // Marked aborted before rethrowing, so finally deletes the half-filled
                            // attachment folder.
                            _aborted = true;
                            throw;
                        }
                    }

                    Trace.Log("queueNotification: SubmitItem");
                    //submit item to DeliverySubSystem
                    m_objDel.SubmitItem(_mailTemplate);
                    _aborted = false;
                }
                else
                    Trace.Log("queueNotification: ApplySettingsAndCreateXML aborted!");
            }
            finally
            {
                if (_aborted)
                {
                    Common.Utility.DirectoryHelper.deleteDirectorySafe(_receivingTempPath, true);
                }
            }
        }

        /// <summary>
        /// Does nothing for a null template.
        /// </summary>
        private void applyDialogTitlePostfix(TemplateClass dlvrTemplate, string sPostFix)
        {
		    Trace.LogEnter("DeliveryController", "applyDialogTitlePostfix", "{0}", sPostFix);
            if (dlvrTemplate != null)
                dlvrTemplate.SendDlgTitlePostfix = sPostFix;
        }

        /// <summary>
        /// Queues one dictation through the given plugin and returns whether it was submitted. A
        /// missing source file throws ExFileNotFound. A missing template, a failed copy or an
        /// aborted wizard returns false and deletes the template's attachment folder. Order
        /// matters: the dictation is copied before the wizard runs, the plugin or template settings
        /// are applied before the wizard, and extra attachments are copied only after the wizard
        /// has filled them in.
        /// </summary>
        internal bool queueDictation(string sDictFileSpec, string sDlvrPluginID, 
                                     string sPreConfMailContentsXML, bool bForceMailDialogDisplay)
        {
		    Trace.LogEnter("DeliveryController", "queueDictation", "{0}, {1}, {2}, {3}", sDictFileSpec, sDlvrPluginID, sPreConfMailContentsXML, bForceMailDialogDisplay);
            //this function queues desired dictation...
            TemplateClass _dlvrTemplate = null;
            Trace.Log("queueDictation.PrepareSendDictation: " + sDictFileSpec + "\n [" + sDlvrPluginID + "] pluginID");

            // prüfung ob der Dateiname existiert
            if (!Common.Utility.DirectoryHelper.CommonFastFileExists(sDictFileSpec))
                throw new ExFileNotFound("File not found: " + sDictFileSpec);

            //OriginalGUID extracted in PrepareSendDictation from .xml file and saved in CommonGUID property,
            //it is transfered to plugin as OriginalGUID attribute...
            string _OriginalGUID = "";

            // Fills the template by ref and hands back the dictation's original GUID, which is set
            // on the template later.
            m_objDel.PrepareSendDictation(sDlvrPluginID, ref _dlvrTemplate, out _OriginalGUID);

            if (_dlvrTemplate == null)
            {
                Trace.Log("queueDictation: Unable to create delivery template!");
                return false;
            }

            bool _aborted = true;
            var _receivingTempPath = "";
            try
            {
                _receivingTempPath = Common.Utility.DirectoryHelper.addMissingBackslash(_dlvrTemplate.AttachmentPath);

                //copy dictation to Receiving path
                Trace.Log("queueDictation: copyFile to: " + _receivingTempPath);

                // Copies into the template's attachment folder with overwrite confirmations
                // answered as "yes to all". The dictation files stay in place.
                FileOperationResult foResult = WorkflowManager.copyFile(sDictFileSpec, _receivingTempPath,
                                                false, false,
                                                Forms.FileOpDialogs.enFileOpDialogResult.YES_ALL, true);
                if (foResult.ErrorHappened)
                {
                    _aborted = true;
                    return false;
                }
                // The copied dictation must not keep a read-only flag inside the folder it is sent
                // from.
                DictContWrapper.DictFileMan.HandleReadOnlyFlag(foResult.DestinationFileInfo.FullName, false);

                _dlvrTemplate.DictationFile = DirectoryHelper.getFileName(sDictFileSpec, true);
                string _preconfMailContentsXML = sPreConfMailContentsXML;
                Trace.Log("queueDictation: ApplySettingsAsXML");
                // For FTP, the settings XML goes into the FTP plugin rather than the template. The
                // template then takes the server and main path from the plugin that was just
                // configured.
                if (_dlvrTemplate is FTP_Template)
                {
                    //we need to apply FTP settings as xml into plugin and not template...
                    m_objDel.ApplyXMLSettingsString("PlugInFTP", sPreConfMailContentsXML);

                    //but there is another bug in code that requires ftpTemplate ftp server and path be filled...
                    FTP_Template ftpTemplate = (_dlvrTemplate as FTP_Template);
                    FTPPlugIn ftpPlugin = (m_objDel.GetPlugIn("PlugInFTP") as FTPPlugIn);

                    ftpTemplate.FTPServer = ftpPlugin.FTPServer;
                    ftpTemplate.MainPath = ftpPlugin.MainPath;
                }
                else
                {
                    applyPreconfEmailContentsToTemplate(_dlvrTemplate as MailTemplateClass, _preconfMailContentsXML);
                }

                // A forced dialog skips the default subject. Otherwise a mail template with an
                // empty or blank subject gets the copied file's name, so a subject that came from
                // the settings XML is kept.
                if (bForceMailDialogDisplay)
                    _dlvrTemplate.ShowSendMsgDialog = MailTemplateClass.enShowSendDialog.Always;
                else if (_dlvrTemplate is MailTemplateClass)
                {
                    //subject might be settes in "setting", only set the subject here id it si not yet set...
                    if ((_dlvrTemplate as MailTemplateClass).Subject == null ||
                        (_dlvrTemplate as MailTemplateClass).Subject.Trim() == "")
                        (_dlvrTemplate as MailTemplateClass).Subject = Path.GetFileName(foResult.DestinationFileInfo.Name);
                }

                //user can see dictation file name directly in dialog title...
                applyDialogTitlePostfix(_dlvrTemplate, Path.GetFileName(foResult.DestinationFileInfo.Name));

                Trace.Log("queueDictation: ApplySettingsAndCreateXML");
                _dlvrTemplate.OriginalGUID = _OriginalGUID;

                //beforme we call ApplySettingsAndCreateXML we need to handle the event
                //from plugin if wizard is needed...
                _aborted = false;
                // The window-handle handler is removed before it is added, so it is attached
                // exactly once for the wizard even if an earlier call left it attached. It is
                // removed again right after the wizard.
                if (m_delPerformer != null)
                {
                    try
                    {
                        m_objDel.RequestWindowHandle -=
                            new RequestWindowHandleEventHandler(
                                m_delPerformer.onRequestWindowHandle);
                    }
                    catch
                    {
                    }

                    m_objDel.RequestWindowHandle +=
                        new RequestWindowHandleEventHandler(
                            m_delPerformer.onRequestWindowHandle);
                }
                //start wizard...
                var _resultData = new ApplySettingsAndCreateXMLInfo();
                
                // Runs on the UI thread even when this method is called from the batch worker.
                _resultData = invokedApplySettingsAndCreateXML(_dlvrTemplate);
                
                _aborted = _resultData.Aborted;
                
                if (m_delPerformer != null)
                {
                    try
                    {
                        m_objDel.RequestWindowHandle -=
                            new RequestWindowHandleEventHandler(
                                m_delPerformer.onRequestWindowHandle);
                    }
                    catch
                    {
                    }
                }

                if (!_aborted)
                {
                    _preconfMailContentsXML = _resultData.XMLData;

                    // add attachment and dic files to mail attachment list
                    StringCollection _files = new StringCollection();
                    // Only mail templates carry attachments here. For an FTP template the cast
                    // gives null and the list stays empty.
                    addAttachmentsToColl(getMailTemplateAttachments(_dlvrTemplate as MailTemplateClass), ref _files);
                    
                    //move therese files to receiving path temp
                    _receivingTempPath = Common.Utility.DirectoryHelper.addMissingBackslash(_dlvrTemplate.AttachmentPath);
                    Trace.Log("queueNotification: copyFile to: " + _receivingTempPath);
                    //we do not want to move but to copy these files to temp
                    var _sDictFile = "";
                    var _receivingFilename = "";
                    string _fileExt = "";
                    string _fileNameOnly = "";

                    // to solve problem of secounde sending. Here exists a confilict.
                    // If the fileNameAndPath need to be extended by "_001", when the file
                    // on the target directory exists. The secound confilict problem.
                    foreach (var file in _files)
                    {
                        _sDictFile = Path.GetFileName(file);
                        _fileExt = Path.GetExtension(_sDictFile);
                        _fileNameOnly = Path.GetFileNameWithoutExtension(_sDictFile);

                        _receivingFilename = Path.Combine(_receivingTempPath, _sDictFile);
                        int nCount = 0;
                        // Avoids overwriting a file that already exists in the folder by appending
                        // "_" and a counter left-padded with zeros to three characters. If
                        // "report.doc" exists and the counter text for 1 is "1", the copy becomes
                        // "report_001.doc", then "report_002.doc", and so on until a free name is
                        // found.
                        while (Common.Utility.DirectoryHelper.CommonFastFileExists(_receivingFilename))
                        {
                            nCount++;
                            _receivingFilename = Path.Combine(_receivingTempPath, _fileNameOnly +
                                "_" + Common.Utility.NumberHelper.intToInnerString(nCount).PadLeft(3, '0') + _fileExt);
                        }

                        //clear Readonly flag first
                        Common.Utility.DirectoryHelper.clearReadOnlyFileAttributeSafe(_receivingFilename);
                        try
                        {
                            Common.Utility.DirectoryHelper.copyFile(file, _receivingFilename);
                            //clear Readonly flag afterwards
                            Common.Utility.DirectoryHelper.clearReadOnlyFileAttributeSafe(_receivingFilename);
                        }
                        catch (Exception ex)
                        {
                            Trace.LogError(ex);
                            _aborted = true;
                            throw;
                        }
                    }

                    Trace.Log("queueDictation: SubmitItem");
                    //submit item to DeliverySubSystem
                    m_objDel.SubmitItem(_dlvrTemplate);
                    // Refreshes the outbox and sent-items views so the newly submitted item shows
                    // up.
                    reloadDeliveryFolders();
                    _aborted = false;
                }
                else
                    Trace.Log("queueDictation: ApplySettingsAndCreateXML aborted!");
            }
            finally
            {
                if (_aborted)
                {
                    Common.Utility.DirectoryHelper.deleteDirectorySafe(_receivingTempPath, true);
                }
            }
            return (!_aborted);
        }

        /// <summary>
        /// The settings wizard must run on the UI thread. From any other thread the method calls
        /// itself through the main form's Invoke, which blocks until the wizard returns, and hands
        /// back that result. On the UI thread it runs the wizard with the topmost form as owner,
        /// collecting the XML and the abort flag by ref.
        /// </summary>
        private ApplySettingsAndCreateXMLInfo invokedApplySettingsAndCreateXML(TemplateClass template)
        {
		    Trace.LogEnter("DeliveryController", "invokedApplySettingsAndCreateXML");
            //wizzard dialog invoked, must invoke it in main thread...
            if (FormManager.I.WLMain.InvokeRequired)
                return FormManager.I.WLMain.Invoke(
                    new DelApplySettingsAndCreateXML(
                        invokedApplySettingsAndCreateXML), template) as ApplySettingsAndCreateXMLInfo;
            else
            {
                var _resultData = new ApplySettingsAndCreateXMLInfo();
                template.ApplySettingsAndCreateXML(
                    FormManager.I.TopMostForm, ref _resultData.XMLData, ref _resultData.Aborted);

                return _resultData;
            }
        }

        /// <summary>
        /// Lets invokedApplySettingsAndCreateXML pass itself to Control.Invoke.
        /// </summary>
        private delegate ApplySettingsAndCreateXMLInfo DelApplySettingsAndCreateXML(TemplateClass template);
        /// <summary>
        /// A class rather than a struct so that its fields can be passed by ref to the wizard and
        /// the filled object can come back as Invoke's object result.
        /// </summary>
        private class ApplySettingsAndCreateXMLInfo
        {
            internal string XMLData;
            internal bool Aborted;
        }

        /// <summary>
        /// Applies the manual profile's special settings to the given Delivery object and returns
        /// the profile's plugin ID. With no active profile it returns "", which reconfigureDelivery
        /// reads as "no e-mail".
        /// </summary>
        private string applyEMailConfiguration(Delivery.Delivery objDel)
        {
		    Trace.LogEnter("DeliveryController", "applyEMailConfiguration");
            string _dlvrPluginID="";
            //apply email settings from active profile...
            EMailProfileBase _activeMailProfile = getManDelActiveEmailProfile();
            if (_activeMailProfile != null)
            {
                _dlvrPluginID = DeliveryUIHelper.I.getPluginIDFromProfile(_activeMailProfile);
                //there is no need to apply email settings to ftp, because there is no common properties
                //and any special properties...
                objDel.ApplyXMLSettingsString(_dlvrPluginID,
                    _activeMailProfile.SpecialSettingString);
            }
            return _dlvrPluginID;
        }

        /// <summary>
        /// Surrounding whitespace is trimmed. An empty result leaves the template as it is.
        /// </summary>
        private void applyPreconfEmailContentsToTemplate(MailTemplateClass template, string sPreconfXMLContents)
        {
		    Trace.LogEnter("DeliveryController", "applyPreconfEmailContentsToTemplate", "{0}", sPreconfXMLContents);
            //apply preconfigured EmailContents on template
            sPreconfXMLContents = sPreconfXMLContents.Trim();
            if (sPreconfXMLContents != "")
            {
                template.ApplySettingsAsXML(sPreconfXMLContents, false);
            }
        }
        #endregion
        #endregion
        #region "WL internal - public static methods"

        /// <summary>
        /// Disables only Send Now. The manual e-mail and FTP menu entries are not touched.
        /// </summary>
        internal static void disableDeliveryTransfer()
        {
		    Trace.LogEnter("DeliveryController", "disableDeliveryTransfer");
            FunctionalityController.disableFunctionality(FunctionalityID.MNU_FILE_SEND_NOW);
        }

        /// <summary>
        /// Only ever enables the menu entry; when mailing is not available, the current state is
        /// left alone.
        /// </summary>
        internal static void enableManualEMailIfPossible()
        {
		    Trace.LogEnter("DeliveryController", "enableManualEMailIfPossible");
            if (IsManDelEmailAvailable)
                FunctionalityController.enableFunctionality(FunctionalityID.MNU_FILE_SEND_EMAIL);
        }

        /// <summary>
        /// Only ever enables the menu entry, like the e-mail variant.
        /// </summary>
        internal static void enableManualFTPIfPossible()
        {
		    Trace.LogEnter("DeliveryController", "enableManualFTPIfPossible");
            if (IsManDelFTPAvailable)
                FunctionalityController.enableFunctionality(FunctionalityID.MNU_FILE_UPLOAD_FTP);
        }

        /// <summary>
        /// Send Now is enabled when a transfer could run or when a pass is already in progress, and
        /// disabled otherwise.
        /// </summary>
        internal static void enableDeliverySendNowIfPossible()
        {
		    Trace.LogEnter("DeliveryController", "enableDeliverySendNowIfPossible");
            bool _retval = (IsDeliveryTransferPossible
                                || (m_I != null && m_I.IsDeliveryRunning));
            FunctionalityController.setFunctionalityEnabledState(FunctionalityID.MNU_FILE_SEND_NOW,
                                                                 _retval, true);
        }

        /// <summary>
        /// Shows a dictation's delivery details in a dialog owned by the topmost form.
        /// </summary>
        internal void showDictationDeliveryPropDialog(
                                string sDictFileName, string sDelInfo)
        {
		    Trace.LogEnter("DeliveryController", "showDictationDeliveryPropDialog", "{0}, {1}", sDictFileName, sDelInfo);
            m_objDel.DisplayDeliveryItem(FormManager.I.TopMostForm,
                sDictFileName, sDelInfo);
        }
        #endregion

        /// <summary>
        /// Only sets the performer's stop flag. The delivery thread checks it between steps and
        /// passes it to the plugins through progress events.
        /// </summary>
        internal void requestStop()
        {
		    Trace.LogEnter("DeliveryController", "requestStop");
            if (m_delPerformer != null && m_delPerformer.DeliveryRunning)
                m_delPerformer.RequestStop();
        }

        #region "start delivery, progress and event handling"
        /// <summary>
        /// Manual start: the progress form is shown.
        /// </summary>
        internal void start()
        {
		    Trace.LogEnter("DeliveryController", "start");
            innerStart(true);
        }

        /// <summary>
        /// Called from the timer thread. Invoke runs the method again on the main form's thread and
        /// waits, so innerStart only ever runs on the UI thread. Passes started this way do not
        /// show the progress form.
        /// </summary>
        private void startByTimer()
        {
		    Trace.LogEnter("DeliveryController", "startByTimer");
            //because this function is called thru timer event, which is not
            //the main thread, we must be sure that we have only one invocation...
            if (FormManager.I.WLMain.InvokeRequired)
                FormManager.I.WLMain.Invoke(new MethodInvoker(startByTimer));
            else
            {
                innerStart(false);
            }
        }

        /// <summary>
        /// Creates the form if needed and shows it on request, top-level and owned by the main
        /// form. A pass starts only when a performer exists and none is running. The timer is
        /// stopped first so it cannot fire during the pass; the thread-stopped handler re-arms it.
        /// When a pass is already running, this call can still bring up the form.
        /// </summary>
        private void innerStart(bool bShowProgressForm)
        {
            Trace.LogEnter("DeliveryController", "innerStart", "{0}", bShowProgressForm);
            CreateProgressFormIfNeeded();

            if (bShowProgressForm)
            {
                m_frmPrg.TopLevel = true;
                m_frmPrg.Owner = FormManager.I.WLMain;
                m_frmPrg.Show();
            }

            if (m_delPerformer != null && !IsDeliveryRunning)
            {
                m_timDelivery.Stop();
                m_frmPrg.reinit();
                m_delPerformer.start();
            }
        }

        #endregion
        /// <summary>
        /// Deletes leftover RCV* folders under the user temp path, but only empty ones. A folder
        /// with subfolders or files is logged and kept. If listing the temp path fails, nothing is
        /// deleted.
        /// </summary>
        private void deleteUnusedReceivingFolders()
        {
		    Trace.LogEnter("DeliveryController", "deleteUnusedReceivingFolders");
            string[] _folders = null;
            try
            {
                _folders = Directory.GetDirectories(
                            UserSettController.QuickAccess.USER_TEMP_PATH, "RCV*");
            }
            catch
            {
            }

            if (_folders != null && _folders.Length > 0)
            {
                string[] _subfolders = null;
                string[] _files = null;

                foreach (string f in _folders)
                {
                    try
                    {
                        try
                        {
                            _subfolders = Directory.GetDirectories(f);
                        }
                        catch
                        {
                        }
                        if (_subfolders != null && _subfolders.Length > 0)
                        {
                            Trace.LogError("Old receiving folder has subfolders:" + f);
                            continue;
                        }

                        try
                        {
                            _files = Directory.GetFiles(f);
                        }
                        catch
                        {
                        }
                        if (_files != null && _files.Length > 0)
                        {
                            Trace.LogError("Old receiving folder contains files:" + f);
                            continue;
                        }

                        DirectoryHelper.deleteDirectorySafe(f, true);
                    }
                    catch
                    {
                        Trace.LogError("Couldn't delete old receiving folder:" + f);
                    }

                    // Both arrays are reset for every folder, so a listing that fails for one
                    // folder cannot reuse the result from the previous folder.
                    _subfolders = null;
                    _files = null;
                }
            }

        }

        /// <summary>
        /// Called from the delivery thread when a plugin's custom window closes. It re-enables the
        /// progress form, and any exception is swallowed.
        /// </summary>
        internal void enableProgressWindow()
        {
		    Trace.LogEnter("DeliveryController", "enableProgressWindow");
            try
            {
                if (m_frmPrg != null && !m_frmPrg.IsDisposed &&
                    (!m_frmPrg.Enabled))
                {
                    m_frmPrg.Enabled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called from the delivery thread while a plugin shows its own window, so the progress
        /// form cannot be used meanwhile.
        /// </summary>
        internal void disableProgressWindow()
        {
		    Trace.LogEnter("DeliveryController", "disableProgressWindow");
            try
            {
                if (m_frmPrg != null && !m_frmPrg.IsDisposed &&
                    (m_frmPrg.Enabled))
                {
                    m_frmPrg.Enabled = false;
                }
            }
            catch
            {
            }
        }

        #region "delivery performer event handling ..."
        /// <summary>
        /// Adds a new step row to the progress form. Runs on the delivery thread.
        /// </summary>
        private void m_delPerformer_DeliveryProgressItemPrepared(DeliveryProgressEventArgs e)
        {
		    Trace.LogEnter("DeliveryController", "m_delPerformer_DeliveryProgressItemPrepared");
            if (m_frmPrg != null)
            {
                m_frmPrg.addProgressItem(e.ProgItem);
            }
        }

        /// <summary>
        /// Refreshes an existing step row with its new status, percentage or description.
        /// </summary>
        private void m_delPerformer_DeliveryProgressItemUpdated(DeliveryProgressEventArgs e)
        {
		    Trace.LogEnter("DeliveryController", "m_delPerformer_DeliveryProgressItemUpdated");
            if (m_frmPrg != null)
            {
                m_frmPrg.updateProgItem(e.ProgItem);
            }
        }

        /// <summary>
        /// After configuration succeeds, the Stop button becomes usable.
        /// </summary>
        private void m_delPerformer_DeliveryInitSuccessful(object sender, EventArgs e)
        {
		    Trace.LogEnter("DeliveryController", "m_delPerformer_DeliveryInitSuccessful");
            if (m_frmPrg != null)
            {
                m_frmPrg.StopButtonEnabled = true;
            }
        }

        /// <summary>
        /// Disables the Stop button again.
        /// </summary>
        private void m_delPerformer_DeliveryRoutingStarted(object sender, EventArgs e)
        {
		    Trace.LogEnter("DeliveryController", "m_delPerformer_DeliveryRoutingStarted");
            if (m_frmPrg != null)
            {
                m_frmPrg.StopButtonEnabled = false;
            }
        }

        /// <summary>
        /// Runs on the delivery thread after the running flag has been cleared, so the menu state
        /// and the timer see no pass in progress. The timer is re-armed here after innerStart
        /// stopped it.
        /// </summary>
        private void m_delPerformer_DeliveryThreadStopped(object sender, EventArgs e)
        {
		    Trace.LogEnter("DeliveryController", "m_delPerformer_DeliveryThreadStopped");
            if (m_frmPrg != null)
            {
                m_frmPrg.StopButtonEnabled = false;
            }
            enableDeliverySendNowIfPossible();
            setDeliveryTimer();
            reloadDeliveryFolders();
        }

        /// <summary>The outbox and sent-items lists read again what the delivery put into or took out of their folders.</summary>
        private void reloadDeliveryFolders()
        {
		    Trace.LogEnter("DeliveryController", "reloadDeliveryFolders");
            // BeginInvoke queues the reload on the UI thread and returns at once, so the delivery
            // thread does not wait for the UI. Only the outbox and sent-items folders are
            // reloaded.
            if (FormManager.I.WLMain.InvokeRequired)
            {
                FormManager.I.WLMain.BeginInvoke(new MethodInvoker(reloadDeliveryFolders));
                return;
            }
            FolderDSManager.I.reloadWatchedFolder(OutboxPath, true);
            FolderDSManager.I.reloadWatchedFolder(SentItemsPath, true);
        }
        #endregion
        #region "delivery threading class..."
        /// <summary>
        /// Carries one progress step from the performer to the controller's handlers.
        /// </summary>
        internal class DeliveryProgressEventArgs : System.ComponentModel.CancelEventArgs
        {
            internal DeliveryProgressItem ProgItem;
        }

        internal delegate void DelDeliveryProgressItemPrepared(DeliveryProgressEventArgs e);
        internal delegate void DelDeliveryProgressItemUpdated(DeliveryProgressEventArgs e);

        /// <summary>
        /// Runs one sending pass at a time on its own STA thread: configure, optional dial-up, send
        /// e-mail, send FTP for authors, summarize unspecified errors, then close dial-up. Each
        /// step is reported as a DeliveryProgressItem through Prepared and Updated events. Stops
        /// are cooperative: the stop flag is checked between steps and passed to plugins as the
        /// progress event's Cancel.
        /// </summary>
        private sealed class DeliveryPerformer
        {
            /// <summary>
            /// Outcome of reconfigureDelivery: which transfers and whether dial-up are set up for
            /// this pass.
            /// </summary>
            private struct ReconfigureDeliveryResult
            {
                internal bool UseEmail;
                internal string EMailPluginID;
                internal bool UseFTP;
                internal bool UseDialUp;
            }

            /// <summary>
            /// Starts signaled, so the first startThread passes WaitOne at once. The event resets
            /// on that pass and is set again by the new thread only after it has marked itself
            /// running, so a concurrent starter waits and then sees DeliveryRunning.
            /// </summary>
            private AutoResetEvent m_evStartSynchronizingEvent = new AutoResetEvent(true);
            /// <summary>
            /// Both flags are read and written under m_LockObj because the UI thread and the
            /// delivery thread share them.
            /// </summary>
            private bool m_bDeliveryRunning = false;
            private bool m_bStopRequested = false;
            private object m_LockObj = new object();
            /// <summary>
            /// Non-null while a pass thread exists. OnDeliveryThreadStopped clears it, and
            /// startThread creates a new thread only when it is null.
            /// </summary>
            private Thread m_threadDel = null;
            /// <summary>
            /// Separate from the controller's Delivery object and replaced at the start of every
            /// pass.
            /// </summary>
            private Zentevik.GALNENIA.SpeechExec.Delivery.Delivery m_objDel = null;
            /// <summary>
            /// The step that plugin progress events currently update. It stays null between
            /// transfers so progress reports there are ignored.
            /// </summary>
            private DeliveryProgressItem m_actualProgressItem = null;

            internal event EventHandler DeliveryThreadStopped;
            internal event EventHandler DeliveryInitSuccessful;
            internal event EventHandler DeliveryRoutingStarted;
            internal event DelDeliveryProgressItemPrepared DeliveryProgressItemPrepared;
            internal event DelDeliveryProgressItemUpdated DeliveryProgressItemUpdated;

            #region "delivery running, stopping thread..."
            internal bool DeliveryRunning
            {
                get
                {
                    lock (m_LockObj)
                    {
                        return m_bDeliveryRunning;
                    }
                }
            }

            private bool StopRequested
            {
                get
                {
                    lock (m_LockObj)
                    {
                        return m_bStopRequested;
                    }
                }
            }

            internal void start()
            {
		        Trace.LogEnter("DeliveryPerformer", "start");
                // Starts a pass only when none is running and the controller's Delivery object
                // exists.
                if (!DeliveryRunning && DeliveryController.IsDeliverySubsystemAvailable)
                    startThread();
            }

            /// <summary>
            /// Only sets the flag, without interrupting the thread.
            /// </summary>
            internal void RequestStop()
            {
		        Trace.LogEnter("DeliveryPerformer", "RequestStop");
                lock (m_LockObj)
                {
                    m_bStopRequested = true;
                }
            }

            private void setDeliveryRunning(bool bRunning)
            {
		        Trace.LogEnter("DeliveryPerformer", "setDeliveryRunning", "{0}", bRunning);
                lock (m_LockObj)
                {
                    m_bDeliveryRunning = bRunning;
                }
            }

            /// <summary>
            /// Creates the delivery thread as STA and foreground, so the process does not end in
            /// the middle of a pass. The stop flag is cleared before the thread starts, so a stop
            /// requested during the previous pass does not cancel this one.
            /// </summary>
            private void startThread()
            {
		        Trace.LogEnter("DeliveryPerformer", "startThread");
                if (m_threadDel == null)
                {
                    m_evStartSynchronizingEvent.WaitOne(); // Start Sync
                    // Again Check for DeliveryRunning, as Diagnostics Utility might take time
                    // This is because, user may invoke to Send Immediately while Diag test is in progress
                    if (DeliveryRunning)
                        return;
                    m_bStopRequested = false; //needs to be set to false before doDelivery start;
                    m_threadDel = new Thread(doDeliveryInThread);
                    m_threadDel.TrySetApartmentState(ApartmentState.STA); //Windows XP requirement...

                    m_threadDel.Name = "WL_DELIVERY " + DateTime.Now.ToString();
                    m_threadDel.IsBackground = false;
                    m_threadDel.Start();
                }
            }
            #endregion
            /// <summary>
            /// Keeps only failures of type Unspecified, one per dictation name, first occurrence
            /// kept. For A (unspecified), A (unspecified) and B (email) it returns just the first
            /// A.
            /// </summary>
            private DeliveryFailInfo[] CollectDistinctUnknownDeliveryFailInfos(DeliveryFailInfo[] arFailInfos)
            {
		        Trace.LogEnter("DeliveryPerformer", "CollectDistinctUnknownDeliveryFailInfos");
                ArrayList _col = new ArrayList();
                foreach (DeliveryFailInfo item in arFailInfos)
                {
                    if (item.FailInfoType == DeliveryFailInfoType.Unspecified)
                    {
                        bool _bIsInCol = false;
                        foreach (object _obj in _col)
                        {
                            if (((DeliveryFailInfo)_obj).DictationName == item.DictationName)
                            {
                                _bIsInCol = true;
                                break;
                            }
                        }
                        if (!_bIsInCol)
                            _col.Add(item);
                    }
                }
                return (DeliveryFailInfo[])_col.ToArray(typeof(DeliveryFailInfo));
            }

            /// <summary>
            /// Body of the delivery thread. Every path, the early returns included, ends in
            /// finally, which clears the running flag and then raises DeliveryThreadStopped. The
            /// Prepared/Updated events of each step drive the progress form.
            /// </summary>
            private void doDeliveryInThread()
            {
		        Trace.LogEnter("DeliveryPerformer", "doDeliveryInThread");
                try
                {
                    // The running flag is set before the start event is released, so a starter
                    // waiting in startThread sees the pass as running.
                    setDeliveryRunning(true);

                    //Release the sync signal and allow next instance out (Done in Sync with Diagnostics)
                    m_evStartSynchronizingEvent.Set();

                    // Detaches the handlers from the previous pass's Delivery object before it is
                    // replaced, so that old object no longer calls into this performer.
                    if (m_objDel != null)
                    {
                        try
                        {
                            m_objDel.DeliveryProgressEvent -= new DeliveryProgressDelegate(
                                                                    onDeliveryProgressEvent);
                        }
                        catch
                        {
                        }

                        try
                        {
                            m_objDel.DeliveryCustomWindowDisplayed -=
                                new EventHandler(onDeliveryCustomWindowDisplayed);
                        }
                        catch
                        {
                        }
                        try
                        {
                            m_objDel.DeliveryCustomWindowClosed -=
                                new EventHandler(onDeliveryCustomWindowClosed);
                        }
                        catch
                        {
                        }
                        try
                        {
                            m_objDel.RequestWindowHandle -=
                                new RequestWindowHandleEventHandler(onRequestWindowHandle);
                        }
                        catch
                        {
                        }
                    }

                    m_actualProgressItem = null;
                    // A fresh Delivery object per pass. Its window and progress events are wired
                    // to this performer before any step runs.
                    m_objDel = new Zentevik.GALNENIA.SpeechExec.Delivery.Delivery();
                    m_objDel.DeliveryCustomWindowDisplayed +=
                        new EventHandler(onDeliveryCustomWindowDisplayed);

                    m_objDel.DeliveryCustomWindowClosed +=
                        new EventHandler(onDeliveryCustomWindowClosed);

                    m_objDel.RequestWindowHandle +=
                        new RequestWindowHandleEventHandler(onRequestWindowHandle);

                    m_objDel.DeliveryProgressEvent +=
                        new DeliveryProgressDelegate(onDeliveryProgressEvent);

                    // Configuration failure marks the step failed with the error text and ends the
                    // pass. On success the step is marked done and DeliveryInitSuccessful enables
                    // the Stop button.
                    ReconfigureDeliveryResult _resultDlvrRecnfg;
                    DeliveryProgressItem _newProgressItem = new DeliveryProgressItem();
                    _newProgressItem.ItemName = WLStrings.DELIVERY_STEP_CONFIGURING;
                    fireDeliveryProgressItemPrepared(_newProgressItem);
                    try
                    {
                        _resultDlvrRecnfg = reconfigureDelivery();
                        fireDeliveryProgressItemUpdated(_newProgressItem);
                        bool _isAuthor = RoleInfo.IsAuthor;
                        _newProgressItem.setStatusDone();
                        OnDeliveryInitSuccessful();
                    }
                    catch (Exception ex)
                    {
                        _newProgressItem.setStatusFailed();
                        _newProgressItem.Description = ErrorHelper.ErrorString(ex);
                        fireDeliveryProgressItemUpdated(_newProgressItem);
                        return;
                    }

                    fireDeliveryProgressItemUpdated(_newProgressItem);

                    // A stop requested during configuration ends the pass before any connection or
                    // transfer.
                    if (StopRequested)
                        return;

                    //dialup...
                    if (_resultDlvrRecnfg.UseDialUp)
                    {
                        DeliveryProgressItem _newProgressItemDialUpStart = new DeliveryProgressItem();
                        _newProgressItemDialUpStart.ItemName = WLStrings.DELIVERY_STEP_DIALUP_CONNECT;
                        fireDeliveryProgressItemPrepared(_newProgressItemDialUpStart);
                        if (!StopRequested)
                        {
                            _newProgressItemDialUpStart.setStatusInProgress();
                            fireDeliveryProgressItemUpdated(_newProgressItemDialUpStart);
                            try
                            {
                                m_objDel.PrepareDialUpConnectionIfNecessary();
                                _newProgressItemDialUpStart.setStatusDone();
                            }
                            catch (Exception ex)
                            {
                                _newProgressItemDialUpStart.setStatusFailed();
                                _newProgressItemDialUpStart.Description = ErrorHelper.ErrorString(ex);
                                Trace.LogError(ex);
                            }
                        }
                        else
                            _newProgressItemDialUpStart.setStatusCanceled();
                        fireDeliveryProgressItemUpdated(_newProgressItemDialUpStart);
                    }

                    // Collects the failure infos of both transfers for the summary of unspecified
                    // errors.
                    ArrayList _lOcol_errorList = new ArrayList();

                    //email transfer...
                    m_actualProgressItem = null;
                    DeliveryProgressItem _progressItemEMail = new DeliveryProgressItem();
                    _progressItemEMail.ItemName = WLStrings.DELIVERY_STEP_EMAIL_SENDING;
                    fireDeliveryProgressItemPrepared(_progressItemEMail);
                    if (!StopRequested)
                    {
                        _progressItemEMail.setStatusInProgress();
                        fireDeliveryProgressItemUpdated(_progressItemEMail);

                        try
                        {
                            // While SendEmailsNow runs, plugin progress updates this step and can
                            // see a stop request.
                            m_actualProgressItem = _progressItemEMail;

                            bool _retValIsError = false;
                            DeliveryFailInfo[] _delFailInfo = new DeliveryFailInfo[0];
                            // With quick send active, the e-mail step is marked canceled with an
                            // explanation and the outbox's e-mails are not sent in this pass.
                            if (UserSettController.QuickAccess.Del_EmailUseQuickSend)
                            {
                                _progressItemEMail.setStatusCanceled(WLStrings.MESSAGE_ERROR_MAIL_SENDING_CANCELED_BECAUSE_QUICKSEND_ACTIVE);
                            }
                            else
                            {
                                m_objDel.SendEmailsNow(ref _retValIsError, out _delFailInfo);
                                _lOcol_errorList.AddRange(_delFailInfo);
                                m_actualProgressItem = null;

                                // Lists only e-mail failures, numbered from 1 and separated by
                                // blank lines. Failures for A and B give "1. A:" and A's message,
                                // a blank line, then "2. B:" and B's message.
                                if (_retValIsError)
                                {
                                    string _sErrors = "";
                                    int counter = 1;
                                    foreach (DeliveryFailInfo item in _delFailInfo)
                                    {
                                        if (item.FailInfoType == DeliveryFailInfoType.Email)
                                        {
                                            if (counter > 1)
                                                _sErrors += "\r\n\r\n";
                                            _sErrors += counter + ". " + item.DictationName + ":";
                                            _sErrors += "\r\n" + item.FailMessage;
                                            counter++;
                                        }
                                    }
                                    _progressItemEMail.setStatusErrorsOccurred(_sErrors);
                                }

                                // Without errors, the step is canceled if a stop reached the
                                // plugin through onDeliveryProgressEvent, and done otherwise.
                                if (!_retValIsError)
                                {
                                    if (_progressItemEMail.Canceled)
                                        _progressItemEMail.setStatusCanceled();
                                    else
                                        _progressItemEMail.setStatusDone();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            m_actualProgressItem = null;
                            _progressItemEMail.setStatusFailed();
                            _progressItemEMail.Description = ErrorHelper.ErrorString(ex);

                            Trace.LogError(ex);
                        }
                    }
                    else
                        _progressItemEMail.setStatusCanceled();
                    fireDeliveryProgressItemUpdated(_progressItemEMail);

                    //ftp transfer...
                    if (RoleInfo.IsAuthor)
                    {
                        var _progressItemFTP = new DeliveryProgressItem();
                        _progressItemFTP.ItemName = WLStrings.DELIVERY_STEP_FTP_SENDING;
                        if (!StopRequested)
                        {
                            fireDeliveryProgressItemPrepared(_progressItemFTP);
                            _progressItemFTP.setStatusInProgress();
                            fireDeliveryProgressItemUpdated(_progressItemFTP);

                            try
                            {
                                m_actualProgressItem = _progressItemFTP;

                                bool _retValIsError = false;
                                DeliveryFailInfo[] _delFailInfo = new DeliveryFailInfo[0];
                                m_objDel.SendFtpNow(ref _retValIsError, out _delFailInfo);
                                _lOcol_errorList.AddRange(_delFailInfo);
                                m_actualProgressItem = null;

                                if (_retValIsError)
                                {
                                    string _sErrors = "";
                                    int counter = 1;
                                    foreach (DeliveryFailInfo item in _delFailInfo)
                                    {
                                        if (item.FailInfoType == DeliveryFailInfoType.Ftp)
                                        {
                                            if (counter > 1)
                                                _sErrors += "\r\n\r\n";
                                            _sErrors += counter + ". " + item.DictationName + ":";
                                            _sErrors += "\r\n" + item.FailMessage;
                                            counter++;
                                        }
                                    }
                                    _progressItemFTP.setStatusErrorsOccurred(_sErrors);
                                }

                                if (!_retValIsError)
                                {
                                    if (_progressItemFTP.Canceled)
                                        _progressItemFTP.setStatusCanceled();
                                    else
                                        _progressItemFTP.setStatusDone();
                                }
                            }
                            catch (Exception ex)
                            {
                                m_actualProgressItem = null;
                                _progressItemFTP.setStatusFailed();
                                _progressItemFTP.Description = ErrorHelper.ErrorString(ex);

                                Trace.LogError(ex);
                            }
                        }
                        else
                            _progressItemFTP.setStatusCanceled();
                        fireDeliveryProgressItemUpdated(_progressItemFTP);
                    }

                    // Unspecified failures from both transfers, one per dictation, become an extra
                    // step that shows their count and numbered messages.
                    DeliveryFailInfo[] _dfi = CollectDistinctUnknownDeliveryFailInfos(
                        (DeliveryFailInfo[])_lOcol_errorList.ToArray(typeof(DeliveryFailInfo)));

                    if (_dfi.Length > 0)
                    {
                        DeliveryProgressItem _newProgressItemErrors = new DeliveryProgressItem();
                        _newProgressItemErrors.ItemName = WLStrings.DELIVERY_STEP_OUTBOX_PROCESSING_ERRORS;
                        fireDeliveryProgressItemPrepared(_newProgressItemErrors);
                        string _sAllErrText = "";
                        int counter = 1;
                        foreach (DeliveryFailInfo item in _dfi)
                        {
                            if (counter > 1)
                                _sAllErrText += "\r\n\r\n";

                            _sAllErrText += counter + ". " + item.DictationName + ":";
                            _sAllErrText += "\r\n" + item.FailMessage;
                            counter++;
                        }
                        _newProgressItemErrors.setStatusNumOfErrorsOccured(_dfi.Length,
                            _sAllErrText);
                        fireDeliveryProgressItemUpdated(_newProgressItemErrors);
                    }

                    //dialup_close...
                    if (_resultDlvrRecnfg.UseDialUp)
                    {
                        DeliveryProgressItem _newProgressItemDialUpStop = new DeliveryProgressItem();
                        _newProgressItemDialUpStop.ItemName = WLStrings.DELIVERY_STEP_DIALUP_CONNECT;
                        fireDeliveryProgressItemPrepared(_newProgressItemDialUpStop);
                        {
                            _newProgressItemDialUpStop.setStatusInProgress();
                            fireDeliveryProgressItemUpdated(_newProgressItemDialUpStop);
                            try
                            {
                                m_objDel.CloseDialUpConnectionIfNecessary();
                                _newProgressItemDialUpStop.setStatusDone();
                            }
                            catch (Exception ex)
                            {
                                _newProgressItemDialUpStop.setStatusFailed();
                                _newProgressItemDialUpStop.Description = ErrorHelper.ErrorString(ex);
                                Trace.LogError(ex);
                            }
                        }
                        fireDeliveryProgressItemUpdated(_newProgressItemDialUpStop);
                    }
                }
                finally
                {
                    try
                    {
                        // Only the progress handler is detached here. The window handlers stay
                        // attached until the next pass detaches them before replacing the object.
                        m_objDel.DeliveryProgressEvent -=
                            new DeliveryProgressDelegate(onDeliveryProgressEvent);
                    }
                    catch
                    {
                    }

                    m_actualProgressItem = null;
                    // Cleared before OnDeliveryThreadStopped, so its handlers see no pass running.
                    setDeliveryRunning(false);
                    OnDeliveryThreadStopped();
                }
            }

            /// <summary>
            /// Raised by the Delivery object when a plugin opens its own window.
            /// </summary>
            private void onDeliveryCustomWindowDisplayed(object sender, EventArgs e)
            {
		        Trace.LogEnter("DeliveryPerformer", "onDeliveryCustomWindowDisplayed");
                DeliveryController.I.disableProgressWindow();
            }

            private void onDeliveryCustomWindowClosed(object sender, EventArgs e)
            {
		        Trace.LogEnter("DeliveryPerformer", "onDeliveryCustomWindowClosed");
                DeliveryController.I.enableProgressWindow();
            }

            /// <summary>
            /// Lets getHandleInvoked pass itself to IWindow.Invoke.
            /// </summary>
            private delegate IntPtr DelGetHandle(IWindow w);
            /// <summary>
            /// Gives a plugin the topmost form's handle as a parent window. With no topmost form,
            /// the event's handle is left unchanged.
            /// </summary>
            internal void onRequestWindowHandle(RequestWindowHandleEventArgs e)
            {
		        Trace.LogEnter("DeliveryPerformer", "onRequestWindowHandle");
                IWindow wnd = FormManager.I.TopMostForm;
                if (wnd != null)
                    e.Handle = getHandleInvoked(wnd).ToInt32();
            }

            /// <summary>
            /// Reads the handle on the window's own thread, marshaling with Invoke when needed. A
            /// null, disposed or disposing window gives IntPtr.Zero.
            /// </summary>
            private IntPtr getHandleInvoked(IWindow w)
            {
		        Trace.LogEnter("DeliveryPerformer", "getHandleInvoked");
                if ((w != null) && !w.IsDisposed && !w.Disposing)
                {
                    if (w.IsInvokeRequired)
                        return (IntPtr)w.Invoke(
                            new DelGetHandle(getHandleInvoked), w);
                    else
                        return w.Handle;
                }

                return IntPtr.Zero;
            }

            /// <summary>
            /// Ignored unless a transfer step is active. It stores the percentage and hands
            /// StopRequested back to the plugin through e.Cancel, recording it in the item's
            /// Canceled flag, which the transfer code reads afterwards. When the plugin only asks
            /// whether to cancel, no update event is raised.
            /// </summary>
            private void onDeliveryProgressEvent(Zentevik.GALNENIA.SpeechExec.Delivery.DeliveryProgressEventArgs e)
            {
		        Trace.LogEnter("DeliveryPerformer", "onDeliveryProgressEvent");
                if (m_actualProgressItem != null)
                {
                    m_actualProgressItem.setStatusInProgress(e.iPercentageCompleted);
                    e.Cancel = StopRequested;
                    m_actualProgressItem.Canceled = StopRequested;
                    if (!e.requestForCancellationOnly)
                        fireDeliveryProgressItemUpdated(m_actualProgressItem);
                }
            }

            private void callDeliveryProgressEvent(int iValueDone, int iMaxCount)
            {
		        Trace.LogEnter("DeliveryPerformer", "callDeliveryProgressEvent", "{0}, {1}", iValueDone, iMaxCount);
                Zentevik.GALNENIA.SpeechExec.Delivery.DeliveryProgressEventArgs _e = new Zentevik.GALNENIA.SpeechExec.Delivery.DeliveryProgressEventArgs();
                // Turns a count into a clamped percentage: 3 of 4 gives 75, and 7 of 5 gives 140,
                // which is clamped to 100.
                _e.iPercentageCompleted = (int)Math.Min(100f, Math.Max(0f, ((float)iValueDone / (float)iMaxCount) * 100f));
                onDeliveryProgressEvent(_e);
            }

            /// <summary>
            /// Returns the attachments whose file name differs from sDictName, ignoring case. Null
            /// entries are skipped, and null or empty input gives an empty array.
            /// </summary>
            private string[] removeDictXMLFromAttachments(string sDictName, string[] arrAttachments)
            {
		        Trace.LogEnter("DeliveryPerformer", "removeDictXMLFromAttachments", "{0}", sDictName);
                ArrayList _retval = new ArrayList();
                if (arrAttachments != null && arrAttachments.Length > 0)
                {
                    foreach (string att in arrAttachments)
                    {
                        if (att != null &&
                            DirectoryHelper.getFileName(att).ToLower() != sDictName.ToLower())
                            _retval.Add(att);
                    }
                }
                return (_retval.ToArray(typeof(string)) as string[]);
            }

            /// <summary>
            /// Prepares this pass's Delivery object. It makes sure a receiving folder exists,
            /// initializes the object with the controller's current folder paths, applies the
            /// manual e-mail and FTP profile settings to their plugins, and copies the dial-up
            /// settings. E-mail counts as usable only when a plugin ID came back and
            /// IsAnyEmailAvailable holds.
            /// </summary>
            private ReconfigureDeliveryResult reconfigureDelivery()
            {
		        Trace.LogEnter("DeliveryPerformer", "reconfigureDelivery");
                ReconfigureDeliveryResult _retval = new ReconfigureDeliveryResult();

                DeliveryController.I.makeReceivingFolder();

                m_objDel.Initialize(DictContWrapper.DictPropController,
                           DeliveryController.I.InboxPath,
                           DeliveryController.I.OutboxPath,
                           DeliveryController.I.SentItemsPath,
                        DeliveryController.I.ReceivingPath,
                        LocalPreferencesManager.I.LocalPreferencesFilePath);

                _retval.EMailPluginID = DeliveryController.I.applyEMailConfiguration(m_objDel);
                _retval.UseEmail = (_retval.EMailPluginID != "" && DeliveryController.IsAnyEmailAvailable);
                FTPProfile _ftpProfile =
                        DeliveryController.I.getManDelActiveFTPProfile();
                if (_ftpProfile != null)
                {
                    m_objDel.ApplyXMLSettingsString(
                        DeliveryUIHelper.I.getPluginIDFromProfile(_ftpProfile),
                        _ftpProfile.SpecialSettingString);
                    _retval.UseFTP = true;
                }

                // The chained assignment sets the Delivery object's dial-up flag and the result
                // flag to the same setting.
                _retval.UseDialUp =
                    m_objDel.UseDialUpConnection =
                                UserSettController.QuickAccess.WL_DialUpUseDialUp;
                if (_retval.UseDialUp)
                {
                    m_objDel.DialUpProfile =
                                UserSettController.QuickAccess.WL_DialUpProfileName;
                    m_objDel.WarnBeforeSwitchingToDialUpConnection =
                                UserSettController.QuickAccess.WL_DialUpConfirmBeforeConnecting;
                    // The hang-up flag is the inverse of the confirm-before-disconnecting setting:
                    // with confirmation off, the line is hung up automatically after sending.
                    m_objDel.HangUpAfterTransmissionHasBeenFinished =
                                !UserSettController.QuickAccess.WL_DialUpConfirmBeforeDisconnecting;
                }

                return _retval;
            }

            /// <summary>
            /// Clears the thread reference so the next startThread can create a new thread. It then
            /// adds a final "finished" step and raises DeliveryThreadStopped.
            /// </summary>
            private void OnDeliveryThreadStopped()
            {
		        Trace.LogEnter("DeliveryPerformer", "OnDeliveryThreadStopped");
                if (m_threadDel != null)
                    m_threadDel = null;
                DeliveryProgressItem _newProgressItemLogAccess = new DeliveryProgressItem();
                _newProgressItemLogAccess.ItemName =
                        WLStrings.DELIVERY_STEP_FINISHED;
                fireDeliveryProgressItemPrepared(_newProgressItemLogAccess);
                if (DeliveryThreadStopped != null)
                    DeliveryThreadStopped(this, EventArgs.Empty);
            }

            private void OnDeliveryInitSuccessful()
            {
		        Trace.LogEnter("DeliveryPerformer", "OnDeliveryInitSuccessful");
                // Copying the event into a local is not done here; the null check and the call
                // read the event field twice.
                if (DeliveryInitSuccessful != null)
                    DeliveryInitSuccessful(this, EventArgs.Empty);
            }

            private void OnDeliveryRoutingStarted()
            {
		        Trace.LogEnter("DeliveryPerformer", "OnDeliveryRoutingStarted");
                if (DeliveryRoutingStarted != null)
                    DeliveryRoutingStarted(this, EventArgs.Empty);
            }

            private void OnDeliveryProgressItemPrepared(DeliveryProgressEventArgs e)
            {
		        Trace.LogEnter("DeliveryPerformer", "OnDeliveryProgressItemPrepared");
                if (DeliveryProgressItemPrepared != null)
                {
                    DeliveryProgressItemPrepared(e);
                }
            }

            /// <summary>
            /// Wraps the item in event arguments, raises Prepared, and returns the arguments so a
            /// caller could inspect them.
            /// </summary>
            private DeliveryProgressEventArgs fireDeliveryProgressItemPrepared(DeliveryProgressItem prgItem)
            {
		        Trace.LogEnter("DeliveryPerformer", "fireDeliveryProgressItemPrepared");
                DeliveryProgressEventArgs _retval = new DeliveryProgressEventArgs();
                _retval.ProgItem = prgItem;
                OnDeliveryProgressItemPrepared(_retval);
                return _retval;
            }

            private void OnDeliveryProgressItemUpdated(DeliveryProgressEventArgs e)
            {
		        Trace.LogEnter("DeliveryPerformer", "OnDeliveryProgressItemUpdated");
                if (DeliveryProgressItemUpdated != null)
                {
                    DeliveryProgressItemUpdated(e);
                }
            }

            /// <summary>
            /// Same as above for Updated. The progress form receives the same item object each
            /// time, with its current status.
            /// </summary>
            private DeliveryProgressEventArgs fireDeliveryProgressItemUpdated(DeliveryProgressItem prgItem)
            {
		        Trace.LogEnter("DeliveryPerformer", "fireDeliveryProgressItemUpdated");
                DeliveryProgressEventArgs _retval = new DeliveryProgressEventArgs();
                _retval.ProgItem = prgItem;
                OnDeliveryProgressItemUpdated(_retval);
                return _retval;
            }
        }
        #endregion
    }
}
