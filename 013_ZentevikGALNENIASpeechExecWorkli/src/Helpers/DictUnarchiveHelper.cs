/*
 * Moves a selected dictation out of the archive into a writable active folder, and lets the user
 * take over a dictation by setting it to transcription in progress. Both public entry points read
 * the first selected file from the active FileListController. They update and save its dictation
 * properties, and each wraps its work in one catch that logs and shows any error. When the file
 * lies on a web drive path, the private thread workers run through WebDriveProcess. They
 * synchronize the dictation before the unarchive and upload the changed properties afterwards,
 * reporting failure back through the IsAborted flag of the shared thread parameter.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Dictation;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using IDs = Zentevik.GALNENIA.SpeechExec.Common.IDs;
using SpeechExec.Core.UI.WinForms.Forms;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.ThreadParams;
using SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    /// <summary>
    /// Unarchived the dictation to active folder's
    /// </summary>
    internal sealed class DictUnarchiveHelper
    {
        #region Constructors
        /// <summary>
        /// A private constructor stops instances from being created, so the class is used only
        /// through its static methods.
        /// </summary>
        private DictUnarchiveHelper()
        {
        }
        #endregion
        #region Methods
        /// <summary>
        /// This function will unarchive the dictation(s) to the appropriate folder's active folder
        /// </summary>
        internal static void UnarchiveDictation()
        {
            Trace.LogEnter(nameof(DictUnarchiveHelper), nameof(UnarchiveDictation));
            try
            {
                // The wait cursor is reset in the finally block, so it is restored on every early
                // return and on every exception.
                WorklistMainClass.I.MainForm.Cursor = Cursors.WaitCursor;
                FileListController fileController = MainGridController.ActiveController as FileListController;

                if (fileController == null)
                {
                    throw new ExInternalError();
                }
                // Only the first selected dictation is handled; with nothing selected the method
                // returns without a message.
                if (fileController.SelectedDictationFileSpecs.Length == 0)
                {
                    return;
                }
                string selectedDictationFileSpec = fileController.SelectedDictationFileSpecs[0];

                // The first destination is the suspended folder for the current role, author or
                // transcriptionist, as resolved for this dictation.
                string unarchiveToFolder = RoleInfo.IsAuthor ?
                                                  UserSettController.QuickAccess.
                                                  GetAppropriateFolderPathForDictation(selectedDictationFileSpec, IDs.FolderType.AUTH_SUSPENDED_FOLDER) :
                                                  UserSettController.QuickAccess.
                                                  GetAppropriateFolderPathForDictation(selectedDictationFileSpec, IDs.FolderType.TRAN_SUSPENDED_FOLDER);


                // If the folder cannot be written, the user is told and nothing is changed,
                // because the properties have not been touched yet.
                if (!DirectoryHelper.directoryWritable(unarchiveToFolder))
                {
                    FormManager.MsgBoxError(WLStrings.MESSAGE_ERROR_UNARCHIVE_SUSPENDED_FOLDER_NOT_AVAILABLE);
                    return;
                }

                bool isWebDrivePath = ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(selectedDictationFileSpec);

                // For web drive files the local copy is synchronized before its properties are
                // read. If the worker reports failure through IsAborted, the unarchive stops
                // before any change is made.
                if (isWebDrivePath)
                {
                    var synchronizeThreadParam = new SingleDictationOperationThreadParam(selectedDictationFileSpec);
                    new WebDrive.WebDriveProcess().Start(
                                                         new ParameterizedThreadStart(SynchronizeWebDriveDictation),
                                                         synchronizeThreadParam, false, true);
                    if (synchronizeThreadParam.IsAborted)
                    {
                        return;
                    }
                }
                 
                var unarchiveToSuspFolder = false;
                
                IDictationProperty dictationProperty = DictContWrapper.getDictationPropertyObject(selectedDictationFileSpec);

                // Newly archived dictation should be moved temporarily in _Auth_finish folder for author even if its underlaying state is finish
                if (RoleInfo.IsAuthor && !unarchiveToSuspFolder && !dictationProperty.IsSrDictation)
                {
                    unarchiveToFolder = UserSettController.QuickAccess.
                      GetAppropriateFolderPathForDictation(selectedDictationFileSpec, IDs.FolderType.AUTH_FINISH_FOLDER);
                    if (!DirectoryHelper.directoryWritable(unarchiveToFolder))
                    {
                        FormManager.MsgBoxError(WLStrings.MESSAGE_ERROR_UNARCHIVE_SUSPENDED_FOLDER_NOT_AVAILABLE);
                        return;
                    }
                }
                
                // The folder and the destination spec are lowercased. The later refresh then uses
                // the same lowercased spec, for example folder "C:\Dict" and file "A.dss" giving a
                // spec that ends in "a.dss".
                var pathToMoveDictation = DirectoryHelper.addMissingBackslash(unarchiveToFolder).ToLower();

                var destFileSpec = Path.Combine(
                                                pathToMoveDictation,
                                                DirectoryHelper.getFileName(
                                                                            selectedDictationFileSpec))
                                   //Get the dest file specification (to add to refresh the list)
                                   .ToLower();
                
                // On a web drive path a file with ".xml" appended also counts as a clash, unless
                // the destination is itself an ".xml" file. For "a.dss" both "a.dss" and
                // "a.dss.xml" are checked. ExFileExists is caught below and shown to the user.
                if (DirectoryHelper.CommonFastFileExists(destFileSpec) ||
                    (isWebDrivePath && Path.GetExtension(destFileSpec) != ".xml" &&
                     DirectoryHelper.CommonFastFileExists(destFileSpec + ".xml")))
                {
                    throw new ExFileExists();
                }

                // With the flag set to false above, a dictation that is not speech recognition
                // becomes DictationFinished and a speech recognition dictation becomes
                // SpeechRecognitionFinished.
                dictationProperty.State = !dictationProperty.IsSrDictation && !unarchiveToSuspFolder
                                              ? enDictationState.DictationFinished
                                              : unarchiveToSuspFolder ? enDictationState.DictationSuspended : enDictationState.SpeechRecognitionFinished;
                // The properties are saved before the upload and the move, so the new state goes
                // with the file to its new folder.
                dictationProperty.SaveDictationProperties();

                // The changed properties are uploaded to the web drive before the move; if the
                // upload worker aborts, the file stays where it is even though its state is
                // already saved.
                if (isWebDrivePath)
                {
                    var uploadModifiedThreadParam = new SingleDictationOperationThreadParam(selectedDictationFileSpec);
                    new WebDrive.WebDriveProcess().Start(
                                                         new ParameterizedThreadStart(UploadModifiedWebDriveDictation),
                                                         uploadModifiedThreadParam, false, true);
                    if (uploadModifiedThreadParam.IsAborted)
                    {
                        return;
                    }
                }

                //Move the dictation back to its active folder
                DictCopyHelper.copyDictations(pathToMoveDictation, new[] { selectedDictationFileSpec }, true, true,
                                              WLStrings.PROGRESS_TITLE_MOVING, true, false,
                                              enDictationState.None /*Source state for new state is not usable */,
                                              enDictationRefreshMode.REFRESH_ONE_BY_ONE, true, enWebDriveSynchronizationMode.UploadSynchronously);

                // The list entry is refreshed by the lowercased destination spec built above, and
                // the status bar is reset only when the main worklist form exists.
                FolderManagement.FolderDSManager.I.refreshDictationEntry(destFileSpec);
                if (FormManager.I.WLMain != null)
                {
                    FormManager.I.WLMain.resetStatusBarPanels(false);
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                ErrorHelper.ShowErrorMessage(ex);
            }
            finally
            {
                WorklistMainClass.I.MainForm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// This function lets the user take over the selected dictation
        /// </summary>
        internal static void TakeOverDictation(bool recallFromTS = false)
        {
            Trace.LogEnter(nameof(DictUnarchiveHelper), nameof(TakeOverDictation));
            try
            {
                FileListController fileController = MainGridController.ActiveController as FileListController;

                if (fileController == null)
                {
                    throw new ExInternalError();
                }
                if (fileController.SelectedDictationFileSpecs.Length == 0)
                {
                    return;
                }
                string selectedDictationFileSpec = fileController.SelectedDictationFileSpecs[0];

                // The properties are loaded with the sound file reloaded, so the state written
                // below is based on current file contents.
                IDictationProperty dictationProperty = Controllers.DictContWrapper.GetDictationPropertyObjectWithSoundFileReloaded(selectedDictationFileSpec);

                // Take-over always sets this single target state; its display name is also shown
                // in the dialog text.
                enDictationState newState = enDictationState.TranscriptionInProgress;

                // A recall from the transcription service skips the dialog and acts as "take over
                // and open later" (RESULT_OK).
                int formResult = (int)ResultIDs.RESULT_IGNORE;
                if (recallFromTS)
                {
                    formResult = (int)ResultIDs.RESULT_OK;
                }
                else
                {
                    // The dialog offers three buttons that map to RESULT_IGNORE, RESULT_PLAY and
                    // RESULT_OK, and the button the user picks decides every step below.
                    using (FrmTaskDialog taskForm = new FrmTaskDialog())
                    {
                        taskForm.Title = WLStrings.FORM_TITLE_TAKE_OVER_DICTATION;
                        taskForm.Message = String.Format(WLStrings.FORM_TEXT_TAKE_OVER_DICTATION, new DictationStateOption(newState).Name);
                        taskForm.Icon = SystemIcons.Question;
                        taskForm.IsCancelable = true;
                        taskForm.SetButtonOptions(0, WLStrings.TEXT_NOTHING, WLStrings.TEXT_DO_NOT_TAKE_OVER_DICTATION, (int)ResultIDs.RESULT_IGNORE);
                        taskForm.SetButtonOptions(1, WLStrings.TEXT_TAKE_OVER_AND_RESUME_NOW,
                                                     WLStrings.TEXT_TAKE_OVER_AND_RESUME_NOW_DEATILED, (int)ResultIDs.RESULT_PLAY);
                        taskForm.SetButtonOptions(2, WLStrings.TEXT_TAKE_OVER_AND_OPEN_LATER,
                                                     WLStrings.TEXT_TAKE_OVER_AND_OPEN_LATER_DETAILED, (int)ResultIDs.RESULT_OK);
                        formResult = taskForm.ShowDialog(FormManager.I.TopMostForm);
                    }
                }

                // Declining returns before any property is changed.
                if (formResult == (int)ResultIDs.RESULT_IGNORE)
                {
                    return;
                }

                dictationProperty.State = newState;
                // The dictation is marked as last handled under the active author profile name.
                dictationProperty.LastUserName = UserSettController.QuickAccess.Rules_ActiveAuthorProfileName;
                // An auto play mode dictation is switched to normal when it is taken over.
                if (dictationProperty.DictationType == DictationType.AutoPlayMode)
                {
                    dictationProperty.DictationType = DictationType.Normal;
                }
                // A recall resets the speaker count and the last SE Live error code and text.
                if (recallFromTS) {
                    dictationProperty.NumberOfSpeakers = NumberOfSpeakers.NsSpeaker1;
                    dictationProperty.SELiveLastDictationErrorCode = 0;
                    dictationProperty.SELiveLastDictationErrorText = "";

                    // Keyword4 is cleared only when the raw usage of that keyword is "Delivery"
                    // and its value is "Transcription service", both compared case-insensitively.
                    // The cast to DictationProperty throws if the object is another
                    // implementation, and that exception is caught below.
                    var usage = ((DictationProperty)dictationProperty).GetRawPropertyValue("DPMKeywordUsage4");
                    var keyword = dictationProperty.Keyword4;
                    if (string.Compare(usage, "Delivery", true) == 0 && string.Compare(keyword, "Transcription service", true) == 0)
                    {
                        dictationProperty.Keyword4 = "";
                    }

                }
                // The save comes before the player opens or the upload starts, so both work on the
                // updated properties.
                dictationProperty.SaveDictationProperties();                

                // Choosing resume now opens the simple player, and this branch makes no web drive
                // upload. Only open later, or a recall, uploads the changes for a web drive file.
                if (formResult == (int)ResultIDs.RESULT_PLAY)
                {
                    FunctionalityHandlers.openSimplePlayer(selectedDictationFileSpec, true);
                }
                else if (ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(selectedDictationFileSpec))
                {
                    var uploadModifiedThreadParam = new SingleDictationOperationThreadParam(selectedDictationFileSpec);
                    new WebDrive.WebDriveProcess().Start(new ParameterizedThreadStart(UploadModifiedWebDriveDictation),
                                                         uploadModifiedThreadParam, false, true);
                    if (uploadModifiedThreadParam.IsAborted)
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// This worker runs through WebDriveProcess.Start with a
        /// SingleDictationOperationThreadParam. Its progress form is begun here and always ended in
        /// the finally block.
        /// </summary>
        private static void SynchronizeWebDriveDictation(object threadParam)
        {
            Trace.LogEnter(nameof(DictUnarchiveHelper), nameof(SynchronizeWebDriveDictation));
            var threadParams = (SingleDictationOperationThreadParam)threadParam;

            try
            {
                threadParams.ProgressForm.Begin();
                var webDriveView = new WebDriveViewBase(threadParams.ProgressForm);
                var commonDictationUploadVm =
                    new CommonDictationUploadVM(webDriveView, GetWebDriveFileTypes.Xml | GetWebDriveFileTypes.Audio | GetWebDriveFileTypes.Document);
                // A running background synchronization is interrupted and awaited first, so it
                // does not run against the same dictation during the explicit sync.
                webDriveView.InterruptBackgroundSynchronizationAndWaitForExitIfRunning();
                // The sync covers the XML, audio and document files of the dictation. A false
                // result sets IsAborted, which UnarchiveDictation checks to stop.
                if (!commonDictationUploadVm.SynchronizeSourceDictation(threadParams.DictationFileSpec))
                {
                    threadParams.IsAborted = true;
                }
            }
            finally
            {
                threadParams.ProgressForm.End();
            }
        }
        
        /// <summary>
        /// This worker is shared by both entry points to upload a dictation after its properties
        /// were saved. Its progress form is ended in the finally block.
        /// </summary>
        private static void UploadModifiedWebDriveDictation(object threadParam)
        {
            Trace.LogEnter(nameof(DictUnarchiveHelper), nameof(UploadModifiedWebDriveDictation));
            var threadParams = (SingleDictationOperationThreadParam)threadParam;

            try
            {
                threadParams.ProgressForm.Begin();
                var webDriveView = new WebDriveViewBase(threadParams.ProgressForm);
                // A false result from the upload sets IsAborted; any exception here is not caught
                // in this method.
                if (!new CommonDictationUploadVM(webDriveView, GetWebDriveFileTypes.Xml | GetWebDriveFileTypes.Audio | GetWebDriveFileTypes.Document)
                        .UploadChangedDictation(threadParams.DictationFileSpec, false))
                {
                    threadParams.IsAborted = true;
                }
            }
            finally
            {
                threadParams.ProgressForm.End();
            }
        }

        #endregion
    }
}
