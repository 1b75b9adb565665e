/*
 * Copies or moves a batch of dictation files into destination folders matched to them by index.
 * For each file it calls WorkflowManager.copyFile, reports progress, and records per-file errors
 * and the reasons sources were not deleted in the thread parameter. It also drives WebDrive login,
 * source synchronization and upload or queueing. In the REFRESH_WHEN_ALL_COPIED mode, destinations
 * and moved sources are collected and handled in one pass after the loop. The base-class fake
 * timer advances progress while a copy runs and is paused whenever WorkflowManager shows its
 * overwrite dialog. Dictation events and DictFileMan's read-only deletion flag are changed for the
 * duration and restored.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    using global::SpExec.WebDrive.Client;
    using global::SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;
    using Zentevik.GALNENIA.SpeechExec.Core;
    using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
    using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
    using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using global::SpExec.Core.UI.Resources;
    using System.Linq;

    /// <summary>
    /// This is a helper class for 'Copy dictations' and 'Move dictations' functionality.
    /// </summary>
    internal sealed class FileCopyPerformer : FileCopyPerformerBase
    {
        /// <summary>
        /// All state (file list and thread parameter) is kept by the base class;
        /// innerCopyDictations reads it as m_arrFileSpecs and m_threadParam.
        /// </summary>
        public FileCopyPerformer(string[] arrFileSpecs, FileOpThreadParam threadParam)
            : base(arrFileSpecs, threadParam)
        {
        }

        /// <summary>
        /// Any early return, such as a failed login, sync or upload, skips the remaining files and
        /// the post-loop deletion and refresh. The finally block still re-enables events, publishes
        /// FilesInOperation and calls End when threaded.
        /// </summary>
        public void innerCopyDictations()
        {
            // Maps each source spec whose operation happened to its destination full name. The
            // post-loop deletion uses it to find where a moved file went, and it is handed back
            // through m_threadParam.FilesInOperation.
            NameValueCollection filesInOperation = new NameValueCollection();

            bool inThread = m_threadParam.RunInNewThread;
            bool bErrorHappened = false;

            // One result object is reused across files. Its AlwaysOverwriteExistingDestination is
            // never reset, so whatever the previous copyFile returned there is passed into the
            // next call.
            FileOperationResult fileResult = new FileOperationResult(false);

            // This flag defines if multivisual progressbar shall be used.
            bool bMutiVisualPGBarMode = (m_arrFileSpecs.Length > 1);

            // With several files the bar counts files (e.g. 5 files give a range of 0 to 5); with
            // a single file it runs from 0 to 100 and is jumped to its maximum after the copy.
            if (inThread && m_arrFileSpecs.Length > 0)
            {
                m_threadParam.ProgressCallback.Begin(0, bMutiVisualPGBarMode ? m_arrFileSpecs.Length : 100);
            }

            System.Threading.Timer fakeTimer = null;

            try
            {
                if (inThread)
                {
                    // The timer is created stopped (infinite due time and period) and only runs
                    // between restartFakeTimer before copyFile and pauseFakeTimer after it; the
                    // field copy lets the base-class callbacks reach it.
                    m_fakeTimer = fakeTimer = new System.Threading.Timer(this.copyTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
                }

                // Handlers must be attached before any copyFile call so an overwrite prompt can
                // pause the timer.
                registerForOverwriteDialogEvents();
                StringCollection newDestinationFiles = null;
                StringCollection sourceFilesWasMoved = null;

                // Disable dictation events during copy operations
                FolderDSManager.I.DictationEventsEnabled = false;

                //to escape from multiple login to WD
                CommonDictationUploadVM uploadVM = null;

				var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>();
				// The second argument is true only for a single-file operation.
				WebDriveViewBase webDriveView = new WebDriveViewBase(m_threadParam.ProgressCallback, m_arrFileSpecs.Length == 1);

                // Login happens once for the whole batch using every destination folder. If it
                // fails, the method returns before any file is touched.
                if (m_threadParam.WebDriveSynchronizationMode != enWebDriveSynchronizationMode.Off)
                {
                    uploadVM = new CommonDictationUploadVM(webDriveView, GetWebDriveFileTypes.Xml | GetWebDriveFileTypes.Audio | GetWebDriveFileTypes.Document);
					if (!uploadVM.TryLoginToWebDriveIfNeeded(
						m_threadParam.FileSpecificDestFolders,
						global::SpExec.WebDrive.Client.Controllers.ErrorHandlingType.AlwaysShowErrors))
					{
						return;
					}
				}

                for (int i = 0; i < m_arrFileSpecs.Length; i++)
                {
                    string currentFileSpec = m_arrFileSpecs[i];
                    string destinationFolder = "";
                    m_sProgressLabelBase = DirectoryHelper.getFileName(currentFileSpec);

                    // When UseFileSpecificDestFolders is false, destinationFolder stays empty and
                    // every file is skipped by the check below, without a progress step.
                    if (this.m_threadParam.UseFileSpecificDestFolders)
                    {
                        destinationFolder = this.m_threadParam.FileSpecificDestFolders[i];
                    }

                    if (destinationFolder == "")
                    {
                        continue;
                    }

                    // Per-file flags are cleared so a previous file's outcome is not read as this
                    // one's; AlwaysOverwriteExistingDestination is deliberately carried over.
                    fileResult.UserAborted = false;
                    fileResult.DestinationFileInfo = null;
                    fileResult.ErrorHappened = false;
                    fileResult.OperationHappened = false;

                    if (inThread && m_threadParam.ProgressCallback.IsAborting)
                    {
                        break;
                    }

                    // The previous value is restored once this file is handled, including before
                    // the sync-failure return and the error break.
                    bool prevCanDeleteReadOnlyFiles = DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles;
                    DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles = true; //we will always recreate if that might happen

                    try
                    {
                        // A WebDrive source with a local destination is synchronized first.
                        // uploadVM exists here because the mode is not Off. If the view then holds
                        // a dictation spec, that spec replaces the source and is cleared so the
                        // next file cannot pick it up.
                        if (m_threadParam.WebDriveSynchronizationMode != enWebDriveSynchronizationMode.Off
                            && webDriveUtility.IsWebDrivePath(currentFileSpec)
                            && !webDriveUtility.IsWebDrivePath(destinationFolder))
                        {
                            if (!uploadVM.SynchronizeSourceDictation(currentFileSpec))
                            {
                                DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles = prevCanDeleteReadOnlyFiles;
                                return;
                            }

                            if (!string.IsNullOrEmpty(webDriveView.DictationFileSpec))
                            {
                                currentFileSpec = webDriveView.DictationFileSpec;
                                webDriveView.SetDictationFileSpec(string.Empty);
                            }
                        }

                        if (inThread && !m_threadParam.ProgressCallback.IsAborting)
                        {
                            m_threadParam.ProgressCallback.SetProgressLabel(m_sProgressLabelBase);
                        }

                        if (m_threadParam.DeleteSourceFiles)
                        {
                            // For a move, the source is closed in the player first so it can be
                            // deleted.
                            PlayRecController.I.closeFileIfOpened(currentFileSpec);
                        }

                        // Resets the last reported percentage before the timer is restarted, so
                        // progress for this file starts afresh.
                        m_iLastProgressPercent = -1;
                        if (fakeTimer != null)
                        {
                            restartFakeTimer();
                        }

                        // The destination folder is created only when the setting is YES;
                        // otherwise a missing folder is left to copyFile.
                        if (m_threadParam.CreateDestinationFolders == enCopyDictationsCreateTargetFolders.YES && !DirectoryHelper.directoryExists(destinationFolder))
                        {
                            DirectoryHelper.createDirectorySafe(destinationFolder);
                        }
                        fileResult = WorkflowManager.copyFile(
                            currentFileSpec, destinationFolder, false, m_threadParam.DeleteSourceFiles,
                            fileResult.AlwaysOverwriteExistingDestination, (m_arrFileSpecs.Length > 1),
                            m_threadParam.AutoDismiss,
                            m_threadParam.NewDictationState, m_threadParam.DictationRefreshMode);

                        if (fakeTimer != null)
                        {
                            pauseFakeTimer();
                        }

                        if (inThread && !m_threadParam.ProgressCallback.IsAborting)
                        {
                            // After the copy the label shows 100%. In single-file mode the bar is
                            // also set to its maximum, because there the range is a percentage.
                            m_threadParam.ProgressCallback.SetProgressLabel(m_sProgressLabelBase + string.Format(" {0}%", 100));

                            if (!bMutiVisualPGBarMode)
                            {
                                m_threadParam.ProgressCallback.StepToMax();
                            }
                        }

                        // A copy error stops the batch only when AbortIfErrorHappened is set,
                        // while a user abort always stops it; other errors are recorded further
                        // down and the loop continues.
                        bErrorHappened = (fileResult.ErrorHappened && m_threadParam.AbortIfErrorHappened) || fileResult.UserAborted;
                    }
                    catch (Exception e)
                    {
                        if (fakeTimer != null)
                        {
                            pauseFakeTimer();
                        }

                        // An exception always counts as a stopping error, whatever
                        // AbortIfErrorHappened says. Its message is stored now and replaced by the
                        // fuller message written below.
                        bErrorHappened = true;

                        Trace.LogError(e);
                        if (m_threadParam.ShowErrorMessages)
                        {
                            ErrorHelper.ShowErrorMessage(e);
                        }

                        m_threadParam.ErrorMessageList[currentFileSpec] = ErrorHelper.ErrorString(e);
                    }

                    if (bErrorHappened)
                    {
                        DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles = prevCanDeleteReadOnlyFiles;
                        // A user abort ends the batch without showing or recording a message.
                        m_threadParam.UserAborted = fileResult.UserAborted;
                        if (fileResult.UserAborted)
                        {
                            break;
                        }

                        string sErrorMessage = string.Format(WLStrings.MESSAGE_ERROR_WHILE_COPYING_FILE_X, currentFileSpec);
                        if (fileResult.LastException != null)
                        {
                            var exSPCAPIError = fileResult.LastException.InnerException as Zentevik.GALNENIA.SpeechExec.DictController.Exceptions.ExSPCAPIError;
                            // For one specific ExSPCAPIError HResult the exception details are
                            // left out of the message; a different inner exception, or none, adds
                            // them.
                            if (exSPCAPIError?.HResult != -2147208938)
                            {
                                sErrorMessage += Environment.NewLine + Environment.NewLine + ErrorHelper.ErrorString(fileResult.LastException);
                            }
                        }
                        if (m_threadParam.ShowErrorMessages)
                        {
                            FormManager.MsgBox(
                                sErrorMessage,
                                Strings.ERROR_GENERIC_TITLE,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        m_threadParam.ErrorMessageList[currentFileSpec] = sErrorMessage;
                        // The first stopping error ends the batch; the remaining files are not
                        // processed.
                        break;
                    }
                    else if (fileResult.ErrorHappened && !m_threadParam.AbortIfErrorHappened)
                    {
                        // A non-stopping error is only recorded, with a single line break before
                        // the details, and the next file is processed.
                        string sErrorMessage = string.Format(WLStrings.MESSAGE_ERROR_WHILE_COPYING_FILE_X, currentFileSpec);
                        if (fileResult.LastException != null)
                        {
                            sErrorMessage += Environment.NewLine + ErrorHelper.ErrorString(fileResult.LastException);
                        }
                        m_threadParam.ErrorMessageList[currentFileSpec] = sErrorMessage;
                    }

                    DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles = prevCanDeleteReadOnlyFiles;

                    if (fileResult.OperationHappened)
                    {
                        Trace.Log("innerCopyDictations() - operation happened: " + currentFileSpec);
                        filesInOperation.Add(currentFileSpec, fileResult.DestinationFileInfo.FullName);

						// Exceptions from the caller's hook are swallowed so they cannot stop the
						// batch or skip the upload below.
						if (m_threadParam.ActionToPerformBeforeAddingToUploadQueue != null)
						{
							try
							{
								m_threadParam.ActionToPerformBeforeAddingToUploadQueue(currentFileSpec, fileResult.DestinationFileInfo.FullName);
							}
							catch { /* ignore exceptions */ }
						}

						// A local source copied to WebDrive first gets its .xml property file
						// saved if it is missing, then is uploaded or queued depending on the
						// mode. A WebDrive-to-WebDrive copy is mirrored through CopyDictation. Any
						// failure returns and ends the batch.
						if (m_threadParam.WebDriveSynchronizationMode != enWebDriveSynchronizationMode.Off
                            && webDriveUtility.IsWebDrivePath(fileResult.DestinationFileInfo.FullName))
                        {
                            if (!webDriveUtility.IsWebDrivePath(currentFileSpec))
                            {
                                if (!ObjectFactory.GetInstance<IOOperation>().FileExists(fileResult.DestinationFileInfo.FullName + ".xml"))
                                {
                                    DictContWrapper.getDictationPropertyObject(fileResult.DestinationFileInfo.FullName).SaveDictationProperties();
                                }

                                if (
                                    m_threadParam.WebDriveSynchronizationMode == enWebDriveSynchronizationMode.UploadSynchronously
                                    && !uploadVM.UploadChangedDictation(fileResult.DestinationFileInfo.FullName, true))
                                {
                                    return;
                                }

                                // No author is passed when queueing the upload.
                                var dictationAuthor = (string)null;

                                if (m_threadParam.WebDriveSynchronizationMode == enWebDriveSynchronizationMode.UploadInQueue
                                    && !uploadVM.AddDictationToUploadQueue(fileResult.DestinationFileInfo.FullName, dictationAuthor, true))
                                {
                                    return;
                                }
                            }
                            else if (!uploadVM.CopyDictation(currentFileSpec, fileResult.DestinationFileInfo.FullName, m_threadParam.DeleteSourceFiles))
                            {
                                return;
                            }
                        }

                        // The destination is recorded for the single refresh after the loop. A
                        // trailing ".xml" is stripped. If that stripped file does not exist in the
                        // destination folder, the ".xml" spec is used. Example: "a.dss.xml" gives
                        // folder\a.dss when that file exists, otherwise folder\a.dss.xml.
                        if (m_threadParam.DictationRefreshMode == enDictationRefreshMode.REFRESH_WHEN_ALL_COPIED)
                        {
                            if (newDestinationFiles == null)
                            {
                                newDestinationFiles = new StringCollection();
                            }

                            string sFileName = DirectoryHelper.getFileName(fileResult.DestinationFileInfo.FullName);
                            if (!string.IsNullOrEmpty(sFileName))
                            {
                                if (sFileName.Trim().ToLower().EndsWith(".xml"))
                                {
                                    sFileName = sFileName.Substring(0, sFileName.Length - ".xml".Length);
                                }

                                string sNewFileSpec = Path.Combine(destinationFolder, sFileName);
                                if (!ObjectFactory.GetInstance<IOOperation>().FileExists(sNewFileSpec))
                                {
                                    sNewFileSpec += ".xml";
                                }
                                newDestinationFiles.Add(sNewFileSpec);
                            }

                            // Moved sources are collected for deletion after the loop only in this
                            // refresh mode.
                            if (m_threadParam.DeleteSourceFiles)
                            {
                                if (sourceFilesWasMoved == null)
                                {
                                    sourceFilesWasMoved = new StringCollection();
                                }
                                sourceFilesWasMoved.Add(currentFileSpec);
                            }
                        }
                    }

                    if (inThread && !m_threadParam.ProgressCallback.IsAborting)
                    {
                        // The bar advances one step per processed file; skipped files (empty
                        // destination) do not advance it.
                        m_threadParam.ProgressCallback.Increment(1);
                    }

                    // For a move that was not user-aborted, records why the source stayed in
                    // place. If nothing happened, the reason is the localized exception message or
                    // the "already exists, no changes" text. If the copy happened with an error,
                    // only an access-denied IO error gives a reason, and other errors record
                    // nothing.
                    if (m_threadParam.DeleteSourceFiles && !fileResult.UserAborted && (!fileResult.OperationHappened || fileResult.ErrorHappened))
                    {
                        string sErrorReason = "";
                        if (!fileResult.OperationHappened)
                        {
                            if (fileResult.LastException != null && fileResult.LastException is Zentevik.GALNENIA.SpeechExec.Core.Exceptions.SpeechExecLocalizedException)
                            {
                                sErrorReason = (fileResult.LastException as Zentevik.GALNENIA.SpeechExec.Core.Exceptions.SpeechExecLocalizedException).LocalizedMessage;
                            }
                            else
                            {
                                sErrorReason = WLStrings.TEXT_IMPORTED_FILE_ALREADY_EXISTS_NO_CHANGES_DONE;
                            }
                        }
                        else if (fileResult.ErrorHappened)
                        {
                            if (fileResult.LastException is ExIOError && ((ExIOError)fileResult.LastException).InnerException is UnauthorizedAccessException)
                            {
                                sErrorReason = WLStrings.TEXT_CANNOT_DELETE_DICT_FILE_ACCESS_DENIED;
                            }
                        }

                        if (!string.IsNullOrEmpty(sErrorReason))
                        {
                            if (m_threadParam.SourceFilesWasNotDelete == null)
                            {
                                m_threadParam.SourceFilesWasNotDelete = new Dictionary<string, string>();
                            }
                            m_threadParam.SourceFilesWasNotDelete[currentFileSpec] = sErrorReason;
                        }
                    }

                    // Abort is checked again after the file so a cancel during the copy stops
                    // before the next one.
                    if (inThread && m_threadParam.ProgressCallback.IsAborting)
                    {
                        break;
                    }
                }

                // Moved sources are deleted first, then all collected destinations are refreshed
                // in one call while dictation events are still disabled.
                if (m_threadParam.DictationRefreshMode == enDictationRefreshMode.REFRESH_WHEN_ALL_COPIED)
                {
                    if (m_threadParam.DeleteSourceFiles && sourceFilesWasMoved != null)
                    {
                        var deleteView = new DeleteSourceDictationAfterMoveView(m_threadParam.ProgressCallback);
                        var deletingVM = new DeleteDictationVM(deleteView);

                        foreach (string sFileToDelete in sourceFilesWasMoved)
                        {
                            if (!string.IsNullOrEmpty(sFileToDelete))
                            {
                                try
                                {
                                    // A WebDrive source whose copy went to a local path is deleted
                                    // through DeleteDictationVM. ErrorOccured returns, which also
                                    // skips the refresh. FailedBecauseBeingUploaded skips just
                                    // that file. Every other source is deleted through the view.
                                    if (m_threadParam.WebDriveSynchronizationMode != enWebDriveSynchronizationMode.Off
                                        && webDriveUtility.IsWebDrivePath(sFileToDelete)
                                        && !webDriveUtility.IsWebDrivePath(filesInOperation[sFileToDelete]))
                                    {
                                        var result = deletingVM.Delete(sFileToDelete);
                                        if (result == DeleteResult.ErrorOccured)
                                        {
                                            return;
                                        }
                                        if (result == DeleteResult.FailedBecauseBeingUploaded)
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        deleteView.DeleteDictation(sFileToDelete);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failed deletion is recorded in SourceFilesWasNotDelete and
                                    // the loop moves on. Access-denied gets a fixed text; any
                                    // other exception is logged and its message stored.
                                    string reason;
                                    if (ex is ExIOError && ((ExIOError)ex).InnerException is UnauthorizedAccessException)
                                    {
                                        reason = WLStrings.TEXT_CANNOT_DELETE_DICT_FILE_ACCESS_DENIED;
                                    }
                                    else
                                    {
                                        Trace.LogError(ex);
                                        reason = ErrorHelper.ErrorString(ex);
                                    }
                                    if (m_threadParam.SourceFilesWasNotDelete == null)
                                    {
                                        m_threadParam.SourceFilesWasNotDelete = new Dictionary<string, string>();
                                    }
                                    m_threadParam.SourceFilesWasNotDelete[sFileToDelete] = reason;
                                }
                            }
                        }
                    }

                    if (newDestinationFiles != null && newDestinationFiles.Count > 0)
                    {
                        string[] arrUpdatedFiles = new string[newDestinationFiles.Count];
                        newDestinationFiles.CopyTo(arrUpdatedFiles, 0);

                        // The refresh receives the normalized destination specs collected in the
                        // loop.
                        FolderDSManager.I.refreshDictationEntries(arrUpdatedFiles, true);
                    }
                }
            }
            finally
            {
                // Enable dictation events
                FolderDSManager.I.DictationEventsEnabled = true;
                // Runs on every exit, including returns and exceptions, so the static
                // WorkflowManager events no longer reference this instance.
                unregisterOverwriteDialogEvents();
                if (fakeTimer != null)
                {
                    fakeTimer.Dispose();
                }
                m_fakeTimer = null;

                // Published even after an early exit, so the caller sees the files that were
                // processed up to that point.
                m_threadParam.FilesInOperation = filesInOperation;

                if (inThread)
                {
                    // A user abort taken from a copy result is kept; otherwise the aborting state
                    // of the progress callback is used.
                    if (!m_threadParam.UserAborted)
                    {
                        m_threadParam.UserAborted = m_threadParam.ProgressCallback.IsAborting;
                    }

                    // End is called only in threaded mode, matching the Begin call made before the
                    // loop.
                    m_threadParam.BeginEndCallback.End();
                }
            }
        }

        /// <summary>
        /// Detaches first so that a repeated call still leaves only one subscription per event.
        /// </summary>
        private void registerForOverwriteDialogEvents()
        {
            unregisterOverwriteDialogEvents();
            WorkflowManager.OverwriteDictationDialogOpened += OnWorkflowManager_OverwriteDictationDialogOpened;
            WorkflowManager.OverwriteDictationDialogClosed += OnWorkflowManager_OverwriteDictationDialogClosed;
        }

        /// <summary>
        /// Each detach has its own try block so a failure in the first still lets the second run.
        /// </summary>
        private void unregisterOverwriteDialogEvents()
        {
            try
            {
                WorkflowManager.OverwriteDictationDialogOpened -= OnWorkflowManager_OverwriteDictationDialogOpened;
            }
            catch { }
            try
            {
                WorkflowManager.OverwriteDictationDialogClosed -= OnWorkflowManager_OverwriteDictationDialogClosed;
            }
            catch { }
        }

        /// <summary>
        /// Stops simulated progress while the overwrite prompt waits for the user.
        /// </summary>
        private void OnWorkflowManager_OverwriteDictationDialogOpened(object sender, EventArgs e)
        {
            pauseFakeTimer();
        }

        /// <summary>
        /// Resumes simulated progress once the overwrite prompt is closed and the copy continues.
        /// </summary>
        private void OnWorkflowManager_OverwriteDictationDialogClosed(object sender, EventArgs e)
        {
            restartFakeTimer();
        }
    }
}
