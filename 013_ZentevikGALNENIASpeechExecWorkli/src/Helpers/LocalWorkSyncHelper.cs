/*
 * Clears the local work folder by sorting every dictation in it by state and user role. Done and
 * Archived dictations are deleted at once. The rest go to one of three places: an automatic move
 * to an author folder, the archive for non-authors, or a manual-sync dataset with an optional
 * suggested destination. SynchronizationType decides whether the user confirms first, whether
 * automatic moves happen at all, or whether every file is offered in the manual form. After
 * copying, any file still at its source path is added to the manual list, and
 * FrmManualSynchronization is shown if that list has rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.DataSets;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;

using SpeechExec.Core.UI.WinForms.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    /// <summary>
    /// Only static members; the private constructor prevents instances.
    /// </summary>
    internal sealed class LocalWorkSyncHelper
    {
        private LocalWorkSyncHelper()
        {
        }

        /// <summary>
        /// Returns false only when an exception reaches the outer catch. Empty folders, a declined
        /// confirmation and an aborted copy all return true.
        /// </summary>
        internal static bool Synchronize(SynchronizationType syncType)
        {
            try
            {
                string localWorkFolderPath = UserSettController.QuickAccess.USER_LOCALWORK_PATH;

                IDictationProperty[] allDictationProperties = null;

                // A failure reading the properties is logged and then handled like an empty
                // folder, so the method returns true without any UI.
                try
                {
                    GetDictationPropertiesOfAllFilesResult allPropertiesResult = DictContWrapper.DictPropController.GetDictationPropertiesOfAllFiles(localWorkFolderPath, false, false, false);
                    if (allPropertiesResult != null)
                        allDictationProperties = allPropertiesResult.DictationProperties;

                }
                catch (Exception ex)
                {
                    Trace.LogError("LocalWorkSyncHelper.Synchronize");
                    Trace.LogError(ex);
                }

                if (allDictationProperties != null)
                {
                    List<IDictationProperty> dictationsWithCorrectState = new List<IDictationProperty>();

                    foreach (IDictationProperty dictProp in allDictationProperties)
                    {
                        // Null entries are skipped and dropped from the filtered array.
                        if (dictProp == null)
                            continue;

                        // These deletions happen before any confirmation dialog, so they stand
                        // even if the user later declines synchronization.
                        if (dictProp.State == enDictationState.Done || dictProp.State == enDictationState.Archived)
                        {
                            DictContWrapper.deleteDictation(dictProp.DictationFileName);
                        }
                        else
                        {
                            dictationsWithCorrectState.Add(dictProp);
                        }
                    }

                    allDictationProperties = dictationsWithCorrectState.ToArray();
                }

                // Also covers the case where every file was Done or Archived and has just been
                // deleted.
                if (allDictationProperties == null || allDictationProperties.Length == 0)
                {
                    Trace.Log("Synchronize: no files to sync!");
                    return true;
                }

                Trace.Log("Files in local work folder: " + allDictationProperties.Length);

                // Maps a source dictation file name to its destination folder for automatic
                // moving.
                Dictionary<string, string> filesToMoveProgrammatically = new Dictionary<string, string>(allDictationProperties.Length);
                // Keyed by file name; it supplies the property object when a file is added to the
                // manual list later.
                Dictionary<string, IDictationProperty> fileToPropertyMap = new Dictionary<string, IDictationProperty>(allDictationProperties.Length);
                
                DSMANUALSYNC dsManualSync = new DSMANUALSYNC();
                
                // dictations that have to be moved into the archive (non-author only)
                List<string> dictationsToMoveToArchive = new List<string>(allDictationProperties.Length);
                
                string finishedFolder = UserSettController.QuickAccess.GetLocalFolderPathForType(FolderType.AUTH_FINISH_FOLDER);
                string suspendedFolder = UserSettController.QuickAccess.GetLocalFolderPathForType(FolderType.AUTH_SUSPENDED_FOLDER);

                foreach (IDictationProperty dictProp in allDictationProperties)
                {
                    // A repeated file name is processed only once, which also keeps the later Add
                    // calls on both dictionaries from throwing on duplicate keys.
                    if (fileToPropertyMap.ContainsKey(dictProp.DictationFileName))
                        continue;

                    fileToPropertyMap.Add(dictProp.DictationFileName, dictProp);

                    switch (dictProp.State)
                    {
                        // Authors get suspended dictations moved to the suspended folder; other
                        // roles get them listed for manual sync without a destination.
                        case enDictationState.DictationSuspended:
                            if (RoleInfo.IsAuthor)
                                filesToMoveProgrammatically.Add(dictProp.DictationFileName, suspendedFolder);
                            else
                            {
                                if (dictProp.State == enDictationState.DictationSuspended)
                                    dsManualSync.AddFileToSynchronizeManually(dictProp, "");
                            }
                            break;
                        case enDictationState.TranscriptionFinished:
                        case enDictationState.TranscriptionInProgress:
                            // An empty string means no destination. For authors the target becomes
                            // a subfolder of the finished folder, chosen from the dictation's
                            // properties.
                            string transcriptionFolderPath = (RoleInfo.IsAuthor) ? finishedFolder : ""; //if Author -> move the files to the finished folder, otherwise display message
                            if (transcriptionFolderPath != "") //Author
                            {
                                transcriptionFolderPath = WorkflowManager.getAndCreatePropertyBasedSubFolder(transcriptionFolderPath, dictProp, false);
                                if (RoleInfo.IsAuthor)
                                    filesToMoveProgrammatically.Add(dictProp.DictationFileName, transcriptionFolderPath);
                                else
                                    dsManualSync.AddFileToSynchronizeManually(dictProp, transcriptionFolderPath);
                            }
                            else //If Typist - > Display message
                            {
                                dsManualSync.AddFileToSynchronizeManually(dictProp, "");
                            }
                            break;
                        // Finished dictations go to the manual list for authors and to the archive
                        // for other roles.
                        case enDictationState.DictationFinished:
                            if (RoleInfo.IsAuthor)
                            {
                                dsManualSync.AddFileToSynchronizeManually(dictProp, "");
                            }
                            else
                            {
                                dictationsToMoveToArchive.Add(dictProp.DictationFileName);
                            }
                            break;
                        // Any other state is listed for manual sync without a suggested
                        // destination.
                        default:
                            dsManualSync.AddFileToSynchronizeManually(dictProp, "");
                            break;
                    }
                }

                if (syncType == SynchronizationType.AskBeforeMovingDictations)
                {
                    // The question is asked only when something would be moved or archived;
                    // manual-only cases go straight to the form. The count in the message includes
                    // all remaining dictations, manual ones too.
                    if (filesToMoveProgrammatically.Count > 0 || dictationsToMoveToArchive.Count > 0)
                    {
                        using (FrmTaskDialog dlg = new FrmTaskDialog())
                        {
                            dlg.Title = WLStrings.SYNCHRONIZE_TASK_DIALOG_CAPTION;
                            //NOTE: Cannot use + because of separation of strings
                            dlg.Message = string.Format(WLStrings.MESSAGE_CONFIRM_LOCALWORKFOLDER_SYNCHRONIZE, fileToPropertyMap.Count);

                            dlg.SetButtonOptions(
                                0,
                                WLStrings.SYNCHRONIZE_TASK_DIALOG_START_SYNC_TITLE,
                                WLStrings.SYNCHRONIZE_TASK_DIALOG_START_SYNC_DESCRIPTION,
                                (int)System.Windows.Forms.DialogResult.Yes,
                                null);
                            dlg.SetButtonOptions(
                                1, 
                                WLStrings.SYNCHRONIZE_TASK_DIALOG_DONT_SYNC_TITLE,
                                WLStrings.SYNCHRONIZE_TASK_DIALOG_DONT_SYNC_DESCRIPTION,
                                999, 
                                null);

                            dlg.IsCancelable = true;
                            dlg.Icon = SystemIcons.Question;

                            // Any result other than Yes, whether the second button's 999 or a
                            // cancel, ends the method with true and moves nothing.
                            if (dlg.ShowDialog(FormManager.I.WLMain) != (int)System.Windows.Forms.DialogResult.Yes)
                            {
                                return true;
                            }
                        }
                    }
                }

                //move dictations
                if (filesToMoveProgrammatically.Count > 0)
                {
                    // In this mode nothing is copied; each planned move becomes a manual entry
                    // with its folder offered as the suggested destination.
                    if (syncType == SynchronizationType.AlwaysShowFolderChoosingDialog)
                    {
                        foreach (string dictationFileSpecToMove in filesToMoveProgrammatically.Keys)
                        {
                            dsManualSync.AddFileToSynchronizeManually(fileToPropertyMap[dictationFileSpecToMove], filesToMoveProgrammatically[dictationFileSpecToMove]);
                        }
                    }
                    else
                    {
                        Trace.Log("Files to move: " + filesToMoveProgrammatically.Count);

                        string[] dictFileNames = new string[filesToMoveProgrammatically.Count];
                        string[] destFolders = new string[filesToMoveProgrammatically.Count];

                        // A Dictionary's Keys and Values enumerate in matching order, so
                        // dictFileNames[i] pairs with destFolders[i].
                        filesToMoveProgrammatically.Keys.CopyTo(dictFileNames, 0);
                        filesToMoveProgrammatically.Values.CopyTo(destFolders, 0);

                        FileOpThreadParam iofops = null;

                        iofops = DictCopyHelper.copyDictations(dictFileNames, destFolders,

                            true, enCopyDictationsCreateTargetFolders.YES, true,
                            WLStrings.SYNCHRONIZE_TASK_DIALOG_CAPTION,
                            false, enDictationState.None, enDictationRefreshMode.REFRESH_ONE_BY_ONE, false, false);

                        //if user aborted copying then don't show successfully moved files in the form FrmManualSynchronization
                        if (iofops != null && iofops.UserAborted)
                        {
                            // Returning here skips the manual form, so files that were not moved
                            // are not listed either.
                            Trace.Log("copyDictations aborted by user!");
                            return true;
                        }

                        //check if all dictations were moved
                        foreach (string dictFileName in dictFileNames)
                        {
                            // A file still present at its original path counts as not moved and is
                            // offered for manual sync with its intended destination.
                            if (DirectoryHelper.CommonFastFileExists(dictFileName))
                            {
                                dsManualSync.AddFileToSynchronizeManually(fileToPropertyMap[dictFileName], filesToMoveProgrammatically[dictFileName]);
                            }
                        }
                    }
                }

                //move dictations to the archive
                if (dictationsToMoveToArchive.Count > 0)
                {
                    if (syncType == SynchronizationType.AlwaysShowFolderChoosingDialog)
                    {
                        // The archive folder is derived from the current time and the user's role.
                        string archiveFolder = ArchiveHelper.createArchiveFolder(DateTime.Now, RoleInfo.UserRole, false);
                        foreach (string dictationFileSpecToMoveToArchive in dictationsToMoveToArchive)
                        {
                            dsManualSync.AddFileToSynchronizeManually(fileToPropertyMap[dictationFileSpecToMoveToArchive], archiveFolder);
                        }
                    }
                    else
                    {
                        // Created even though the files are copied afterwards, and used as the
                        // suggested destination for any file left behind.
                        string archiveFolder = ArchiveHelper.createArchiveFolder(DateTime.Now, RoleInfo.UserRole, false);

                        FileOpThreadParam iofops = null;

                        iofops = DictCopyHelper.copyDictations(archiveFolder, dictationsToMoveToArchive.ToArray(),

                            true, true,
                            WLStrings.PROGRESS_TITLE_ARCHIVING,
                            false, false, enDictationState.None, enDictationRefreshMode.REFRESH_ONE_BY_ONE, false);

                        //if user aborted copying then don't show successfully moved files in the form FrmManualSynchronization
                        if (iofops != null && iofops.UserAborted)
                        {
                            // As with the other copy, an abort returns before the manual form is
                            // shown.
                            Trace.Log("copyDictations to archive folder aborted by user!");
                            return true;
                        }

                        //check if all dictations were moved
                        foreach (string dictationFileSpecToMoveToArchive in dictationsToMoveToArchive)
                        {
                            // A file still at its original path counts as not archived and goes to
                            // the manual list with the archive folder as its destination.
                            if (DirectoryHelper.CommonFastFileExists(dictationFileSpecToMoveToArchive))
                            {
                                dsManualSync.AddFileToSynchronizeManually(fileToPropertyMap[dictationFileSpecToMoveToArchive], archiveFolder);
                            }
                        }
                    }
                }

                // The form appears only when at least one row was added, whether by
                // classification, by folder-choosing mode or by a failed move.
                if (dsManualSync.SYNCFILES.Rows.Count > 0)
                {
                    using (FrmManualSynchronization form = new FrmManualSynchronization(dsManualSync))
                    {
                        if (syncType == SynchronizationType.AlwaysShowFolderChoosingDialog)
                        {
                            form.Description = WLStrings.TEXT_SYNCHRONIZE_MANUAL_SELECT_DESCRIPTION;
                        }
                        // Shown modally through WLMain's worklist-thread helper, and disposed when
                        // the using block ends.
                        FormManager.I.WLMain.showModalFormInWLThread(form);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and shown to the user, and false is returned; deletions
                // and copies already done are not undone.
                Trace.LogError(ex);
                ErrorHelper.ShowErrorMessage(ex);
                return false;
            }
            return true;
        }

        //Return the fallback folder if the first folder is empty or not writable
        private static string determineFolder(string firstTryFolder, string sFallbackFolder)
        {

            // A null or empty first choice returns the fallback directly, without checking whether
            // the fallback is writable.
            if (firstTryFolder != null && firstTryFolder != "")
            {
                // Records whether the folder existed before the writability check, so that only a
                // folder found absent beforehand is removed afterwards.
                bool firstTryDirExists = DirectoryHelper.directoryExists(firstTryFolder);

                //check if the firsttry dir exists and is writable else fall back to the fallback folder.
                string returnFolder = DirectoryHelper.directoryWritable(firstTryFolder) ? firstTryFolder : sFallbackFolder;

                //remove the folder again if it did not exist before
                if (!firstTryDirExists)
                {
                    try
                    {
                        // Delete errors, such as a missing or non-empty folder, are swallowed, and
                        // the chosen folder is returned either way.
                        System.IO.Directory.Delete(firstTryFolder, false); //non-recursive: a non-empty directory is not deleted
                    }
                    catch
                    { }
                }

                return returnFolder;
            }
            else
            {
                return sFallbackFolder;
            }
        }
    }
}
