/*
 * Implements the worklist's edit commands on the selected dictations: delete, change state, cut,
 * copy, paste, select all, rename, attach or detach a document on WebDrive, and showing the About
 * box. Each grid handler reads the selection from the active FileListController and checks the
 * user-setting permission. Some also ask for confirmation before handing the work to a helper or
 * controller. Afterwards the folder data store in FolderDSManager.I is updated so the grid matches
 * the disk. WebDrive work runs through thread-parameter objects that carry a progress form and an
 * abort flag back to the caller. Delete, state change and attach/detach resume the WebDrive
 * auto-synchronizer in their finally blocks if it was left interrupted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using UIHelper = Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Common.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Infragistics.Win.UltraWinGrid;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Infragistics.Win.UltraWinGrid;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Microsoft.Win32;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Dictation;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views;
using SpExec.WebDrive.Client.ThreadParams;
using SpExec.WebDrive.Client.ViewModels.SingleDictationOperations;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client;
using Zentevik.GALNENIA.SpeechExec.Worklist.ViewModel;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
    internal sealed partial class FunctionalityHandlers
    {
        /// <summary>
        /// Wraps the delete call in its own error display, passing the lock flag through and false
        /// as the third argument, so a caller holding a StringCollection gets the same behaviour
        /// without handling exceptions itself.
        /// </summary>
        internal static void deleteDictations(System.Collections.Specialized.StringCollection collFileSpecs, bool bLockActiveGrid)
        {
            Trace.LogEnter("FunctionalityHandlers", "deleteDictations", "{0}", bLockActiveGrid);
            try
            {
                deleteDictations(collFileSpecs, bLockActiveGrid, false);
            }
            catch (Exception e)
            {
                ErrorHelper.ShowErrorMessage(e);
            }
        }

        /// <summary>
        /// Deletes the given dictations from disk and then removes their rows from the folder data
        /// store. When bLockActiveGrid is set, grid repainting is suspended while the rows are
        /// removed. Errors are shown to the user rather than thrown, and cursor, events, grid lock
        /// and WebDrive sync are restored in finally on every path.
        /// </summary>
        internal static void deleteDictations(string[] arrFileSpecs, bool bLockActiveGrid, bool bDeleteToRecycleBin)
        {
            Trace.LogEnter("FunctionalityHandlers", "deleteDictations", "{0}, {1}", bLockActiveGrid, bDeleteToRecycleBin);
            // Kept outside the try so the deleted-folder list survives until the entry removal
            // step.
            FilesByFolderCollection lstModifiedFolders = null;
            // Records whether this call began a grid update, so EndUpdate in finally is only
            // called to match a BeginUpdate made here.
            bool bGridLocked = false;
            try
            {
                FormManager.I.TopMostForm.FormCursor = Cursors.WaitCursor;

                // Narrows the list to the files the current user may delete. If none remain the
                // method returns, and the finally block still resets the cursor and re-enables
                // events.
                arrFileSpecs = DictContWrapper.getDeletableDictForCurrentUser(arrFileSpecs);
                if (arrFileSpecs.Length == 0)
                {
                    return;
                }

                // Dictation events are switched off for the whole delete and switched back on in
                // finally, even when the delete throws.
                FolderDSManager.I.DictationEventsEnabled = false;

                bool useWebDrive = false;
                // The WebDrive setting defaults to false when no settings object exists or the
                // value is missing, so deletion then runs with synchronization Off.
                DSAPPSETTINGS settings = ObjectFactory.GetInstance<WebDriveSettingsController>().Settings;
                if (settings != null)
                {
                    useWebDrive = settings.APPSETTINGS.GetSettingValue("WebDrive_UseWebDrive", false);
                }

                // The helper returns the folders and files it actually changed. That collection,
                // not the input array, drives the data-store cleanup below. With WebDrive on,
                // deletions are queued for upload instead of being left unsynchronized.
                lstModifiedFolders = DeleteHelper.deleteDictations(arrFileSpecs, bDeleteToRecycleBin, true,
                useWebDrive ? enWebDriveSynchronizationMode.UploadInQueue : enWebDriveSynchronizationMode.Off);

                // The grid is locked only after the disk delete, so the UI stays responsive during
                // file operations and repainting is suspended just for the row removal.
                if (bLockActiveGrid && MainGridController.ActiveGrid != null)
                {
                    MainGridController.ActiveGrid.BeginUpdate();
                    bGridLocked = true;
                }

                Trace.Log("deleteDictations - delete entries START:" + DateTime.Now.ToString("HH:mm:ss.fffff"));

                // Selection is cleared before entries are removed so that no selected row refers
                // to a dictation that no longer exists.
                UIHelper.GridHelper.clearSelectionRowsFast(MainGridController.ActiveGrid);
                FolderDSManager.I.deleteDictationEntries(lstModifiedFolders);

                Trace.Log("deleteDictations - delete entries END:" + DateTime.Now.ToString("HH:mm:ss.fffff"));
            }
            catch (Exception e)
            {
                ErrorHelper.ShowErrorMessage(e);
            }
            finally
            {
                FolderDSManager.I.DictationEventsEnabled = true;
                if (bGridLocked && MainGridController.ActiveGrid != null)
                {
                    MainGridController.ActiveGrid.EndUpdate();
                }

                // Restarts background WebDrive synchronization if it was interrupted while this
                // delete ran.
                if (WebDriveAutoSynchronizator.I.IsInterrupted)
                {
                    WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
                }

                FormManager.I.TopMostForm.FormCursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Handler for the delete command on the current selection. Order of checks: the
        /// manual-delete permission, an active dictation list, a non-empty selection, no
        /// mail-folder delete during a running delivery, then a Yes from the user. Each failed
        /// check ends the method without deleting anything.
        /// </summary>
        internal static void deleteSelectedDictations()
        {
            Trace.LogEnter("FunctionalityHandlers", "deleteSelectedDictations");
            try
            {
                // When manual deletion is disabled in user settings the command does nothing,
                // without any message.
                if (!UserSettController.QuickAccess.WL_AllowToDeleteDictOrFolderManually)
                {
                    return;
                }

                FileListController lstDictationsController = MainGridController.ActiveController as FileListController;

                if (lstDictationsController == null)
                {
                    MessageBox.Show("FunctionalityHandlers.deleteSelectedDictations() problem");
                    return;
                }

                string[] arrFileSpecs = lstDictationsController.SelectedDictationFileSpecs;

                if (arrFileSpecs.Length == 0)
                {
                    return;
                }

                // Items in a mail folder can't be deleted while delivery runs, and the user is
                // told so with a warning.
                if (FolderTreeController.IsMailFolderSelected && DeliveryController.I != null && DeliveryController.I.IsDeliveryRunning)
                {
                    MessageBox.Show(Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.MESSAGE_ERROR_CANT_DELETE_MAIL_ITEM_WHILE_DELIVERY_RUNNING, Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    return;
                }

                if (DialogResult.Yes != MessageBox.Show(Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.MESSAGE_CONFIRM_DELETE_DICT, Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.MESSAGE_TITLE_DELETE_DICT_GENERIC, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    return;
                }

                // The first selected row index is captured before the delete so the selection can
                // be restored near the same place afterwards.
                int iRowIndex = lstDictationsController.Grid.FirstSelectedRowIndex;
                try
                {
                    // Mail folders use their own path, which can remove whole subfolders. Other
                    // folders use the generic delete with the user's WL_DeleteToRecycleBin setting
                    // as the second argument.
                    if (FolderTreeController.IsMailFolderSelected)
                    {
                        deleteMailFolderDictations(arrFileSpecs);
                    }
                    else
                    {
                        deleteDictations(arrFileSpecs, UserSettController.QuickAccess.WL_DeleteToRecycleBin);
                    }
                }
                finally
                {
                    //after delete, reselect previously selected row if there is no better because previously seloected row has been removed from key list
                    UIHelper.GridHelper.setRowSelectedByIndexOrLastRow(lstDictationsController.Grid, iRowIndex);
                }
            }
            catch (Exception e)
            {
                ErrorHelper.ShowErrorMessage(e);
            }
        }

        /// <summary>
        /// Resolves the mail folder root from the selected tree node and forwards to the overload
        /// that does the work. It returns quietly if the selected node isn't a mail folder or has
        /// no path.
        /// </summary>
        private static void deleteMailFolderDictations(string[] arrFileSpecs)
        {
            Trace.LogEnter("FunctionalityHandlers", "deleteMailFolderDictations");
            try
            {
                MailFolderNode selectedNode = FolderTreeController.SelectedFolderNode as MailFolderNode;
                if (selectedNode == null)
                {
                    return;
                }

                string sFolderPath = selectedNode.FolderPath;
                if (sFolderPath == null || sFolderPath == "")
                {
                    return;
                }
                deleteMailFolderDictations(sFolderPath, arrFileSpecs);
            }
            catch (Exception e)
            {
                ErrorHelper.ShowErrorMessage(e);
            }

        }

        /// <summary>
        /// Deletes dictations shown in a mail folder. A dictation stored in its own subdirectory
        /// below the root has that whole directory removed recursively. A dictation lying directly
        /// in the root is deleted on its own through the normal delete path. Paths are compared in
        /// lower case with the root given a trailing backslash, so "C:\Mail" and "c:\mail\" count
        /// as the same root.
        /// </summary>
        private static void deleteMailFolderDictations(string sMailFolderRootDirectory, string[] arrFileSpecs)
        {
            Trace.LogEnter("FunctionalityHandlers", "deleteMailFolderDictations", "{0}", sMailFolderRootDirectory);
            sMailFolderRootDirectory = DirectoryHelper.addMissingBackslash(sMailFolderRootDirectory).ToLower();
            WLMainForm.Cursor = Cursors.WaitCursor;

            // Collects only the files whose directories were removed here; files deleted singly
            // update the data store inside their own delete call.
            FilesByFolderCollection lModifiedFolders = new FilesByFolderCollection();

            try
            {
                foreach (string dictationFile in arrFileSpecs)
                {
                    // For example, a file under "C:\Mail\Job7\" differs from a root of "c:\mail\"
                    // and causes the Job7 directory to be deleted along with everything in it.
                    string dictationDir = DirectoryHelper.getDirectory(dictationFile, true).ToLower();
                    if (dictationDir != sMailFolderRootDirectory)
                    {
                        DirectoryHelper.deleteDirectorySafe(dictationDir, true);
                        lModifiedFolders.Add(dictationFile);
                    }
                    else
                    {
                        deleteDictations(new string[] { dictationFile }, UserSettController.QuickAccess.WL_DeleteToRecycleBin);
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHelper.ShowErrorMessage(e);
            }
            finally
            {
                // Runs in finally so that data-store entries for directories already removed are
                // cleared even if a later file fails.
                FolderDSManager.I.deleteDictationEntries(lModifiedFolders);
                WLMainForm.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Handler for the change-state command. It opens the state dialog for the selected
        /// dictations, then refreshes the row-dependent commands of the list controller, since the
        /// new state can change which actions apply.
        /// </summary>
        internal static void changeSelectedDictationState()
        {
            Trace.LogEnter("FunctionalityHandlers", "changeSelectedDictationState");
            try
            {
                FormManager.I.WLMain.Cursor = Cursors.WaitCursor;

                FileListController lstDictationsController = MainGridController.ActiveController as FileListController;
                if (lstDictationsController == null)
                {
                    MessageBox.Show("FunctionalityHandlers.changeSelectedDictationState() problem");
                    return;
                }

                string[] arrFileSpecs = lstDictationsController.SelectedDictationFileSpecs;

                if (arrFileSpecs.Length == 0)
                {
                    return;
                }

                changeDictationState(arrFileSpecs);

                // Refreshes commands that depend on the selected rows' state, because the state
                // just changed.
                lstDictationsController.updateRowRelatedFunctionality();
            }
            catch (System.Exception e)
            {
                ErrorHelper.ShowErrorMessage(e);
            }
            finally
            {
                // Resumes WebDrive background synchronization if the state change interrupted it.
                if (WebDriveAutoSynchronizator.I.IsInterrupted)
                {
                    WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
                }

                FormManager.I.WLMain.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Drops adaptation dictations, lets the user pick a new state in a modal dialog, and
        /// applies it. It returns without change when nothing applicable remains, no states are
        /// offered, or the user cancels.
        /// </summary>
        private static void changeDictationState(string[] arrDictFiles)
        {
            Trace.LogEnter("FunctionalityHandlers", "changeDictationState");

            // Always false here, so the view model is initialized without the
            // upload-to-SpeechDrive option.
            bool bUploadToSpeechDrive = false;

            // Adaptation dictations are excluded from state changes; if the whole selection
            // consists of them, the method returns silently.
            string[] arrNonAdaptationDicts = GetNonAdaptationDictations(arrDictFiles);

            if (arrNonAdaptationDicts.Length == 0)
            {
                return;
            }

            // The shared view-model singleton is reinitialized for the current role, and the file
            // list is set before the dialog opens. The dialog and this method both read the same
            // instance.
            Zentevik.GALNENIA.SpeechExec.Worklist.ViewModel.ChangeDictationStateVM.I.Initialize(RoleInfo.IsAuthor, bUploadToSpeechDrive);
            ViewModel.ChangeDictationStateVM.I.DictationFilePaths = arrNonAdaptationDicts;

            // No available states means the selection can't be changed. The error message names
            // the two adaptation states as part of its explanation.
            if (Zentevik.GALNENIA.SpeechExec.Worklist.ViewModel.ChangeDictationStateVM.I.StateOptions == null || Zentevik.GALNENIA.SpeechExec.Worklist.ViewModel.ChangeDictationStateVM.I.StateOptions.Count == 0)
            {
                FormManager.MsgBoxError(String.Format(Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.MESSAGE_ERROR_DICT_STATE_CHANGE_NOT_POSSIBLE, new DictationStateOption(enDictationState.AdaptationPending).Name, new DictationStateOption(enDictationState.AdaptationInProgress).Name));
                return;
            }

            DictationStateOption selectedStateOption = null;
            bool resetDictationPosition = true;
            DialogResult modalResult = DialogResult.Cancel;

            using (FrmDictationStates frm = new FrmDictationStates())
            {
                // The dialog's reset-position checkbox is preset from the user setting; the user's
                // final choice is read back after the dialog closes.
                frm.AutomaticallyResetDictationPositions = UserSettController.QuickAccess.WL_AutomaticallyResetDictationPositionsWhenChangingDictationState;

                modalResult = WLMainForm.showModalFormInWLThread(frm);

                // The selection is read from the view model and the reset flag from the form
                // inside the using block, before the form is disposed.
                selectedStateOption = ViewModel.ChangeDictationStateVM.I.SelectedStateOption;

                resetDictationPosition = frm.ResetDictationPosition;
            }

            // A cancelled dialog, no selection, or a state value of -1 all mean no change is made.
            if (modalResult == DialogResult.Cancel || selectedStateOption == null || selectedStateOption.State == (enDictationState)(-1))
            {
                return;
            }

            //clear SE Live error icon and tooltips
            new FunctionalityHandlersHelpers().ClearSELiveLastDictationErrors(arrNonAdaptationDicts);
            // Error icons and tooltips from earlier SE Live runs are cleared first, so they don't
            // linger on dictations whose state is being reset.
            DictStateHelper.ChangeDictationState(arrNonAdaptationDicts, selectedStateOption.State, resetDictationPosition, true);
        }

        /// <summary>
        /// Puts the files of the selected dictations on the clipboard for a cut. Only dictations
        /// the current user may delete are included, because a cut removes the source when pasted.
        /// </summary>
        internal static void clipboardCutSelectedDictation()
        {
            Trace.LogEnter("FunctionalityHandlers", "clipboardCutSelectedDictation");
            FileListController controller = MainGridController.ActiveController as FileListController;
            try
            {
                if (controller == null)
                {
                    MessageBox.Show("FunctionalityHandlers.clipboardCutSelectedDictation() problem");
                    return;
                }

                string[] arrFileSpecs = controller.SelectedDictationFileSpecs;
                if (arrFileSpecs.Length < 1)
                {
                    return;
                }

                ArrayList arrFilesToClipboard = new ArrayList();
                foreach (string sFileSpec in arrFileSpecs)
                {
                    if (DictContWrapper.isDeletableForCurrentUser(sFileSpec))
                    {
                        string[] arrDictFiles = null;
                        // Fills arrDictFiles with the names of all files belonging to this
                        // dictation; they are combined with the dictation's own directory to form
                        // full paths.
                        DictContWrapper.DictFileMan.GetDictationFiles(ref arrDictFiles, sFileSpec);

                        foreach (string dictfile in arrDictFiles)
                        {
                            // XML metadata files are left out unless
                            // WL_DragDropDictOutsideWithMetadata is set. For example, a dictation
                            // made of a.dss and a.xml puts only a.dss on the clipboard with the
                            // setting off. The extension is lowered first, so ".XML" is excluded
                            // too.
                            if (UserSettController.QuickAccess.WL_DragDropDictOutsideWithMetadata || Path.GetExtension(dictfile).ToLower() != ".xml")
                            {
                                arrFilesToClipboard.Add(Path.Combine(Path.GetDirectoryName(sFileSpec), dictfile));
                            }
                        }

                    }
                }
                // The list may be empty if no selected dictation is deletable; it is passed on
                // unchanged.
                CopyPasteController.I.CutFilesToClipboard((string[])arrFilesToClipboard.ToArray(typeof(string)));

            }
            catch (Exception e)
            {
                ErrorHelper.ShowErrorMessage(e);
            }
            finally
            {
            }

        }

        /// <summary>
        /// Copies the files of the selected dictations to the clipboard. Unlike the cut handler,
        /// every selected dictation is included regardless of delete permission, because a copy
        /// leaves the source in place. The same XML metadata rule applies.
        /// </summary>
        internal static void clipboardCopySelectedDictation()
        {
            Trace.LogEnter("FunctionalityHandlers", "clipboardCopySelectedDictation");
            FileListController controller = MainGridController.ActiveController as FileListController;
            try
            {
                if (controller == null)
                {
                    MessageBox.Show("FunctionalityHandlers.clipboardCopySelectedDictation() problem");
                    return;
                }

                string[] arrFileSpecs = controller.SelectedDictationFileSpecs;
                if (arrFileSpecs.Length < 1)
                {
                    return;
                }

                ArrayList arrFilesToClipboard = new ArrayList();
                foreach (string sFileSpec in arrFileSpecs)
                {
                    string[] arrDictFiles = null;
                    DictContWrapper.DictFileMan.GetDictationFiles(ref arrDictFiles, sFileSpec);

                    foreach (string dictfile in arrDictFiles)
                    {
                        if (UserSettController.QuickAccess.WL_DragDropDictOutsideWithMetadata || Path.GetExtension(dictfile).ToLower() != ".xml")
                        {
                            arrFilesToClipboard.Add(Path.Combine(Path.GetDirectoryName(sFileSpec), dictfile));
                        }
                    }
                }
                CopyPasteController.I.CopyFilesToClipboard((string[])arrFilesToClipboard.ToArray(typeof(string)));

            }
            catch (Exception e)
            {
                ErrorHelper.ShowErrorMessage(e);
            }
            finally
            {
            }

        }

        internal static void clipboardPasteSelectedDictation()
        {
            Trace.LogEnter("FunctionalityHandlers", "clipboardPasteSelectedDictation");
            // All paste logic, including target folder and conflicts, lives in
            // CopyPasteController.
            CopyPasteController.I.PasteFilesFromClipboard();
        }

        /// <summary>
        /// Selects every visible top-level row of the active dictation grid. The grid is focused
        /// first so that the selection shows as active.
        /// </summary>
        internal static void selectAllDictation()
        {
            Trace.LogEnter("FunctionalityHandlers", "selectAllDictation");
            FileListController controller = MainGridController.ActiveController as FileListController;
            try
            {
                if (controller != null)
                {
                    if (!controller.Grid.Focused)
                    {
                        controller.Grid.Focus();
                    }
                    List<UltraGridRow> list = new List<UltraGridRow>();
                    foreach (UltraGridRow row in controller.Grid.Rows)
                    {
                        // Rows with a negative VisibleIndex, such as those hidden by a filter, are
                        // skipped so that later commands don't act on rows the user can't see.
                        if (row.VisibleIndex >= 0)
                        {
                            list.Add(row);
                        }
                    }

                    // Assigning the whole array replaces the selection in one operation rather
                    // than selecting row by row.
                    controller.Grid.SelectedRows.All = list.ToArray();
                }
            }
            catch (Exception e)
            {
                ErrorHelper.ShowErrorMessage(e);
            }
        }

        /// <param name="threadParam">SpExec.WebDrive.Client.ThreadParams.AttachDetachDocumentThreadParam</param>
        public static void AttachDetachDocumentOnWebDrive(object threadParam)
        {
            // Thread entry for attaching or detaching a document on WebDrive; the object argument
            // must be an AttachDetachDocumentThreadParam. Failure is reported to the caller
            // through param.IsAborted. Exceptions aren't caught here, but the progress form is
            // ended and sync resumed in finally.
            Trace.LogEnter("FunctionalityHandlers", "AttachDetachDocumentOnWebDrive");
            AttachDetachDocumentThreadParam param = (AttachDetachDocumentThreadParam)threadParam;
            try
            {
                param.ProgressForm.Begin();
                AttachDetachDocumentView view = new AttachDetachDocumentView(param.ProgressForm, param.DocumentFilePath, param.Password);

                // Background synchronization is interrupted and awaited before the operation, so
                // the two don't touch the same dictation at once. It is resumed in finally.
                view.InterruptBackgroundSynchronizationAndWaitForExitIfRunning();

                if (!new AttachDetachDocumentVM(view).DoAttachDetach(param.DictationFileSpec, param.OperationType))
                {
                    param.IsAborted = true;
                }
            }
            finally
            {
                param.ProgressForm.End();

                if (WebDriveAutoSynchronizator.I.IsInterrupted)
                {
                    WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
                }
            }
        }   

        /// <summary>
        /// Handler for the rename command, which is allowed only when manual renaming is enabled
        /// and exactly one dictation is selected. A WebDrive dictation is renamed through a
        /// progress-form worker. Others are renamed on disk. In both cases the old data-store entry
        /// is removed and the new name is reselected.
        /// </summary>
        internal static void renameSelectedDictation()
        {
            Trace.LogEnter("FunctionalityHandlers", "renameSelectedDictation");
            FileListController controller = MainGridController.ActiveController as FileListController;
            try
            {
                if (!UserSettController.QuickAccess.WL_AllowToRenameDictManually)
                {
                    return;
                }

                if (controller == null)
                {
                    MessageBox.Show("FunctionalityHandlers.renameSelectedDictation() problem");
                    return;
                }

                string[] arrFileSpecs = controller.SelectedDictationFileSpecs;
                // Rename works on a single dictation; zero or several selected rows make the
                // command do nothing.
                if (arrFileSpecs.Length != 1)
                {
                    return;
                }

                string sOldDictationFileSpec = arrFileSpecs[0];

                // An empty or null result means the user cancelled the name dialog, and nothing is
                // changed.
                string sNewDictationFileSpec = DictRenameHelper.askForNewName(sOldDictationFileSpec, false, false);
                if (!string.IsNullOrEmpty(sNewDictationFileSpec))
                {
                    if (ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(sOldDictationFileSpec))
                    {
                        RenameDictationThreadParam param = new RenameDictationThreadParam(sOldDictationFileSpec, sNewDictationFileSpec);
                        // The outcome is read from param right after Start. An abort ends the
                        // rename. Otherwise the server-side file spec replaces the name the user
                        // typed, because WebDrive may store the dictation under a different spec.
                        new WebDriveProcess().Start(RenameDictationOnWebDrive, param, false, true);
                        if (param.IsAborted)
                        {
                            return;
                        }
                        sNewDictationFileSpec = param.DictationFileSpec;
                    }
                    else
                    {
                        DictRenameHelper.renameDictation(sOldDictationFileSpec, sNewDictationFileSpec);
                    }

                    // delete old entry
                    FolderDSManager.I.deleteDictationEntry(sOldDictationFileSpec);

                    // Reselects the dictation under its new spec so the user stays on the renamed
                    // row.
                    if (MainGridController.ActiveController != null)
                    {
                        MainGridController.ActiveController.reselectSelectedDictations(new List<string> { sNewDictationFileSpec });
                    }
                }
            }
            catch (Exception e)
            {
                ErrorHelper.ShowErrorMessage(e);
            }
            finally
            {
            }
        }

        /// <param name="threadParam">SpExec.WebDrive.Client.ThreadParams.RenameDictationThreadParam</param>
        private static void RenameDictationOnWebDrive(object threadParam)
        {
            // Thread entry for renaming a WebDrive dictation; the object argument must be a
            // RenameDictationThreadParam. It first tries to take the dictation out of the upload
            // queue. The dequeue result decides whether to stop, warn, or go on with the rename.
            // Any result not listed in the switch falls through and renames with useExist false.
            Trace.LogEnter("FunctionalityHandlers", "RenameDictationOnWebDrive");
            RenameDictationThreadParam param = (RenameDictationThreadParam)threadParam;
            try
            {
                param.ProgressForm.Begin();

                bool useExist = false;

                // The rename must not race an upload. A dictation still waiting in the queue is
                // removed from it and then renamed with useExist set.
                DequeueResult state = WebDriveQueueUploader.I.DequeueDictationIfInQueue(param.DictationFileSpec);

                switch (state)
                {
                    // Already on the server and in conflict both abort without a message;
                    // uploading and uploaded abort with a warning.
                    case DequeueResult.ExistsOnServer:
                        param.IsAborted = true;
                        return;

                    case DequeueResult.Dequeued:
                        useExist = true;
                        break;

                    case DequeueResult.CannotDequeueIsUploading:
                        param.IsAborted = true;
                        FormManager.MsgBox(Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.MESSAGE_ERROR_DICTATION_OPERATION_FAILED_BECAUSE_IT_IS_BEING_UPLOADED_TO_SPEECHDRIVE, Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;

                    case DequeueResult.CannotDequeueIsUploaded:
                        param.IsAborted = true;
                        FormManager.MsgBox(Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLStrings.MESSAGE_ERROR_DICTATION_OPERATION_FAILED_BECAUSE_IT_HAS_BEEN_UPLOADED_TO_SPEECHDRIVE, Zentevik.GALNENIA.SpeechExec.Worklist.Resources.WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;

                    case DequeueResult.CannotDequeueIsInConflictState:
                        param.IsAborted = true;
                        return;
                }

                WebDriveViewBase view = new WebDriveViewBase(param.ProgressForm);
                if (!new RenameDictationVM(view).Rename(param.DictationFileSpec, param.NewDictationFileSpec, useExist))
                {
                    param.IsAborted = true;
                }
                // Any spec reported by the view is copied back even when the rename failed, so the
                // caller always receives the latest known path.
                if(!String.IsNullOrEmpty(view.DictationFileSpec))
                {
                    param.DictationFileSpec = view.DictationFileSpec;
                }
            }
            finally
            {
                // Ends the progress form on every path, including the early returns in the switch.
                param.ProgressForm.End();
            }
        }

        /// <summary>
        /// Builds and shows the modal About box, owned by the top-most form. Loading DPM details,
        /// site-license details and the icon can each fail without stopping the dialog: the first
        /// two are logged and the icon failure is ignored.
        /// </summary>
        internal static void showAboutBox()
        {
            Trace.LogEnter("FunctionalityHandlers", "showAboutBox");
            using (FrmAboutBoxBase frmAboutBoxExtended = new FrmAboutBoxBase())
            {
                try
                {
                    frmAboutBoxExtended.DPMInfo = DPMController.I.DPMInfoForAboutBox;
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                }
                try
                {
                    frmAboutBoxExtended.SetSiteLicenseInfo(SiteLicHelper.I.SiteLicInfo, SiteLicHelper.I.RemainingOfflineDayText);
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                }
                frmAboutBoxExtended.Picture = (System.Drawing.Image)Zentevik.GALNENIA.SpeechExec.Worklist.Properties.AppSpecificResources.AboutBoxImage;
                // The window title and the product name both take the normal main form's caption.
                frmAboutBoxExtended.Text = frmAboutBoxExtended.GALNENIAProdName = WorklistMainClass.I.NormalMainForm.Text;

                try
                {
                    frmAboutBoxExtended.Icon = WorklistMainClass.I.MainForm.Icon;
                }
                catch
                {
                }

                frmAboutBoxExtended.ShowDialog(FormManager.I.TopMostForm);
            }
        }
    }
}
