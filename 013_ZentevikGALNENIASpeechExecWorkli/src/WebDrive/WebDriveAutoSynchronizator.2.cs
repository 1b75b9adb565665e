/*
 * Runs WebDrive folder synchronization on one background thread held by a process-wide singleton.
 * StartOrResumeSynchronization starts a fresh thread when none is alive and WebDrive is enabled in
 * the application settings. Synchronize then refreshes the user's folders in the order
 * GetUserFolders builds. An interrupted run remembers the folder it stopped on, and the next start
 * continues from that folder over the same folder list. The interrupt methods signal the main form
 * and poll until the thread ends, optionally behind a progress dialog, while archive folders are
 * throttled by a counter and a last-refresh time kept in instance fields.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.ThreadParams;
using SpExec.WebDrive.Client.WebDriveServer;
using SpExec.WebDrive.Client.ViewModels;

using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views;

using TextsRes = SpExec.WebDrive.Client.Properties.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using SpExec.Common.Environment;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive
{
    /// <summary>
    /// WebDriveProcess performing synchronization in background.
    /// </summary>
    internal class WebDriveAutoSynchronizator
    {
        /// <summary>
        /// Created at type initialization, so the sync thread object exists, unstarted, before
        /// first use.
        /// </summary>
        static WebDriveAutoSynchronizator _instance = new WebDriveAutoSynchronizator();

        Thread _refreshThread;
        /// <summary>
        /// Guid.Empty means a run starts from the first folder; otherwise it holds the id of the
        /// folder an earlier run was interrupted on, and the next run resumes there.
        /// </summary>
        Guid _currentSynchronizingFolderId;
        /// <summary>
        /// Kept between runs so a resumed run walks the same sorted list; it is rebuilt only when
        /// no resume id is set.
        /// </summary>
        WebDriveFolder[] _synchronizingFolders;

        /// <summary>
        /// Counts archive-folder passes that were skipped since the last reset; see the throttling
        /// in Synchronize.
        /// </summary>
        private int _archiveFolderRefreshCount;
        private DateTime _archiveFolderLastRefreshDateTimeUtc;

        /// <summary>
        /// Provides access to singleton instance.
        /// </summary>
        internal static WebDriveAutoSynchronizator I { get { return _instance; } }

        internal event Action SynchronizationFinished;
        internal Action<string[], string[], Guid> SynchronizationFinishedForFolder;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public WebDriveAutoSynchronizator()
        {
            Trace.LogEnter("WebDriveAutoSynchronizator", "WebDriveAutoSynchronizator");

            CreateSynchronizationThread();
        }

        /// <summary>
        /// Tells is synchronization running in background or not.
        /// </summary>
        internal bool IsRunning
        {
            get
            {
                // False both before the thread is started and after Synchronize has returned.
                return _refreshThread.IsAlive; 
            }
        }

        /// <summary>
        /// Telling that refresher was interrupted by some reason.
        /// </summary>
        internal bool IsInterrupted 
        { 
            get; 
            private set; 
        }

        internal void StartOrResumeSynchronization()
        {
            Trace.LogEnter("WebDriveAutoSynchronizator", "StartOrResumeSynchronization");

            if (IsRunning)
            {
                return;
            }

            // Missing settings count as WebDrive being disabled, and then nothing is started.
            DSAPPSETTINGS settings = ObjectFactory.GetInstance<WebDriveSettingsController>().Settings;
            if (settings == null || !settings.APPSETTINGS.GetSettingValue("WebDrive_UseWebDrive", false))
            {
                return;
            }

            IsInterrupted = false;

            //Synchronization is always nonvisual.
            WebDriveThreadParamBase threadParam = new WebDriveThreadParamBase();
            threadParam.ProgressForm = FormManager.I.WLMain;

            // A Thread can be started only once, so a thread that has already run is replaced by a
            // new unstarted one; a running thread was excluded above.
            if (_refreshThread.ThreadState != ThreadState.Unstarted)
            {
                CreateSynchronizationThread();
            }

            _refreshThread.Start(threadParam);
        }

        /// <summary>
        /// Interrupts synchronization process if running, and wait for having its thread terminated.
        /// </summary>
        internal void InterruptSynchronizationAndWaitForExitIfRunning(bool showProgressDialog, IProgressCallback progressCallback = null)
        {
            Trace.LogEnter("WebDriveAutoSynchronizator", "InterruptSynchronizationAndWaitForExitIfRunning", "showProgressDialog = {0}", showProgressDialog);

            if (IsRunning)
            {
                // With a dialog, the waiting is handed to a WebDriveProcess that runs
                // InterruptSynchronizationAndWaitForExitInThread.
                if (showProgressDialog)
                {
                    //Start waiting thread, which will show progress dialog during waiting.
                    WebDriveThreadParamBase threadParam = new WebDriveThreadParamBase();
                    WebDriveProcess threadClass = new WebDriveProcess();
                    threadClass.Start(
                        new ParameterizedThreadStart(InterruptSynchronizationAndWaitForExitInThread),
                        threadParam,
                        false,
                        false);
                }
                else
                {
                    if (progressCallback != null)
                        progressCallback.SetProgressLabel(TextsRes.StoppingBackgroundSync);

                    // Runs on the caller's thread and blocks until synchronization has stopped.
                    InterruptSynchronizationAndWaitForExit();
                }
            }
        }

        /// <summary>
        /// Interrupts backround synchronization and waits in the thread while it is still running.
        /// </summary>
        /// <param name="threadParam">Thread start parameter.</param>
        void InterruptSynchronizationAndWaitForExitInThread(object threadParam)
        {
            WebDriveThreadParamBase param = (WebDriveThreadParamBase)threadParam;

            param.ProgressForm.Begin();

            param.ProgressForm.SetProgressLabel(TextsRes.StoppingBackgroundSync);

            InterruptSynchronizationAndWaitForExit();

            param.ProgressForm.End();
        }

        /// <summary>
        /// Interrupts backround synchronization and waits while it is still running.
        /// Caller must handle user interface showing/hiding.
        /// </summary>
        void InterruptSynchronizationAndWaitForExit()
        {
            FormManager.I.WLMain.InterruptBackgroundSynchronization();

            // Polls every 100 ms, and Application.DoEvents keeps processing window messages
            // meanwhile, so a caller on the UI thread keeps the UI responsive while it waits.
            while (IsRunning)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }
        }

        private void CreateSynchronizationThread()
        {
            Trace.LogEnter("WebDriveAutoSynchronizator", "CreateSynchronizationThread");

            _refreshThread = new Thread(Synchronize);
            _refreshThread.Priority = ThreadPriority.BelowNormal;
            _refreshThread.Name = "WebDriveBackgroundSyncThread";

            //So, if worklist is closed before backround refresh completes, process will not remain suspended in memory,
            //which happens when IsBackground = false, and there are exceptions when deploying on Citrix (.NET version specific). 
            _refreshThread.IsBackground = true; 

            // The new thread takes the cultures of whichever thread creates it, either the
            // constructor's or StartOrResumeSynchronization's caller, so texts shown during sync
            // use the same language.
            _refreshThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            _refreshThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// Call automatic folder syncing.
        /// </summary>
        /// <param name="arg">WebDriveThreadParamBase thread parameter.</param>
        private void Synchronize(object arg)
        {
            Trace.LogEnter("WebDriveAutoSynchronizator", "Synchronize");

            // Gives up when another refresh already holds the execution flag; this return is
            // outside the try, so SynchronizationFinished is not raised and the progress form is
            // neither begun nor ended.
            if (FunctionalityController.SetIsRefreshExecutionRunningIfPossible() == false)
                return;

            WebDriveThreadParamBase param = (WebDriveThreadParamBase)arg;
            try
            {
                param.ProgressForm.Begin();
                
                //Synchronize.
                RefreshFolderVM vm = new RefreshFolderVM(new RefreshFolderView(param.ProgressForm, true));
				
                // Only a fresh run reloads the folder list; a resumed run keeps the earlier list.
                if (_currentSynchronizingFolderId == Guid.Empty)
                {
                    GetUserFolders(vm);

                    // Returning here still runs the finally block, which releases the flag and
                    // raises SynchronizationFinished.
                    if (_synchronizingFolders == null)
                        return;
                }

                var settingsController = ObjectFactory.GetInstance<WebDriveSettingsController>();
                foreach (WebDriveFolder folder in _synchronizingFolders)
                {
                    // Archive folders are refreshed without throttling until their first refresh
                    // has finished.
                    if(folder.FolderType == FolderType.ArchiveFolder)
                    {
                        //Check if the ArchiveFolder first refresh is done yet
                        if (settingsController.FirstArchiveFolderRefreshCompleted)
                        {
                            // Clearing a resume point that names this archive folder means that,
                            // if throttling skips it, the folders after it are still refreshed
                            // instead of all being skipped.
                            if (_currentSynchronizingFolderId == folder.FolderId)
                                _currentSynchronizingFolderId = Guid.Empty;
                            //Applying the app settings logic for the Archive folders refresh
                            if (settingsController.IsAutoRefreshArchiveFolderEnabled == false)
                            {
                                continue;
                            }

                            //override _archiveFolderRefreshCount to 0 if there was no refresh for at least 3 minutes
                            if (_archiveFolderRefreshCount >= 2 && _archiveFolderLastRefreshDateTimeUtc.AddMinutes(3) <= DateTime.UtcNow)
                            {
                                _archiveFolderRefreshCount = 0;
                            }
                            else
                            {
                                ++_archiveFolderRefreshCount;
                                continue;
                            }
                        }
                    }

                    // When resuming, folders are skipped until the one the interrupted run stopped
                    // on; then the marker is cleared and the run continues normally from that
                    // folder.
                    if (_currentSynchronizingFolderId != Guid.Empty)
                    {
                        if (_currentSynchronizingFolderId != folder.FolderId)
                        {
                            continue;
                        }
                        else
                        {
                            _currentSynchronizingFolderId = Guid.Empty;
                        }
                    }

                    RefreshFolderOperation operation = vm.RefreshFolder(
                        folder,
                        folder.GetFriendlyName(),
                        _synchronizingFolders[_synchronizingFolders.Length-1] == folder ? 90 : 60).Operation;

                    if (operation == RefreshFolderOperation.Interrupted)
                    {
                        // Remembers where to restart; the finally block still runs and raises
                        // SynchronizationFinished.
                        _currentSynchronizingFolderId = folder.FolderId;
                        IsInterrupted = true;
                        return;
                    }
                    else
                    {
                        if(folder.FolderType == FolderType.ArchiveFolder)
                        {
                            // Only an archive refresh that was not interrupted marks the first
                            // refresh done and stamps the time the throttle measures from.
                            if (!settingsController.FirstArchiveFolderRefreshCompleted)
                            {
                                settingsController.FirstArchiveFolderRefreshCompleted = true;
                            }
                            _archiveFolderLastRefreshDateTimeUtc = DateTime.UtcNow;
                        }
                    }
                }
            } 
            finally
            {
                //Set IsRefreshExecution even when the subroutine exists due to error, to prevent database locking.
                FunctionalityController.SetIsRefreshExecutionNotRunningIfPossible();

                // Handlers run on the sync thread, after the execution flag has been released.
                if (SynchronizationFinished != null)
                {
                    SynchronizationFinished();
                }

                param.ProgressForm.End();
            }
        }

        /// <summary>
        /// Gets user folders.
        /// </summary>
        /// <param name="vm">RefreshFolderVM instance.</param>
        private void GetUserFolders(RefreshFolderVM vm)
        {
            Trace.LogEnter("WebDriveAutoSynchronizator", "GetUserFolders");

            // A null result leaves the list null, which ends the run in Synchronize.
            _synchronizingFolders = vm.GetFoldersForBackgroundSynchronization();

            if (_synchronizingFolders != null)
            {
                List<WebDriveFolder> sortedFolders = new List<WebDriveFolder>();

                foreach (WebDriveFolder folder in _synchronizingFolders)
                {
                    // Folder types not handled by this switch are not added to the sorted list.
                    switch (folder.FolderType)
                    {
                        // System folders are never added, so they are left out of background
                        // synchronization.
                        case FolderType.SystemFolder:
                            break;

                        case FolderType.ArchiveFolder:
                            // Archive folders are appended at the end in arrival order, and only
                            // at Pro level or for the transcriptionist role.
                            if (ApplicationInfo.I.Level == ApplicationLevel.Pro || ApplicationInfo.I.Role == Role.Transcriptionist)
                            {
                                sortedFolders.Add(folder);
                            }
                            break;

                        case FolderType.DictationFolder:
                        case FolderType.SpokenJobs:
                            // Each dictation or spoken-jobs folder goes to the front, so these
                            // come first and in reverse arrival order.
                            sortedFolders.Insert(0, folder);
                            break;

                        case FolderType.EditFolder:
                        case FolderType.Reports:
                            // Reports folders are always kept; edit folders are kept only at Pro
                            // level.
                            if (folder.FolderType == FolderType.Reports || ApplicationInfo.I.Level == ApplicationLevel.Pro)
                            {
                                int index = sortedFolders.FindLastIndex(x =>
                                    x.FolderType == FolderType.DictationFolder ||
                                    x.FolderType == FolderType.SpokenJobs ||
                                    x.FolderType == FolderType.SystemFolder);
                                // Inserted just after the last dictation, spoken-jobs or system
                                // entry, or at the front if there is none. For example, the input
                                // [Archive A, Reports R, Dictation D] gives [A], then [R, A], then
                                // [D, R, A].
                                sortedFolders.Insert(index < 0 ? 0 : index + 1, folder);
                            }
                            break;
                    }
                }
                _synchronizingFolders = sortedFolders.ToArray();
            }
        }
    }
}
