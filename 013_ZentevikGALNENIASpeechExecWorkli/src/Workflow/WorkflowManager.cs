    #region Using declarations
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinTree;
    using Zentevik.GALNENIA.SpeechExec.Common;
    using Zentevik.GALNENIA.SpeechExec.Common.Constants;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility.Exceptions;

    using Zentevik.GALNENIA.SpeechExec.Common.IDs;

    using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
    using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
    using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
    using Zentevik.GALNENIA.SpeechExec.Core;
    using Zentevik.GALNENIA.SpeechExec.DictController;
    using Zentevik.GALNENIA.SpeechExec.DictPropUI;
    using Zentevik.GALNENIA.SpeechExec.Shared;
    using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
    using Zentevik.GALNENIA.SpeechExec.UICommon;
    using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
    using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.Workflow;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.FileOpDialogs;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
    using Zentevik.GALNENIA.SpeechExec.Common.Resources;
    using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
    using SpExec.WebDrive.Client;
    using SpExec.WebDrive.Client.ThreadParams;
    using SpExec.WebDrive.Client.ViewModels.SingleDictationOperations;
    using SpExec.WebDrive.Client.Folders;
    using SpExec.Controls.Wpf.Common.ViewModels;
    using CommonStrings = Zentevik.GALNENIA.SpeechExec.Common.Resources.CommonStrings;
    using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
    using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
    using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
    using Zentevik.GALNENIA.SpeechExec.Recognition.Helpers;
    using Zentevik.GALNENIA.SpeechExec.Recognition.Models;
    using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Forms;
    using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Helpers;
    using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers;
    using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Forms;
    using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.ViewModels;
    using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Recognition.Helpers;
    #endregion

    namespace Zentevik.GALNENIA.SpeechExec.Worklist.Workflow
    {
        public static class WorkflowManager
        {
            static object m_SyncRoot = new object();
            private static string m_sTmpDictXMLFullFileSpec = "";

            private static string[] _displayedProperties = null;
            private static DictationPropertiesVM _dictPropsVM = null;
            private class ProcessingFileInfo
            {
                public bool IsWebDrivenDictation { get; set; }
                public bool IsSrDictation { get; set; }
            }

            /// <summary>
            /// Holds the dictation state and the last user name a dictation had before its state was changed.
            /// </summary>
            internal class SetDictationStateReturnValue
            {
                internal enDictationState OldDictationState = enDictationState.None;
                internal string OldLastUserName;
            }

            internal enum UIWorkflowStep
            {
                DigitalRecorderStarted,
                DigitalRecorderClosed,
                DigitalPlayerStarted,
                DigitalPlayerClosed,
                OnlineRecorderStarted,
                OnlineRecorderClosed,
                CorrectionWindowStarted,
                CorrectionWindowClosed
            };



            //** members **//
            private static ProcessingFileInfo _processingFileInfo = new ProcessingFileInfo();

            /// <summary>
            /// Collection for the dictation properties, which are not to be passed via command line arguments.
            /// </summary>
            internal static readonly List<string> NotSupportedDictPropsForCommandLine = new List<string>() {
            "TranscriptionPosition"  ,
            "DictationPosition"      ,
            "RecognitionPosition"    ,
            "CorrectionPosition"     ,
            "SRInformation"          ,
            "Delivery"               ,
            "DictationHistory"       ,
            };

            //** events **//
            internal static event EventHandler OverwriteDictationDialogOpened;
            internal static event EventHandler OverwriteDictationDialogClosed;

            //** constructors **//
            static WorkflowManager()
            {
                PropertyCollectionValueFormatter.I.Initialize(new PropertyValueFormatter(CommonStrings.BOOL_YES, CommonStrings.BOOL_NO));
            }

            /// <summary>
            /// Copies a single dictation to a certain path from one local directory to another.
            /// (Recognition strings are taken into account if the related dictation flag is set
            /// by the caller)
            /// </summary>
            /// <param name="sourceDict">Full filename (or XML-filename) to be copied.</param>
            /// <param name="destDir">Destination directory (where the file should be put).</param>
            /// <param name="performDictationEqualityCheck">If this flag is true, dictation equality check will be
            /// performed in case of destination file already exists. If the flag is false, dictation equality check
            /// won't be performed (and the if file already exists the copy will directly fail)</param>
            /// <param name="deleteSourceFile">If this flag is true, the source file will be deleted after successful copy (i.e a file "move" will be done)</param>
            /// <param name="AlwaysOverwriteExistingDestination">The value with which the result object will be initialized (with the AlwaysOverwriteExistingDestination property)</param>
            /// <param name="multipleFiles">If this flag is true, then part of the dialog (the YesAll and NoAll buttons and the Cancel button) which are suitable for multiple files copy will be enabled</param>
            /// <returns>Propeties of the file operation result</returns>                   
            internal static FileOperationResult copyFile(string sourceDict, string destDir, bool performDictationEqualityCheck, bool deleteSourceFile, enFileOpDialogResult AlwaysOverwriteExistingDestination, bool multipleFiles)
            {
                Trace.LogEnter("WorkflowManager", "copyFile", "{0}, {1}, {2}, {3}, {4}"
                                        , sourceDict
                                        , destDir
                                        , performDictationEqualityCheck
                                        , deleteSourceFile
                                        , multipleFiles);
                return copyFile(sourceDict, destDir, performDictationEqualityCheck, deleteSourceFile, AlwaysOverwriteExistingDestination, multipleFiles, false, enDictationState.None, enDictationRefreshMode.REFRESH_ONE_BY_ONE);
            }


            /// <summary>
            /// Copies a single dictation to a certain path from one local directory to another.
            /// (Recognition strings are taken into account if the related dictation flag is set
            /// by the caller)
            /// </summary>
            /// <param name="sourceDict">Full filename (or XML-filename) to be copied.</param>
            /// <param name="destDir">Destination directory (where the file should be put).</param>
            /// <param name="performDictationEqualityCheck">If this flag is true, dictation equality check will be
            /// performed in case of destination file already exists. If the flag is false, dictation equality check
            /// won't be performed (and the if file already exists the copy will directly fail)</param>
            /// <param name="deleteSourceFile">If this flag is true, the source file will be deleted after successful copy (i.e a file "move" will be done)</param>
            /// <param name="AlwaysOverwriteExistingDestination">The value with which the result object will be initialized (with the AlwaysOverwriteExistingDestination property)</param>
            /// <param name="multipleFiles">If this flag is true, then part of the dialog (the YesAll and NoAll buttons) which are suitable for multiple files copy will be enabled</param>
            /// <param name="newDictationState">Given dictation state to be set to the newly created dictation</param>
            /// <returns>Propeties of the file operation result</returns>                   
            internal static FileOperationResult copyFile(string sourceDict, string destDir, bool performDictationEqualityCheck, bool deleteSourceFile, enFileOpDialogResult AlwaysOverwriteExistingDestination, bool multipleFiles, enDictationState newDictationState)
            {
                Trace.LogEnter("WorkflowManager", "copyFile", "{0}, {1}, {2}, {3}, {4}"
                                        , sourceDict
                                        , destDir
                                        , performDictationEqualityCheck
                                        , deleteSourceFile
                                        , multipleFiles);
                return copyFile(sourceDict, destDir, performDictationEqualityCheck, deleteSourceFile, AlwaysOverwriteExistingDestination, multipleFiles, false, newDictationState, enDictationRefreshMode.REFRESH_ONE_BY_ONE);
            }


            /// <summary>
            /// Copies a single dictation to a certain path from one local directory to another.
            /// (Recognition strings are taken into account if the related dictation flag is set
            /// by the caller)
            /// </summary>
            /// <param name="sourceDict">Full filename (or XML-filename) to be copied.</param>
            /// <param name="destDir">Destination directory (where the file should be put).</param>
            /// <param name="performDictationEqualityCheck">If this flag is true, dictation equality check will be
            /// performed in case of destination file already exists. If the flag is false, dictation equality check
            /// won't be performed (and the if file already exists the copy will directly fail)</param>
            /// <param name="deleteSourceFile">If this flag is true, the source file will be deleted after successful copy (i.e a file "move" will be done)</param>
            /// <param name="AlwaysOverwriteExistingDestination">The value with which the result object will be initialized (with the AlwaysOverwriteExistingDestination property)</param>
            /// <param name="multipleFiles">If this flag is true, then part of the dialog (the YesAll and NoAll buttons) which are suitable for multiple files copy will be enabled</param>
            /// <param name="autoDismiss">If this flag is true, the overwrite dialog is dismissed automatically</param>
            /// <param name="newDictationState">Given dictation state to be set to the newly created dictation</param>
            /// <param name="enDictRefreshMode">Refresh mode for dictation</param>
            /// <returns>Propeties of the file operation result</returns>                   
            internal static FileOperationResult copyFile(string sourceDict, string destDir, bool performDictationEqualityCheck, bool deleteSourceFile, enFileOpDialogResult AlwaysOverwriteExistingDestination, bool multipleFiles, bool autoDismiss, enDictationState newDictationState, enDictationRefreshMode enDictRefreshMode)
            {
                Trace.LogEnter("WorkflowManager", "copyFile", "{0}, {1}, {2}, {3}, {4}, {5}"
                                        , sourceDict
                                        , destDir
                                        , performDictationEqualityCheck
                                        , deleteSourceFile
                                        , multipleFiles
                                        , autoDismiss);
                FileOperationResult result = new FileOperationResult(false);


                FileInfo sourceFI = new FileInfo(sourceDict);
                if (!sourceFI.Exists)
                {
                    result.LastException = new FileCopyException(string.Format("Source file doesn't exist. ({0})", sourceDict), CommonErrorStrings.ERROR_SOURCE_FILE_INACCESSIBLE_OR_NOT_EXIST + "\n(" + sourceDict + ")");
                    return result;
                }

                DirectoryInfo destDirInfo = new DirectoryInfo(destDir);
                if (!destDirInfo.Exists)
                {
                    result.LastException = new FileCopyException(string.Format("Destination directory is inaccessible. ({0})", destDir), CommonErrorStrings.ERROR_DEST_DIR_INACCESSIBLE_OR_NOT_EXIST + "\n(" + destDir + ")");
                    return result;
                }

                FileInfo destFI = new FileInfo(DirectoryHelper.addMissingBackslash(destDirInfo.FullName) + sourceFI.Name);

                //	perform copy operation
                return innerCopyFile(sourceFI, destFI, performDictationEqualityCheck, deleteSourceFile, AlwaysOverwriteExistingDestination, multipleFiles, autoDismiss, newDictationState, enDictRefreshMode);
            }

            /// <summary>
            /// Returns with a bool flag whether the two given dictations are identical or not.
            /// </summary>
            /// <param name="dictSource">The source of the dictation identity check.</param>
            /// <param name="dictDest">The target of the dictation identity check.</param>
            /// <returns> True if they are identical else false</returns>
            private static bool checkDictationsIdentical(IDictationProperty dictSource, IDictationProperty dictDest)
            {
                Trace.LogEnter("WorkflowManager", "checkDictationsIdentical");
                if (dictSource == null)
                    return false;
                if (dictDest == null)
                    return false;

                return (dictSource.Author.ToLower() == dictDest.Author.ToLower())
                        && (getDictationCreationTimesInSeconds(dictSource.CreationDateTime) == getDictationCreationTimesInSeconds(dictDest.CreationDateTime))
                        && (dictSource.DictationLength == dictDest.DictationLength);
            }

            /// <summary>
            /// Returns with a bool flag whether the two specified dictation files are identical or not by file content.
            /// </summary>
            /// <param name="fileSource">The file to be compared as source</param>
            /// <param name="fileDest">The file to be compared as target</param>
            /// <returns>True if they are identical else false</returns>
            private static bool checkDictationsIdenticalByContent(string fileSource, string fileDest)
            {
                Trace.LogEnter("WorkflowManager", "checkDictationsIdenticalByContent", "{0}, {1}", fileSource, fileDest);
                return DirectoryHelper.fileCompareByContent(fileSource, fileDest, true);
            }

            /// <summary>
            /// Returns with a string which contains the relevant information originated
            /// from the given full dictation file name.
            /// </summary>
            /// <param name="sFullFileName">Full dictation filename.</param>
            /// <param name="dictPropInfo"></param>
            /// <returns> The overwrite dialog information.</returns>
            private static string getDictationOverwriteDlgInfo(string sFullFileName, IDictationProperty dictPropInfo)
            {
                Trace.LogEnter("WorkflowManager", "getDictationOverwriteDlgInfo", "{0}", sFullFileName);

                WebDriveUtility wdUtility = ObjectFactory.GetInstance<WebDriveUtility>(false);
                if (wdUtility.IsWebDrivePath(sFullFileName))
                {
                    sFullFileName = string.Format("{0} ({1})", Path.GetFileName(sFullFileName), FolderTreeController.SpeechLiveTopNodeWithAccountName);
                }

                string sRet = WLStrings.DBCOL_NAME_WL_FILENAME + ": " + sFullFileName;

                if (dictPropInfo != null)
                {
                    sRet = sRet + "\n" + DictContWrapper.AuthorDisplayText + ": " + string.Format(dictPropInfo.Author)
                        + "\n" + DictContWrapper.StateDisplayText + ": " + DictContWrapper.getEnumText("Status", (int)dictPropInfo.State)
                        + "\n" + DictContWrapper.LastModifiedTimeDisplayText + ": " + (DateHelper.isEmptyDate(dictPropInfo.LastModificationDateTime) ? "" : DateHelper.dateTimeToDisplayedDateTimeString(dictPropInfo.LastModificationDateTime));
                }

                return sRet;
            }

            /// <summary>
            /// Returns with a number which represents the creation time of the given dictation in seconds.
            /// Remark: The creation time of the dictation at this time doesn't contain the information starting
            /// from the milliseconds.
            /// </summary>
            /// <param name="date">Date of creation of the recording file.</param>
            /// <returns>The dictation creation time in seconds.</returns>
            private static long getDictationCreationTimesInSeconds(DateTime date)
            {
                Trace.LogEnter("WorkflowManager", "getDictationCreationTimesInSeconds", "{0}", date);
                return date.Ticks / 10000000;
            }

            /// <summary>
            /// Copies the dictation with the given source and target, resolving name conflicts on the destination.
            /// </summary>
            /// <param name="fiSource">Source file.</param>
            /// <param name="fiDest">Dest file.</param>
            /// <param name="performDictationEqualityCheck">Dictation equality check flag.</param>
            /// <param name="deleteSourceFile">If the value of this parameter is true then the source file will be deleted after the copy
            /// operation. (It is the move operation)</param>
            /// <param name="AlwaysOverwriteExistingDestination">The value with which the result object will be initialized (with the AlwaysOverwriteExistingDestination property)</param>
            /// <param name="multipleFiles">If this flag is true, then part of the dialog (the YesAll and NoAll buttons) which are suitable for multiple files copy will be enabled</param>
            /// <param name="autoDismiss">If this flag is true, the overwrite dialog is dismissed automatically</param>
            /// <param name="newDictationState">Given dictation state to be set to the newly created dictation</param>
            /// <param name="enDictRefreshMode">Refresh mode for dictation</param>
            /// <returns>Propeties of the file operation result</returns>                   
            private static FileOperationResult innerCopyFile(FileInfo fiSource, FileInfo fiDest, bool performDictationEqualityCheck, bool deleteSourceFile, enFileOpDialogResult AlwaysOverwriteExistingDestination, bool multipleFiles, bool autoDismiss, enDictationState newDictationState, enDictationRefreshMode enDictRefreshMode)
            {
                Trace.LogEnter("WorkflowManager", "innerCopyFile", "{0}, {1}, {2}, {3}"
                                        , performDictationEqualityCheck
                                        , deleteSourceFile
                                        , multipleFiles
                                        , autoDismiss);
                bool buttonResult = false;
                bool boolWebDriveFlagForOneFile = false;
                FileOperationResult retInfo = new FileOperationResult(false);
                retInfo.AlwaysOverwriteExistingDestination = AlwaysOverwriteExistingDestination;
                FileInfo fiDestination = new FileInfo(fiDest.FullName);
                FileInfo fiDestFileToRemove = null;

                // Same source/destination cannot be used.
                if (fiSource.FullName.ToLower() == fiDest.FullName.ToLower())
                {
                    return retInfo;
                }

                if (string.Compare(fiSource.Name, fiDest.Name, true) == 0)
                {
                    buttonResult = fiDest.Exists;
                    if (!buttonResult)
                    {
                        // let's check webdrive aspects
                        WebDriveUtility wdUtility = ObjectFactory.GetInstance<WebDriveUtility>(false);
                        buttonResult = wdUtility.IsWebDrivePath(fiDest.FullName) && DirectoryHelper.CommonFastFileExists(fiDest.FullName + ".xml");
                        if (buttonResult)
                        {
                            boolWebDriveFlagForOneFile = true;
                        }
                    }
                    else
                    {
                        WebDriveHelper wdHelper = new WebDriveHelper();
                        if (wdHelper.IsDictationWebDrivenAndOnlyItsXmlExists(fiDest.FullName))
                        {
                            boolWebDriveFlagForOneFile = true;
                        }
                    }
                }

                bool buttonPressed = false;
                bool bMergeIntoDest = false;
                if (buttonResult)
                {
                    bool bPerformOverwrite = false;
                    IDictationProperty dictSource = DictContWrapper.getDictationPropertyObject(fiSource.FullName, true);
                    IDictationProperty dictDest = DictContWrapper.getDictationPropertyObject(boolWebDriveFlagForOneFile ? (fiDest.FullName.EndsWith(".xml") ? fiDest.FullName : fiDest.FullName + ".xml") : fiDest.FullName, true);

                    string sourceInfo = getDictationOverwriteDlgInfo(fiSource.FullName, dictSource);
                    string destInfo = getDictationOverwriteDlgInfo(fiDest.FullName, dictDest);

                    bool identical = !boolWebDriveFlagForOneFile && (checkDictationsIdentical(dictSource, dictDest) && checkDictationsIdenticalByContent(fiSource.FullName, fiDest.FullName));

                    if (UserSettController.QuickAccess.WL_AutoResolveFilenameConflicts == true)   // automatically resolve conflict by renumbering new file
                    {
                        bPerformOverwrite = true;
                        if (!identical)
                        {
                            //	file with same name but different contents, renumber source file
                            string newFileName = "";
                            string orgFileNameWithoutExt = DirectoryHelper.getFullFileNameWithoutExtension(fiDest.FullName);
                            string sPureExt = DirectoryHelper.getFileExtension(fiDest.FullName, true);

                            if (boolWebDriveFlagForOneFile)
                            {
                                sPureExt = DirectoryHelper.getFileExtension(orgFileNameWithoutExt, true) + sPureExt;
                                orgFileNameWithoutExt = DirectoryHelper.getFullFileNameWithoutExtension(orgFileNameWithoutExt);
                            }

                            for (int i = 2; i < 10000; i++)
                            {
                                newFileName = orgFileNameWithoutExt + "_" + generatePaddedCounterString(4, i) + sPureExt;
                                if (!DirectoryHelper.CommonFastFileExists(newFileName))
                                {
                                    if (newFileName.EndsWith(".xml", true, null))
                                    {
                                        fiDestination = new FileInfo(newFileName);
                                        break;
                                    }
                                    else if (!DirectoryHelper.CommonFastFileExists(newFileName + ".xml"))
                                    {
                                        fiDestination = new FileInfo(newFileName);
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (DirectoryHelper.CommonFastFileExists(dictSource.XMLFileName))
                            {
                                FileInfo fiSourceXMLFile = new FileInfo(dictSource.XMLFileName);
                                if (DirectoryHelper.CommonFastFileExists(dictDest.XMLFileName))
                                {
                                    FileInfo fiDestXMLFile = new FileInfo(dictDest.XMLFileName);
                                    if (fiSourceXMLFile.LastWriteTime > fiDestXMLFile.LastWriteTime)
                                    {
                                        fiDestFileToRemove = fiSourceXMLFile;
                                        fiDestination = fiDestXMLFile;
                                        bMergeIntoDest = true;
                                    }
                                    else
                                    {
                                        bPerformOverwrite = false;
                                    }
                                }
                                else
                                {
                                    fiDestFileToRemove = fiSourceXMLFile;
                                    fiDestination = new FileInfo(dictDest.DictationFileName + ".xml");
                                    bMergeIntoDest = true;
                                }
                                if (bMergeIntoDest && (ObjectFactory.GetInstance<WebDriveUtility>(false).IsWebDrivePath(fiDest.FullName) || DictContWrapper.isLockedForCurrentUser(dictDest.Locked, dictDest.State, dictDest.LastUserName)))
                                {
                                    bMergeIntoDest = false;
                                    string sNewDictationName = null;
                                    try
                                    {
                                        fireOverwriteDictationDialogOpenedEvent();
                                        sNewDictationName = (DictRenameHelper.ShowChooseNewDictationName(fiDest.FullName));
                                    }
                                    finally
                                    {
                                        fireOverwriteDictationDialogClosedEvent();
                                    }
                                    bPerformOverwrite = !string.IsNullOrEmpty(sNewDictationName);
                                    if (bPerformOverwrite)
                                    {
                                        fiDestination = new FileInfo(sNewDictationName);
                                    }
                                }
                            }
                        }
                    }
                    else  // generate standard overwrite dialog
                    {
                        bPerformOverwrite = !identical;
                        if (!bPerformOverwrite && DirectoryHelper.CommonFastFileExists(dictSource.XMLFileName))
                        {
                            if (DirectoryHelper.CommonFastFileExists(dictDest.XMLFileName))
                            {
                                FileInfo fiSourceXMLFile = new FileInfo(dictSource.XMLFileName);
                                FileInfo fiDestXMLFile = new FileInfo(dictDest.XMLFileName);
                                if (fiSourceXMLFile.LastWriteTime > fiDestXMLFile.LastWriteTime)
                                {
                                    bPerformOverwrite = true;
                                }
                            }
                            else
                            {
                                bPerformOverwrite = true;
                            }
                        }

                        if (bPerformOverwrite)
                        {

                            // webdrive or locked dictation always renames
                            if (ObjectFactory.GetInstance<WebDriveUtility>(false).IsWebDrivePath(fiDest.FullName) || DictContWrapper.isLockedForCurrentUser(dictDest.Locked, dictDest.State, dictDest.LastUserName))
                            {
                                string sNewDictationName = null;
                                try
                                {
                                    fireOverwriteDictationDialogOpenedEvent();
                                    sNewDictationName = (DictRenameHelper.ShowChooseNewDictationName(fiDest.FullName));
                                }
                                finally
                                {
                                    fireOverwriteDictationDialogClosedEvent();
                                }
                                bPerformOverwrite = !string.IsNullOrEmpty(sNewDictationName);
                                if (bPerformOverwrite)
                                {
                                    fiDestination = new FileInfo(sNewDictationName);
                                }

                            }
                            else
                                // now we have standard flow with an overwrite dialog
                                if (AlwaysOverwriteExistingDestination != enFileOpDialogResult.NO_ALL &&
                                    AlwaysOverwriteExistingDestination != enFileOpDialogResult.YES_ALL)
                                {

                                    enFileOpDialogResult dialogResult = enFileOpDialogResult.CANCEL;
                                    using (FrmFileOpDlgBase fodForm = FormManager.I.WLMain.createFileOpDlgFormInWLThread())
                                    {
                                        if (autoDismiss == true)
                                        {
                                            fodForm.AutoDismissTime = 5;
                                        }
                                        fodForm.Text = WLStrings.MESSAGE_TITLE_OVERWRITE_DICT_GENERIC;
                                        fodForm.DialogMessageText = string.Format(WLStrings.MESSAGE_CONFIRM_OVERWRITE_DICT_X_WITH_DICT_Y, (destInfo + "\n"), (sourceInfo + "\n"));

                                        fodForm.YesNoAllButtonsVisible = multipleFiles;
                                        fodForm.CancelButtonVisible = multipleFiles;

                                        try
                                        {
                                            fireOverwriteDictationDialogOpenedEvent();
                                            WorklistMainClass.I.NormalMainForm.showModalFormInWLThread(fodForm);
                                        }
                                        finally
                                        {
                                            fireOverwriteDictationDialogClosedEvent();
                                        }

                                        dialogResult = fodForm.FileOpDialogResult;
                                        bPerformOverwrite = (dialogResult == enFileOpDialogResult.YES) || (dialogResult == enFileOpDialogResult.YES_ALL);
                                        retInfo.AlwaysOverwriteExistingDestination = dialogResult;
                                        retInfo.UserAborted = (dialogResult == enFileOpDialogResult.CANCEL);
                                    }
                                }
                                else
                                {
                                    bPerformOverwrite = (AlwaysOverwriteExistingDestination == enFileOpDialogResult.YES) || (AlwaysOverwriteExistingDestination == enFileOpDialogResult.YES_ALL);
                                }
                        }
                    }

                    //	perform copy operation
                    buttonPressed = bPerformOverwrite;
                }
                else
                {
                    //	target file doesnot exist so we are never ask for confirmation of the copy
                    buttonPressed = true;
                }

                if (buttonPressed)
                {
                    try
                    {
                        if (fiSource.FullName.ToLower() != fiDestination.FullName.ToLower())
                        {
                            bool updateDBNeeded = false;
                            if (bMergeIntoDest && fiDestFileToRemove != null)
                            {
                                DirectoryHelper.copyFile(fiDestFileToRemove.FullName, fiDestination.FullName);
                                if (enDictRefreshMode == enDictationRefreshMode.REFRESH_ONE_BY_ONE)
                                {
                                    FolderDSManager.I.refreshDictationEntry(fiDest.FullName);
                                }
                            }
                            else
                            {
                                string sTempFolder = "";
                                string sTargetName = fiDestination.FullName;
                                try
                                {
                                    // do the copy work:

                                    //    (1) create temp directory
                                    string sTempDirectory = Path.Combine(DirectoryHelper.getTempDirectory(), System.Guid.NewGuid().ToString());
                                    if (!Directory.Exists(sTempDirectory))
                                        Directory.CreateDirectory(sTempDirectory);
                                    sTempFolder = Path.Combine(sTempDirectory, Path.GetFileName(sTargetName));

                                    // perform webdrive copy overwrite preprocess
                                    if (boolWebDriveFlagForOneFile && DirectoryHelper.CommonFastFileExists(sTargetName + ".xml") && !Thread.CurrentThread.IsBackground)
                                    {
                                        RecordOrTranscribeDictationThreadParam tp = new RecordOrTranscribeDictationThreadParam(sTargetName, RecordOrTranscribeDictationType.SynchronizeSource);
                                        new WebDrive.WebDriveProcess().Start(sTargetName, UploadDictationToWebDrive, tp);
                                        if (tp.IsAborted)
                                            return retInfo;
                                    }

                                    //    (2) move the existing destination into the temp directory and copy the source with the new name
                                    DictContWrapper.moveDictation(sTargetName, sTempFolder);
                                    DictContWrapper.copyDictationWithNewName(fiSource.FullName, sTargetName, enDictRefreshMode);

                                    // (3) change the state of the destination dictation if necessary
                                    enDictationState finalDictState;
                                    IDictationProperty newDictProp = null;

                                    newDictProp = DictContWrapper.getDictationPropertyObject(sTargetName);
                                    finalDictState = newDictationState;
                                    if (finalDictState != enDictationState.None)
                                    {
                                        bool bTranSuspendAtTheEndSet = false;
                                        if (newDictProp.State != finalDictState || bTranSuspendAtTheEndSet)
                                        {
                                            newDictProp.State = finalDictState;
                                            // store persistent dictation properties
                                            newDictProp.SaveDictationProperties();
                                            DictContWrapper.DictPropController.SaveFileToCache(newDictProp);
                                            if (enDictRefreshMode == enDictationRefreshMode.REFRESH_ONE_BY_ONE)
                                            {
                                                FolderDSManager.I.refreshDictationEntry(sTargetName);
                                            }
                                        }
                                    }
                                    // (4) if really needed perform a pre-delete
                                    if ((newDictProp.State == enDictationState.Sent ||
                                        newDictProp.State == enDictationState.SpeechRecognitionPending))
                                    {
                                        if (DirectoryHelper.CommonFastFileExists(sTargetName))
                                        {
                                            DictContWrapper.deleteDictation(sTargetName);
                                            updateDBNeeded = true;
                                        }
                                    }
                                }
                                catch
                                {
                                    if (sTempFolder != "")
                                    {
                                        try
                                        {
                                            if (DirectoryHelper.CommonFastFileExists(sTargetName))
                                            {
                                                DictContWrapper.deleteDictation(sTargetName);
                                            }
                                            DictContWrapper.moveDictation(sTempFolder, sTargetName);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    throw;
                                }
                                finally
                                {
                                    //    (5) cleanup
                                    if (sTempFolder != "")
                                    {
                                        DirectoryHelper.deleteDirectorySafe(Path.GetDirectoryName(sTempFolder), true);
                                    }
                                }
                            }
                            if (!updateDBNeeded)
                            {
                                retInfo.DestinationFileInfo = fiDestination;
                                retInfo.OperationHappened = true;
                            }
                            if (deleteSourceFile && enDictRefreshMode == enDictationRefreshMode.REFRESH_ONE_BY_ONE)
                            {
                                DictContWrapper.deleteDictation(fiSource.FullName);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        retInfo.ErrorHappened = true;
                        retInfo.LastException = ex;
                        Trace.LogError(ex);
                    }
                }
                return retInfo;
            }


            private static void fireOverwriteDictationDialogOpenedEvent()
            {
                Trace.LogEnter("WorkflowManager", "fireOverwriteDictationDialogOpenedEvent");
                if (OverwriteDictationDialogOpened != null)
                    OverwriteDictationDialogOpened(null, EventArgs.Empty);
            }

            private static void fireOverwriteDictationDialogClosedEvent()
            {
                Trace.LogEnter("WorkflowManager", "fireOverwriteDictationDialogClosedEvent");
                if (OverwriteDictationDialogClosed != null)
                    OverwriteDictationDialogClosed(null, EventArgs.Empty);
            }

            /// <summary>
            /// Gets the encryption state of the dictation.
            /// </summary>
            /// <param name="sDictFileSpec">The spec to be checked</param>
            /// <returns>True if encrypted</returns>
            /// <exception cref="ExInternalError">Inability to create the IDictationProperty object.</exception>
            internal static bool isDictationEncrypted(string sDictFileSpec)
            {
                Trace.LogEnter("WorkflowManager", "isDictationEncrypted", "{0}", sDictFileSpec);

                IDictationProperty dictPropObj = DictContWrapper.getDictationPropertyObject(sDictFileSpec);
                if (dictPropObj == null)
                    throw new ExInternalError("Cannot get dictation properties!");

                return dictPropObj.Encrypted;
            }

            internal static bool isDictationReadOnly(string sDictFileSpec)
            {
                Trace.LogEnter("WorkflowManager", "isDictationReadOnly", "{0}", sDictFileSpec);
                return DictContWrapper.DictFileMan.IsDictationReadOnly(sDictFileSpec);
            }

            /// <summary>
            /// Returns the path of a subfolder based on given subfolder name and possibly create a new one.
            /// </summary>
            /// <param name="sBaseFolder">Base folder.</param>
            /// <param name="dict">Dictation</param>
            /// <returns>Subfolder path.</returns>
            internal static string getAndCreatePropertyBasedSubFolder(string sBaseFolder, IDictationProperty dict)
            {
                Trace.LogEnter("WorkflowManager", "getAndCreatePropertyBasedSubFolder", "{0}", sBaseFolder);
                return getAndCreatePropertyBasedSubFolder(sBaseFolder, dict, true);
            }


            /// <summary>
            /// Returns the path of a subfolder based on given subfolder name and possibly create a new one
            /// </summary>
            /// <param name="sBaseFolder">Base folder.</param>
            /// <param name="dict">Dictation</param>
            /// <param name="bKeepCreatedSubFolder">If this parameter is true, the new folder will be created (if it does not exists);
            /// otherwise no folder will be created, just the folder name will be generated.</param>
            /// <returns>Subfolder path</returns>
            internal static string getAndCreatePropertyBasedSubFolder(string sBaseFolder, IDictationProperty dict, bool bKeepCreatedSubFolder)
            {
                Trace.LogEnter("WorkflowManager", "getAndCreatePropertyBasedSubFolder", "{0}, {1}", sBaseFolder, bKeepCreatedSubFolder);
                if (dict == null ||
                    string.IsNullOrEmpty(sBaseFolder) ||
                    !UserSettController.QuickAccess.Rules_CreateFinishSubfolderByDictPropertyEnabled ||
                    StringHelper.compare(sBaseFolder, UserSettController.QuickAccess.USER_LOCALWORK_PATH, true))
                {
                    return sBaseFolder;
                }

                foreach (string sPropId in UserSettController.QuickAccess.Rules_CreateFinishSubfolderByDictPropertyIDs)
                {
                    if (DictContWrapper.isExistingDictPropertyID(sPropId))
                    {
                        string sCorrectedPathWithSubfolder = getPropertyBasedSubFolderPath(sBaseFolder, dict, sPropId, bKeepCreatedSubFolder);

                        if (sCorrectedPathWithSubfolder != sBaseFolder)
                            sBaseFolder = DirectoryHelper.addMissingBackslash(sCorrectedPathWithSubfolder);
                    }
                }

                return sBaseFolder;
            }

            /// <summary>
            /// Returns the path of a subfolder based on given subfolder name and possibly create a new one
            /// </summary>
            /// <param name="sBaseFolder">Base folder.</param>
            /// <param name="dict"></param>
            /// <param name="sPropertyID"></param>
            /// <param name="bKeepCreatedSubFolder">If this parameter is true, the new folder will be created (if it does not exists);
            /// otherwise no folder will be created, just the folder path will be generated.</param>
            /// <returns>The subfolder path based on the dictation property, or the base folder.</returns>
            private static string getPropertyBasedSubFolderPath(string sBaseFolder, IDictationProperty dict, string sPropertyID, bool bKeepCreatedSubFolder)
            {
                Trace.LogEnter("WorkflowManager", "getPropertyBasedSubFolderPath", "{0}, {1}, {2}", sBaseFolder, sPropertyID, bKeepCreatedSubFolder);
                string sCorrectedPathWithSubfolder = "";
                object objPropValue = null;
                string sPropValueString = "";

                try
                {
                    dict.GetCustomProperty(sPropertyID, ref objPropValue);
                    if (objPropValue != null)
                    {
                        switch (DictContWrapper.getDictationPropertyInfoObject(sPropertyID).Type)
                        {
                        case enBasicTypes.ENUM:
                            //	list of enum
                            sPropValueString = DictContWrapper.getEnumText(sPropertyID, (int)objPropValue);
                            break;
                        case enBasicTypes.MULTIENUM:
                            string[] expArr = DictContWrapper.getMultiEnumTextArray(sPropertyID, objPropValue.ToString());
                            if ((expArr.Length != 0) && (expArr[0] != null) && (expArr[0] != ""))
                            {
                                sPropValueString = expArr[0];
                            }
                            break;
                        case enBasicTypes.INTEGER:
                            try
                            {
                                int iLookupValue = int.Parse(objPropValue.ToString());
                                sPropValueString = iLookupValue.ToString(NumberFormatInfo.InvariantInfo);
                            }
                            catch
                            {
                            }
                            break;
                        default:
                            sPropValueString = objPropValue.ToString().Trim();
                            break;
                        }
                    }
                }
                catch
                {
                    return sBaseFolder;
                }

                sPropValueString = StringHelper.cleanFileNameString(sPropValueString);

                sCorrectedPathWithSubfolder = Path.Combine(sBaseFolder, sPropValueString);

                string sFirstNonExistingSubFolder = DirectoryHelper.GetFirstNonExistingSubfolderPath(sCorrectedPathWithSubfolder);
                bool bIsWritable = DirectoryHelper.directoryWritable(sCorrectedPathWithSubfolder);

                if (string.IsNullOrEmpty(sFirstNonExistingSubFolder) == false && bKeepCreatedSubFolder == false)
                {
                    // delete the  untouched (but created) directory tree
                    try
                    {
                        DirectoryHelper.deleteDirectoryRecursive(sFirstNonExistingSubFolder);
                    }
                    catch { }
                }

                if (!bIsWritable)
                {
                    sCorrectedPathWithSubfolder = sBaseFolder;
                }
                else if (!string.IsNullOrEmpty(sFirstNonExistingSubFolder) & bKeepCreatedSubFolder)
                {
                    // update dir nodes for subdirs
                    List<FolderItem> lstFolderItems = new List<FolderItem>(UserSettController.I.getFolderItems());

                    foreach (FolderItem fi1 in lstFolderItems)
                    {
                        PhysFolderNode pfn = FolderTreeController.getNode(fi1.ID) as PhysFolderNode;
                        if (pfn != null)
                        {
                            if (DirectoryHelper.dirCompareByPath(pfn.FolderPath, sBaseFolder))
                            {
                                pfn.refreshInfo();
                            }
                        }
                    }
                }

                return sCorrectedPathWithSubfolder;

            }

            /// <summary>
            /// Returns true if the given state is within the finished dictation states
            /// </summary>
            /// <param name="state">Dictation state</param>
            /// <returns> true if the given state is within the finished dictation states down false</returns>
            private static bool isStateInFinish(enDictationState state)
            {
                Trace.LogEnter("WorkflowManager", "isStateInFinish");
                return (state == enDictationState.DictationFinished ||
                        state == enDictationState.TranscriptionFinished);
            }

            /// <summary>
            /// Returns true if the given state is within the currently dictating/transcribing dictation states.
            /// </summary>
            /// <param name="state">Dictation state.</param>
            /// <returns>true if the given state is within the currently dictating/transcribing dictation states; false - otherwise.</returns>
            internal static bool isStateInProgress(enDictationState state)
            {
                Trace.LogEnter("WorkflowManager", "isStateInProgress");
                return Utilities.isDictationInProgress(state);
            }

            /// <summary>
            /// Returns true if the given state is within the suspended dictation states.
            /// </summary>
            /// <param name="state">Dictation state</param>
            /// <returns> true if the given state is within the suspended dictation states down false</returns>
            internal static bool isStateInSuspended(enDictationState state)
            {
                Trace.LogEnter("WorkflowManager", "isStateInSuspended");
                return (state == enDictationState.DictationSuspended ||
                        state == enDictationState.TranscriptionSuspended ||
                        state == enDictationState.CorrectionSuspended);
            }

            /// <summary>
            /// Checks whether the given dictation row is processable or not.
            /// </summary>
            /// <param name="dictRow">The dictation row object</param>
            /// <returns> true if processable down false</returns>
            internal static bool isDictationProcessable(DSFILELIST.DICTATIONRow dictRow)
            {
                Trace.LogEnter("WorkflowManager", "isDictationProcessable");
                if (dictRow == null) return false;
                if (dictRow.LOCKED) return false;

                if (!DictContWrapper.DictFileMan.CanAccess(dictRow.FILESPEC)) return false;

                WorkflowDetails wfd = WorkflowHelper.GetWorkflowDetails(dictRow);
                return (wfd.Action != WorkflowAction.None && wfd.Action != WorkflowAction.None_DictationUsedBySomeoneElse);
            }

            /// <summary>
            /// Checks whether the given dictation is processable or not.
            /// </summary>
            /// <param name="_dict">The Dictationproperty object</param>
            /// <param name="isInUploadQueue"></param>
            /// <returns> true if processable down false</returns>
            internal static bool isDictationProcessable(IDictationProperty _dict, bool isInUploadQueue = false)
            {
                Trace.LogEnter("WorkflowManager", "isDictationProcessable");
                if (_dict == null)
                    return false;
                if (_dict.Locked && !isInUploadQueue)
                    return false;

                // let's check webdrive aspects
                if (String.IsNullOrEmpty(_dict.DictationFileName) &&
                    ObjectFactory.GetInstance<WebDriveUtility>(false).IsWebDrivePath(_dict.XMLFileName))
                {
                    if (!DictContWrapper.DictFileMan.CanAccess(_dict.XMLFileName))
                        return false;
                }
                else if (!DictContWrapper.DictFileMan.CanAccess(_dict.DictationFileName))
                    return false;

                WorkflowDetails wfd = WorkflowHelper.GetWorkflowDetails(_dict);
                return (wfd.Action != WorkflowAction.None && wfd.Action != WorkflowAction.None_DictationUsedBySomeoneElse);
            }

            /// <summary>
            /// Checks whether the given dictation is processable or not, outputs the corresponding dictation property object.
            /// </summary>
            /// <param name="sDictFileSpec">Dictation file spec.</param>
            /// <param name="dictPropObj"></param>
            /// <returns>true if processable; false otherwise.</returns>
            internal static bool isDictationProcessable(string sDictFileSpec, out IDictationProperty dictPropObj)
            {
                Trace.LogEnter("WorkflowManager", "isDictationProcessable", "{0}", sDictFileSpec);
                if (!DictContWrapper.DictFileMan.CanAccess(sDictFileSpec))
                {
                    dictPropObj = null;
                    return false;
                }

                IDictationProperty prop = DictContWrapper.getDictationPropertyObject(sDictFileSpec);
                dictPropObj = prop;

                return isDictationProcessable(prop);
            }

            /// <summary>
            /// Generates backup copies when a list of dictation has been downloaded.
            /// </summary>
            /// <param name="arrDownloadedFiles">List of file to be downloaded</param>
            /// <param name="progressDlgText">Progress dialog display text in string format.</param>
            /// <returns>File operation result</returns>
            private static FileOpThreadParam createBackupCopies(string[] arrDownloadedFiles, string progressDlgText)
            {
                Trace.LogEnter("WorkflowManager", "createBackupCopies", "{0}", progressDlgText);
                FileOpThreadParam results = new FileOpThreadParam();

                string sBackupPath = UserSettController.QuickAccess.USER_BACKUP_PATH;

                if (!sBackupPath.Equals("") &&
                    UserSettController.QuickAccess.Dict_BackupWhenDictFinished)
                {
                    try
                    {
                        DirectoryHelper.createDirectory(sBackupPath);
                        results = DictCopyHelper.copyDictations(sBackupPath,
                                                                        arrDownloadedFiles,
                                                                        /*PerformDictationEqualityCheck =*/
                                                                        false,
                                                                        /*DeleteSourceFile =*/
                                                                        true,
                                                                        progressDlgText);
                    }
                    catch (Exception exp)
                    {
                        Trace.LogError(exp);
                        ErrorHelper.ShowErrorMessage(exp);
                    }
                }
                return results;
            }

            private static enDictationState GetFinalDictationState(enDictationState currentFinalState)
            {
                Trace.LogEnter("WorkflowManager", "GetFinalDictationState", @"currentFinalState = {0}", currentFinalState);
                return currentFinalState;
            }

            /// <summary>
            /// Sets the state of the given dictation.
            /// </summary>
            /// <param name="sDictFileSpec">The dictation to have its state modified</param>
            /// <param name="newState">State.</param>
            /// <param name="sLastUserName">The new last user name</param>
            /// <param name="bResetDictPos">Flag to reset the dictation positions</param>
            /// <returns></returns>
            private static SetDictationStateReturnValue setDictationState(string sDictFileSpec, enDictationState newState, string sLastUserName, bool bResetDictPos)
            {
                Trace.LogEnter("WorkflowManager", "setDictationState", "{0}, {1}, {2}", sDictFileSpec, sLastUserName, bResetDictPos);
                return setDictationState(sDictFileSpec, newState, false, sLastUserName, bResetDictPos);
            }

            /// <summary>
            /// Sets the state of the given dictation.
            /// </summary>
            /// <param name="sDictFileSpec">The dictation to have its state modified</param>
            /// <param name="newState">State.</param>
            /// <param name="bThrowExceptions">Flag to indicate if the method should throw exceptions when an exception occured (if this flag is true) or not (if this flag is false)</param>
            /// <param name="sLastUserName">The new last user name</param>
            /// <param name="bResetDictPos">Flag to reset the dictation positions</param>
            /// <returns></returns>
            /// <exception cref="ExFileNotFound">No dictation file found.</exception>
            internal static SetDictationStateReturnValue setDictationState(string sDictFileSpec, enDictationState newState, bool bThrowExceptions, string sLastUserName, bool bResetDictPos)
            {
                Trace.LogEnter("WorkflowManager", "setDictationState", "{0}, {1}, {2}, {3}", sDictFileSpec, bThrowExceptions, sLastUserName, bResetDictPos);
                return setDictationState(sDictFileSpec, null, newState, bThrowExceptions, sLastUserName, bResetDictPos);
            }

            /// <summary>
            /// Sets the state of the given dictation.
            /// </summary>
            /// <param name="sDictFileSpec">The dictation to have its state modified</param>
            /// <param name="sourceDictPropObj"></param>
            /// <param name="newState">State.</param>
            /// <param name="bThrowExceptions">Flag to indicate if the method should throw exceptions when an exception occurred (if this flag is true) or not (if this flag is false)</param>
            /// <param name="sLastUserName">The new last user name</param>
            /// <param name="bResetDictPos">Flag to reset the dictation positions</param>
            /// <returns></returns>
            /// <exception cref="ExFileNotFound">No dictation file found.</exception>
            internal static SetDictationStateReturnValue setDictationState(string sDictFileSpec, IDictationProperty sourceDictPropObj, enDictationState newState, bool bThrowExceptions, string sLastUserName, bool bResetDictPos)
            {
                Trace.LogEnter("WorkflowManager", "setDictationState", "{0}, {1}, {2}, {3}", sDictFileSpec, bThrowExceptions, sLastUserName, bResetDictPos);

                bool bCanAccess = false;

                if (newState == enDictationState.None)
                {
                    Trace.LogError("WorkflowManager.setDictationState: Dictation state cannot be set to UNKNOWN: " + sDictFileSpec);
                    return new SetDictationStateReturnValue();
                }

                if (DirectoryHelper.CommonFastFileExists(sDictFileSpec))
                {
                    try
                    {
                        if (sDictFileSpec.ToLower().EndsWith(@".xml"))
                        {
                            bCanAccess = true;
                        }
                        else
                        {
                            DictContWrapper.DictFileMan.CanAccessExclusively(ref bCanAccess, sDictFileSpec);
                        }
                    }
                    catch (Exception exc)
                    {
                        if (bThrowExceptions)
                            throw;
                        Trace.LogError(exc);
                    }
                }
                else
                {
                    if (bThrowExceptions)
                        throw new ExFileNotFound(sDictFileSpec, sDictFileSpec);
                    return new SetDictationStateReturnValue();
                }
                SetDictationStateReturnValue decision = new SetDictationStateReturnValue();
                if (bCanAccess)
                {
                    IDictationProperty dictPropObj = sourceDictPropObj == null ? DictContWrapper.getDictationPropertyObject(sDictFileSpec) : sourceDictPropObj;
                    decision.OldDictationState = dictPropObj.State;
                    decision.OldLastUserName = dictPropObj.LastUserName;

                    dictPropObj.State = newState;

                    // setting the dictation type according to the dictation state
                    if (newState == enDictationState.TranscriptionInProgress)
                    {
                        dictPropObj.DictationType = DictationType.Transcribing;
                    }
                    else if (newState == enDictationState.DictationInProgress)
                    {
                        dictPropObj.DictationType = DictationType.Dictate;
                    }

                    dictPropObj.SetCustomProperty("LastModified", DateTime.Now);

                    if (bResetDictPos)
                    {
                        dictPropObj.DictationPosition = 0;
                        dictPropObj.TranscriptionPosition = 0;
                        dictPropObj.RecognitionPosition = 0;

                        // reset the correction position as well
                        dictPropObj.CorrectionPosition = 0;
                    }
                    if (sLastUserName != null)
                    {
                        dictPropObj.LastUserName = sLastUserName;
                    }
                    try
                    {
                        dictPropObj.SaveDictationProperties();
                    }
                    catch (Exception exc1)
                    {
                        Trace.LogError(exc1);
                        displayDictStateSettingIsDeniedDialog();
                    }
                }
                return decision;
            }

            /// <summary>
            /// Updates dictation properties from audio file
            /// </summary>
            /// <param name="sXMLFile">Full filespec of the XML info for the given audio file.</param>
            /// <param name="sAudioFile">Full filespec of the audio (recording) file.</param>
            /// <param name="bSetCreationTime">Sets creation time of audio file.</param>
            /// <param name="playRecResult"></param>
            internal static void updateXMLFromSoundFile(string sXMLFile, string sAudioFile, bool bSetCreationTime, PlayRecResult playRecResult)
            {
                Trace.LogEnter("WorkflowManager", "updateXMLFromSoundFile", "{0}, {1}, {2}", sXMLFile, sAudioFile, bSetCreationTime);
                Trace.Log("updateXMLFromSoundFile: update XML with new soundfile info");

                if (DirectoryHelper.CommonFastFileExists(sXMLFile))
                {
                    if (DirectoryHelper.isFileReadOnly(sXMLFile))
                    {
                        Trace.LogError("updateXMLFromSoundFile: Unable to update read-only file " + sXMLFile);
                    }
                    else
                    {
                        try
                        {
                            DictContWrapper.DictFileMan.UpdateDictationPropertiesWithSoundfileInformation(sXMLFile, sAudioFile, bSetCreationTime);
                        }
                        catch (Exception exc1)
                        {
                            Trace.LogError("updateXMLFromSoundFile: Unable to update from audio file " + sAudioFile);
                            Trace.LogError(exc1.Message);
                        }
                    }
                }
                else
                {
                    Trace.Log("updateXMLFromSoundFile: XML file doesn't exist");
                }

                // update the legacy headers of the audio file to refer to the updated xml file
                IDictationProperty dict = null;
                dict = DictContWrapper.getDictationPropertyObject(sAudioFile);
                if (dict != null)
                {
                    Trace.Log("updateXMLFromSoundFile: update the legacy headers with XML data");
                    if (bSetCreationTime)
                    {
                        DateTime creationDateTime = DateTime.Now;
                        try
                        {
                            creationDateTime = File.GetCreationTime(sAudioFile);
                        }
                        catch
                        {
                        }
                        dict.SetCustomProperty("CreationDateTime", creationDateTime);
                    }
                    if (playRecResult != null)
                    {
                        if (playRecResult.Recording)
                        {
                            dict.DictationPosition = playRecResult.FilePositionWhenStopped;
                        }
                        else
                        {
                            dict.TranscriptionPosition = playRecResult.FilePositionWhenStopped;
                        }
                    }
                    dict.SaveDictationProperties();
                    dict = null;
                }

                Trace.Log("updateXMLFromSoundFile END");
            }

            /// <summary>
            /// Generates a standard 3 character long padded counter string from the supplied integer value.
            /// </summary>
            /// <param name="iCounterValue">Counter.</param>
            /// <returns>Zero-padded counter string.</returns>
            internal static string generatePaddedCounterString(int iCounterValue)
            {
                Trace.LogEnter("WorkflowManager", "generatePaddedCounterString", "{0}", iCounterValue);
                return generatePaddedCounterString(3, iCounterValue);
            }

            /// <summary>
            /// Generates a N character long padded counter string from the given integer value.
            /// </summary>
            /// <param name="iCounterWidth">Desired width.</param>
            /// <param name="iCounterValue">Counter.</param>
            /// <returns>Zero-padded counter string.</returns>
            private static string generatePaddedCounterString(int iCounterWidth, int iCounterValue)
            {
                Trace.LogEnter("WorkflowManager", "generatePaddedCounterString", "{0}, {1}", iCounterWidth, iCounterValue);

                string sCounter = NumberHelper.intToInnerString(iCounterValue);
                return sCounter.PadLeft(Math.Max(sCounter.Length, iCounterWidth), '0');
            }

            /// <summary>
            /// Checks if the given dictation properties have its mandatory fields filled or not.
            /// </summary>
            /// <param name="dictPropObj">The dictation properties</param>
            /// <returns> true if not filled for the given dictation property down false</returns>
            internal static bool hasUnfilledMandatoryProperty(IDictationProperty dictPropObj)
            {
                Trace.LogEnter("WorkflowManager", "hasUnfilledMandatoryProperty");
                object objProperty = null;
                bool isUnfilled = false;

                foreach (IDictationPropertyInformation propInfo in DictContWrapper.AllDictPropInfos)
                {
                    if (propInfo.RequiredByAuthor && RoleInfo.IsAuthor ||
                        propInfo.RequiredByTranscriptionist && RoleInfo.IsTranscriptionist)
                    {
                        objProperty = null;
                        dictPropObj.GetCustomProperty(propInfo.PropertyIdentifier, true, ref objProperty);
                        if (propInfo.Type == enBasicTypes.MULTIENUM)
                        {
                            if (objProperty == null || objProperty as String == "")
                            {
                                isUnfilled = true;
                            }
                            else
                            {
                                int propertyVal = -1;
                                try
                                {
                                    propertyVal = (int)objProperty;
                                }
                                catch
                                {
                                }
                                if (propertyVal == 0)
                                {
                                    isUnfilled = true;
                                }
                            }
                        }
                        else
                        {
                            bool found = propInfo.Type != enBasicTypes.ENUM;
                            // Check if the value matches one of the enum values

                            if (!found)
                            {
                                int propertyVal = -1;
                                try
                                {
                                    propertyVal = Convert.ToInt32(objProperty);
                                }
                                catch
                                {
                                }
                                if (propertyVal != -1)
                                {
                                    foreach (IEnumDescription enumVal in propInfo.EnumValues)
                                    {
                                        if (enumVal.Value == propertyVal)
                                        {
                                            found = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (objProperty == null || objProperty as String == "" || !found)
                            {
                                isUnfilled = true;
                            }
                        }
                    }
                    if (isUnfilled)
                    {
                        break;
                    }
                }
                return isUnfilled;
            }

            /// <summary>
            /// Checks if the dictation property dialog window has to be displayed before setting a new state
            /// </summary>
            /// <param name="dictPropObj">Dictation properties.</param>
            /// <param name="bNew">Flag to check if the dictation is new.</param>
            /// <param name="bDictating"></param>
            /// <param name="nextDictState">Next dictation state</param>
            /// <returns>True if display the dictation properties dialog</returns> 
            internal static bool needToDisplayDictPropDlg(IDictationProperty dictPropObj, bool bNew, bool bDictating, enDictationState nextDictState)
            {
                Trace.LogEnter("WorkflowManager", "needToDisplayDictPropDlg", "{0}, {1}", bNew, bDictating);
                SettingID userSetID = null;
                bool bRetVal = false;
                if (bDictating)
                {
                    if (nextDictState == enDictationState.DictationInProgress)
                    {
                        userSetID = bNew ? SettingIDs.Dict_DispDictPropDialogBeforeNewDictAuth : SettingIDs.Dict_DispDictPropDialogBeforeEditDictAuth;
                    }
                    else if (nextDictState == enDictationState.DictationSuspended)
                    {
                        userSetID = SettingIDs.Dict_DispDictPropDialogWhenSuspendDictAuth;
                    }
                    else if (nextDictState == enDictationState.DictationFinished)
                    {
                        userSetID = SettingIDs.Dict_DispDictPropDialogWhenFinishDictAuth;
                    }
                    else if (dictPropObj.IsSrDictation && (nextDictState == enDictationState.TranscriptionFinished || nextDictState == enDictationState.SpeechRecognitionFinished))
                    {
                        userSetID = SettingIDs.Dict_DispDictPropDialogWhenFinishDictAuth;
                    }
                }
                else //tran
                {
                    if (nextDictState == enDictationState.TranscriptionInProgress || (dictPropObj.IsSrDictation && nextDictState == enDictationState.CorrectionInProgress))
                    {
                        userSetID = SettingIDs.Dict_DispDictPropDialogBeforeStartTran;
                    }
                    else if (nextDictState == enDictationState.TranscriptionSuspended || (dictPropObj.IsSrDictation && nextDictState == enDictationState.CorrectionSuspended))
                    {
                        userSetID = SettingIDs.Dict_DispDictPropDialogAtSuspendTran;
                    }
                    else if (nextDictState == enDictationState.TranscriptionFinished)
                    {
                        userSetID = SettingIDs.Dict_DispDictPropDialogAtFinishTran;
                    }
                }
                if (userSetID != null)
                {
                    BoolSettingItem boolSetItem = UserSettController.I.getBoolItem(userSetID);
                    if (boolSetItem != null)
                    {
                        bRetVal = boolSetItem.BoolValue;
                    }
                }
                if (!bRetVal && dictPropObj != null)
                {
                    bRetVal = hasUnfilledMandatoryProperty(dictPropObj);
                }
                return bRetVal;
            }

            /// <summary>
            /// Shows the dictation properties dialog box for the given file.
            /// </summary>
            /// <param name="sFile">The dictation file to edit</param>
            /// <param name="closeDialogEventHandler">The event handler to associate with the close dialog event (Is provided optionally)</param>
            internal static void displayDictPropDlg(string sFile, DictPropDialogButtonPressedEventHandler closeDialogEventHandler)
            {
                Trace.LogEnter("WorkflowManager", "displayDictPropDlg", "{0}", sFile);
                displayDictPropDlg(sFile, closeDialogEventHandler, false, null, false);
            }

            /// <summary>
            /// Shows the dictation properties dialog box for the given file.
            /// </summary>
            /// <param name="sFile">The dictation file to edit</param>
            /// <param name="closeDialogEventHandler">The event handler to associate with the close dialog event (Is provided optionally)</param>
            /// <param name="bShowWelcomeHelp">Flag to display the welcome help page or not</param>
            internal static void displayDictPropDlg(string sFile, DictPropDialogButtonPressedEventHandler closeDialogEventHandler, bool bShowWelcomeHelp)
            {
                Trace.LogEnter("WorkflowManager", "displayDictPropDlg", "{0}, {1}", sFile, bShowWelcomeHelp);
                displayDictPropDlg(sFile, closeDialogEventHandler, bShowWelcomeHelp, null, false);
            }

            /// <summary>
            /// Shows the dictation properties dialog box for the given file.
            /// </summary>
            /// <param name="sFile">The dictation file to edit</param>
            /// <param name="closeDialogEventHandler">The event handler to associate with the close dialog event (Is provided optionally)</param>
            /// <param name="bShowWelcomeHelp">Flag to display the welcome help page or not</param>
            /// <param name="sOKButtonCaption">The new caption of the OK button is one is provided</param>
            /// <param name="openFromSimplePlayer">This flag indicates if the dictation details are openned from simple player or not</param>
            internal static void displayDictPropDlg(string sFile, DictPropDialogButtonPressedEventHandler closeDialogEventHandler, bool bShowWelcomeHelp, string sOKButtonCaption, bool openFromSimplePlayer)
            {
                Trace.LogEnter("WorkflowManager", "displayDictPropDlg", "{0}, {1}, {2}", sFile, bShowWelcomeHelp, sOKButtonCaption);

                bool readOnly = isDictationReadOnly(sFile) || !DictContWrapper.isDictPropEditableByUser(sFile);
                //Gets the hidden Dictation Properties Info
                HiddenDictPropertiesInfo info = new HiddenDictPropertiesInfo(UserSettController.QuickAccess.Dict_HiddenDictPropIDs);
                if (info.HiddenPropertyIDs == null)
                {
                    info = LocalPreferencesManager.I.loadHiddenDictationPropertiesInfo(RoleInfo.UserRoleAsInt);
                }

                WebDriveUtility wdUtility = ObjectFactory.GetInstance<WebDriveUtility>(false);
                bool isWebDrive = wdUtility.IsWebDrivePath(sFile);

                bool isWebDriveFileToAccess = isWebDrive ? !openFromSimplePlayer : true;

                // here is the beginning of the dictation properties dialog box preparation
                DictContWrapper.DictPropUI.Role = RoleInfo.UserRole;
                DictContWrapper.DictPropUI.AllowedDictPropIDs = null;
                DictContWrapper.DictPropUI.ShowAsLocked = (isWebDrive) ? !isWebDriveFileToAccess : readOnly;
                DictContWrapper.DictPropUI.ShowAuthorAsLocked = UserSettController.QuickAccess.WL_ProhibitToModifyAllFile;
                DictContWrapper.DictPropUI.PrepareDialogBox(new string[] { sFile }, !info.HiddenPropertyIDs.Contains("MainDocumentFileName"), isWebDriveFileToAccess);
                if (info != null)
                {
                    DictContWrapper.DictPropUI.HiddenPropertyIDs = info.HiddenPropertyIDs;
                }

                info = new HiddenDictPropertiesInfo(UserSettController.QuickAccess.Dict_DictPropsOrder);
                if (info != null && info.HiddenPropertyIDs != null)
                {
                    DictContWrapper.DictPropUI.PropertiesOrder = info.HiddenPropertyIDs;
                }


                if (closeDialogEventHandler != null)
                    DictContWrapper.DictPropUI.CloseDialogBox += closeDialogEventHandler.Invoke;
                DictContWrapper.DictPropUI.EditDictationPropertiesVisibilityAndOrder +=
                    ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationPropertiesVisibilityAndOrder;

                try
                {
                    if (sOKButtonCaption != null)
                        DictContWrapper.DictPropUI.OKButtonCaption = sOKButtonCaption;
                    DictContWrapper.DictPropUI.ShowWelcomeHelp = bShowWelcomeHelp;
                    DictContWrapper.DictPropUI.ShowDialogBox(FormManager.I.TopMostForm,
                                                             UserSettController.QuickAccess.PR_PlayerAlwaysOnTop);
                }
                finally
                {
                    if (closeDialogEventHandler != null)
                        try
                        {
                            DictContWrapper.DictPropUI.CloseDialogBox -= closeDialogEventHandler.Invoke;
                        }
                        catch { }
                    try
                    {
                        DictContWrapper.DictPropUI.EditDictationPropertiesVisibilityAndOrder -=
                            ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationPropertiesVisibilityAndOrder;
                    }
                    catch { }
                }
                // here is the end of dictation properties dialog box preparation
            }


            /// <summary>
            /// Creates a dialog to show a message to the user that the temporary directory is unavailable.
            /// </summary>
            /// <param name="sTempFolder">The temp folder path</param>
            internal static void displayTempFolderNotAvailableError(string sTempFolder)
            {
                Trace.LogEnter("WorkflowManager", "displayTempFolderNotAvailableError", "{0}", sTempFolder);
                MessageBox.Show(FormManager.I.TopMostForm,
                                string.Format(WLStrings.MESSAGE_ERROR_TEMP_FOLDER_X_UNAVAILABLE_FOR_NEW_DICTATION, sTempFolder),
                                SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
            }

            /// <summary>
            /// Displays a cancel confirmation dialog to the user.
            /// </summary>
            /// <param name="closeTitle">true to have the "close" message; false otherwise.</param>
            /// <returns> true if the user wants to cancel dictation down false</returns>
            internal static int DisplayCancelConfirmationDialog(bool closeTitle)
            {
                Trace.LogEnter("WorkflowManager", "DisplayCancelConfirmationDialog", "{0}", closeTitle);
                return DisplayCancelConfirmationDialog(closeTitle, false);
            }

            /// <summary>
            /// Displays a cancel confirmation dialog to the user.
            /// </summary>
            /// <param name="closeTitle">true to have the "close" message; false otherwise.</param>
            /// <param name="isOnline"></param>
            /// <returns> true if the user wants to cancel dictation down false</returns>
            internal static int DisplayCancelConfirmationDialog(bool closeTitle, bool isOnline)
            {
                Trace.LogEnter("WorkflowManager", "DisplayCancelConfirmationDialog", "{0}, {1}", closeTitle, isOnline);
                string sMsgTitle = closeTitle ? WLStrings.MESSAGE_TITLE_CLOSE_PLAYER_RECORDER_IN_WORKFLOW : WLStrings.MESSAGE_TITLE_CANCEL_PLAYER_RECORDER_IN_WORKFLOW;
                bool isAuthor = AppType.I.IsAuthor;
                using (var dlg = new global::SpeechExec.Core.UI.WinForms.Forms.FrmTaskDialog())
                {
                    dlg.Title = sMsgTitle;
                    dlg.Message = isAuthor ? WLStrings.MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_AUTHOR : WLStrings.MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_TRAN;
                    dlg.Icon = SystemIcons.Question;
                    dlg.SetButtonOptions(0, WLStrings.MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_YES_TITLE,
                         isAuthor ? WLStrings.MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_YES_DESC_AUTHOR : WLStrings.MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_YES_DESC_TRAN, 6, null);
                    dlg.SetButtonOptions(1, isAuthor ? WLStrings.MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_NO_TITLE_AUTHOR : WLStrings.MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_NO_TITLE_TRAN,
                         WLStrings.MESSAGE_CONFIRM_CANCEL_PLAYER_RECORDER_ADVANCED_NO_DESC, 7, null);
                    //stop the player/recorder and wait before(!) displaying the dialog box.
                    //for the users it looks much better.
                    PlayRecController.I.stop();
                    dlg.UseF1Help = false;
                    return dlg.ShowDialog(FormManager.I.TopMostForm);


                }
            }

            /// <summary>
            /// Displays the finish confirmation dialog.
            /// </summary>
            /// <param name="e">Recorder cancel event argument.</param>
            /// <param name="transcriptionServicesEnabled">Flag to display if the transcription services are enabled</param>
            /// <param name="voiceRecognitionEnabled">Flag to indicate if the voice recognition is enabled or not</param>
            /// <param name="sendToOfflineSREnabled"></param>
            /// <returns>Always false.</returns>
            internal static bool DisplayFinishConfirmationDialog(PlayRecCancelEventArgs e, bool transcriptionServicesEnabled = true, bool voiceRecognitionEnabled = true, bool sendToOfflineSREnabled = true)
            {
                Trace.LogEnter("WorkflowManager", "DisplayFinishConfirmationDialog",
                               "transcriptionServicesEnabled = {0}, sendToOfflineSREnabled = {1}", transcriptionServicesEnabled, sendToOfflineSREnabled);
                return false;
            }

            /// <summary>
            /// Shows up an informative dialog to the user about the denial of setting a dictation to a certain state.
            /// </summary>
            /// <returns>Normal dialog return value.</returns>
            private static DialogResult displayDictStateSettingIsDeniedDialog()
            {
                Trace.LogEnter("WorkflowManager", "displayDictStateSettingIsDeniedDialog");
                return FormManager.MsgBox(WLStrings.MESSAGE_ERROR_CANT_SET_DICT_STATE_ACCESS_DENIED, SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            /// <summary>
            /// Sends an email notification after the completion of the dictation if the user is a transcriptionist.
            /// </summary>
            /// <param name="sDictationFile">The dictation file</param>
            /// <param name="sendingState">The state</param>
            private static void sendMailNotifIfConfigured(string sDictationFile, enNotificationStates sendingState)
            {
                Trace.LogEnter("WorkflowManager", "sendMailNotifIfConfigured", "{0}", sDictationFile);
                try
                {
                    if (RoleInfo.IsTranscriptionist)
                        sendTranMailNotifIfConfigured(sDictationFile, sendingState);
                }
                catch (Exception exc)
                {
                    ErrorHelper.ShowErrorMessage(exc);
                }
            }

            /// <summary>
            /// Sends an email notification to the related autor after the completion of the dictation
            /// if it is configured.
            /// </summary>
            /// <param name="sDictationFile">Dictation file.</param>
            /// <param name="sendingState">The state.</param>
            private static void sendTranMailNotifIfConfigured(string sDictationFile, enNotificationStates sendingState)
            {
                Trace.LogEnter("WorkflowManager", "sendTranMailNotifIfConfigured", "{0}", sDictationFile);
                if ((DeliveryController.IsAnyEmailAvailable == false) &&
                    (UserSettController.QuickAccess.Del_EmailUseQuickSend == false))
                    return; // in this situation there is nothing to send

                IDictationProperty dictPropObj = DictContWrapper.getDictationPropertyObject(sDictationFile);
                if (dictPropObj == null)
                {
                    return;
                }
                if (!isNotificationRequested(dictPropObj, sendingState))
                {
                    return;
                }

                // save the dictation properties before sending
                dictPropObj.SaveDictationProperties();

                DictFiles dictFiles = new DictFiles(sDictationFile);
                bool bAttachments = dictPropObj.AskForNotificationAttachments && sendingState == enNotificationStates.WorkDone;
                string sDictAttach = dictFiles.OrigXmlFileSpec.Replace(".xml.xml", ".xml");
                DeliveryController.I.manualEMailTranscriptionistNotificationsIfConfigured(sDictAttach, dictPropObj.NotificationReplyToAddresses, bAttachments);
            }

            /// <summary>
            /// Checks if the notification is requested or not.
            /// </summary>
            /// <param name="dict">The Dictation properties</param>
            /// <param name="sendingState">Sending state</param>
            /// <returns> true if requested down false</returns>
            private static bool isNotificationRequested(IDictationProperty dict, enNotificationStates sendingState)
            {
                Trace.LogEnter("WorkflowManager", "isNotificationRequested");
                if (dict.SendNotifications == null || dict.SendNotifications.Length == 0)
                {
                    return false;
                }
                for (int i = 0; i < dict.SendNotifications.Length; i++)
                {
                    if (dict.SendNotifications[i] == (int)sendingState)
                    {
                        return true;
                    }
                }
                return false;
            }

            internal static void HideWL()
            {
                Trace.LogEnter("WorkflowManager", "HideWL");
                WorklistMainClass.I.NormalMainForm.minimizeApplicationToTray();
            }
            internal static void ShowWL()
            {
                Trace.LogEnter("WorkflowManager", "ShowWL");
                WorklistMainClass.I.NormalMainForm.activateWindow();
            }
            #region "New DictationPropertyUI in Controlwindow"

            /// <summary>
            /// Save the custom dictation properties to the dictation.
            /// </summary>
            /// <param name="prop">Dictation properties as IDictationProperty</param>
            /// <param name="dictPropsVM">View Model</param>
            /// <param name="displayedProperties">names of the properties</param>
            public static void SaveCustomDictationProperties(IDictationProperty prop, DictationPropertiesVM dictPropsVM, string[] displayedProperties)
            {
                Trace.LogEnter("WorkflowManager", "SaveCustomDictationProperties");
                if (dictPropsVM != null && displayedProperties != null)
                {
                    foreach (var property in dictPropsVM.GetEnabledPropertyValues(displayedProperties))
                    {//dictionary key is the PropertyIdentifier, the dictionary value is the value
                        if (string.Compare(property.Key, "Priority", true) != 0) //skip writing the priority value into the dictation file
                        {
                            prop.SetCustomProperty(property.Key, property.Value);
                            if (UserCustomStringsController.I.Enabled && !string.IsNullOrEmpty(property.Value as string))
                            {
                                var customProperty = DictContWrapper.getDictationPropertyInfoObject(property.Key);
                                if (customProperty.Type == enBasicTypes.STRING && customProperty.StringSimpleEdit == enStringEditTypes.SET_OF_STRINGS
                                    && !customProperty.EnumValues.Any(e => e.Identifier == property.Value as string)
                                    && !UserCustomStringsController.I.GetCustomStringsByPropertyID(property.Key).Contains(property.Value))
                                {
                                    UserCustomStringsController.I.CustomStringProperties.Add(property.Key, property.Value as string);
                                }

                            }
                        }
                    }
                    prop.SaveDictationProperties();
                }
            }

            /// <summary>
            /// Update the dictation properties in controlwindow properties view
            /// if the selected dictation has changed or a new dictation is start to record
            /// </summary>
            /// <param name="dictPropsVM">View Model of Dictation Properties UI</param>
            /// <param name="displayedProperties">names of the properties</param>
            /// <param name="dictPropXMLFile">dictation</param>
            public static void UpdateDictProps(DictationPropertiesVM dictPropsVM, string[] displayedProperties, string dictPropXMLFile)
            {
                Trace.LogEnter("WorkflowManager", "UpdateDictProps", "{0}", dictPropXMLFile);
                IDictationProperty prop = DictContWrapper.getDictationPropertyObject(dictPropXMLFile);
                Dictionary<string, object> dictProps = new Dictionary<string, object>();
                foreach (var item in dictPropsVM.GetEnabledPropertyValues(displayedProperties).Keys)
                {
                    object temp = null;
                    prop.GetCustomProperty(item, ref temp);
                    dictProps.Add(item, temp);
                }
                dictPropsVM.UpdateProperties(dictProps);
            }
            #endregion

            internal static void CheckDictationIdentifier(IDictationProperty dictProp)
            {
                Trace.LogEnter("WorkflowManager", "CheckDictationIdentifier");

                if (dictProp.DictationId == null || dictProp.DictationId == "")
                {
                    dictProp.DictationId = Guid.NewGuid().ToString();
                }
            }

            internal static void UploadDictationToWebDrive(object threadParam)
            {
                Trace.LogEnter("WorkflowManager", "UploadDictationToWebDrive");
                var tp = (RecordOrTranscribeDictationThreadParam)threadParam;

                try
                {
                    tp.ProgressForm.Begin();

                    var webDriveDictationRecorderOrTrancriptionWindowView = new WebDrive.Views.RecordOrTranscribeDictationView(tp.ProgressForm);
                    var cloudSrvDictationRecorderVM = new SpExec.WebDrive.Client.ViewModels.SingleDictationOperations.RecordOrTranscribeDictationVM(webDriveDictationRecorderOrTrancriptionWindowView);

                    webDriveDictationRecorderOrTrancriptionWindowView.InterruptBackgroundSynchronizationAndWaitForExitIfRunning();

                    bool boolExecutionResult;

                    switch (tp.OperationType)
                    {
                    case RecordOrTranscribeDictationType.SynchronizeSource:
                        boolExecutionResult = cloudSrvDictationRecorderVM.SynchronizeSourceDictation(tp.DictationFileSpec);
                        tp.SimplePlayerRequested = webDriveDictationRecorderOrTrancriptionWindowView.SimplePlayerRequested;
                        break;

                    case RecordOrTranscribeDictationType.CheckOut:
                        boolExecutionResult = cloudSrvDictationRecorderVM.CheckOut(tp.DictationFileSpec);
                        tp.IsCheckOutStopped = webDriveDictationRecorderOrTrancriptionWindowView.IsCheckOutStopped;
                        break;

                    case RecordOrTranscribeDictationType.FinishOrSuspend:
                        boolExecutionResult = cloudSrvDictationRecorderVM.FinishOrSuspend(tp.DictationFileSpec);
                        break;

                    case RecordOrTranscribeDictationType.FinishOrSuspendWithNewName:
                        boolExecutionResult = cloudSrvDictationRecorderVM.FinishOrSuspendWithNewName(tp.DictationFileSpec, tp.NewDictationFileSpec);
                        break;

                    case RecordOrTranscribeDictationType.Delete:
                        boolExecutionResult = cloudSrvDictationRecorderVM.Delete(tp.DictationFileSpec);
                        break;

                    case RecordOrTranscribeDictationType.Cancel:
                        boolExecutionResult = cloudSrvDictationRecorderVM.Cancel(tp.DictationFileSpec);
                        break;

                    default:
                        boolExecutionResult = false;
                        break;
                    }

                    if (!String.IsNullOrEmpty(webDriveDictationRecorderOrTrancriptionWindowView.DictationFileSpec))
                        tp.DictationFileSpec = webDriveDictationRecorderOrTrancriptionWindowView.DictationFileSpec;

                    if (!boolExecutionResult)
                        tp.IsAborted = true;
                }
                finally
                {
                    tp.ProgressForm.End();
                }
            }


            /// <summary>
            /// Returns if two audio have the same format
            /// </summary>
            /// <param name="wavFormatInfo">Defines the format of waveform-audio data, Target audio.</param>
            /// <param name="audioInfo">The current audio info to be compared</param>
            /// <returns>true if both are audio are same</returns>
            static private bool IsAudioFormatSame(WAVEFORMATEX wavFormatInfo, IDictationFileAudioInformation audioInfo)
            {
                Trace.LogEnter("WorkflowManager", "IsAudioFormatSame");

                if (audioInfo.FormatTag == wavFormatInfo.wFormatTag &&
                    audioInfo.Channels == wavFormatInfo.nChannels &&
                    audioInfo.SamplesPerSec == wavFormatInfo.nSamplesPerSec &&
                    audioInfo.AvgBytesPerSec == wavFormatInfo.nAvgBytesPerSec &&
                    audioInfo.BlockAlign == wavFormatInfo.nBlockAlign &&
                    audioInfo.BitsPerSample == wavFormatInfo.wBitsPerSample &&
                    audioInfo.Size == wavFormatInfo.extraInfoSize)
                    return true;

                return false;
            }

            /// <summary>
            /// Converts the dictation to the given format
            /// </summary>
            /// <param name="targetFormat">Defines the format of waveform-audio data, Target audio.</param>
            /// <param name="origWorkingFiles">the path and name of the of a temporary source document.</param>
            /// <param name="ignoreDssProModeCheckForConversion">ignore the check for DSS Pro Team edition template mode</param>
            /// <param name="webDriveSyncMode"></param>
            /// <returns>true if the conversion to the given forma was successful</returns>
            internal static bool convertExistingDictation(WAVEFORMATEX targetFormat, ref DictFiles origWorkingFiles, bool ignoreDssProModeCheckForConversion = false, enWebDriveSynchronizationMode webDriveSyncMode = enWebDriveSynchronizationMode.Off)
            {
                Trace.LogEnter("WorkflowManager", "convertExistingDictation", "{0}", ignoreDssProModeCheckForConversion);

                try
                {
                    //Check whether the audio is changed or not
                    //If same then return
                    IDictationFileAudioInformation audioInfo = DictContWrapper.getDictationAudioInfoObject(origWorkingFiles.OrigDictFileSpec);
                    if (IsAudioFormatSame(targetFormat, audioInfo))
                        return true;

                    NameValueCollection convertedFiles = ConvertHelper.convertDictations(new string[] { origWorkingFiles.OrigDictFileSpec },
                                                                                /*sourceIsTempDir =*/true,
                                                                                /*changeIndex =*/true,
                                                                                targetFormat,
                                                                                ignoreDssProModeCheckForConversion,
                                                                                webDriveSyncMode);

                    if (convertedFiles != null && convertedFiles.Count != 0 &&
                        convertedFiles[0].ToLower() != origWorkingFiles.OrigDictFileSpec)
                        origWorkingFiles = new DictFiles(convertedFiles[0].ToLower());
                }
                catch (Exception exc)
                {
                    Trace.PublishException(exc);
                    FormManager.MsgBox(WLStrings.MESSAGE_ERROR_WHEN_CONVERTING_DICT,
                       SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE,
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Starts external transcription application.
            /// </summary>
            /// <param name="dictProp">Dictation property</param>
            private static void startExternalTranscriptionApplication(IDictationProperty dictProp)
            {
                Trace.LogEnter("WorkflowManager", "startExternalTranscriptionApplication");
                if (UserSettController.I.getBoolItem(SettingIDs.Dict_ExternalApp1StartWhenTranscriptionStarts).BoolValue)
                {
                    string filename = ((UserSettController.I.getStringItem(SettingIDs.Dict_ExternalApp1FileSpec)).Value).Trim();
                    string cmdLine = ((UserSettController.I.getStringItem(SettingIDs.Dict_ExternalApp1CommandLine)).Value);

                    Match match = Regex.Match(cmdLine, "%([A-Za-z0-9\\<\\>]+)%", RegexOptions.IgnoreCase);
                    Dictionary<string, string> replaceValues = new Dictionary<string, string>();
                    object _value = null;

                    for (; match.Success; match = match.NextMatch())
                    {

                        if (!replaceValues.ContainsKey(match.Groups[0].Value))
                        {
                            var dictPropInfo = DictContWrapper.getDictationPropertyInfoObject(match.Groups[0].Value.Trim('%'));
                            if (dictPropInfo != null && !NotSupportedDictPropsForCommandLine.Contains(dictPropInfo.PropertyIdentifier))
                            {
                                if (dictPropInfo.Type == enBasicTypes.STRING || dictPropInfo.Type == enBasicTypes.INTEGER)
                                {
                                    try
                                    {
                                        dictProp.GetCustomProperty(dictPropInfo.PropertyIdentifier, ref _value);
                                        replaceValues[match.Groups[0].Value] = _value == null ? string.Empty : _value.ToString().Replace("\"", "\"\"");
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    replaceValues.Keys.ForEach(id => cmdLine = cmdLine.Replace(id, replaceValues[id]));
                    FunctionalityManagement.FunctionalityHandlers.startExternalApplication(filename, cmdLine);
                }
            }

            /// <summary>
            /// Opens a Dragon dictation in the online recognition window (WorkflowAction.OnlineRecognizer): the engine starts with
            /// the user's Dragon profile and opens the dictation, the window opens its document (the attached main document, else
            /// the .rtf beside it). A finished dictation's document is exported as chosen and the dictation becomes speech
            /// recognition finished; a suspended one dictation suspended; a cancelled one keeps its state. Read-only opens the
            /// simple window and changes nothing.
            /// </summary>
            internal static void openOnlineRecognizer(string dictFileSpec, bool isReadOnly)
            {
                Trace.LogEnter("WorkflowManager", "openOnlineRecognizer", "{0}, {1}", dictFileSpec, isReadOnly);
                IDictationProperty dictProp = DictContWrapper.getDictationPropertyObject(dictFileSpec);
                string documentPath = getRecognizedDocumentPath(dictFileSpec, dictProp);
                UserSettingQuickAccessClass settings = UserSettController.QuickAccess;
                try
                {
                    OnlineRecognizerModel.I.UsedDragonProfile = new DragonProfile(settings.SR_DragonUserName, settings.SR_DragonTopic,
                        settings.SR_DragonSpeaker, settings.SR_DragonOfflineSpeaker, settings.SR_DragonRoamingDirectory);
                    if (!OnlineRecognizerModel.I.IsInitialized)
                        OnlineRecognizerModel.I.Initialize();
                    if (OnlineRecognizerModel.I.IsUsedDragonProfileChanged)
                        OnlineRecognizerModel.I.OpenUser();
                    OnlineRecognizerModel.I.OpenDictation(dictFileSpec);
                }
                catch (SpeechExecLocalizedException ex)
                {
                    ErrorHelper.ShowErrorMessage(ex);
                    return;
                }

                enDictationState oldState = dictProp.State;
                if (!isReadOnly)
                    setDictationState(dictFileSpec, enDictationState.DictationInProgress, settings.Rules_ActiveAuthorProfileName, false);
                using (var frmRecognition = new FrmRecognition(SingletonManager.DragonWrapper.GetCurrentSpeakerCulture().TwoLetterISOLanguageName))
                {
                    frmRecognition.OnlineViewModel.IsReadOnly = isReadOnly;
                    frmRecognition.InitializeUI(isReadOnly);
                    frmRecognition.SetFormTitle(dictFileSpec, documentPath);
                    frmRecognition.SetAuthorText(settings.SR_DragonUserName);
                    frmRecognition.ApplyHotkeys(UserSettController.I.getAllHotkeyItems());
                    frmRecognition.ExportOption = (SRFinishExportMode)UserSettController.I.getIntItem(SettingIDs.SR_DictFinishOptions).IntValue;
                    frmRecognition.OnlineViewModel.RecognitionControl.OpenRtf(documentPath);
                    frmRecognition.OnlineViewModel.RecognitionControl.TrySetStartPosition();
                    frmRecognition.ShowDialog(WorklistMainClass.I.MainForm);
                    if (isReadOnly)
                        return;

                    enDictationState newState = stateAfterWindow(frmRecognition.FinishReason, oldState, enDictationState.SpeechRecognitionFinished,
                        enDictationState.DictationSuspended, () => exportRecognizedDocument(frmRecognition.ExportOption, frmRecognition.DoNotShowExportOptionAgain,
                            frmRecognition.RTF, frmRecognition.PlainText, frmRecognition.ExportPath, documentPath));
                    setDictationState(dictFileSpec, newState, settings.Rules_ActiveAuthorProfileName, false);
                }
            }

            /// <summary>The dictation's state after the recognition or correction window: finished (its document exported first),
            /// suspended, or as it was when the window was cancelled.</summary>
            private static enDictationState stateAfterWindow(FormFinishReason reason, enDictationState oldState, enDictationState finished,
                enDictationState suspended, Action exportDocument)
            {
                if (reason == FormFinishReason.Finish)
                {
                    exportDocument();
                    return finished;
                }
                return reason == FormFinishReason.Suspend ? suspended : oldState;
            }

            /// <summary>The recognized document of a dictation: the attached main document, else the .rtf beside it.</summary>
            private static string getRecognizedDocumentPath(string dictFileSpec, IDictationProperty dictProp)
            {
                return string.IsNullOrEmpty(dictProp.MainDocumentFileName)
                    ? Path.ChangeExtension(dictFileSpec, ".rtf")
                    : Path.Combine(Path.GetDirectoryName(dictFileSpec), dictProp.MainDocumentFileName);
            }

            /// <summary>The finished recognition's (or correction's) document goes to the clipboard (rich and plain text) or into an
            /// .rtf or .doc file (the one chosen in the finish dialog, else the document's name with that extension). A choice
            /// not to be asked again is kept in SR_DICT_FINISH_OPTIONS.</summary>
            private static void exportRecognizedDocument(SRFinishExportMode exportOption, bool doNotAskAgain, string rtf, string plainText, string exportPath, string documentPath)
            {
                Trace.LogEnter("WorkflowManager", "exportRecognizedDocument", "{0}", exportOption);
                if (doNotAskAgain)
                    UserSettController.I.setIntItemValue(SettingIDs.SR_DictFinishOptions, (int)exportOption, false);
                switch (exportOption)
                {
                    case SRFinishExportMode.Clipboard:
                        var data = new DataObject();
                        data.SetText(rtf, TextDataFormat.Rtf);
                        data.SetText(plainText, TextDataFormat.UnicodeText);
                        Clipboard.SetDataObject(data, true);
                        break;
                    case SRFinishExportMode.RtfFile:
                    case SRFinishExportMode.DocFile:
                        string extension = exportOption == SRFinishExportMode.RtfFile ? ".rtf" : ".doc";
                        File.WriteAllText(string.IsNullOrEmpty(exportPath) ? Path.ChangeExtension(documentPath, extension) : exportPath, rtf);
                        break;
                }
            }

            /// <summary>
            /// Opens a recognized dictation in the correction window (WorkflowAction.CorrectionWindow): its sound plays through the
            /// audio engine while its recognized document is corrected, the document's position bookmarks tying the words to the
            /// sound. A finished correction's document is exported as chosen and the dictation becomes transcription finished, a
            /// suspended one correction suspended; a cancelled one keeps its state. Read-only plays the document and changes
            /// nothing.
            /// </summary>
            internal static void openCorrectionWindow(string dictFileSpec, bool isReadOnly)
            {
                Trace.LogEnter("WorkflowManager", "openCorrectionWindow", "{0}, {1}", dictFileSpec, isReadOnly);
                IDictationProperty dictProp = DictContWrapper.getDictationPropertyObject(dictFileSpec);
                string documentPath = getRecognizedDocumentPath(dictFileSpec, dictProp);
                UserSettingQuickAccessClass settings = UserSettController.QuickAccess;
                enDictationState oldState = dictProp.State;
                RecognitionHelper.Initialize(new global::Zentevik.GALNENIA.SpeechExec.AudioManager.AudioManager());
                try
                {
                    using (var frmCorrection = new FrmCorrection())
                    {
                        CorrectionViewModel correction = frmCorrection.CorrectionViewModel;
                        TextManager.I.Initialize(frmCorrection.CorrectionControl);
                        // The word at the play position is highlighted while the sound plays.
                        PlayManager.I.CorrectionEnableHighlight = true;
                        _displayedProperties = UserSettController.I.getStringItem(SettingIDs.PR_UserLabelIDs).Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        _dictPropsVM = new DictationPropertiesVM(() => { });
                        foreach (var property in DictContWrapper.GetProperties(dictProp, _displayedProperties))
                            _dictPropsVM.AddProperty(property);
                        correction.DictationPropertiesVM = _dictPropsVM;
                        correction.HasDisplayedDictationProperties = _dictPropsVM.Properties.Count > 0;
                        correction.IsDictationPropertiesPanelVisible = correction.HasDisplayedDictationProperties && settings.PR_UserLabelsEnabled;
                        frmCorrection.IsReadOnly = isReadOnly;
                        frmCorrection.SetFormTitle(dictFileSpec, documentPath);
                        frmCorrection.CorrectionControl.ApplyHotkeys(UserSettController.I.getAllHotkeyItems());
                        frmCorrection.ExportOption = (SRFinishExportMode)settings.SR_DictFinishOptions;
                        frmCorrection.ExportPath = Path.GetDirectoryName(documentPath);
                        CorrectionSpeechMikeHelper.I.Initialize(correction, UserSettController.I.getAllHotkeyItems(), PlayRecController.I?.Dictation);
                        try
                        {
                            correction.Open(dictFileSpec, documentPath);
                        }
                        catch (Exception ex)
                        {
                            ErrorHelper.ShowErrorMessage(ex);
                            return;
                        }

                        if (!isReadOnly)
                            setDictationState(dictFileSpec, enDictationState.CorrectionInProgress, settings.Rules_ActiveAuthorProfileName, false);
                        frmCorrection.ShowDialog(WorklistMainClass.I.MainForm);
                        correction.Close();
                        if (isReadOnly)
                            return;

                        enDictationState newState = stateAfterWindow(frmCorrection.FinishReason, oldState, enDictationState.TranscriptionFinished,
                            enDictationState.CorrectionSuspended, () => exportRecognizedDocument(frmCorrection.ExportOption, frmCorrection.DoNotShowExportOptionAgain,
                                frmCorrection.RTF, frmCorrection.PlainText, frmCorrection.ExportPath, documentPath));
                        if (newState != oldState)
                            SaveCustomDictationProperties(dictProp, _dictPropsVM, _displayedProperties);
                        setDictationState(dictFileSpec, newState, settings.Rules_ActiveAuthorProfileName, false);
                    }
                }
                finally
                {
                    CorrectionSpeechMikeHelper.I.Deinitialize();
                    TextManager.I.DeInitialize();
                    PlayManager.I.DeInitialize();
                }
            }

            /// <summary>
            /// Wrapper for the original and temporary file names and paths of a (recording) file.
            /// </summary>
            public struct DictFiles
            {
                private string m_OrigDictFileSpec;                  //original filespec in lower case
                private string m_OrigDictFileSpecCaseSensitive;     //original filespec with original case sensitivity

                private string m_OrigDictFileName;                  //filename without path and extension
                private string m_OrigDictFileNameWithExtension;     //filename with extensions but without path
                private string m_OrigDictFileFullPath;              //pathname
                private string m_OrigDictFileExtension;             //extension
                private string m_OrigXmlFileSpec;                   //xml extension
                private string m_OrigSpecInstrFileSpec;             //special instruction file spec
                private string m_TmpDictFileSpec;                   //temp file in lower case
                private string m_TmpDictFileSpecCaseSensitive;      //temp filename with original case sensitivity
                private string m_TmpDictFileFullPath;               //temp file path
                private string m_TmpXmlFileSpec;                    //temp xml extension
                /// <summary>
                /// Wrapper for the full file name and path of a (recording) file without a temporary folder.
                /// </summary>
                /// <param name="origDictFileSpec">the path and name of the of the source of the operation.</param>
                public DictFiles(string origDictFileSpec) : this(origDictFileSpec, "")
                {
                    Trace.LogEnter("SetDictationStateReturnValue", "DictFiles", "{0}", origDictFileSpec);
                }

                /// <summary>
                /// Wrapper for the full file name and path of a (recording) file (original (source) and temporary
                /// (destination)) used in the recording process.
                /// </summary>
                /// <param name="origDictFileSpec">the path and name of the of the source of the operation.</param>
                /// <param name="sTempFolder">the destination temporary folder.</param>
                internal DictFiles(string origDictFileSpec, string sTempFolder)
                {
                    Trace.LogEnter("SetDictationStateReturnValue", "DictFiles", "{0}, {1}",origDictFileSpec, sTempFolder);

                    m_OrigDictFileName = m_OrigDictFileFullPath = m_OrigDictFileExtension = m_OrigXmlFileSpec = m_OrigSpecInstrFileSpec = m_OrigDictFileNameWithExtension = "";
                    m_TmpDictFileSpec = m_TmpDictFileSpecCaseSensitive = m_TmpDictFileFullPath = m_TmpXmlFileSpec = "";
                    m_OrigDictFileSpecCaseSensitive = origDictFileSpec.Trim();
                    m_OrigDictFileSpec = m_OrigDictFileSpecCaseSensitive.ToLower();

                    if (m_OrigDictFileSpec == "")
                        return;

                    m_OrigDictFileName = DirectoryHelper.getFileNameWithoutExtension(m_OrigDictFileSpecCaseSensitive); //filename without extension
                    m_OrigDictFileFullPath = DirectoryHelper.getDirectory(m_OrigDictFileSpecCaseSensitive, true); //pathname
                    m_OrigDictFileExtension = DirectoryHelper.getFileExtension(m_OrigDictFileSpecCaseSensitive, true); //extension
                    m_OrigDictFileNameWithExtension = DirectoryHelper.getFileName(m_OrigDictFileSpecCaseSensitive, true); //filename without path
                    m_OrigSpecInstrFileSpec = m_OrigDictFileFullPath + m_OrigDictFileName + "i" + m_OrigDictFileExtension;
                    m_OrigXmlFileSpec = m_OrigDictFileSpecCaseSensitive + ".xml";

                    if (sTempFolder != null && sTempFolder != "")
                    {
                        sTempFolder = DirectoryHelper.addMissingBackslash(sTempFolder);
                        m_TmpDictFileFullPath = sTempFolder.ToLower();
                        m_TmpDictFileSpecCaseSensitive = sTempFolder + m_OrigDictFileNameWithExtension;
                        m_TmpDictFileSpec = m_TmpDictFileSpecCaseSensitive.ToLower();
                        m_TmpXmlFileSpec = m_TmpDictFileSpec + ".xml";
                    }
                }

                /// <summary>
                /// Full dicatation filename (including path) in lower case
                /// </summary>
                public string OrigDictFileSpec
                {
                    get
                    {
                        return m_OrigDictFileSpec;
                    }
                    set
                    {
                        m_OrigDictFileSpec = value.Trim().ToLower();
                        m_OrigDictFileSpecCaseSensitive = value.Trim();
                    }
                }

                /// <summary>
                /// Full dicatation filename (including path) in original case
                /// </summary>
                public string OrigDictFileSpecCaseSensitive
                {
                    get
                    {
                        return m_OrigDictFileSpecCaseSensitive;
                    }
                }


                /// <summary>
                /// Dictation file name without extension as written (in lower case when set)
                /// </summary>
                internal string OrigDictFileName
                {
                    get
                    {
                        return m_OrigDictFileName;
                    }
                    set
                    {
                        m_OrigDictFileName = value.Trim().ToLower();
                    }
                }

                /// <summary>
                /// Dictation file name with extension without path as written (in lower case when set)
                /// </summary>
                internal string OrigDictFileNameWithExtension
                {
                    get
                    {
                        return m_OrigDictFileNameWithExtension;
                    }
                    set
                    {
                        m_OrigDictFileNameWithExtension = value.Trim().ToLower();
                    }
                }

                /// <summary>
                /// Dictation path as written (in lower case when set)
                /// </summary>
                internal string OrigDictFileFullPath
                {
                    get
                    {
                        return m_OrigDictFileFullPath;
                    }
                    set
                    {
                        m_OrigDictFileFullPath = value.Trim().ToLower();
                    }
                }

                /// <summary>
                /// Dictation extension as written (in lower case when set)
                /// </summary>
                internal string OrigDictFileExtension
                {
                    get
                    {
                        return m_OrigDictFileExtension;
                    }
                    set
                    {
                        m_OrigDictFileExtension = value.Trim().ToLower();
                    }
                }

                /// <summary>
                /// Dictation xml filename as written (in lower case when set)
                /// </summary>
                internal string OrigXmlFileSpec
                {
                    get
                    {
                        return m_OrigXmlFileSpec;
                    }
                    set
                    {
                        m_OrigXmlFileSpec = value.Trim().ToLower();
                    }
                }


                /// <summary>
                /// Special instruction file spec as written (in lower case when set)
                /// </summary>
                internal string OrigSpecInstrFileSpec
                {
                    get
                    {
                        return m_OrigSpecInstrFileSpec;
                    }
                    set
                    {
                        m_OrigSpecInstrFileSpec = value.Trim().ToLower();
                    }
                }

                /// <summary>
                /// Temporary file spec in lower case
                /// </summary>
                internal string TmpDictFileSpec
                {
                    get
                    {
                        return m_TmpDictFileSpec;
                    }
                    set
                    {
                        m_TmpDictFileSpec = value.ToLower();
                        m_TmpDictFileSpecCaseSensitive = value;
                    }
                }

                /// <summary>
                /// Temporary file spec in original case
                /// </summary>
                internal string TmpDictFileSpecCaseSensitive
                {
                    get
                    {
                        return m_TmpDictFileSpecCaseSensitive;
                    }
                }

                /// <summary>
                /// Temporary file path
                /// </summary>
                internal string TmpDictFileFullPath
                {
                    get
                    {
                        return m_TmpDictFileFullPath;
                    }
                    set
                    {
                        m_TmpDictFileFullPath = value.ToLower();
                    }
                }

                /// <summary>
                /// Temporary xml filename in lower case
                /// </summary>
                internal string TmpXmlFileSpec
                {
                    get
                    {
                        return m_TmpXmlFileSpec;
                    }
                    set
                    {
                        m_TmpXmlFileSpec = value.ToLower();
                    }
                }
            }
        }
    }
