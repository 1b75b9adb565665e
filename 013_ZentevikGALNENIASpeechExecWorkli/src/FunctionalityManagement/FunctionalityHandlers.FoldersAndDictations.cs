/*
 * Connects worklist commands to folder-tree and dictation operations: folder commands go to
 * FolderTreeController, and play, record and transcribe commands open PlayRecController windows.
 * Copy, move, convert and delete commands act on the dictations selected in the active file-list
 * grid. Most handlers log on entry, catch any exception and show it through ErrorHelper. Several
 * handlers restart the SpeechDrive auto-synchronization in a finally block if it was interrupted.
 * A SpeechDrive path is first run through a WebDriveProcess with a thread parameter, and its
 * IsAborted and DictationFileSpec values are read afterwards. Recording and transcribing mark the
 * dictation as in progress, pick a closing state through the Finish and Suspend events, and hand
 * that state to closeRecordedDictation.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Collections.Specialized;
using System.IO; //kell a Path hasznalatahoz

using Zentevik.GALNENIA.SpeechExec.Common.Audio;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.EventHandling;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.DictPropUI;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions.FileOperation;
using Zentevik.GALNENIA.SpeechExec.Worklist.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;
using SpeechExec.Core.UI.WinForms.Dialogs;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.ThreadParams;
using SpExec.WebDrive.Client.ViewModels.SingleDictationOperations;

using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive;
using Infragistics.Win.UltraWinTree;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.FolderTree.Treenodes;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement {
    internal sealed partial class FunctionalityHandlers {

        /// <summary>
        /// Removes the actual folder node in the tree control.
        /// </summary>
        internal static void removeActiveFolderNodeFromList() {
            Trace.LogEnter("FunctionalityHandlers", "removeActiveFolderNodeFromList");
            // Any exception from the controller is caught here and shown to the user, so the
            // command's caller does not receive it; the next three folder handlers follow the same
            // pattern.
            try {
                FolderTreeController.removeActiveFolderNodeFromTree();
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }
        /// <summary>
        /// Opens 'Folder properties' dialog of the actual concrete folder.
        /// </summary>
        internal static void showActiveFolderNodeProperties() {
            Trace.LogEnter("FunctionalityHandlers", "showActiveFolderNodeProperties");
            try {
                // The controller receives null as its argument here.
                FolderTreeController.showActiveFolderNodeProperties(null);
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Deletes the folder specified by the actual node.
        /// </summary>
        internal static void deleteActiveFolderNodeFromDisk() {
            Trace.LogEnter("FunctionalityHandlers", "deleteActiveFolderNodeFromDisk");
            try {
                FolderTreeController.deleteActiveFolderNodeFromDisk();
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Creates a sub folder under the selected tree node.
        /// </summary>
        internal static void createSubFolderUnderActiveFolderNode() {
            Trace.LogEnter("FunctionalityHandlers", "createSubFolderUnderActiveFolderNode");
            try {
                FolderTreeController.createSubFolderUnderActiveFolderNode();
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Returns null when the dialog is dismissed or the chosen path is empty or whitespace.
        /// Otherwise it returns the chosen path passed through DirectoryHelper.addMissingBackslash.
        /// The using block disposes the dialog on every path out of it.
        /// </summary>
        private static string RequestWebDriveFolderBackupTargetPathFromUser()
        {
            string retVal = null;
            using (FolderSelectDialog dlg = FolderDialogHelper.getFolderBrowserdialog(null, WLStrings.BACKUP_WEBDRIVE_FOLDER_SELECT_TARGET))
            {
                // The dialog is owned by the top-most form, and a whitespace-only selection counts
                // the same as a cancel.
                if (dlg.ShowDialog(FormManager.I.TopMostForm) && !String.IsNullOrWhiteSpace(dlg.SelectedPath))
                {
                    retVal = DirectoryHelper.addMissingBackslash(dlg.SelectedPath);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Backs up the folder behind the active tree node, but only when that node is a
        /// WebDriveSpecialPhysFolderNode; any other node does nothing. The user chooses a target
        /// folder, and the backup runs through a WebDriveProcess. The count of backed-up dictations
        /// is then read from the thread parameter.
        /// </summary>
        internal static void backupEntireWebDriveFolder()
        {
            Trace.LogEnter("FunctionalityHandlers", "backupEntireWebDriveFolder");

            try
            {
                FolderNodeBase selectedFolderNode = FolderTreeController.getActiveNode();
                // The type test alone would also reject null, because `is` is false for a null
                // reference.
                if ((selectedFolderNode != null) && (selectedFolderNode is WebDriveSpecialPhysFolderNode))
                {
                    // Only the first returned path is used. An empty result would throw here, and
                    // the catch below would show that exception.
                    String folderPath = DetermineRelevantSELiveFolderPaths(selectedFolderNode)[0];
                    string targetFolderPath = RequestWebDriveFolderBackupTargetPathFromUser();
                    if(targetFolderPath == null)
                    {
                        // Returning from inside the try still runs the finally block, so
                        // synchronization is resumed after a cancelled target selection too.
                        return;
                    }
                    // The same parameter object carries the paths in and the abort flag and
                    // backed-up count out, so it is read again after Start.
                    BackupWebDriveFolderThreadParam threadParams = new BackupWebDriveFolderThreadParam(folderPath, targetFolderPath);
                    new WebDriveProcess().Start(BackupWebDriveFolder, threadParams);
                    // An aborted run shows no summary message at all.
                    if (!threadParams.IsAborted)
                    {
                        // Zero gets its own message; any other count is formatted into the result
                        // text, e.g. 12 fills the {0} placeholder with 12.
                        if (threadParams.NumberOfBackedUpDictations == 0)
                        {
                            FormManager.MsgBox(WLStrings.BACKUP_WEBDRIVE_FOLDER_NO_DICTATIONS, WLStrings.BACKUP_WEBDRIVE_FOLDER_COMPLETED);
                        }
                        else
                        {
                            FormManager.MsgBox(string.Format(WLStrings.BACKUP_WEBDRIVE_FOLDER_RESULT, threadParams.NumberOfBackedUpDictations), WLStrings.BACKUP_WEBDRIVE_FOLDER_COMPLETED);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
            }
            finally
            {
                // Runs after success, failure or an early return alike, so an interrupted
                // auto-synchronization is always given the chance to restart.
                if (WebDriveAutoSynchronizator.I.IsInterrupted)
                {
                    WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
                }
            }
        }

        /// <summary>
        /// Plays the currently selected dictation file. Holds the index of a possibly existing special instruction, then if available plays this also.
        /// </summary>
        internal static void hiddenPlaySelectedDictationSpecialInstruction() {
            Trace.LogEnter("FunctionalityHandlers", "hiddenPlaySelectedDictationSpecialInstruction");

            try {
                // Passing true rather than false is the only difference from
                // hiddenPlaySelectedDictation.
                PlayStopToggleHelper.playSelectedDictation(true);
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            } finally {
                // Synchronization is resumed even when playback threw.
                if (WebDriveAutoSynchronizator.I.IsInterrupted) {
                    WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
                }
            }
        }

        /// <summary>
        /// Plays the currently selected dictation file. (Special instruction playback doesn't happen.)
        /// </summary>
        internal static void hiddenPlaySelectedDictation() {
            Trace.LogEnter("FunctionalityHandlers", "hiddenPlaySelectedDictation");

            try {
                PlayStopToggleHelper.playSelectedDictation(false);
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            } finally {
                if (WebDriveAutoSynchronizator.I.IsInterrupted) {
                    WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
                }
            }
        }

        /// <summary>
        /// Opens the simple player for the currently selected dictation file. If there are more than one selected, nothing happens.
        /// </summary>
        internal static void openSimplePlayer() {
            Trace.LogEnter("FunctionalityHandlers", "openSimplePlayer");
            try {
                // The command only works when the active grid is a file list; any other controller
                // gets a bare diagnostic message box.
                FileListController ctrlFileList = MainGridController.ActiveController as FileListController;
                if (ctrlFileList == null) {
                    MessageBox.Show("FunctionalityHandlers.openSimplePlayer() problem");
                    return;
                }
                string sDictFileSpec = ctrlFileList.SelectedDictationFileSpec;
                // A null or empty selection does nothing.
                if (sDictFileSpec != null && sDictFileSpec != "") {
                    openSimplePlayer(sDictFileSpec);
                }
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the specified dictation file with the simple play'n'rec player.
        /// </summary>
        internal static void openSimplePlayer(string sDictFileSpec, bool synchronizeFromSpeechDrive = true) {
            Trace.LogEnter("FunctionalityHandlers", "openSimplePlayer", "{0}", sDictFileSpec);
            // While a modal dialog is open, the player opens only if the carousel window is also
            // open; otherwise the call returns silently.
            if (FormManager.I.IsAModalDialogOpen && !IsCarouselWindowOpen()) {
                return;
            }
            string dictFileSpec = sDictFileSpec;

            // A property file is turned into its sound file by dropping its last extension.
            // Property files are named as the sound file plus ".xml", the same scheme the M4A code
            // below relies on, so "0001.wav.xml" leads to "0001.wav".
            if (dictFileSpec.EndsWith(".xml")) {
                dictFileSpec = DirectoryHelper.getFullFileNameWithoutExtension(dictFileSpec);
            }

            var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>(false);
            bool isWebDrivePath = webDriveUtility.IsWebDrivePath(dictFileSpec);

            // A SpeechDrive dictation is first synchronized from the server (SynchronizeSource).
            // An abort cancels opening. A non-empty returned DictationFileSpec replaces the path,
            // while an empty one keeps the original path.
            if (synchronizeFromSpeechDrive && isWebDrivePath)
            {
                RecordOrTranscribeDictationThreadParam uploadParam = 
                    new RecordOrTranscribeDictationThreadParam(dictFileSpec, RecordOrTranscribeDictationType.SynchronizeSource);
                new WebDriveProcess().Start(WorkflowManager.UploadDictationToWebDrive, uploadParam);
                if(uploadParam.IsAborted)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(uploadParam.DictationFileSpec))
                {
                    dictFileSpec = uploadParam.DictationFileSpec;
                }
            }

            // An encrypted file is refused with an error before any playback is stopped or any
            // prompt is shown.
            if (DictContWrapper.DictFileMan.IsFileEncrypted(dictFileSpec)) {
                FormManager.MsgBoxError(WLStrings.MESSAGE_ERROR_ENCRYPTED_DICTATION_CANNOT_BE_OPENED);
                return;
            }
            // Current playback is stopped before the read-only prompt and before the simple player
            // takes over the audio.
            PlayStopToggleHelper.stop();
            // The user may be asked to clear the read-only flag; cancelling that prompt aborts
            // opening.
            if (showRemoveReadOnlyFlagOfDictation(dictFileSpec, WLStrings.MESSAGE_CONFIRM_REMOVE_READONLY_FLAG_OF_DICT_BEFORE_PROCESSING).UserCanceled) {
                return;
            }

            string convertedTempFolderSpec = "";
            // Both values stay empty unless ConvertM4aToWavIfNecessary fills them through ref. The
            // finally block uses the empty folder value to tell that no M4A conversion took place.
            string m4aGuidTempFolder = String.Empty;
            string m4aWavXmlSpec = String.Empty;

            try
            {
                // A second encryption check, this time through WorkflowManager, returns without a
                // message. The finally cleanup still runs afterwards.
                if (WorkflowManager.isDictationEncrypted(dictFileSpec))
                {
                    return;
                }

                var dictFiles = new WorkflowManager.DictFiles(dictFileSpec);
                // With auto-conversion on open enabled, a failed conversion stops the opening. A
                // successful one replaces dictFileSpec with the converted original from the
                // updated dictFiles, so the later steps work on the converted file.
                if (UserSettController.QuickAccess.AutoConv_AtOpenAutoConvEnabled) {
                    if (! WorkflowManager.convertExistingDictation(UserSettController.QuickAccess.AutoConv_AtOpenWAVAudioFormatBinary, ref dictFiles)) {
                        return;
                    }
                    dictFileSpec = dictFiles.OrigDictFileSpec;
                }

                PlayRecStartingInfo pInfo = new PlayRecStartingInfo();
                pInfo.DictationFileSpec = dictFileSpec;
                pInfo.DictationProperty = DictContWrapper.getDictationPropertyObject(dictFileSpec);
                // The extension is compared in lower case, so ".WAV" matches too. Only WAV, DSS
                // and DS2 dictations get their special instruction; M4A and other formats open
                // without one.
                string ext = Path.GetExtension(dictFileSpec).ToLowerInvariant();
                if (ext == ".wav" || ext == ".dss" || ext == ".ds2") {
                    pInfo.SpecialInstructionFileSpec = dictFiles.OrigSpecInstrFileSpec;
                }

                try
                {
                    // Conversion happens before the player opens, so pInfo already points at the
                    // temporary WAV when the player receives it.
                    ConvertM4aToWavIfNecessary(dictFileSpec, ref m4aGuidTempFolder, ref m4aWavXmlSpec, pInfo);
                    // PlayRecController.I is a shared singleton. The handler is removed again in
                    // the finally block so repeated openings do not stack duplicate subscriptions.
                    PlayRecController.I.DictPropertyClicked += onOpenExistingDict_DictPropertyClicked;
                    PlayRecController.I.UpdateHotkeys(UserSettController.I.getAllHotkeyItems());
                    PlayRecController.I.openSimplePlayer(pInfo);

                }
                finally
                {
                    try
                    {
                        // The empty catch keeps a failure while unsubscribing from replacing an
                        // exception thrown by the player itself.
                        PlayRecController.I.DictPropertyClicked -= onOpenExistingDict_DictPropertyClicked;
                    }
                    catch
                    { }
                }

            } catch (Zentevik.GALNENIA.SpeechExec.Worklist.Controllers.ConvertM4AException ex) {
                // This catch must come before the general one; it shows the M4A help page with the
                // exception's localized text instead of the generic error box.
                new M4AConvertHelper().ShowHelp(ex.LocalizedMessage);
            }
            catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            } finally {
                if (WebDriveAutoSynchronizator.I.IsInterrupted)
                {
                    WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
                }

                if (convertedTempFolderSpec != "") {
                    try {
                        DictContWrapper.deleteDictation(convertedTempFolderSpec);
                    } catch { }
                }

                // If an M4A was converted, the WAV's property file is copied back over the M4A's
                // own property file, with overwrite on. The original therefore gets the properties
                // as the player left them, and the temporary folder is then deleted together with
                // its contents.
                if (!String.IsNullOrWhiteSpace(m4aGuidTempFolder))
                {
                    if (DirectoryHelper.CommonFastFileExists(m4aWavXmlSpec))
                    {
                        DirectoryHelper.copyFile(m4aWavXmlSpec, dictFileSpec + ".xml", true);
                    }
                    DirectoryHelper.deleteDirectorySafe(m4aGuidTempFolder, true);
                }

                GC.Collect(); //ha az M4a-bol atmentem ideiglenes konyvtaerba a WAV-ot, akkor ahhoz hozza kell kotveodni a simple lejatszonak, de nem szabadulna fel, ezert GC.Collect()
            }
        }

        /// <summary>
        /// Creates a new dictation and records it in the recorder; with the setting to start the next dictation
        /// automatically, the recording goes on in sequences (SequencedRecorder).
        /// </summary>
        internal static void createNewDictation() {
            Trace.LogEnter("FunctionalityHandlers", "createNewDictation");
            try {
                // The file counter is consumed here, before the file is created, so a failure
                // later in this method still uses up that number.
                string dictFileSpec = newDictationFileSpec();
                // The audio file is created in the configured new-dictation format, then its
                // property file, and then recording starts in the RECORD state. A
                // SequencedRecorder is passed only when auto-start of the next dictation is set.
                PlayRecController.I.createNewDictationFile(dictFileSpec, UserSettController.QuickAccess.NewDict_WAVAudioFormatBinary.WaveFormatEX, "");
                DictContWrapper.DictFileMan.CreateXMLFile(dictFileSpec);
                recordOrTranscribeDictation(dictFileSpec, true, enNewDictRecordingState.RECORD,
                    UserSettController.QuickAccess.Dict_AutoStartNextDictation ? new SequencedRecorder(dictFileSpec) : null);
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// The file of the next new dictation: numbered by the file counter (which goes on by one), in the recording format
        /// of the settings, in the author's suspended folder.
        /// </summary>
        internal static string newDictationFileSpec() {
            // The counter is read before increaseFileCounter runs, so the returned name carries
            // the old value. With a counter of 17, the name is the padded string for 17, a dot,
            // and the format's extension in lower case, placed in the author's suspended folder.
            WAVEFORMATEX format = UserSettController.QuickAccess.NewDict_WAVAudioFormatBinary.WaveFormatEX;
            string dictFileSpec = Path.Combine(UserSettController.QuickAccess.AUTH_SUSPENDED_FOLDER_PATH,
                WorkflowManager.generatePaddedCounterString(UserSettController.I.getIntItem(SettingIDs.NewDict_FileCounterValue).IntValue)
                + "." + AudioFormatHelper.getFileExtensionByAudioFormat(format).ToLower());
            UserSettController.I.increaseFileCounter();
            return dictFileSpec;
        }

        /// <summary>Records on in the selected dictation (the author continues it).</summary>
        internal static void recordSelectedDictation() {
            Trace.LogEnter("FunctionalityHandlers", "recordSelectedDictation");
            recordOrTranscribeSelectedDictation(true);
        }

        /// <summary>Opens the selected dictation in the player window to transcribe it.</summary>
        internal static void transcribeSelectedDictation() {
            Trace.LogEnter("FunctionalityHandlers", "transcribeSelectedDictation");
            recordOrTranscribeSelectedDictation(false);
        }

        /// <summary>
        /// If the active controller is not a FileListController, the ?. operator yields null and
        /// the command silently does nothing. Selected dictations always open with STOP as the
        /// recording state, no sequence, and check-out requested.
        /// </summary>
        private static void recordOrTranscribeSelectedDictation(bool recording) {
            try {
                string sDictFileSpec = (MainGridController.ActiveController as FileListController)?.SelectedDictationFileSpec;
                if (!string.IsNullOrEmpty(sDictFileSpec)) {
                    recordOrTranscribeDictation(sDictFileSpec, recording, enNewDictRecordingState.STOP, null, true);
                }
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Opens the dictation in the recorder (recording) or the player window (transcribing). While the window is open the
        /// dictation is in progress; finish and suspend in the window give it their state, cancel gives it back the state it had.
        /// A SpeechDrive dictation that is checked out (an existing one) gets its files from the server when it opens.
        /// </summary>
        internal static PlayRecResult recordOrTranscribeDictation(string dictFileSpec, bool recording, enNewDictRecordingState recordingState,
            SequencedRecorder sequence = null, bool checkOut = false) {
            Trace.LogEnter("FunctionalityHandlers", "recordOrTranscribeDictation", "{0}, {1}", dictFileSpec, recording);
            var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>(false);
            // Check-out runs only when it is requested and the path is a SpeechDrive path. An
            // aborted check-out returns null, so callers must handle a null result. Unlike
            // openSimplePlayer, the returned DictationFileSpec always replaces the path, even when
            // it is empty.
            if (checkOut && webDriveUtility.IsWebDrivePath(dictFileSpec)) {
                // one listed by its property file (its sound not downloaded yet) opens by its sound's name
                var checkOutParam = new RecordOrTranscribeDictationThreadParam(webDriveUtility.GetAudioFileNameForDictation(dictFileSpec),
                    RecordOrTranscribeDictationType.CheckOut);
                new WebDriveProcess().Start(WorkflowManager.UploadDictationToWebDrive, checkOutParam);
                if (checkOutParam.IsAborted)
                    return null;
                dictFileSpec = checkOutParam.DictationFileSpec;
            }
            // closingState starts as the state held before the change to "in progress". Only the
            // Finish and Suspend handlers overwrite it, so closing the window any other way writes
            // the old state back.
            enDictationState closingState = WorkflowManager.setDictationState(dictFileSpec,
                recording ? enDictationState.DictationInProgress : enDictationState.TranscriptionInProgress, false,
                UserSettController.QuickAccess.Rules_ActiveAuthorProfileName, false).OldDictationState;
            // The lambdas capture closingState, so values they assign while the window is open are
            // seen after recordFile or playFileVisible returns. Finish also ends a running
            // recording sequence.
            PlayRecCancelEventHandler onFinish = e => {
                closingState = recording ? enDictationState.DictationFinished : enDictationState.TranscriptionFinished;
                if (sequence != null)
                    PlayRecController.I.finishSequence();
            };
            PlayRecCancelEventHandler onSuspend = e => closingState = recording ? enDictationState.DictationSuspended : enDictationState.TranscriptionSuspended;

            PlayRecStartingInfo pInfo = new PlayRecStartingInfo();
            pInfo.DictationFileSpec = dictFileSpec;
            pInfo.DictationProperty = DictContWrapper.getDictationPropertyObject(dictFileSpec);
            pInfo.SpecialInstructionFileSpec = new WorkflowManager.DictFiles(dictFileSpec).OrigSpecInstrFileSpec;
            pInfo.NewDictationRecordingState = recordingState;
            // Records whether the main worklist window was visible (not minimized) when recording
            // started.
            pInfo.WLWindowVisibleBeforeRecStart = !WorklistMainClass.I.NormalMainForm.Minimized;
            // With a sequence, the player gets the sequence's view model and a control panel built
            // from it.
            if (sequence != null) {
                pInfo.SequencedRecordingVM = sequence.ViewModel;
                pInfo.SequencedRecorderControl = SequencedRecorder.CreatePanel(sequence.ViewModel);
            }

            PlayRecResult result;
            // The handlers are attached only for this window and removed in the finally block.
            // This keeps them from firing for later windows opened on the singleton controller,
            // and the sequence view model is deinitialized even when opening throws.
            PlayRecController.I.FinishClicked += onFinish;
            PlayRecController.I.SuspendClicked += onSuspend;
            try {
                PlayRecController.I.UpdateHotkeys(UserSettController.I.getAllHotkeyItems());
                result = recording ? PlayRecController.I.recordFile(pInfo) : PlayRecController.I.playFileVisible(pInfo);
            } finally {
                PlayRecController.I.FinishClicked -= onFinish;
                PlayRecController.I.SuspendClicked -= onSuspend;
                sequence?.ViewModel.Deinitialize();
            }
            // With a sequence, the closing state goes to the sequence's DictFileSpec rather than
            // to the file the recording started with.
            closeRecordedDictation(sequence?.DictFileSpec ?? dictFileSpec, closingState, result);
            return result;
        }

        /// <summary>
        /// Gives the dictation that the recorder closed its state and the length of its sound; a finished dictation is
        /// queued for delivery by e-mail and FTP where the settings ask for it.
        /// </summary>
        internal static void closeRecordedDictation(string dictFileSpec, enDictationState state, PlayRecResult result) {
            Trace.LogEnter("FunctionalityHandlers", "closeRecordedDictation", "{0}, {1}", dictFileSpec, state);
            // The state is written first, and then the property XML is updated from the sound file
            // using the recorder's result.
            WorkflowManager.setDictationState(dictFileSpec, state, false, null, false);
            WorkflowManager.updateXMLFromSoundFile(DictContWrapper.getDictationPropertyObject(dictFileSpec).XMLFileName, dictFileSpec, false, result);
            // Delivery happens only for DictationFinished, not TranscriptionFinished, and only
            // when a DeliveryController instance exists. E-mail is tried before FTP.
            if (state == enDictationState.DictationFinished && DeliveryController.I != null) {
                DeliveryController.I.dictFinishEMailDeliverDictationIfConfigured(dictFileSpec);
                DeliveryController.I.dictFinishFTPDeliverDictationIfConfigured(dictFileSpec);
            }
            // a SpeechDrive dictation, finished or suspended, goes into the upload queue
            if (state == enDictationState.DictationFinished || state == enDictationState.DictationSuspended
                || state == enDictationState.TranscriptionFinished || state == enDictationState.TranscriptionSuspended) {
                // This Start overload also receives the path itself. In-progress and other states
                // start no upload.
                new WebDriveProcess().Start(dictFileSpec, WorkflowManager.UploadDictationToWebDrive,
                    new RecordOrTranscribeDictationThreadParam(dictFileSpec, RecordOrTranscribeDictationType.FinishOrSuspend));
            }
        }

        /// <summary>
        /// Does nothing for a non-M4A file, which leaves both ref values empty. For "0005.m4a" it
        /// converts to "0005.wav" in a new GUID-named folder under the user temp path. It copies
        /// "0005.m4a.xml", if present, to "0005.wav.xml", and points pInfo at the WAV while keeping
        /// the M4A as the original. The folder value is set before conversion, so a failed
        /// conversion still leaves it for cleanup.
        /// </summary>
        private static void ConvertM4aToWavIfNecessary(string dictFileSpec, ref string m4aGuidTempFolder, ref string m4aWavXmlSpec, PlayRecStartingInfo pInfo)
        {
            Trace.LogEnter("FunctionalityHandlers", "ConvertM4aToWavIfNecessary");

            if (M4AConvertHelper.IsM4aFile(dictFileSpec))
            {
                m4aGuidTempFolder = Path.Combine(UserSettController.QuickAccess.USER_TEMP_PATH, Guid.NewGuid().ToString());
                DirectoryHelper.createDirectorySafe(m4aGuidTempFolder);
                string wavSpec = Path.Combine(m4aGuidTempFolder, Path.GetFileNameWithoutExtension(dictFileSpec) + ".wav");
                var m4aConverter = new M4AConvertHelper();
                m4aConverter.ConvertM4AToWav(dictFileSpec, wavSpec);

                string m4aXmlFile = dictFileSpec + ".xml";
                if (DirectoryHelper.CommonFastFileExists(m4aXmlFile))
                {
                    m4aWavXmlSpec = wavSpec + ".xml";
                    DirectoryHelper.copyFile(m4aXmlFile, m4aWavXmlSpec);
                }

                pInfo.DictationFileSpec = wavSpec;
                pInfo.OriginalDictationFileSpec = dictFileSpec;
            }
        }

        /// <summary>
        /// Runs when the player's property button is clicked. The event argument is cast to
        /// EventArg&lt;bool&gt; and its Value reports the outcome; nothing happens unless a file is
        /// open. If ValidateDictationPropertyChanges returns true, Value becomes false and no
        /// dialog is shown. Otherwise the property dialog opens with OK validation, properties are
        /// saved unless it was cancelled, and Value is true only when it was not cancelled.
        /// </summary>
        private static void onOpenExistingDict_DictPropertyClicked(object sender, EventArgs e) {
            Trace.LogEnter("FunctionalityHandlers", "onOpenExistingDict_DictPropertyClicked");
            if (PlayRecController.I.IsFileOpen) {
                if (PlayRecController.I.ValidateDictationPropertyChanges()) {
                    ((EventArg<bool>)e).Value = false;
                    return;
                }
                Workflow.WorkflowManager.displayDictPropDlg(PlayRecController.I.OpenedFileName,
                    new DictPropDialogButtonPressedEventHandler(onOpenExistingDict_PropDlgButtonClick),
                    true, null, PlayRecController.I.IsSimplePlayer);
                if (!DictContWrapper.DictPropUI.DialogCanceled) {
                    DictContWrapper.DictPropUI.SaveDictationProperties();
                }
                ((EventArg<bool>)e).Value = !DictContWrapper.DictPropUI.DialogCanceled;
            }
        }

        private static void onOpenExistingDict_PropDlgButtonClick(DictPropDialogButtonPressedEventArgs e) {
            Trace.LogEnter("FunctionalityHandlers", "onOpenExistingDict_PropDlgButtonClick");
            // Required properties are validated only when OK is pressed; every other button passes
            // through unchecked.
            if (e.PressedButton == enDictPropDialogPressedButtonEnum.OK) {
                validateRequiredDictPropsInDialog(e);
            }
        }

        /// <summary>
        /// Copies the selected dictations file to somewhere.
        /// </summary>
        internal static void copySelectedDictations(bool bDeleteSourceFiles) {
            // A move keeps only the dictations the current user may delete; a copy keeps only
            // those not locked for that user. If nothing is left, the method returns without
            // showing a dialog.
            Trace.LogEnter("FunctionalityHandlers", "copySelectedDictations", "{0}", bDeleteSourceFiles);
            try {
                FileListController ctrlFileList = MainGridController.ActiveController as FileListController;
                if (ctrlFileList == null) {
                    MessageBox.Show("FunctionalityHandlers.copySelectedDictations() problem");
                    return;
                }
                string[] arrFileSpecs = bDeleteSourceFiles
                    ? DictContWrapper.getDeletableDictForCurrentUser(ctrlFileList.SelectedDictationFileSpecs)
                    : DictContWrapper.getNotLockedDictsForCurrentUser(ctrlFileList.SelectedDictationFileSpecs);
                if (arrFileSpecs.Length == 0)
                    return;
                BrowseForFolderEventArgs bffea = new BrowseForFolderEventArgs(string.Empty);
                // The folder picker hides offline SpeechDrive nodes; the user's choice and any
                // cancel come back through bffea.
                FolderInputHelper.I.showDialog(FolderTreeController.RootTreeNodes,
                    bDeleteSourceFiles ? WLStrings.FORM_TITLE_MOVE_TO_FOLDER : WLStrings.FORM_TITLE_COPY_TO_FOLDER,
                    bffea, 21, FolderNodeDisplayType.HideOfflineSpeechDriveNodes);
                if (!bffea.Cancel) {
                    IOOperation iop = ObjectFactory.GetInstance<IOOperation>(true);
                    // A missing archive folder is created first. If the matching archive node is
                    // expanded, it is refreshed so the new folder shows up. Any failure here is
                    // swallowed, and the accessibility check below then reports the problem.
                    if (bffea.IsArchiveFolder && !iop.DirectoryExists(bffea.FolderPath)) {
                        try {
                            iop.CreateDirectory(bffea.FolderPath);
                            // RoleInfo.IsAuthor picks the author archive folder item; otherwise
                            // TRAN_ARCHIVE_FOLDER is used.
                            FolderItem fi = UserSettController.I.getFolderItem(RoleInfo.IsAuthor ? FolderType.AUTH_ARCHIVE_FOLDER : FolderType.TRAN_ARCHIVE_FOLDER);
                            if (fi != null) {
                                FolderNodeBase fnb = FolderTreeController.getNode(fi.ID);
                                if (fnb != null && fnb.Expanded) {
                                    fnb.refreshInfo();
                                }
                            }
                        } catch { }
                    }

                    // Checked after the creation attempt, so an archive folder that could not be
                    // created leads to the unavailable-destination warning with its path.
                    if (DirectoryHelper.isPathAccessible(bffea.FolderPath))
                    {
                        // The progress title and the delete-source flag both follow
                        // bDeleteSourceFiles. The grid is refreshed once all dictations have been
                        // copied.
                        DictCopyHelper.copyDictations(bffea.FolderPath, arrFileSpecs,
                                                      bDeleteSourceFiles, true,
                                                      bDeleteSourceFiles ? WLStrings.PROGRESS_TITLE_MOVING : WLStrings.PROGRESS_TITLE_COPYING,
                                                      true, false,
                                                      enDictationState.None,
                                                      enDictationRefreshMode.REFRESH_WHEN_ALL_COPIED);
                    }
                    else
                    {
                        FormManager.MsgBox(string.Format(WLStrings.MESSAGE_WARNING_FILE_OPERATION_DESTINATION_FOLDER_UNAVAILABLE, bffea.FolderPath), WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC);
                    }
                }
                // The active controller is looked up again rather than reusing ctrlFileList, and
                // row-related commands are updated whether or not the dialog was cancelled.
                FileListController ctrlFileList2 = MainGridController.ActiveController as FileListController;
                if (ctrlFileList2 != null) {
                    ctrlFileList2.updateRowRelatedFunctionality();
                }

            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            } finally {
                if (WebDriveAutoSynchronizator.I.IsInterrupted)
                {
                    WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
                }
            }
        }

        /// <summary>
        /// Converts the selected dictations.
        /// </summary>
        internal static void convertSelectedDictations() {
            Trace.LogEnter("FunctionalityHandlers", "convertSelectedDictations");
            List<string> lSelDictFileSpecs = null;
            try {
                FileListController ctrlFileList = MainGridController.ActiveController as FileListController;
                if (ctrlFileList == null) {
                    MessageBox.Show("FunctionalityHandlers.convertSelectedDictations() problem");
                    return;
                }
                // The full selection is kept as a list so it can be restored and renamed after
                // conversion.
                lSelDictFileSpecs = ctrlFileList.SelectedDictationFileSpecsAsColl;
                string[] sArrDictFileSpecs = ctrlFileList.SelectedDictationFileSpecs;
                List<string> lDictFileSpecs = new List<string>();
                bool dragonDictPresent = false;
                // Dragon and M4A dictations are dropped. For example, a selection of a Dragon
                // file, an M4A and a WAV leaves only the WAV.
                foreach (var dictFileSpec in sArrDictFileSpecs)
                {
                    if (DirectoryHelper.IsDragonDictation(dictFileSpec))
                        dragonDictPresent = true;
                    else if (!M4AConvertHelper.IsM4aFile(dictFileSpec))
                        lDictFileSpecs.Add(dictFileSpec);
                }

                // One warning is shown if anything was dropped: the Dragon message whenever a
                // Dragon file was present, otherwise the M4A message, so a mixed selection
                // mentions only Dragon files.
                if (lDictFileSpecs.Count != sArrDictFileSpecs.Length)
                {
                    MessageBox.Show(dragonDictPresent ? WLStrings.WARNING_CONVERTING_DRA_FILES_IS_NOT_SUPPORTED : WLStrings.WARNING_CONVERTING_M4A_FILES_IS_NOT_SUPPORTED, FormManager.I.WLMain.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                sArrDictFileSpecs = lDictFileSpecs.ToArray();
                if (sArrDictFileSpecs.Length == 0) {
                    return;
                }

                // Dictations without a property object affect neither flag, so if no property
                // object is found at all, allEncrypted stays true and the encrypted error is
                // shown. Example: one encrypted and one plain file give allEncrypted false and
                // containsEncrypted true, so the user is asked to confirm skipping.
                bool allEncrypted = true;
                bool containsEncrypted = false;
                foreach (string sDictFileSpec in sArrDictFileSpecs) {
                    IDictationProperty dictProp = DictContWrapper.getDictationPropertyObject(sDictFileSpec);
                    if (dictProp != null) {
                        allEncrypted &= dictProp.Encrypted;
                        containsEncrypted |= dictProp.Encrypted;
                    }
                }

                if (allEncrypted) {
                    FormManager.MsgBoxError(WLStrings.MESSAGE_ERROR_ENCRYPTED_DICTATION_CANNOT_BE_CONVERTED);
                } else if ((!containsEncrypted || containsEncrypted && FormManager.MsgBox(WLStrings.MESSAGE_ERROR_ENCRYPTED_DICTATION_WILL_BE_SKIPPED_AT_CONVERSION, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.Cancel) &&
                    DialogResult.OK == ConvertHelper.showChooseTargetConvertFormatDialog()) {

                    // Only dictations that are not locked for the current user and are not
                    // adaptation dictations go on to conversion.
                    List<string> lNotLockedSelectedDialogues = new List<string>(sArrDictFileSpecs.Length);
                    IDictationProperty dictProperty = null;
                    foreach (var dictFileSpec in sArrDictFileSpecs) {
                        dictProperty = DictContWrapper.getDictationPropertyObject(dictFileSpec);
                        if (dictProperty != null && !DictContWrapper.isLockedForCurrentUser(dictProperty.Locked, dictProperty.State, dictProperty.LastUserName) &&
                           !Utilities.isAdaptationDictation(dictProperty.State)) {
                            lNotLockedSelectedDialogues.Add(dictFileSpec);
                        }
                    }

                    // When nothing is left, a single selection raises DictationLockedException,
                    // which the catch below shows with its localized text; a multiple selection
                    // returns silently.
                    if (lNotLockedSelectedDialogues.Count == 0) {
                        if (sArrDictFileSpecs.Length == 1) {
                            string dictName = Path.GetFileName(sArrDictFileSpecs[0]);
                            throw new DictationLockedException(string.Format("The {0} dictation cannot be converted, because it is locked.", dictName), string.Format(WLStrings.MESSAGE_ERROR_DICTATION_CONVERT_FAILED_BECAUSE_IT_IS_LOCKED, dictName));
                        }
                        return;
                    }
                    sArrDictFileSpecs = lNotLockedSelectedDialogues.ToArray();

                    // The result maps each original path to its path after conversion.
                    NameValueCollection nvc = ConvertHelper.convertDictations(sArrDictFileSpecs, true);

                    //Correcting selection in grid after convert
                    try {
                        foreach (var key in nvc.Keys) {
                            string origNameKey = key as string;
                            // Only entries whose name changed, compared without regard to case,
                            // and that were selected are swapped in the selection. For example,
                            // "a.dss" becomes "a.wav". A failure while remapping is ignored so
                            // reselection still runs.
                            if ((string.Compare(origNameKey, (string) nvc[origNameKey], true) != 0) &&
                                lSelDictFileSpecs.Contains(origNameKey)) {
                                lSelDictFileSpecs.Remove(origNameKey);
                                lSelDictFileSpecs.Add((string) nvc[origNameKey]);
                            }
                        }
                    } catch { }
                    ctrlFileList.reselectSelectedDictations(lSelDictFileSpecs);
                }

            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            } finally {
                if (WebDriveAutoSynchronizator.I.IsInterrupted)
                {
                    WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
                }
            }
        }

        /// <summary>
        /// Copies the selected dictations file to somewhere.
        /// </summary>
        internal static void copySelectedDictations() {
            Trace.LogEnter("FunctionalityHandlers", "copySelectedDictations");
            try {
                // The bool overload already catches and shows its own exceptions.
                copySelectedDictations(false);
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Moves the selected dictations file to somewhere and deletes the original dictations.
        /// </summary>
        internal static void moveSelectedDictations() {
            Trace.LogEnter("FunctionalityHandlers", "moveSelectedDictations");
            try {
                copySelectedDictations(true);
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Deletes the  specified dictations.
        /// </summary>
        internal static void deleteDictations(string[] arrFileSpecs) {
            Trace.LogEnter("FunctionalityHandlers", "deleteDictations");
            try {
                // Resolves to the two-argument array overload with bDeleteToRecycleBin set to
                // false.
                deleteDictations(arrFileSpecs, false);
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Deletes the  specified dictations.
        /// </summary>
        internal static void deleteDictations(string[] arrFileSpecs, bool bDeleteToRecycleBin) {
            Trace.LogEnter("FunctionalityHandlers", "deleteDictations", "{0}", bDeleteToRecycleBin);
            try {
                // Passes true for bLockActiveGrid to the three-argument array overload.
                deleteDictations(arrFileSpecs, true, bDeleteToRecycleBin);
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Deletes the dictation file specified by collFileSpecs.
        /// </summary>
        internal static void deleteDictations(StringCollection collFileSpecs, bool bLockActiveGrid, bool bDeleteToRecycleBin) {
            Trace.LogEnter("FunctionalityHandlers", "deleteDictations", "{0}, {1}", bLockActiveGrid, bDeleteToRecycleBin);
            try {
                // The collection is copied into an array so the array overload can be reused; a
                // null collection throws here and the catch shows the error.
                string[] arrFileSpecs = new string[collFileSpecs.Count];
                collFileSpecs.CopyTo(arrFileSpecs, 0);
                deleteDictations(arrFileSpecs, bLockActiveGrid, bDeleteToRecycleBin);
            } catch (Exception ex) {

                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Deletes the dictation file specified by collFileSpecs.
        /// </summary>
        internal static void deleteDictations(StringCollection collFileSpecs) {
            Trace.LogEnter("FunctionalityHandlers", "deleteDictations");
            try {
                // Passes true for bLockActiveGrid and false for bDeleteToRecycleBin.
                deleteDictations(collFileSpecs, true, false);
            } catch (Exception ex) {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }
    }
}
