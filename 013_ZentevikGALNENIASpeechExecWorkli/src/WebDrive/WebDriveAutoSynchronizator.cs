/*
 * Synchronizes the user's cloud folders on one below-normal-priority background thread held by a
 * singleton. StartOrResumeSynchronization starts a fresh thread when none is alive and the feature
 * setting is on. That thread fetches and orders the folders, refreshes each through the view model
 * and then raises SynchronizationFinished. When a folder refresh reports that auto-refresh is
 * disabled, the folder's id is remembered, and the next run reuses the cached folder list and
 * resumes from that folder. After their first sync, archive folders are refreshed only at a
 * throttled rate. Interrupting asks the main form to stop synchronization and then polls until the
 * thread exits, optionally behind a progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views;
using SpExec.Common.Environment;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Properties;
using SpExec.WebDrive.Client.ThreadParams;
using SpExec.WebDrive.Client.ViewModels;
using SpExec.WebDrive.Client.WebDriveServer;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive
{
    /// <summary>
    /// Implements background synchronization
    /// </summary>
    class WebDriveAutoSynchronizator
    {
        /// <summary>
        /// Created when the type is first used. Its constructor builds the first thread, unstarted.
        /// </summary>
        static WebDriveAutoSynchronizator _instance = new WebDriveAutoSynchronizator();

        private Thread _refreshThread = null;
        /// <summary>
        /// Empty means the next run is a full pass that fetches the folders again. Otherwise the
        /// next run reuses the cached list and starts at this folder.
        /// </summary>
        private Guid _currentSynchronizingFolderId = Guid.Empty;

        /// <summary>
        /// The ordered list built by GetUserFolders. It stays cached between runs so an interrupted
        /// pass can resume.
        /// </summary>
        private WebDriveFolder[] _synchronizingFolders = null;

        // [WL11060 WebDrive Archive Folder Synchronization]
        private int _archiveFolderRefreshCount = 0;
        /// <summary>
        /// Starting at MinValue means the three-minute condition is already met the first time it
        /// is checked.
        /// </summary>
        private System.DateTime _archiveFolderLastRefreshDateTimeUtc = System.DateTime.MinValue;
        // [WL41060]

        internal static WebDriveAutoSynchronizator I
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Raised from the synchronization thread in its finally block, so handlers run on that
        /// background thread.
        /// </summary>
        internal event Action SynchronizationFinished;
        internal Action<string[], string[], Guid> SynchronizationFinishedForFolder;

        /// <summary>
        /// Constructor
        /// </summary>
        public WebDriveAutoSynchronizator()
        {
            Trace.LogEnter(nameof(WebDriveAutoSynchronizator), nameof(WebDriveAutoSynchronizator));
            CreateSynchronizationThread();
        }

        /// <summary>
        /// Answers whether background synchronization thread is alive
        /// </summary>
        internal bool IsRunning
        {
            get
            {
                // False both for a thread that has not started yet and for one that has finished.
                return _refreshThread.IsAlive;
            }
        }

        /// <summary>
        /// Answers whether background synchronization thread has been interrupted before completion of the task 
        /// </summary>
        internal bool IsInterrupted { get; private set; }

        /// <summary>
        /// Starts/resumes synchronization if it is enabled by any reason
        /// </summary>
        internal void StartOrResumeSynchronization()
        {
            Trace.LogEnter(nameof(WebDriveAutoSynchronizator), nameof(StartOrResumeSynchronization));

            if (IsRunning)
            {
                return;
            }

            var settings = ObjectFactory.GetInstance<WebDriveSettingsController>().Settings;
            // When settings are missing or the feature is off, nothing starts.
            if (settings == null || !settings.APPSETTINGS.GetSettingValue("WebDrive_UseWebDrive", false))
            {
                return;
            }

            // Cleared before every run. Synchronize sets it when a folder refresh reports that
            // auto-refresh is disabled.
            IsInterrupted = false;

            var param = new WebDriveThreadParamBase();
            param.ProgressForm = FormManager.I.WLMain;

            // the thread object becomes invalid if it has been initialized previously 
            if (_refreshThread.ThreadState != ThreadState.Unstarted)
            {
                // A Thread object cannot be started twice, so a finished thread is replaced with a
                // new unstarted one before Start.
                CreateSynchronizationThread();
            }
            _refreshThread.Start(param);
        }

        /// <summary>
        /// Stops synchronization if it has been already started
        /// </summary>
        internal void InterruptSynchronizationAndWaitForExitIfRunning(bool showProgressDialog = false, IProgressCallback progressCallback = null)
        {
            Trace.LogEnter(nameof(WebDriveAutoSynchronizator), nameof(InterruptSynchronizationAndWaitForExitIfRunning), "showProgressDialog = {0}", showProgressDialog);

            if (IsRunning)
            {
                if (showProgressDialog)
                {
                    // Does the waiting on a separate worker through WebDriveProcess, and that
                    // worker shows the stopping label on the progress form.
                    new WebDriveProcess().Start(new ParameterizedThreadStart(InterruptSynchronizationAndWaitForExitInThread), new WebDriveThreadParamBase(), false, false);
                }
                else
                {
                    if (progressCallback != null)
                    {
                        progressCallback.SetProgressLabel(SpExec.WebDrive.Client.Properties.Resources.StoppingBackgroundSync);
                    }
                    InterruptSynchronizationAndWaitForExit();
                }
            }
        }

        /// <summary>
        /// Wraps the blocking wait between Begin and End on the progress form passed in the thread
        /// parameter.
        /// </summary>
        private void InterruptSynchronizationAndWaitForExitInThread(object threadParam)
        {
            WebDriveThreadParamBase param = (WebDriveThreadParamBase)threadParam;
            param.ProgressForm.Begin();
            param.ProgressForm.SetProgressLabel(SpExec.WebDrive.Client.Properties.Resources.StoppingBackgroundSync);
            InterruptSynchronizationAndWaitForExit();
            param.ProgressForm.End();            
        }

        private void InterruptSynchronizationAndWaitForExit()
        {
            // Asks the main form to interrupt, then polls every 100 ms while pumping window
            // messages. There is no timeout, so it returns only once the thread has exited.
            FormManager.I.WLMain.InterruptBackgroundSynchronization();
            while (IsRunning)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }
        }

        private void CreateSynchronizationThread()
        {
            Trace.LogEnter(nameof(WebDriveAutoSynchronizator), nameof(CreateSynchronizationThread));

            // A background thread does not keep the process alive when the application exits.
            _refreshThread = new Thread(this.Synchronize);
            _refreshThread.Priority = ThreadPriority.BelowNormal;
            _refreshThread.Name = "WebDriveBackgroundSyncThread";
            _refreshThread.IsBackground = true;

            // Copy culture settings to the thread to show dialogs, errors, etc. with proper culture
            // Previously synchronization occurred in the main thread
            _refreshThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            // The culture is copied from whichever thread creates the sync thread: the first user
            // of the type for the initial thread, and the caller of StartOrResumeSynchronization
            // when it is recreated.
            _refreshThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// Synchronizes contents of the folders including underlying thread handling
        /// </summary>
        private void Synchronize(object arg)
        {
            Trace.LogEnter(nameof(WebDriveAutoSynchronizator), nameof(Synchronize));

            // A shared flag stops two refreshes from overlapping. If another refresh holds it,
            // this run exits without touching the progress form or raising the event.
            if (FunctionalityController.SetIsRefreshExecutionRunningIfPossible())
            {
                WebDriveThreadParamBase param = (WebDriveThreadParamBase)arg;

                try
                {
                    param.ProgressForm.Begin();

                    RefreshFolderVM vm = new RefreshFolderVM(new RefreshFolderView(param.ProgressForm, true));

                    // Folders are fetched only on a fresh pass. A resumed pass keeps the list it
                    // was interrupted in.
                    if (_currentSynchronizingFolderId == Guid.Empty)
                    {
                        GetUserFolders(vm);
                        // If folders are not synchronized, return
                        if (_synchronizingFolders == null)
                        {
                           // Returning here still runs the finally block, so the running flag is
                           // cleared, the event fires and the progress form ends.
                           return;
                        }
                    }

                    var appSettings = ObjectFactory.GetInstance<WebDriveSettingsController>();

                    foreach (var folder in _synchronizingFolders)
                    {

                        // [WL11060 WebDrive Archive Folder Synchronization]
                        if (folder.FolderType == UserFolderType.Archived && appSettings.FirstArchiveFolderRefreshCompleted)
                        {
                            if (_currentSynchronizingFolderId == folder.FolderId)
                            {
                                _currentSynchronizingFolderId = Guid.Empty;
                            }
                            if (!appSettings.IsAutoRefreshArchiveFolderEnabled)
                            {
                                // It skips the refresh
                                continue;
                            }

                            // top up point
                            if (_archiveFolderRefreshCount >= 2 && _archiveFolderLastRefreshDateTimeUtc.AddMinutes(3) <= System.DateTime.UtcNow)
                            {
                                // It starts refresh to prove Folder/GetForInventory availability from server
                                _archiveFolderRefreshCount = 0;
                            }
                            else
                            {
                                _archiveFolderRefreshCount++;
                                continue;
                            }
                        }
                        // [WL41060]

                        if (_currentSynchronizingFolderId != Guid.Empty)
                        {
                            // Synchronize folders if the current folder has been already synchronized
                            if (_currentSynchronizingFolderId != folder.FolderId)
                            {
                                // Folders before the remembered one are skipped on a resumed pass.
                                // An archive folder reached before it has already had its counter
                                // updated above.
                                continue;
                            }
                            else
                            {
                                // If the current folder has been interrupted to be synchronized, synchronization will run
                                // started from this folder
                                _currentSynchronizingFolderId = Guid.Empty;
                            }
                        }
                        // The folder is compared by reference against the list's last element. The
                        // last folder passes 90 and every other folder passes 60.
                        var operation = vm.RefreshFolder(folder, folder.GetFriendlyName(),
                            (_synchronizingFolders[_synchronizingFolders.Length-1]==folder) ? 90 : 60 ).Operation;
                        // A disabled auto-refresh ends the whole pass, and the remaining folders
                        // wait for the next run.
                        if (operation == RefreshFolderOperation.AutoRefreshDisabled)
                        {
                            // If the current synchronizing folder has been interrupted to be synchronized, its Id will be remembered
                            // in case not empty. So this folder will be synchronized as the first one next time, if other folders will
                            // be already synchronized.
                            _currentSynchronizingFolderId = folder.FolderId;

                            IsInterrupted = true;
                            break;
                        }
                        else
                        {
                            // [WL11060 WebDrive Archive Folder Synchronization]
                            if (folder.FolderType == UserFolderType.Archived)
                            {
                                // Marks that the first archive sync is done, which turns on the
                                // throttling above for every later pass.
                                if (!appSettings.FirstArchiveFolderRefreshCompleted)
                                {
                                    appSettings.FirstArchiveFolderRefreshCompleted = true;
                                }
                                _archiveFolderLastRefreshDateTimeUtc = System.DateTime.UtcNow;
                            }
                            // [WL41060]
                        }
                    }
                }
                finally
                {
                    // Runs even when a folder refresh throws, so the shared flag is always
                    // released and listeners are always told the run ended.
                    FunctionalityController.SetIsRefreshExecutionNotRunningIfPossible();
                    if (SynchronizationFinished != null)
                    {
                        SynchronizationFinished();
                    }

                    param.ProgressForm.End();
                }
            }
        }

        /// <summary>
        /// Filters and orders the folders. DevelopmentJobs and unknown types are dropped. Archived
        /// folders are appended only at the Pro level or for the Management role. Each Inbox or
        /// Priority folder is inserted at the head. User folders are kept only at the Pro level,
        /// Development folders always. Kept User and Development folders go at the last Inbox or
        /// Priority index found, or at the head. For example, at a non-Pro level, User, Inbox,
        /// Development, Priority becomes Priority, Development, Inbox.
        /// </summary>
        private void GetUserFolders(RefreshFolderVM vm)
        {
            Trace.LogEnter(nameof(WebDriveAutoSynchronizator), nameof(GetUserFolders));

            // A null result leaves the field null, which makes Synchronize return without
            // refreshing anything.
            _synchronizingFolders = vm.GetFoldersForBackgroundSynchronization();

            if (_synchronizingFolders != null)
            {
                var foldersForSync = new List<WebDriveFolder>();

                foreach (var folder in _synchronizingFolders)
                {
                    switch (folder.FolderType)
                    {
                        case UserFolderType.DevelopmentJobs:
                            {
                                continue;
                            }
                        case UserFolderType.Archived:
                            {
                                if (ApplicationInfo.I.Level != ApplicationLevel.Pro &&
                                    ApplicationInfo.I.Role != Role.Management)
                                {
                                    continue;
                                }
                                foldersForSync.Add(folder);
                                continue;
                            }
                        case UserFolderType.Inbox:
                        case UserFolderType.Priority:
                            {
                                // In case of Role Transcriptionist, 
                                // Inbox and Priority must be firstly issued 
                                // to syncronize Inbox and Priority at first after the login command
                                foldersForSync.Insert(0, folder);
                                continue;
                            }
                        case UserFolderType.User:
                        case UserFolderType.Development:
                            {
                                break;
                            }
                        default:
                            {
                                continue;
                            }
                    }
                    // In case of Role Dictator/Editor/Management, 
                    // Development is issued
                    if ((folder.FolderType == UserFolderType.Development ||
                        ApplicationInfo.I.Level == ApplicationLevel.Pro))
                    {
                        // One is issued always just before Inbox/Priority found last
                        // or has the head position if Inbox/Priority aren't found.
                        var inboxPriorityFolderFoundLastIndex =
                            foldersForSync.FindLastIndex(x => (x.FolderType == UserFolderType.Inbox
                                || x.FolderType == UserFolderType.Priority || x.FolderType == UserFolderType.DevelopmentJobs));
                        // The insert goes at the matching folder's index, which places the new
                        // folder just before that last Inbox or Priority entry and shifts it one
                        // place back.
                        foldersForSync.Insert(inboxPriorityFolderFoundLastIndex < 0 ? 0 : inboxPriorityFolderFoundLastIndex, folder);
                    }
                }
                // An empty filtered list becomes an empty array rather than null, so Synchronize
                // runs a pass that does nothing.
                _synchronizingFolders = foldersForSync.ToArray();
            }
        }
    }
}
