/*
 * Handles worklist commands: editing the dictation properties of the selected grid rows,
 * validating the property dialog when it closes, opening two pages of the general settings,
 * sending dictations to external speech recognition, and importing dictations into a folder. For
 * property editing, the grid selection becomes a list of file specs. Each row is re-checked and
 * asked about its read-only flag, and web-drive dictations are checked out on a WebDriveProcess
 * thread or taken out of the upload queue. The shared DictContWrapper.DictPropUI is then
 * configured and shown, and afterwards the properties are saved, the dictations re-queued and
 * checked in. Checkout interrupts background synchronization, so the property and import handlers
 * resume it in their finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using Zentevik.GALNENIA.SpeechExec.Analytics;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Delivery;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.DPM;
using Zentevik.GALNENIA.SpeechExec.DPMPathWatcher;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;

using Zentevik.GALNENIA.SpeechExec.AudioManager;
using Zentevik.GALNENIA.SpeechExec.DictPropUI;
using Zentevik.GALNENIA.SpeechExec.PropertyControls.Classes;
using Zentevik.GALNENIA.SpeechExec.Recognition;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions.FileOperation;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.Classes;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;

using SpExec.WebDrive.Client.ThreadParams;
using SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations;
using SpExec.WebDrive.Client.Views;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
    internal sealed partial class FunctionalityHandlers
    {
        /// <summary>
        /// Returns true only when the user confirms the dialog and the properties are saved. It
        /// returns false for an empty selection, a vanished row, a cancelled read-only prompt, an
        /// aborted or empty web-drive checkout, a cancelled dialog, or any exception. Every setting
        /// on the shared DictPropUI is written here before ShowDialogBox. ShowAsLocked is set to
        /// true in several cases but never set to false here, so whatever value it holds on entry
        /// is kept unless a case turns it on.
        /// </summary>
        static private bool showDictationPropertiesDialog(WorklistGrid grid, FileListController _c)
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(showDictationPropertiesDialog));
            try
            {
                // The wait cursor is switched back to the default just before the dialog opens,
                // and again in the outer finally for the early-return and error paths.
                WorklistMainClass.I.MainForm.Cursor = Cursors.WaitCursor;

                // lastPropID is filled only when the selection comes from a single cell; it
                // becomes that cell's column key and is later handed to EditedPropertyID. For a
                // selection of whole rows it stays null.
                string lastPropID = null;
                DataRow[] rows = grid.SelectedDataRows;
                string[] arrDictFiles = new string[rows.Length];
                // Cleared when the user keeps a dictation read-only. It then counts as a lock
                // condition for the rows that follow.
                bool recordFileIsNew = true;

                // With no whole rows selected, the command falls back to the row of the selected
                // cell, so arrDictFiles holds one spec. For example, a cell selected in the third
                // row gives rows = [that row] and lastPropID = the cell's column key.
                if (rows.Length == 0)
                {
                    rows = new DataRow[1];
                    rows[0] = grid.SelectedCellsDataRow as DSFILELIST.DICTATIONRow;

                    if (rows[0] == null)
                    {
                        if (_c != null)
                        {
                            // The menu item is disabled only when a controller is passed; the
                            // method returns false either way.
                            FunctionalityController.disableFunctionality(FunctionalityID.MNU_EDIT_DICT_PROPERTIES);
                        }

                        return false;
                    }

                    arrDictFiles = new string[1];
                    arrDictFiles[0] = (rows[0] as DSFILELIST.DICTATIONRow).FILESPEC;
                    lastPropID = ((Infragistics.Win.UltraWinGrid.UltraGridCell)(grid.SelectedCell)).Column.Key;
                }
                else
                {
                    // For a selection of whole rows, arrDictFiles keeps the grid's selection
                    // order, one FILESPEC per row.
                    for (int srcPos = 0; srcPos < rows.Length; srcPos++)
                    {
                        arrDictFiles[srcPos] = (rows[srcPos] as DSFILELIST.DICTATIONRow).FILESPEC;
                    }
                }


                DSFILELIST.DICTATIONRow dr;

                // Every row is validated in turn. The first failure ends the whole command, so no
                // dialog is shown for a partially valid selection.
                foreach (DataRow rw in rows)
                {
                    if (rw == null)
                    {
                        dr = grid.SelectedCellsDataRow as DSFILELIST.DICTATIONRow;

                        if (dr == null)
                        {
                            if (_c != null)
                            {
                                FunctionalityController.disableFunctionality(FunctionalityID.MNU_EDIT_DICT_PROPERTIES);
                            }

                            return false;
                        }
                        lastPropID = ((Infragistics.Win.UltraWinGrid.UltraGridCell)(grid.SelectedCell)).Column.Key;
                    }
                    else
                    {
                        // A non-null row is used as is, and the refresh below may replace it.
                        dr = rw as DSFILELIST.DICTATIONRow;
                    }

                    // We have to check if the row was not deleted. This is possible to happen when our application
                    // (or probably dictation monitor) has moved the dictation by DPM rule and the grid did not
                    // have opportunity to update it's selected row because of performance optimizations.
                    if (_c != null) _c.refreshRow(ref dr, null);

                    // A row that refreshRow reported as gone yields null here. The command is then
                    // disabled, a warning is shown, and nothing is edited.
                    if (rw == null || dr == null)
                    {
                        FunctionalityController.disableFunctionality(FunctionalityID.MNU_EDIT_DICT_PROPERTIES);

                        MessageBox.Show(WLMainForm, WLStrings.MESSAGE_SELECTED_DICTATION_HAS_BECOME_UNACCESSIBLE
                            , SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE
                            , MessageBoxButtons.OK
                            , MessageBoxIcon.Warning);
                        return false;
                    }

                    // ask the user if the Read Only file attribute has to be removed for editing the dictation properties
                    var resultReadOnlyRemoval = showRemoveReadOnlyFlagOfDictation(dr.FILESPEC
                        , WLStrings.MESSAGE_CONFIRM_REMOVE_READONLY_FLAG_OF_DICT_BEFORE_PROP_EDIT
                        , rw != rows[0]);

                    // Cancelling the read-only prompt stops the whole command. Keeping the flag
                    // instead opens the dialog read-only for the entire selection, and the loop
                    // stops at that row, so the rows after it are not checked.
                    if (resultReadOnlyRemoval.UserCanceled)
                    {
                        return false;
                    }
                    else if (!resultReadOnlyRemoval.ReadOnlyRemoved)
                    {
                        recordFileIsNew = false;
                        DictContWrapper.DictPropUI.ShowAsLocked = true;
                        break;
                    }

                    if (!DictContWrapper.DictPropUI.ShowAsLocked)
                    {
                        // In a multi-selection, a row whose upload state is
                        // NotUploadedAndExistsOnServer skips these lock checks. A single selected
                        // row is checked whatever its state. For example, with three rows, one of
                        // them in that state, only the other two can trigger the locked display.
                        if (dr.UPLOAD_STATE != WebDrive.UploadQueue.UploadState.NotUploadedAndExistsOnServer || rows.Length <= 1)
                        {
                            // Any one of these makes the dialog read-only: the row is locked, an
                            // earlier row kept its read-only flag, the user may not edit its
                            // properties, it is a DPM file, or a mail folder is selected in the
                            // tree.
                            if (dr.LOCKED || !recordFileIsNew || !DictContWrapper.isDictPropEditableByUser(dr.FILESPEC)
                                || DictContWrapper.isDPMFile(dr.FILESPEC)
                                || FolderTreeController.IsMailFolderSelected)
                            {
                                DictContWrapper.DictPropUI.ShowAsLocked = true;
                            }
                        }
                    }
                }

                // A read-only dialog has no OK button, so it can only be closed without saving.
                DictContWrapper.DictPropUI.OKButtonVisible = !(DictContWrapper.DictPropUI.ShowAsLocked);
                DictContWrapper.DictPropUI.AllowedDictPropIDs = null;
                DictContWrapper.DictPropUI.Role = RoleInfo.UserRole;
                DictContWrapper.DictPropUI.ShowAuthorAsLocked = UserSettController.QuickAccess.WL_ProhibitToModifyAllFile;

                // Hidden property IDs come from the user settings first. When those yield no list,
                // the stored preferences for the current role are loaded instead.
                HiddenDictPropertiesInfo hiddenPropIDList
                    = new HiddenDictPropertiesInfo(UserSettController.QuickAccess.Dict_HiddenDictPropIDs);
                if (hiddenPropIDList.HiddenPropertyIDs == null)
                {
                    hiddenPropIDList
                        = UICommon.UserSettings.LocalPreferencesManager.I.loadHiddenDictationPropertiesInfo(RoleInfo.UserRoleAsInt);
                }

                // CollectWebDrivenDictationsNotInUploadQueue sorts the web-drive dictations in the
                // selection. Its result says whether any web-drive handling is needed, and it
                // decides the branches below and after the dialog.
                var editDictationPropertiesVM = new EditDictationPropertiesVM(new WebDrive.Views.EditDictationPropertiesView());
                var hasSelectionWithUploadableDictations = editDictationPropertiesVM.CollectWebDrivenDictationsNotInUploadQueue(arrDictFiles);
                var dictsInUploadQueue = new List<string>();

                if (hasSelectionWithUploadableDictations)
                {
                    var participatedDictations = new List<string>();

                    // Dictations that are not queued are checked out on a WebDriveProcess thread.
                    // A failed checkout sets IsAborted and ends the command; otherwise the
                    // dictations it opened join the participant list.
                    if (editDictationPropertiesVM.NumberOfWebDrivenDictationsNotInUploadQueue > 0)
                    {
                        var editThreadParams = new EditDictationPropertiesThreadParam(editDictationPropertiesVM, false);
                        var wdProc = new WebDriveProcess();
                        wdProc.Start(StartEditingWebDrivenDictations,
                            editThreadParams,
                            false,
                            true);

                        if (editThreadParams.IsAborted)
                            return false;

                        participatedDictations.AddRange(editThreadParams.OpenedDictations);
                    }

                    // Dictations that wait in the upload queue and exist only locally are
                    // dequeued, so they are not uploaded while their properties are edited. Every
                    // one that is dequeued is queued again after the dialog, whether it was
                    // confirmed or cancelled.
                    var webDriveDictationInUploadQueueAndOnlyExistsLocally = editDictationPropertiesVM.WebDriveDictationInUploadQueueAndOnlyExistsLocally;

                    if (webDriveDictationInUploadQueueAndOnlyExistsLocally != null && webDriveDictationInUploadQueueAndOnlyExistsLocally.Length > 0)
                    {
                        foreach (var webDriveDictationFilespec in webDriveDictationInUploadQueueAndOnlyExistsLocally)
                        {
                            var dequeueResult = WebDriveQueueUploader.I.DequeueDictationIfInQueue(webDriveDictationFilespec);

                            // A failed dequeue stops the command only for a single selection, with
                            // a message for the reason. In a multi-selection the dictation is
                            // simply left out of the participants; for example, with three
                            // selected and one being uploaded, two go on to the dialog.
                            if (dequeueResult == DequeueResult.Dequeued)
                            {
                                dictsInUploadQueue.Add(webDriveDictationFilespec);
                            }
                            else if (arrDictFiles.Length == 1)
                            {
                                switch (dequeueResult)
                                {
                                    case DequeueResult.CannotDequeueIsUploading:
                                        FormManager.MsgBox(WLStrings.MESSAGE_ERROR_DICTATION_OPERATION_FAILED_BECAUSE_IT_IS_BEING_UPLOADED_TO_SPEECHDRIVE,
                                            WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return false;
                                    case DequeueResult.NotInQueue:
                                    case DequeueResult.ExistsOnServer:
                                    case DequeueResult.CannotDequeueIsUploaded:
                                        FormManager.MsgBox(WLStrings.MESSAGE_ERROR_DICTATION_OPERATION_FAILED_BECAUSE_IT_HAS_BEEN_UPLOADED_TO_SPEECHDRIVE,
                                            WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return false;
                                    // A dictation in conflict state ends the command without a
                                    // message of its own.
                                    case DequeueResult.CannotDequeueIsInConflictState:
                                        return false;
                                }
                            }
                        }

                        participatedDictations.AddRange(dictsInUploadQueue);
                    }

                    // A multi-selection is narrowed to the dictations that were checked out or
                    // dequeued, and the command stops if none remain. A single selection keeps its
                    // one spec.
                    if (arrDictFiles.Length > 1)
                    {
                        if (participatedDictations.Count > 0)
                        {
                            arrDictFiles = participatedDictations.ToArray();
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // The second argument is true unless MainDocumentFileName is among the hidden
                // properties. The third is true only for a web-drive selection where the view
                // model reports BypassLockedFlag or at least one dictation was dequeued.
                DictContWrapper.DictPropUI.PrepareDialogBox(arrDictFiles,
                                                            !hiddenPropIDList.HiddenPropertyIDs.Contains("MainDocumentFileName"),
                                                            hasSelectionWithUploadableDictations ? (editDictationPropertiesVM.BypassLockedFlag || dictsInUploadQueue.Count > 0) : false);
                DictContWrapper.DictPropUI.EditedPropertyID = lastPropID;

                if (hiddenPropIDList != null)
                {
                    DictContWrapper.DictPropUI.HiddenPropertyIDs = hiddenPropIDList.HiddenPropertyIDs;
                }

                // The property order is read with the same HiddenDictPropertiesInfo type from the
                // Dict_DictPropsOrder setting. Its HiddenPropertyIDs list is the order, and it is
                // applied only when that list exists.
                HiddenDictPropertiesInfo propertiesOrder
                    = new HiddenDictPropertiesInfo(UserSettController.QuickAccess.Dict_DictPropsOrder);

                if (propertiesOrder != null && propertiesOrder.HiddenPropertyIDs != null)
                {
                    DictContWrapper.DictPropUI.PropertiesOrder = propertiesOrder.HiddenPropertyIDs;
                }

                // Required-property validation is attached only to an editable dialog, so a
                // read-only one closes without those checks.
                if (!DictContWrapper.DictPropUI.ShowAsLocked)
                {
                    DictContWrapper.DictPropUI.CloseDialogBox +=
                        new DictPropDialogButtonPressedEventHandler(onShowDictPropsDialog_CloseDialogBox);
                }

                DictContWrapper.DictPropUI.EditDictationPropertiesVisibilityAndOrder +=
                    ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationPropertiesVisibilityAndOrder;

                try
                {
                    WorklistMainClass.I.MainForm.Cursor = Cursors.Default;
                    DictContWrapper.DictPropUI.ShowDialogBox(WLMainForm);
                }
                finally
                {
                    // Both handlers are removed in the finally so the shared DictPropUI holds no
                    // subscription after this call. The removal also runs when the close handler
                    // was never added in the locked case; each removal swallows its own exception.
                    try
                    {
                        DictContWrapper.DictPropUI.CloseDialogBox -=
                            new DictPropDialogButtonPressedEventHandler(onShowDictPropsDialog_CloseDialogBox);
                    }
                    catch
                    {
                    }

                    try
                    {
                        DictContWrapper.DictPropUI.EditDictationPropertiesVisibilityAndOrder -=
                            ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationPropertiesVisibilityAndOrder;
                    }
                    catch
                    {
                    }


                }

                // DialogCanceled decides between saving (the true path) and only releasing the
                // web-drive state (the cancel path).
                if (!(DictContWrapper.DictPropUI.DialogCanceled))
                {
                    List<string> operableDicts = null;

                    // The web-drive list was already narrowed to participants above. For other
                    // selections, each dictation is kept only if its property object loads, it is
                    // not locked for the current user, and it is not an adaptation dictation.
                    if (hasSelectionWithUploadableDictations)
                    {
                        operableDicts = new List<string>(arrDictFiles);
                    }
                    else
                    {
                        // filter for editable dictations (if multiple dictations were selected)
                        operableDicts = new List<string>(arrDictFiles.Length);
                        IDictationProperty dprop = null;
                        foreach (string dictSpec in arrDictFiles)
                        {
                            dprop = DictContWrapper.getDictationPropertyObject(dictSpec);
                            if (dprop != null && !DictContWrapper.isLockedForCurrentUser(dprop.Locked, dprop.State, dprop.LastUserName)
                                && !Zentevik.GALNENIA.SpeechExec.DictController.Utilities.isAdaptationDictation(dprop.State))
                            {
                                operableDicts.Add(dictSpec);
                            }
                        }

                        // With nothing editable, a single dictation throws
                        // DictationLockedException, which the outer catch shows to the user; a
                        // multi-selection just returns false.
                        if (operableDicts.Count == 0)
                        {
                            if (arrDictFiles.Length == 1)
                            {
                                string fileName = Path.GetFileName(arrDictFiles[0]);
                                throw new DictationLockedException(
                                    $"The dictation properties cannot be applied, because the {fileName} dictation is locked.",
                                    string.Format(WLStrings.MESSAGE_ERROR_DICTATION_PROPERTY_SET_FAILED_BECAUSE_IT_IS_LOCKED, fileName));
                            }

                            return false;
                        }
                    }

                    // We will save (and Check in if it is necessary) in the DictationPropertyControl
                    DictContWrapper.DictPropUI.SaveDictationProperties(Zentevik.GALNENIA.SpeechExec.DictController.enPropertySaveMode.ForcedOverwrite, operableDicts);

                    // Dictations dequeued before the dialog go back into the upload queue after
                    // the save, so the upload runs with the new properties.
                    if (dictsInUploadQueue.Count > 0)
                    {
                        foreach (var recFilespec in dictsInUploadQueue)
                        {
                            WebDriveQueueUploader.I.AddDictationToQueue(recFilespec);
                        }
                    }

                    // Dictations checked out before the dialog are checked in with the Normal type
                    // on another WebDriveProcess run.
                    if (hasSelectionWithUploadableDictations && editDictationPropertiesVM.NumberOfWebDrivenDictationsNotInUploadQueue > 0)
                    {
                        var editThreadParams = new EditDictationPropertiesThreadParam(editDictationPropertiesVM, EditDictationPropertiesCheckInType.Normal);
                        var wdProc = new WebDriveProcess();
                        wdProc.Start(FinishEditingWebDrivenDictations,
                                    editThreadParams, // IsAborted cannot be true at this point
                                    false,
                                    true);
                    }

                    // The controller re-evaluates which row-related commands are enabled, now that
                    // properties or lock states may have changed.
                    if (_c != null) _c.updateRowRelatedFunctionality(true);

                    return true;
                }
                else
                {
                    // On cancel nothing is saved: queued dictations are put back, and checked-out
                    // ones are checked in with ReleaseLock. The method then falls through to
                    // return false.
                    if (dictsInUploadQueue.Count > 0)
                    {
                        foreach (var recFilespec in dictsInUploadQueue)
                        {
                            WebDriveQueueUploader.I.AddDictationToQueue(recFilespec);
                        }
                    }

                    if (hasSelectionWithUploadableDictations && editDictationPropertiesVM.NumberOfWebDrivenDictationsNotInUploadQueue > 0)
                    {
                        var editThreadParams = new EditDictationPropertiesThreadParam(editDictationPropertiesVM, EditDictationPropertiesCheckInType.ReleaseLock);
                        var wdProc = new WebDriveProcess();
                        wdProc.Start(FinishEditingWebDrivenDictations,
                                    editThreadParams, // IsAborted cannot be true at this point
                                    false,
                                    true);
                        if (_c != null) _c.updateRowRelatedFunctionality(true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the DictationLockedException thrown above, ends up in a
                // message box and the method returns false.
                ErrorHelper.ShowErrorMessage(ex);
            }
            finally
            {
                // Checkout interrupts background synchronization (see
                // StartEditingWebDrivenDictations), so it is resumed here on every exit path,
                // whatever the result.
                if (WebDriveAutoSynchronizator.I.IsInterrupted)
                {
                    WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
                }

                WorklistMainClass.I.MainForm.Cursor = Cursors.Default;
            }

            return false;
        }

        /// <summary>
        /// Runs as the WebDriveProcess callback with an EditDictationPropertiesThreadParam, between
        /// ProgressForm.Begin and End. It binds a fresh view to the progress form and waits for
        /// background synchronization to stop before CheckOut. A failed checkout sets IsAborted.
        /// OpenedDictations is copied whether or not the checkout succeeded; the caller only reads
        /// it when IsAborted is false.
        /// </summary>
        private static void StartEditingWebDrivenDictations(object threadParam)
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(StartEditingWebDrivenDictations));
            var p = (EditDictationPropertiesThreadParam)threadParam;

            try
            {
                p.ProgressForm.Begin();

                if (p.ViewModel != null)
                {
                    p.ViewModel.EditDictationPropertiesView = new WebDrive.Views.EditDictationPropertiesView(p.ProgressForm);
                    p.ViewModel.EditDictationPropertiesView.InterruptBackgroundSynchronizationAndWaitForExitIfRunning();

                    if (!p.ViewModel.CheckOut(p.IsSimplePlayer))
                    {
                        p.IsAborted = true;
                    }

                    p.OpenedDictations = p.ViewModel.EditDictationPropertiesView.OpenedDictations;
                }
            }
            finally
            {
                p.ProgressForm.End();
            }
        }

        /// <summary>
        /// Counterpart of StartEditingWebDrivenDictations, run after the dialog. A fresh view is
        /// bound to the progress form, and CheckIn gets the type chosen by the caller: Normal after
        /// a save, ReleaseLock after a cancel.
        /// </summary>
        private static void FinishEditingWebDrivenDictations(object threadParam)
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(FinishEditingWebDrivenDictations));

            var p = (EditDictationPropertiesThreadParam)threadParam;

            try
            {
                p.ProgressForm.Begin();

                if (p.ViewModel != null)
                {
                    p.ViewModel.EditDictationPropertiesView = new WebDrive.Views.EditDictationPropertiesView(p.ProgressForm);
                    p.ViewModel.CheckIn(p.CheckInType);
                }
            }
            finally
            {
                p.ProgressForm.End();
            }
        }

        /// <summary>
        /// Attached only to an editable properties dialog. It delegates to
        /// validateRequiredDictPropsInDialog, which sets e.Cancel to report a rejected close back
        /// to the dialog.
        /// </summary>
        private static void onShowDictPropsDialog_CloseDialogBox(DictPropDialogButtonPressedEventArgs e)
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(onShowDictPropsDialog_CloseDialogBox));

            validateRequiredDictPropsInDialog(e);
        }

        /// <summary>
        /// The checks run in order: required attributes, then directory and file attributes, then
        /// per-field constraints, and the first failing stage decides. A null argument or property
        /// list passes without any check.
        /// </summary>
        internal static void validateRequiredDictPropsInDialog(DictPropDialogButtonPressedEventArgs e)
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(validateRequiredDictPropsInDialog));

            if (e == null || e.Properties == null)
            {
                return;
            }

            if (!PropertyControlHelperFunctions.validateAllRequiredAttributes(e.Properties))
            {
                // Pressing OK with required properties empty is refused and the missing-properties
                // dialog is shown. Closing without OK asks for confirmation only when the required
                // properties were not all filled before the dialog opened; a Cancel answer keeps
                // the dialog open.
                if (e.PressedButton == enDictPropDialogPressedButtonEnum.OK)
                {
                    e.Cancel = true;

                    Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper.PropertyHelper.showMissingRequiredPropertiesDialog(Worklist.Forms.FormManager.I.TopMostForm);
                    return;
                }
                else if (e.PressedButton == enDictPropDialogPressedButtonEnum.CloseNoOK
                    && !(e.AllRequiredPropertiesFilledBeforeShow))
                {
                    if (FormManager.MsgBox(WLStrings.MESSAGE_CONFIRM_EMPTY_REQ_DICT_PROP_REALLY_CANCEL
                        , WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC
                        , MessageBoxButtons.OKCancel
                        , MessageBoxIcon.Warning) == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                return;
            }
            else if (!(PropertyControlHelperFunctions.validateDirectoryAndFileAttributes(e.Properties, false)))
            {
                if (e.PressedButton == enDictPropDialogPressedButtonEnum.OK)
                {
                    e.Cancel = true;

                    Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper.PropertyHelper.showProblematicDirectoryAndFilePropertiesDialog(Worklist.Forms.FormManager.I.TopMostForm);
                    return;
                }
            }
            else if (e.PressedButton == enDictPropDialogPressedButtonEnum.OK)
            {
                // a number outside the Min and Max of the configuration, checked as the recorder panel's fields check it
                foreach (SpExec.Property.Interface.IDictationProperty field in DictContWrapper.GetProperties(null,
                    e.Properties.Where(p => !string.IsNullOrEmpty(p.Value)).Select(p => p.UniqueID).ToArray()))
                {
                    SpExec.Property.Interface.ValidationResult result = (field.Constraints ?? new List<SpExec.Property.Interface.ValidationConstraint>())
                        .Select(c => field.PropertyDataType.Validate(e.Properties[field.PropertyId].Value, c)).FirstOrDefault(r => !r.IsValid);
                    if (result != null)
                    {
                        e.Cancel = true;
                        FormManager.MsgBox(field.PropertyName + ": " + result.ErrorMessage, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the general settings dialog on its Filters node; errors are shown to the user, not
        /// thrown.
        /// </summary>
        internal static void showFilterDesignerDialog()
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(showFilterDesignerDialog));

            try
            {
                UserSettController.I.showGeneralSettingsDialog(enGeneralSettingsNode.Filters);
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Same as showFilterDesignerDialog, but opens the SoundsAndAudioDevices node.
        /// </summary>
        internal static void showSoundsAndAudioDevicesDialog()
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(showSoundsAndAudioDevicesDialog));

            try
            {
                UserSettController.I.showGeneralSettingsDialog(enGeneralSettingsNode.SoundsAndAudioDevices);
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Keeps the specs whose property object loads and is not an adaptation dictation, in the
        /// original order. For example, ["a", "b", "c"] with b an adaptation dictation and c
        /// unreadable gives ["a"]; an empty input gives an empty array.
        /// </summary>
        private static string[] GetNonAdaptationDictations(string[] arrDictFiles)
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(GetNonAdaptationDictations));

            List<string> lstNonAdaptation = new List<string>();

            // filter for non adaptation dictations
            Zentevik.GALNENIA.SpeechExec.DictController.IDictationProperty dprop = null;

            foreach (string dictSpec in arrDictFiles)
            {
                dprop = DictContWrapper.getDictationPropertyObject(dictSpec);
                if (dprop != null && !Utilities.isAdaptationDictation(dprop.State))
                {
                    lstNonAdaptation.Add(dictSpec);
                }
            }

            return lstNonAdaptation.ToArray();
        }

        /// <summary>
        /// The menu item is disabled for the whole run, and the finally re-evaluates it through
        /// updateRowRelatedFunctionality once a file list controller was found. Adaptation
        /// dictations are removed first. Only the first remaining dictation's lock state is checked
        /// before all of them are passed to doSR.
        /// </summary>
        internal static void sendSelectedDictationsToSR()
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(sendSelectedDictationsToSR));

            FileListController flc = null;
            try
            {
                FunctionalityController.disableFunctionality(FunctionalityID.MNU_FILE_EXTERNAL_SPEECH_RECOGNITION);

                FormManager.I.WLMain.Cursor = Cursors.WaitCursor;

                flc = MainGridController.ActiveController as FileListController;
                if (flc == null)
                {
                    MessageBox.Show("FunctionalityHandlers.sendSelectedDictationsToSR() problem");
                    return;
                }

                string[] arrDictFiles = flc.SelectedDictationFileSpecs;
                if (arrDictFiles.Length == 0)
                {
                    return;
                }

                Zentevik.GALNENIA.SpeechExec.DictController.IDictationProperty dprop = null;
                // Starts as locked, so a first dictation whose property object cannot be loaded is
                // reported as locked.
                bool isLocked = true;

                // adaptation dictations are not sent to SR
                arrDictFiles = GetNonAdaptationDictations(arrDictFiles);
                if (arrDictFiles.Length == 0)
                {
                    return;
                }

                dprop = DictContWrapper.getDictationPropertyObject(arrDictFiles[0]);
                if (dprop != null && Utilities.isAdaptationDictation(dprop.State))
                {
                    // do not process it - adaptation dictations are not sent to SR !
                    return;
                }

                if (dprop != null && !DictContWrapper.isLockedForCurrentUser(dprop.Locked, dprop.State, dprop.LastUserName))
                {
                    isLocked = false;
                }

                // Thrown so that the catch below reports it through ErrorHelper with the localized
                // message.
                if (isLocked)
                {
                    string fileName = Path.GetFileName(arrDictFiles[0]);
                    throw new DictationLockedException(
                        $"The {fileName} dictation cannot be sent to external SR, because it is locked.",
                        string.Format(WLStrings.MESSAGE_ERROR_DICTATION_OPERATION_FAILED_BECAUSE_IT_IS_LOCKED, fileName));
                }

                SRController.I.doSR(arrDictFiles);

                // After doSR, pending window messages are processed ten times with 50 ms pauses,
                // about half a second in total, before the cursor is restored.
                for (int i = 0; i < 10; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
            }
            finally
            {
                if (flc != null)
                    flc.updateRowRelatedFunctionality();

                FormManager.I.WLMain.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows the import form and copies the chosen files into the destination folder, or moves
        /// them when DeleteSourceFiles is set, which also picks the progress title. The copies get
        /// the form's new dictation state, the list is refreshed once all are copied, and web-drive
        /// upload goes through the queue. A cancelled form or an empty destination path ends the
        /// command with nothing copied.
        /// </summary>
        internal static void showImportDictationDialog()
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(showImportDictationDialog));

            try
            {
                using (FrmImportDict frmImportDictation = new FrmImportDict())
                {
                    frmImportDictation.RequestDestinationFolder += onImportRequestDestinationFolder;

                    if (frmImportDictation.ShowDialog(MainForm) == DialogResult.Cancel)
                        return;

                    if (string.IsNullOrEmpty(frmImportDictation.DestinationPath))
                        return;

                    FileOpThreadParam threadParams
                        = DictCopyHelper.copyDictations(frmImportDictation.DestinationPath
                            , frmImportDictation.SelectedFiles
                            , frmImportDictation.DeleteSourceFiles
                            , true
                            , frmImportDictation.DeleteSourceFiles
                                ? WLStrings.PROGRESS_TITLE_MOVING
                                : WLStrings.PROGRESS_TITLE_COPYING
                            , true
                            , false
                            , frmImportDictation.NewDictState
                            , enDictationRefreshMode.REFRESH_WHEN_ALL_COPIED, true
                            , enWebDriveSynchronizationMode.UploadInQueue
                            );

                    // Only a move can leave source files behind. Those that could not be deleted
                    // are listed in a separate dialog.
                    if (frmImportDictation.DeleteSourceFiles
                        && threadParams.SourceFilesWasNotDelete != null
                        && threadParams.SourceFilesWasNotDelete.Count > 0)
                    {
                        using (FrmFileList frmInfo = new FrmFileList(threadParams.SourceFilesWasNotDelete))
                        {
                            frmInfo.Text = WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC;
                            frmInfo.ShowDialog(WorklistMainClass.I.NormalMainForm);
                        }
                    }
                }


                return;
            }
            catch (Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
            }
            finally
            {
                // Resumes background synchronization if it was interrupted while the import ran,
                // also when the form was cancelled or an error occurred.
                if (WebDriveAutoSynchronizator.I.IsInterrupted)
                {
                    WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
                }
            }
        }

        /// <summary>
        /// Answers the import form's request for a destination by showing the folder input dialog
        /// over the worklist folder tree's root nodes. The choice is passed back through e, and
        /// errors are shown rather than thrown.
        /// </summary>
        private static void onImportRequestDestinationFolder(Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses.BrowseForFolderEventArgs e)
        {
            Trace.LogEnter(nameof(FunctionalityHandlers), nameof(onImportRequestDestinationFolder));

            try
            {
                FolderInputHelper.I.showDialog(FolderTreeController.RootTreeNodes
                    , WLStrings.FORM_TITLE_IMPORT_TO_FOLDER
                    , e);

            }
            catch (Exception ex)
            {
                ErrorHelper.ShowErrorMessage(ex);
            }
        }
    }
}
