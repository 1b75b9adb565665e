/*
 * Runs a single background worker that uploads dictations to the web drive one at a time, always
 * from the head of an in-memory upload queue, for as long as the connection manager reports
 * online. Initialize fills the queue dataset from the local cache. The repository's added and
 * deleted events keep it in step afterwards; they are marshalled to the main form's thread, and
 * each addition wakes the worker through an auto-reset event. A failed upload marks the item
 * Conflicted, stores the exception and switches the connection offline, which halts the worker
 * until a folder refresh signal arrives; the conflict is then passed to the error helper.
 * Cancelling sets a third event and polls until the thread ends, while toolbar and grid state are
 * updated on the UI thread throughout.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.ServiceModel;
    using System.Threading;
    using System.Windows.Forms;

    using Zentevik.GALNENIA.SpeechExec.Core;
    using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
    using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
    using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views;

    using SpExec.Controls.Wpf.Toolbar.ViewModels;

    using SpExec.WebDrive.Client;
    using SpExec.WebDrive.Client.Activation;
    using SpExec.WebDrive.Client.Activation.ClientSettings;
    using SpExec.WebDrive.Client.Controllers;
    using SpExec.WebDrive.Client.ErrorHandling;
    using SpExec.WebDrive.Client.Exceptions;
    using SpExec.WebDrive.Client.Helpers;
    using SpExec.WebDrive.Client.Interfaces;
    using SpExec.WebDrive.Client.ThreadParams;
    using SpExec.WebDrive.LocalCache;
    using SpExec.WebDrive.LocalCache.Interfaces;
    using SpExec.WebDrive.LocalCache.Model;
    using SpExec.WebDrive.LocalCache.Repositories;

    internal class WebDriveQueueUploader
    {
        /// <summary>
        /// Shared instance created at type initialization and exposed through I; the worker thread,
        /// the events and the conflict fields below belong to it.
        /// </summary>
        private static WebDriveQueueUploader _instance = new WebDriveQueueUploader();

        /// <summary>
        /// Worker running UploadThreadProc; it is null until the first start, and a finished thread
        /// is replaced on the next RestartUploadQueueIfNeeded.
        /// </summary>
        private Thread _uploadThread;

        /// <summary>
        /// The three auto-reset events are waited on together by the worker. Each Set stays
        /// signalled until one wait consumes it, so a signal raised while an upload is in progress
        /// is not lost.
        /// </summary>
        private AutoResetEvent _queueItemAdded;
        private AutoResetEvent _connectionStateChangedToOnline;
        private AutoResetEvent _cancelCalled;

        /// <summary>
        /// Exception from the last failed upload, and the State held for that item when it failed.
        /// Both are set on the worker thread in UploadQueuedDictation and are read and cleared in
        /// ResolveCurrentConflict.
        /// </summary>
        private Exception _conflictException;
        private UploadState _originalStateOfConflictedDictation;
        
        internal static WebDriveQueueUploader I
        {
            get
            {
                return WebDriveQueueUploader._instance;
            }
        }

        /// <summary>
        /// UploadQueueRestarted fires after a new worker thread starts, the count event carries the
        /// queue's Count, and the error event carries a message plus optional link text.
        /// </summary>
        public event Action UploadQueueRestarted;
        public event Action<int> UploadQueueItemCountChanged;
        public event Action<string, string> ErrorOccuredDuringUpload;

        public WebDriveQueueUploader()
        {
            Trace.LogEnter("WebDriveQueueUploader", "WebDriveQueueUploader");
            this.UploadQueueDataSet = new DSUploadQueue();
            this._queueItemAdded = new AutoResetEvent(false);
            this._connectionStateChangedToOnline = new AutoResetEvent(false);
            this._cancelCalled = new AutoResetEvent(false);
        }

        /// <summary>
        /// Initializes the queue with the items from the persistent storage.
        /// </summary>
        public void Initialize(ILocalCacheRepository localCacheRepository)
        {
            Trace.LogEnter("WebDriveQueueUploader", "Initialize");

            // make sure we're deinitialized from the cache repository
            this.Deinitialize(localCacheRepository);

            // set and get queue content
            var archiveSpeechDriveFolderNodes =
                Zentevik.GALNENIA.SpeechExec.Worklist.Controllers.FolderTreeController.GetSpeechDriveNodesByFolderType(
                RoleInfo.IsAuthor ?
                Zentevik.GALNENIA.SpeechExec.Common.IDs.FolderType.AUTH_ARCHIVE_FOLDER :
                Zentevik.GALNENIA.SpeechExec.Common.IDs.FolderType.TRAN_ARCHIVE_FOLDER);

            // Only archive nodes whose key yields a non-empty folder id are passed on; a null node
            // list leaves the list empty.
            List<Guid> speechDriveFolderIds = new List<Guid>();
            if (archiveSpeechDriveFolderNodes != null)
            {
                foreach (var node in archiveSpeechDriveFolderNodes)
                {
                    var folderId = SELiveFolderKey.GetSELiveFolderIDFromKey(node.Key);
                    if (folderId != Guid.Empty)
                    {
                        speechDriveFolderIds.Add(folderId);
                    }
                }
            }

            // A fresh view supplies the subscription id and user name that scope the queue content
            // read from the local cache.
            var recreateView = new WebDriveViewBase();
            var queueContent =
                ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>(
                    false)
                .GetUploadQueueContent(recreateView.SubscriptionId, recreateView.UserName, speechDriveFolderIds);

            // The in-memory table is filled before the repository handlers below are attached, so
            // no added or deleted event arrives while it is being loaded.
            this.UploadQueueDataSet.UploadQueue.Initialize(queueContent);

            // Clears any conflict flag on the toolbar tool and publishes the loaded item count.
            this.UpdateToolbarToolInMainThread(false);
            this.HandleQueueItemCountChanged();

            // register to local cache events
            localCacheRepository.UploadQueueItemAdded += this.UploadQueueItemAdded;
            localCacheRepository.UploadQueueItemsDeleted += this.UploadQueueItemsDeleted;

            // register to SELiveConnManager - SpeechDrive consistency check will cause events when
            // clinical folders are refreshed, so when connection manager is back online, but upload queue
            // is still allowed to proceed while clinical folders are refreshed, a notification is sent here
            ObjectFactory.GetInstance<ConnectionManager>().FolderRefreshFinished += 
                this.OnSELiveConnMan_FolderRefreshFinished;

            // start the uploader thread if not running and needed
            this.RestartUploadQueueIfNeeded();
        }

        /// <summary>
        /// Deinitializes the queue.
        /// </summary>
        public void Deinitialize(ILocalCacheRepository localCacheRepository)
        {
            // Each unsubscription sits in its own try block, so a failure in one, including a
            // failed ObjectFactory lookup, still lets the others run. Removing a handler that was
            // never added has no effect, which is why Initialize can call this first.
            Trace.LogEnter("WebDriveQueueUploader", "Deinitialize");

            // unregister to local cache events
            try
            {
                localCacheRepository.UploadQueueItemAdded -= this.UploadQueueItemAdded;
            }
            catch { }

            try
            {
                localCacheRepository.UploadQueueItemsDeleted -= this.UploadQueueItemsDeleted;
            }
            catch { }

            try
            {
                ObjectFactory.GetInstance<ConnectionManager>().FolderRefreshFinished -=
                    this.OnSELiveConnMan_FolderRefreshFinished;
            }
            catch { }
        }

        #region Properties

        internal DSUploadQueue UploadQueueDataSet
        {
            get;
            private set;
        }

        internal bool IsRunning
        {
            get
            {
                // A thread that has returned from UploadThreadProc counts as not running; the
                // cancel path polls for exactly this.
                return this._uploadThread != null && this._uploadThread.IsAlive;
            }
        }

        internal bool IsRunningAndHasItems
        {
            get
            {
                // Decides whether a cancel needs a warning dialog and a progress form.
                return this.IsRunning && this.UploadQueueDataSet.UploadQueue.CountSynchronized > 0;
            }
        }

        #endregion

        #region Public methods

        internal void RestartUploadQueueIfNeeded()
        {
            Trace.LogEnter("WebDriveQueueUploader", "RestartUploadQueueIfNeeded");

            WebDriveSettingsController client = ObjectFactory.GetInstance<WebDriveSettingsController>(false);
            DSAPPSETTINGS settings = client.Settings;

            // The worker starts only when no live thread exists, settings are available and
            // WebDrive_UseWebDrive is true, with a missing setting read as false; calling this
            // while the worker runs does nothing.
            if (!this.IsRunning && settings != null && settings.APPSETTINGS.GetSettingValue("WebDrive_UseWebDrive", false))
            {
                // start the background thread for upload queue
                this._uploadThread = new Thread(this.UploadThreadProc);
                this._uploadThread.Priority = ThreadPriority.BelowNormal;
                this._uploadThread.Name = "SpeechDriveUploaderThread";
                // A background thread does not keep the process alive at shutdown.
                this._uploadThread.IsBackground = true;

                // make sure it has the correct culture info
                this._uploadThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                this._uploadThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

                this._uploadThread.Start();

                // Subscribers are notified only when a new thread was actually started.
                if (this.UploadQueueRestarted != null)
                {
                    this.UploadQueueRestarted.Invoke();
                }
            }
        }

        /// <summary>
        /// Returns false only when the user declines the warning; it returns true when nothing was
        /// running or once the stop has been started.
        /// </summary>
        public bool CancelUploadAndWaitForExit(UploadQueueCancelOption displayOption)
        {
            Trace.LogEnter("WebDriveQueueUploader", "CancelUploadAndWaitForExit", "displayOption = {0}", displayOption);

            if (!this.IsRunning)
            {
                // nothing to cancel
                return true;
            }
            else if (displayOption != UploadQueueCancelOption.DoNotShowWarning && this.IsRunningAndHasItems)
            {
                // The warning appears only when the caller asks for one and items are still
                // queued. The default button follows the option, and any answer other than Yes
                // leaves the worker running.
                if (FrmAskQuestion.showDialog(
                    WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                    WLStrings.UploadQueueCancelQuestion,
                    SystemIcons.Question,
                    15,
                    (displayOption == UploadQueueCancelOption.ShowWarningWithYesAsDefault) ? DialogResult.Yes : DialogResult.No,
                    WLStrings.AUTO_DISMISS_EXITING_IN_X_SECONDS) != DialogResult.Yes)
                {
                    return false;
                }
            }

            // With items still queued, the stop runs through a WebDriveProcess with a thread
            // parameter so a progress form can be shown; otherwise the private overload runs
            // directly with null and shows none.
            if (this.IsRunning && this.UploadQueueDataSet.UploadQueue.CountSynchronized > 0)
            {
                var param = new WebDriveThreadParamBase();

                new WebDriveProcess().Start(new ParameterizedThreadStart(this.CancelUploadAndWaitForExit), param, false, false);
            }
            else
            {
                this.CancelUploadAndWaitForExit(null);
            }

            return true;
        }

        public DequeueResult DequeueDictationIfInQueue(string dictationFullPath)
        {
            Trace.LogEnter("WebDriveQueueUploader", "DequeueDictationIfInQueue", "{0}", dictationFullPath);

            // Re-enters itself through Invoke on the main form's thread, so the removal and the
            // local cache update happen on the UI thread and the result is handed back to the
            // caller.
            if (FormManager.I.WLMain != null && FormManager.I.WLMain.IsInvokeRequired)
            {
                return (DequeueResult)FormManager.I.WLMain.Invoke(new Func<string, DequeueResult>(this.DequeueDictationIfInQueue), dictationFullPath);
            }

            var utility = ObjectFactory.GetInstance<WebDriveUtility>();
            var localCacheHelper = ObjectFactory.GetInstance<LocalCacheHelper>();

            // The queue is searched with a cache item built from the dictation's XML file name,
            // not from the given path directly.
            var cacheItem =
                utility.ConstructDictationCacheItem(
                    utility.GetXMLFileNameForDictation(dictationFullPath),
                    new WebDriveViewBase());

            // Returns the state the item was in, and that state selects the result below.
            var state =
                    this.UploadQueueDataSet.UploadQueue.RemoveItemSynchronizedIfLocalDictation(cacheItem);

            switch (state)
            {
                case UploadState.NotInQueue:
                    return DequeueResult.NotInQueue;

                // Only this case changes the local cache too: the dictation is also dropped from
                // the persisted upload queue.
                case UploadState.NotUploadedAndExistsOnlyLocally:

                    localCacheHelper.RemoveDictationFromUploadQueueIfExistsOnlyLocally(
                        dictationFullPath,
                        new WebDriveViewBase());

                    return DequeueResult.Dequeued;

                // Items that exist on the server, are uploading or are conflicted are reported
                // back without any local cache change here.
                case UploadState.NotUploadedAndExistsOnServer:
                    return DequeueResult.ExistsOnServer;

                case UploadState.UploadInProgress:
                    return DequeueResult.CannotDequeueIsUploading;

                case UploadState.Conflicted:
                    return DequeueResult.CannotDequeueIsInConflictState;

                // Any state not listed raises a general exception that names it.
                default:
                    throw new Exception("Invalid upload queue state: " + state);
            }
        }

        /// <summary>
        /// Adds the dictation on the path to the queue.
        /// </summary>
        public void AddDictationToQueue(string dictationFullPath)
        {
            Trace.LogEnter("WebDriveQueueUploader", "AddDictationToQueue", "{0}", dictationFullPath);

            var controller = ObjectFactory.GetInstance<MainController>();

            // Hashes are recalculated for the XML, audio and document files before the items are
            // queued.
            var cacheItemInfos =
                controller.CreateCacheItemsOfDictation(
                    dictationFullPath,
                    new WebDriveViewBase(),
                    RecalculateHashFileTypes.Xml | RecalculateHashFileTypes.Audio | RecalculateHashFileTypes.Document);

            // The item is queued with Opened priority through the controller. In this class the
            // dataset grows only when the repository's UploadQueueItemAdded event reaches the
            // handler below.
            controller.AddDictationToUploadQueue(
                cacheItemInfos,
                new WebDriveViewBase().UserName,
                UploadPriority.Opened,
                null,
                false,
                false);
        }

        public UploadState GetUploadState(string dictationFullPath)
        {
            Trace.LogEnter("WebDriveQueueUploader", "GetUploadState", "{0}", dictationFullPath);

            var utility = ObjectFactory.GetInstance<WebDriveUtility>();

            var cacheItem =
                utility.ConstructDictationCacheItem(
                    utility.GetXMLFileNameForDictation(dictationFullPath),
                    new WebDriveViewBase());

            // An item missing from the in-memory queue reports NotInQueue instead of null.
            var info =
                this.UploadQueueDataSet.UploadQueue.GetItemSynchronized(cacheItem);

            return (info != null) ? info.State : UploadState.NotInQueue;
        }
        #endregion

        #region Private methods

        private void CancelUploadAndWaitForExit(object threadParam)
        {
            Trace.LogEnter("WebDriveQueueUploader", "CancelUploadAndWaitForExit");

            // A null or other parameter means no progress form; the cancel still goes ahead.
            var param = threadParam as WebDriveThreadParamBase;

            try
            {
                if (param != null)
                {
                    param.ProgressForm.Begin();
                    param.ProgressForm.SetProgressLabel(WLStrings.UploadQueueStoppingText);
                }

                // The current upload is stopped through the panel first. The cancel event set next
                // ends the worker the next time it waits on its events.
                FormManager.I.WLMain.UploadQueuePanel.CancelCurrentUpload();

                this._cancelCalled.Set();

                // Polls every 100 ms until the worker thread has returned, with no timeout, so the
                // caller is held until the worker reaches its wait.
                while (this.IsRunning)
                {
                    Thread.Sleep(100);
                }
            }
            finally
            {
                // The progress form is closed even if cancelling throws.
                if (param != null)
                {
                    param.ProgressForm.End();
                }
            }
        }

        private void ResolveCurrentConflict()
        {
            Trace.LogEnter("WebDriveQueueUploader", "ResolveCurrentConflict");

            // Does nothing unless an upload failure was recorded; the head of the queue is taken
            // as the conflicted item.
            if (this._conflictException != null)
            {
                QueuedItemInfo info = this.UploadQueueDataSet.UploadQueue.GetFirstQueuedItemInfoSynchronized();
                if (info != null)
                {
                    // construct the view here so local path can be
                    // provided for conflict handling
                    var view = new UploadQueueView(FormManager.I.WLMain.UploadQueuePanel);

                    string localPath =
                        ObjectFactory.GetInstance<LocalCacheFolderPathProvider>(false).GetLocalPathForCacheItem(
                            view.SubscriptionId,
                            info.WebFolderId,
                            info.Hierarchy,
                            info.Filename);

                    view.SetDictationFileSpec(localPath);

                    // ensure conflict info is null
                    view.ClearConflictInfo();
                    
                    bool error = false;

                    try
                    {
                        // The stored exception goes to the error helper. If it reports the error
                        // not handled, the exception passes through HandleException, which sets
                        // the connection offline again. The method then returns with the exception
                        // still stored, so the next online signal retries.
                        if (!ObjectFactory.GetInstance<ErrorHelper>().HandleUploadDictationError(
                            this._conflictException,
                            view,
                            true,
                            true))
                        {
                            // if not handled, handle here...
                            this.HandleException(
                                view,
                                this._conflictException);

                            return;
                        }

                        // A handled error removes the dictation from the upload queue below.
                        error = true;
                    }
                    catch (SynchronizeFromClientException ex2)
                    {
                        // A silent synchronization exception also removes the item; a non-silent
                        // one keeps the item and restores its earlier state.
                        error = ex2.IsSilent;
                    }

                    if (error)
                    {
                        ObjectFactory.GetInstance<LocalCacheHelper>(false).RemoveDictationFromUploadQueue(
                            info.DictationId);
                    }
                    else
                    {
                        // always restore item state if we didn't turn it into NotUploaded
                        this.UpdateItemStateInMainThread(info.DictationId, this._originalStateOfConflictedDictation);
                    }

                    // The exception and the toolbar flag are cleared only after the item was
                    // removed or restored.
                    this._conflictException = null;

                    this.UpdateToolbarToolInMainThread(false);
                }
            }
        }

        /// <summary>
        /// Loops until the cancel event is seen; each outer pass uploads what it can and then
        /// sleeps on the three events.
        /// </summary>
        private void UploadThreadProc()
        {
            Trace.LogEnter("WebDriveQueueUploader", "UploadThreadProc");

            while (true)
            {
                QueuedItemInfo info = null;
                // A new view is made for each outer pass, and its abort state is reset before
                // uploads resume.
                var view = new UploadQueueView(FormManager.I.WLMain.UploadQueuePanel);

                view.ResetIsAborting();

                // upload queue from the beginning
                while (!ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline)
                {
                    // The head item is read afresh on every pass, so changes made on the UI thread
                    // during the last upload are seen.
                    info = this.UploadQueueDataSet.UploadQueue.GetFirstQueuedItemInfoSynchronized();

                    // An empty queue or a conflicted head item stops uploading. A conflicted head
                    // blocks every item behind it until ResolveCurrentConflict removes or restores
                    // it.
                    if (info == null || info.State == UploadState.Conflicted)
                    {
                        break;
                    }

                    // A failed upload returns false. HandleException has already set the
                    // connection offline, so the loop condition would also end the loop.
                    if (view.IsProgressAborted || !this.UploadQueuedDictation(info, view))
                    {
                        break;
                    }
                }

                // WaitAny returns the lowest index among signalled handles, so putting the cancel
                // event first makes cancellation win over pending add or online signals.
                var wh = new WaitHandle[]
                             {
                                 this._cancelCalled,
                                 this._queueItemAdded,
                                 this._connectionStateChangedToOnline
                             };

                int waitIndex = WaitHandle.WaitAny(wh);

                // break if cancel was called
                if (waitIndex == 0)
                {
                    break;
                }

                // attempt to resolve conflict when connection state changed to online and
                // there is a conflicted dictation
                if (waitIndex == 2)
                {
                    // After resolution the outer loop starts again from the head of the queue. A
                    // queue-added signal (index 1) simply restarts the loop without conflict
                    // handling.
                    this.ResolveCurrentConflict();
                }
            }
        }

        private bool UploadQueuedDictation(QueuedItemInfo uploadQueueItemInfo, UploadQueueView view)
        {
            Trace.LogEnter("WebDriveQueueUploader", "UploadqueuedDictation", "{0}", uploadQueueItemInfo.DictationId);

            try
            {
                // we immediately set state to UploadInProgress because of potential item addition (see AddItemSynchronized)
                uploadQueueItemInfo = this.UpdateItemStateInMainThread(
                    uploadQueueItemInfo.DictationId,
                    UploadState.UploadInProgress);

                // A null result means the item was no longer in the in-memory queue; returning
                // true lets the worker move on to the next head item.
                if (uploadQueueItemInfo == null)
                {
                    // got removed from UI
                    return true;
                }

                string localPath =
                    ObjectFactory.GetInstance<LocalCacheFolderPathProvider>(false).GetLocalPathForCacheItem(
                        view.SubscriptionId,
                        uploadQueueItemInfo.WebFolderId,
                        uploadQueueItemInfo.Hierarchy,
                        uploadQueueItemInfo.Filename);

                CacheItemStateInUploadQueue stateInQueue =
                    ObjectFactory.GetInstance<LocalCacheHelper>().GetCacheItemStateInUploadQueue(localPath, view);

                // If the local cache no longer lists the item, it is skipped with true and nothing
                // is uploaded.
                if (stateInQueue == CacheItemStateInUploadQueue.NotInUploadQueue)
                {
                    return true;
                }

                view.UpdateProgressPercent(0);

                // always put it on main thread
                this.UpdateUploadStateOfGridRowInMainThread(localPath, UploadState.UploadInProgress);

                // now act as original
                if (!ObjectFactory.GetInstance<SynchronizationHelper>().SynchronizeDictationFromUploadQueue(
                    uploadQueueItemInfo.DictationId,
                    view))
                {
                    // A false result from the synchronization writes back the State held in
                    // uploadQueueItemInfo, which is the info returned by the earlier update.
                    this.UpdateItemStateInMainThread(uploadQueueItemInfo.DictationId, uploadQueueItemInfo.State);
                }

                // cleanup communication if progress was not aborted by the user
                view.ClearCurrentUploadInfo();
                
                // True keeps the worker loop going even when the synchronization returned false;
                // only an exception stops it.
                return true;
            }
            catch (Exception ex)
            {
                Trace.LogError("Error occured while uploading dictation from upload queue.", ex);

                // Both values are kept for ResolveCurrentConflict, which runs on the worker thread
                // after the next folder refresh signal.
                this._originalStateOfConflictedDictation = uploadQueueItemInfo.State;
                this._conflictException = ex;

                // handle exceptions
                this.HandleException(view, ex);

                // set state to conflicted
                this.UpdateItemStateInMainThread(uploadQueueItemInfo.DictationId, UploadState.Conflicted);

                // update toolbar tool
                this.UpdateToolbarToolInMainThread(true);

                // handle special errors when not handled in HandleException
                this.HandleSpecialErrors(ex);

                // False makes UploadThreadProc stop uploading and wait for a cancel, added or
                // online signal.
                return false;
            }
        }

        private void HandleSpecialErrors(Exception ex)
        {
            Trace.LogEnter("WebDriveQueueUploader", "HandleSpecialErrors");

            // see if fault indicates subscription is cancelled
            if (ex.InnerException != null)
            {
                // Only a SubscriptionCanceledFault wrapped as the inner exception is recognised;
                // other faults are left to the earlier handling.
                if (ex.InnerException is FaultException<SpExec.WebDrive.Client.WebDriveServer.SubscriptionCanceledFault>)
                {
                    this.HandleCanceledSubscription();
                }
            }
        }

        public void HandleCanceledSubscription()
        {
            // check if it's not main thread, then invoke
            if (FormManager.I.WLMain != null && FormManager.I.WLMain.IsInvokeRequired)
            {
                // BeginInvoke returns at once. The upload thread reaches this through
                // HandleSpecialErrors, and a blocking Invoke would make it wait for a UI call that
                // itself polls until the upload thread ends.
                FormManager.I.WLMain.BeginInvoke(new Action(this.HandleCanceledSubscription));
            }
            else
            {
                // stop the upload thread
                this.CancelUploadAndWaitForExit(UploadQueueCancelOption.DoNotShowWarning);

                // clear items so no further attempt will be made
                this.UploadQueueDataSet.Clear();

                // no further action - clinical folder connection will go offline and folders will be refreshed when
                // subscription expires
            }
        }

        private void HandleException(UploadQueueView view, Exception ex)
        {
            Trace.LogEnter("WebDriveQueueUploader", "HandleException");

            // Going offline ends the worker's upload loop; the later FolderRefreshFinished signal
            // is what triggers conflict resolution.
            ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline = true;
            this.FireErrorOccuredDuringUploadEvent(ex);
            view.HandleExceptions(ex);
        }

        /// <summary>
        /// Runs the queue update on the UI thread and returns the info given back by the queue;
        /// callers treat null as the item being gone.
        /// </summary>
        private QueuedItemInfo UpdateItemStateInMainThread(Guid dictationId, UploadState state)
        {
            Trace.LogEnter("WebDriveQueueUploader", "UpdateItemStateInMainThread", "dictationId = {0}, state = {1}",
                dictationId, state);

            if (FormManager.I.WLMain != null && FormManager.I.WLMain.IsInvokeRequired)
            {
                // Invoke returns the delegate result as object; anything other than a
                // QueuedItemInfo comes back as null.
                return
                    FormManager.I.WLMain.Invoke(
                        new Func<Guid, UploadState, QueuedItemInfo>(this.UpdateItemStateInMainThread),
                        dictationId,
                        state) as QueuedItemInfo;
            }
            else
            {
                return this.UploadQueueDataSet.UploadQueue.UpdateItemStateSynchronized(
                    dictationId,
                    state);
            }
        }

        private void HandleQueueItemCountChanged()
        {
            // Subscribers and the toolbar tool receive the same count.
            int count = this.UploadQueueDataSet.UploadQueue.Count;

            // fire event for toolbar display
            if (this.UploadQueueItemCountChanged != null)
            {
                this.UploadQueueItemCountChanged.Invoke(count);
            }

            // update toolbar tool
            this.UpdateToolbarToolInMainThread(count);
        }

        private void UpdateToolbarToolInMainThread(bool conflict)
        {
            Trace.LogEnter("WebDriveQueueUploader", "UpdateToolbarToolInMainThread", "conflict = {0}", conflict);

            if (FormManager.I.WLMain != null && FormManager.I.WLMain.IsInvokeRequired)
            {
                FormManager.I.WLMain.Invoke(
                    new Action<bool>(this.UpdateToolbarToolInMainThread),
                    conflict);
            }
            else
            {
                // Any failure to reach the toolbar tool, including a failed cast, is ignored so
                // queue processing goes on.
                try
                {
                    ((WebDriveUploadsTool)WorklistMainClass.I.MainToolbarVM[SpExec.Functionality.Main.MainFunctionality.WebDriveUploads]).HasConflict = conflict;
                }
                catch { }
            }
        }

        private void UpdateToolbarToolInMainThread(int queueItemCount)
        {
            Trace.LogEnter("WebDriveQueueUploader", "UpdateToolbarToolInMainThread", "queueItemCount = {0}", queueItemCount);

            if (FormManager.I.WLMain != null && FormManager.I.WLMain.IsInvokeRequired)
            {
                FormManager.I.WLMain.Invoke(
                    new Action<int>(this.UpdateToolbarToolInMainThread),
                    queueItemCount);
            }
            else
            {
                try
                {
                    ((WebDriveUploadsTool)WorklistMainClass.I.MainToolbarVM[SpExec.Functionality.Main.MainFunctionality.WebDriveUploads]).QueuedItemCount = (queueItemCount > 9) ? "9+" : queueItemCount.ToString();
                }
                catch { }
            }
        }

        #region event handlers

        private void UploadQueueItemAdded(CacheItemInfoToUpload cacheItem)
        {
            Trace.LogEnter("WebDriveQueueUploader", "UploadQueueItemAdded");

            // Marshalled to the UI thread because the dataset, the grid and the toolbar are all
            // updated here.
            if (FormManager.I.WLMain != null && FormManager.I.WLMain.IsInvokeRequired)
            {
                FormManager.I.WLMain.Invoke(
                    new Action<CacheItemInfoToUpload>(this.UploadQueueItemAdded),
                    cacheItem);
            }
            else
            {
                // The State of the added info is used below for the grid row.
                QueuedItemInfo info = this.UploadQueueDataSet.UploadQueue.AddItemSynchronized(cacheItem);

                this.HandleQueueItemCountChanged();

                // Setting the event wakes a waiting worker, or makes its next wait return at once
                // if an upload is in progress.
                if (this._queueItemAdded != null)
                {
                    this._queueItemAdded.Set();
                }

                this.UpdateUploadStateOfGridRowInMainThread(
                    ObjectFactory.GetInstance<LocalCacheFolderPathProvider>(false).GetLocalPathForCacheItem(
                        (CacheItemInfoWithoutId)cacheItem.CacheItemInfo.CacheItemInfoWithHash),
                        info.State);

                FileListController.Instance.updateRowRelatedFunctionality();
            }
        }

        private void UploadQueueItemsDeleted(CacheItemInfo[] cacheItemInfos, string extraInfo)
        {
            Trace.LogEnter("WebDriveQueueUploader", "UploadQueueItemDeleted");

            if (FormManager.I.WLMain != null && FormManager.I.WLMain.IsInvokeRequired)
            {
                FormManager.I.WLMain.Invoke(
                    new Action<CacheItemInfo[], string>(this.UploadQueueItemsDeleted),
                    cacheItemInfos, extraInfo);
            }
            else
            {
                // An empty array changes nothing; otherwise the count event and the grid update
                // run once per removed item.
                foreach (var cacheItemInfo in cacheItemInfos)
                {
                    // If the removed item was the conflicted one, the toolbar conflict flag is
                    // cleared.
                    if (this.UploadQueueDataSet.UploadQueue.RemoveItemSynchronized(
                        cacheItemInfo.DictationId) == UploadState.Conflicted)
                    {
                        this.UpdateToolbarToolInMainThread(false);
                    }

                    this.HandleQueueItemCountChanged();

                    // Each deleted dictation's grid row is reset to NotInQueue, using the local
                    // path derived from its cache item info.
                    this.UpdateUploadStateOfGridRowInMainThread(
                        ObjectFactory.GetInstance<LocalCacheFolderPathProvider>(false).GetLocalPathForCacheItem(
                        (CacheItemInfoWithoutId)cacheItemInfo),
                        UploadState.NotInQueue);

                    FileListController.Instance.updateRowRelatedFunctionality();
                }
            }
        }

        #endregion
        #endregion

        private void UpdateUploadStateOfGridRowInMainThread(string filePath, UploadState uploadState)
        {
            // Marshals to the UI thread before changing the folder dataset row; the file path
            // selects the row.
            if (FormManager.I.WLMain != null && FormManager.I.WLMain.IsInvokeRequired)
            {
                FormManager.I.WLMain.Invoke(new Action<string, UploadState>(this.UpdateUploadStateOfGridRowInMainThread), filePath, uploadState);
            }
            else
            {
                FolderDSManager.I.UpdateUploadStateOfRow(filePath, uploadState);
            }
        }

        private void FireErrorOccuredDuringUploadEvent(Exception exception)
        {
            // Returns at once when there are no subscribers.
            if(ErrorOccuredDuringUpload == null) return;

            var localizedEx = exception as SpeechExecLocalizedException;
            try
            {
                // Link text is offered only when the inner exception is a FileNotFoundException;
                // otherwise subscribers receive null.
                var linkText = exception != null &&
                               exception.InnerException is FileNotFoundException
                               ? SpExec.WebDrive.Client.Properties
                                                         .Resources.ErrorConflictResolverOptionExportLocally
                               : null;

                // A localized message is preferred, and other exceptions fall back to Message.
                // Exceptions thrown by subscribers are swallowed.
                if (localizedEx != null)
                {
                    ErrorOccuredDuringUpload(localizedEx.LocalizedMessage, linkText);
                }
                else
                {
                    ErrorOccuredDuringUpload(exception.Message, linkText);
                }
            }
            catch
            { }
        }

        private void OnSELiveConnMan_FolderRefreshFinished()
        {
            // only set event if already created
            if (this._connectionStateChangedToOnline != null)
            {
                this._connectionStateChangedToOnline.Set();
            }
        }
    }
}
