/*
 * Deletes a set of dictation files and reports which ones count as deleted, either inline or on a
 * thread-pool worker behind a modal progress window. The public overloads fill a
 * DeleteFilesThreadParam that carries the inputs, the callbacks and the resulting
 * FilesByFolderCollection, and innerDeleteDictations does the per-file work. When web-drive
 * synchronization is on, web-drive paths go through a view model after a login check and other
 * paths go through the view. The read-only deletion flag of the dictation file manager is changed
 * for the run and restored afterwards. The first failing file stops the run.
 */
#region using

using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.DPM.Enums;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.Utility.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views;

#endregion using

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    /// <summary>
    /// Static-only helper; the private constructor below keeps it from being instantiated.
    /// </summary>
    internal sealed class DeleteHelper
    {
        /// <summary>
        /// Compared with the HResult of an ExIOError to decide which error message is shown for a
        /// failed file.
        /// </summary>
        private const int HRESULT_SHARING_VIOLATION = -2147208938;

        private DeleteHelper() { }

        /// <summary>
        /// Deletes specified files and returns only files that were successfully deleted.
        /// </summary>
        internal static FilesByFolderCollection deleteDictations(string[] arrFileSpecs,
            bool bDeleteToRecycleBin, bool bRunInNewThread)
        {
            // Synchronization mode Off means innerDeleteDictations skips the web-drive login and
            // sends every file through DeleteDictationView.
            return deleteDictations(arrFileSpecs, bDeleteToRecycleBin, bRunInNewThread, enWebDriveSynchronizationMode.Off);
        }

        internal static FilesByFolderCollection deleteDictations(string[] arrFileSpecs, 
            bool bDeleteToRecycleBin, bool bRunInNewThread, enWebDriveSynchronizationMode webDriveSyncMode)
        {
            // This object carries the inputs to the worker and brings DeletedFiles back to the
            // caller, so the same instance is used on both sides of the thread switch.
            DeleteFilesThreadParam threadParam = new DeleteFilesThreadParam();
            threadParam.RunInNewThread = bRunInNewThread;

            //workaround. Disabling async execution for deleting local file if it is not webdrive file
            //webdrive synhronization is very slow in this case (may be up to ~2s) so we have to execute 
            //deleting in sync mode to refresh file list before it will be re-displayed
            if (bRunInNewThread && (arrFileSpecs.Length == 1)
                && (!(ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(arrFileSpecs[0]))))
            {
                threadParam.RunInNewThread = false;
            }

            threadParam.FileSpecs = arrFileSpecs;
            threadParam.DeleteToRecycleBin = bDeleteToRecycleBin;
            threadParam.WebDriveSynchronizationMode = webDriveSyncMode;

            // Begin the actual delete
            if(threadParam.RunInNewThread)
            {
                // The window is disposed when the using block ends, after ShowDialog has returned.
                using(FrmProgressWindow frmProgress = new FrmProgressWindow())
                {
                    frmProgress.CancelButtonEnabled = true;
                    frmProgress.Text = WLStrings.PROGRESS_TITLE_DELETING;
                    threadParam.CallbackObject = frmProgress;

                    // The work item is queued before ShowDialog so the modal progress window is
                    // already up while the worker runs and reports through threadParam.
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(doDeleteDictationsInThreadPoolThread), threadParam);

                    //show progress box that will control abort functionality
                    frmProgress.ShowDialog(FormManager.I.TopMostForm);
                }
            }
            else
                innerDeleteDictations(threadParam);
            // On the threaded path this is read only after ShowDialog has returned; it is the
            // collection assigned in the worker's finally block.
            return threadParam.DeletedFiles;
        }

        //Called from a ThreadPool thread.
        private static void doDeleteDictationsInThreadPoolThread (object threadParam)
        {
            innerDeleteDictations(threadParam as DeleteFilesThreadParam);
        }

        /// <summary>
        /// Runs on the caller's thread or a pool thread. Progress, abort checks and the final End
        /// call happen only when RunInNewThread is true.
        /// </summary>
        private static void innerDeleteDictations(DeleteFilesThreadParam threadParam)
        {
            string [] arrFileSpecs = threadParam.FileSpecs;
            threadParam.DeletedFiles = new FilesByFolderCollection();

            // With no file specs, DeletedFiles stays empty and End is still called on the threaded
            // path. Begin is never called in this case.
            if (arrFileSpecs.Length <= 0)
            {
                if (threadParam.RunInNewThread)
                    threadParam.BeginEndCallback.End();
                return;
            }
            bool bRunInNewThread = threadParam.RunInNewThread;
            enWebDriveSynchronizationMode webDriveSyncMode = threadParam.WebDriveSynchronizationMode;

            bool bException = false;
            if ((bRunInNewThread) && (arrFileSpecs.Length > 0))
                threadParam.ProgressCallback.Begin(0, arrFileSpecs.Length);

            // The original flag value is kept here and put back in the finally block, even after
            // an early return.
            bool bOldDeleteReadOnlyValue = DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles;
            bool bIsDPM = false;
            FilesByFolderCollection deletedFiles = new FilesByFolderCollection();
            try
            {
                // The view receives the whole threadParam, so the recycle-bin choice stored in it
                // reaches the actual delete.
                var view = new DeleteDictationView(threadParam, false);
                DeleteDictationVM deleteViewModel = null;

                // deleteViewModel is created only when sync is on. It is used only for files that
                // pass the same sync check, so it is not null where it is called.
                if (webDriveSyncMode != enWebDriveSynchronizationMode.Off)
                {
                    deleteViewModel = new DeleteDictationVM(view);
                    // If the login attempt fails, nothing is deleted. The finally block still
                    // publishes the empty result and ends the progress window.
                    if (!deleteViewModel.TryLoginToWebDriveIfNeeded(arrFileSpecs, ErrorHandlingType.AlwaysShowErrors))
                        return;
                }


                DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles = true;
                foreach (string fileSpec in arrFileSpecs)
                {
                    // Null or empty entries are skipped and never appear in the result.
                    if (fileSpec == null || fileSpec == "")
                        continue;
                    if (bRunInNewThread)
                    {
                        if (threadParam.ProgressCallback.IsAborting)
                            return;
                    }

                    bIsDPM = DictContWrapper.isDPMFile(fileSpec);
                    try
                    {
                        //no file to delete 

                        if (!DirectoryHelper.CommonFastFileExists(fileSpec))
                        {
                            // A file that no longer exists counts as deleted, so the caller drops
                            // it from its list.
                            deletedFiles.Add(fileSpec);
                        }
                        else
                        {
                            if (bRunInNewThread && (!threadParam.ProgressCallback.IsAborting))
                                threadParam.ProgressCallback.SetProgressLabel(fileSpec);

                            // The transfer symbol, and the success symbol later, are not shown for
                            // the two direct-mic Variotape device types.
                            if (bIsDPM && (DPMController.I.UIDeviceType != enDpmDeviceType.VariotapeDirectMic) && (DPMController.I.UIDeviceType != enDpmDeviceType.VariotapeDirectMicOrbitalX))
                                DPMController.showTransferSymbolSafe();

                            // An open file is closed in the player first, so the delete is not
                            // blocked by its own playback.
                            PlayRecController.I?.closeFileIfOpened(fileSpec);

                            if (webDriveSyncMode != enWebDriveSynchronizationMode.Off
                                && ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(fileSpec))
                            {
                                DeleteResult result = deleteViewModel.Delete(fileSpec);
                                if (result == DeleteResult.ErrorOccured)
                                    return; // the error was shown, the operation stops
                                // Because of the continue, a file that is still uploading is left
                                // out of the result, and the progress is not incremented for it.
                                if (result == DeleteResult.FailedBecauseBeingUploaded)
                                    continue; // it is being uploaded, so it stays
                            }
                            else
                            {
                                view.DeleteDictation(fileSpec);
                            }
                            deletedFiles.Add(fileSpec);

                            if (bIsDPM && (DPMController.I.UIDeviceType != enDpmDeviceType.VariotapeDirectMic) && (DPMController.I.UIDeviceType != enDpmDeviceType.VariotapeDirectMicOrbitalX))
                                DPMController.showSuccessSymbolDelayedSafe();
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        //Need to check if file actually exists when click yes at the prompt window in the case of VariotapeScribe when unit is removed.
                        deletedFiles.Add(fileSpec);
                    }
                    catch (ExFileNotFound)
                    {
                        //Need to check if file actually exists when click yes at the prompt window in the case of VariotapeScribe when unit is removed.
                        deletedFiles.Add(fileSpec);
                    }
                    catch (Exception ex)
                    {
                        // Unlike the transfer and success symbols, the failure symbol is shown for
                        // any DPM device type.
                        if (bIsDPM)
                            DPMController.showFailureSymbolSafe();
                        bException = true;
                        Trace.LogError(ex.Message + " (" + fileSpec + ")");
                        // A sharing violation gets a dictation-specific FileDeleteException
                        // message. Any other exception is shown as it is.
                        if (ex is ExIOError && ((ExIOError)ex).HResult == HRESULT_SHARING_VIOLATION)
                        {
                            ErrorHelper.ShowErrorMessage(new FileDeleteException(string.Format("One or more file of the dictation ({0}) cannot be deleted.!", fileSpec), String.Format(CommonErrorStrings.ERROR_DICTATION_DELETE_HAS_FAILED, fileSpec), ex));
                        }
                        else
                        {   
                            ErrorHelper.ShowErrorMessage(ex);
                        }
                        
                    }
                    // Files deleted before the failing one stay in the result. The rest are not
                    // attempted.
                    if (bException)
                        return;
                    if (bRunInNewThread)
                    {
                        if (threadParam.ProgressCallback.IsAborting)
                            return;
                        threadParam.ProgressCallback.Increment(1);
                    }
                }                
            }
            finally
            {
                // The partial or full result is published here, so every exit path, including
                // abort and error, leaves a valid collection.
                threadParam.DeletedFiles = deletedFiles;
                DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles = bOldDeleteReadOnlyValue;

                if (bRunInNewThread)
                    threadParam.BeginEndCallback.End();                
            }
        }

        /// <summary>
        /// Private form that shows errors instead of throwing them.
        /// </summary>
        private static void deleteToRecycleBin (string sFile)
        {
            deleteToRecycleBin(sFile, false);
        }

        /// <summary>
        /// Moves the file to the recycle bin through the dictation file manager. With
        /// bThrowExceptions set, the original exception is rethrown with its stack. Otherwise it is
        /// shown to the user and swallowed.
        /// </summary>
        internal static void deleteToRecycleBin(string sFile, bool bThrowExceptions)
        {
            try
            {
                DictContWrapper.DictFileMan.MoveToRecycleBin(sFile);
            }
            catch (Exception ex)
            {
                if (bThrowExceptions)
                {
                    throw;
                }
                else
                {
                    ErrorHelper.ShowErrorMessage(ex);
                }
            }
        }
    }
}
