using System;
using System.IO;
using System.Collections.Specialized;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;

using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;

using Zentevik.GALNENIA.SpeechExec.DPM.Enums;

using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
  /// <summary>
  /// Helper to use pretty uniformly for copying dictations
  /// </summary>  
   internal sealed class DictCopyHelper
  {

    #region Constructor, Destructor

    /// <summary>
    /// Private constructor for static utility class
    /// </summary>
    private DictCopyHelper()
    {

    }

    #endregion 

    private class CopyProgressEventArgs : PercentProgressEventArgsBase
    {
      internal CopyProgressEventArgs(int iProgressPercentage)
        : base(iProgressPercentage)
      {

      } // Ctor
    } // class CopyProgressEventArgs

    private delegate void CopyProgressDelegate(CopyProgressEventArgs e);


    #region CopyDictations

    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(string sDestFolder, String[] arrFileSpecs, bool bDeleteSourceFiles, bool bRunInNewThread, string sProgressDialogText)
    {
      return copyDictations(sDestFolder, arrFileSpecs, bDeleteSourceFiles, bRunInNewThread, sProgressDialogText, enDictationState.None);
    } // copyDictations

    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(string sDestFolder, String[] arrFileSpecs, bool bDeleteSourceFiles, bool bRunInNewThread, 
                                                     string sProgressDialogText, enDictationState eNewDictState)
    {
      return copyDictations(sDestFolder, arrFileSpecs, bDeleteSourceFiles, bRunInNewThread, sProgressDialogText, true, false, 
                            eNewDictState, enDictationRefreshMode.REFRESH_ONE_BY_ONE);
    } // copyDictations


    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(string sDestFolder, String[] arrFileSpecs, bool bDeleteSourceFiles, bool bRunInNewThread, 
                                                   string sProgressDialogText, bool bShowDPMIcons, bool bAutoDismiss, enDictationState eNewDictState,
                                                   enDictationRefreshMode enDictRefreshMode)
    {
      return copyDictations(sDestFolder, arrFileSpecs, bDeleteSourceFiles, bRunInNewThread, sProgressDialogText, bShowDPMIcons, bAutoDismiss,
                            eNewDictState, enDictRefreshMode, true);
    } // copyDictations

    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(string sDestFolder, String[] arrFileSpecs, bool bDeleteSourceFiles, bool bRunInNewThread, 
                                                   string sProgressDialogText, bool bShowDPMIcons, bool bAutoDismiss, enDictationState eNewDictState,
                                                   enDictationRefreshMode enDictRefreshMode, bool abortIfErrorHappened)
    {
      return copyDictations(sDestFolder, arrFileSpecs, bDeleteSourceFiles, bRunInNewThread, sProgressDialogText, bShowDPMIcons, bAutoDismiss,
                            eNewDictState, enDictRefreshMode, abortIfErrorHappened, enWebDriveSynchronizationMode.Off);
    } // copyDictations

    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(string sDestFolder, String[] arrFileSpecs, bool bDeleteSourceFiles, bool bRunInNewThread, 
                                                   string sProgressDialogText, bool bShowDPMIcons, bool bAutoDismiss, enDictationState eNewDictState,
                                                   enDictationRefreshMode enDictRefreshMode, bool abortIfErrorHappened, enWebDriveSynchronizationMode webDriveSyncMode)
    {
      bool bOneDpmDictEncrypted = false;
      bool bIsDpm = false;
      StringCollection unencrypedDictationFiles = new StringCollection();
      if ((RoleInfo.IsAuthor || WorklistMainClass.AppType == WorklistAppType.Dictation) &&
          DPMController.I.IsConnected && sDestFolder.StartsWith(DPMController.I.DriveLetter))
      {
        bool bDS2DictInSelection = false;
        var dPM4Active = ((DPMController.I.IsDpm4Connected || DPMController.I.UIDeviceType == enDpmDeviceType.LFH5000_537 || DPMController.I.UIDeviceType == enDpmDeviceType.LFH8000_8800_SpeechMike_Premium_Air || DPMController.I.UIDeviceType == enDpmDeviceType.LFH7800_537_SpeechMike_XP) &&
                                  DPMController.I.DPM.ProMode);

        bool bEncryptedDictFound = false;
        foreach (string sDictSpec in arrFileSpecs)
        {
          bIsDpm = bIsDpm || DictContWrapper.isDPMFile(sDictSpec);

          if (Path.GetExtension(sDictSpec).ToLower() == ".ds2")
            bDS2DictInSelection = true;

          if (DictContWrapper.getDictationPropertyObject(sDictSpec).Encrypted)
          {
            if (!bEncryptedDictFound)
            {
              DialogResult res = FormManager.MsgBox(WLStrings.MESSAGE_CONFIRM_COPY_ENCRYPTED_FILES_TP_DPM, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                                                     MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
              bEncryptedDictFound = true;
              if (res == DialogResult.No)
              {
                bOneDpmDictEncrypted = true;
              }
              else if (res == DialogResult.Cancel)
              {
                return new FileOpThreadParam() { UserAborted = true };
              }
            }
          }
          else
            unencrypedDictationFiles.Add(sDictSpec);
        } // foreach

        if (bDS2DictInSelection && !dPM4Active)
          FormManager.MsgBox(WLStrings.MESSAGE_DPM_UPLOAD_DS2_FILES_TO_NOT_SUPPORTED_DEVICE, 
                            WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else
      {
        foreach (string sDictSpec in arrFileSpecs)
          bIsDpm = bIsDpm || DictContWrapper.isDPMFile(sDictSpec);
      }

      String[] arrUsedFileSpecs = new String[bOneDpmDictEncrypted ? unencrypedDictationFiles.Count : arrFileSpecs.Length];
      if (bOneDpmDictEncrypted)
        unencrypedDictationFiles.CopyTo(arrUsedFileSpecs, 0);
      else
        arrFileSpecs.CopyTo(arrUsedFileSpecs, 0);

      String[] arrDestFolders = new String[arrUsedFileSpecs.Length];

      for (int i = 0; i < arrUsedFileSpecs.Length; i++)
        arrDestFolders[i] = sDestFolder;

      if (bShowDPMIcons && arrUsedFileSpecs.Length > 0)
      {
        if (DPMController.I.IsConnected)
        {
          if (bIsDpm || sDestFolder.StartsWith(DPMController.I.DriveLetter))
            DPMController.showTransferSymbolSafe();
        }
      }

      FileOpThreadParam result = DictCopyHelper.copyDictations(arrUsedFileSpecs, arrDestFolders, bDeleteSourceFiles, enCopyDictationsCreateTargetFolders.NO, bRunInNewThread, sProgressDialogText, bAutoDismiss,
                                                              eNewDictState, enDictRefreshMode, true, abortIfErrorHappened, webDriveSyncMode, null);

      if (bShowDPMIcons && arrUsedFileSpecs.Length > 0)
      {
        if (DPMController.I.IsConnected)
        {
          if (bIsDpm || sDestFolder.StartsWith(DPMController.I.DriveLetter))
            DPMController.showSuccessSymbolDelayedSafe();
        }
      }
      return result;
        
    } // copyDictations

    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(String[] arrFileSpecs, String[] arrDestFolders, bool bDeleteSourceFiles, bool bRunInNewThread, 
                                                     string sProgressDialogText)
    {
      return copyDictations(arrFileSpecs, arrDestFolders, bDeleteSourceFiles, bRunInNewThread, sProgressDialogText, false);
    } // copyDictations

    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(String[] arrFileSpecs, String[] arrDestFolders, bool bDeleteSourceFiles, bool bRunInNewThread,
                                                  string sProgressDialogText, bool bAutoDismiss)
    {
      return copyDictations(arrFileSpecs, arrDestFolders, bDeleteSourceFiles, bRunInNewThread, sProgressDialogText, bAutoDismiss, enDictationState.None, enDictationRefreshMode.REFRESH_ONE_BY_ONE);
    } // copyDictations

    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(String[] arrFileSpecs, String[] arrDestFolders, bool bDeleteSourceFiles, bool bRunInNewThread,
                                                  string sProgressDialogText, bool bAutoDismiss, enWebDriveSynchronizationMode webDriveSyncMode, Func<string, string, bool> actionToPerformBeforeAddingToUploadQueue)
    {
      return copyDictations(arrFileSpecs, arrDestFolders, bDeleteSourceFiles, enCopyDictationsCreateTargetFolders.NO, bRunInNewThread, sProgressDialogText, bAutoDismiss, enDictationState.None,
                            enDictationRefreshMode.REFRESH_WHEN_ALL_COPIED, true, true, webDriveSyncMode, actionToPerformBeforeAddingToUploadQueue);
    } // copyDictations
    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(String[] arrFileSpecs, String[] arrDestFolders, bool bDeleteSourceFiles, bool bRunInNewThread, 
                                                  string sProgressDialogText, bool bAutoDismiss, enDictationState eNewDictState,
                                                  enDictationRefreshMode enDictRefreshMode)
    {
      return copyDictations(arrFileSpecs, arrDestFolders, bDeleteSourceFiles, bRunInNewThread, sProgressDialogText, bAutoDismiss, eNewDictState, enDictRefreshMode, true);
    } // copyDictations

    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(String[] arrFileSpecs, String[] arrDestFolders, bool bDeleteSourceFiles, bool bRunInNewThread,
                                                  string sProgressDialogText, bool bAutoDismiss, enDictationState eNewDictState,
                                                  enDictationRefreshMode enDictRefreshMode, bool bShowErrorMessage)
    {
      return copyDictations(arrFileSpecs, arrDestFolders, bDeleteSourceFiles, enCopyDictationsCreateTargetFolders.NO, bRunInNewThread, sProgressDialogText, bAutoDismiss, eNewDictState, enDictRefreshMode, bShowErrorMessage, true);
    } // copyDictations

    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(String[] arrFileSpecs, String[] arrDestFolders, bool bDeleteSourceFiles,
                                                  enCopyDictationsCreateTargetFolders createDestinationFolders, bool bRunInNewThread, 
                                                  string sProgressDialogText, bool bAutoDismiss, enDictationState eNewDictState,
                                                  enDictationRefreshMode enDictRefreshMode, bool bShowErrorMessage, bool abortIfErrorHappened)
    {
      return copyDictations(arrFileSpecs, arrDestFolders, bDeleteSourceFiles, createDestinationFolders, bRunInNewThread, sProgressDialogText, bAutoDismiss, eNewDictState, enDictRefreshMode, bShowErrorMessage, abortIfErrorHappened, enWebDriveSynchronizationMode.Off, null);
    } // copyDictations


    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(String[] arrFileSpecs, String[] arrDestFolders, 
                                                     bool bDeleteSourceFiles, enCopyDictationsCreateTargetFolders createDestinationFolders, 
                                                     bool bRunInNewThread,   string sProgressDialogText, bool bAutoDismiss, 
                                                     enDictationState eNewDictState,
                                                     enDictationRefreshMode enDictRefreshMode, bool bShowErrorMessage, bool abortIfErrorHappened,
                                                     enWebDriveSynchronizationMode webDriveSyncMode,
                                                     Func<string, string, bool> actionToPerformBeforeAddingToUploadQueue)
    {
      FileOpThreadParam threadParam = new FileOpThreadParam();
      threadParam.RunInNewThread = bRunInNewThread;
      threadParam.FileSpecs = arrFileSpecs;
      threadParam.DeleteSourceFiles = bDeleteSourceFiles;
      threadParam.UseFileSpecificDestFolders = true;
      threadParam.FileSpecificDestFolders = arrDestFolders;
      threadParam.NewDictationState = eNewDictState;
      threadParam.DictationRefreshMode = enDictRefreshMode;
      threadParam.ShowErrorMessages = bShowErrorMessage;
      threadParam.AutoDismiss = bAutoDismiss;
      threadParam.CreateDestinationFolders = createDestinationFolders;
      threadParam.AbortIfErrorHappened = abortIfErrorHappened;
      threadParam.WebDriveSynchronizationMode = webDriveSyncMode;
      threadParam.ActionToPerformBeforeAddingToUploadQueue = actionToPerformBeforeAddingToUploadQueue;
      if (bRunInNewThread)
      {
        using (FrmProgressWindow frmProgress = new FrmProgressWindow())
        {
          frmProgress.CancelButtonEnabled = true;
          frmProgress.Text = sProgressDialogText;

          threadParam.CallbackObject = frmProgress;

          System.Threading.ThreadPool.QueueUserWorkItem(doCopyDictationsInThread, threadParam);
          frmProgress.ShowDialog(WorklistMainClass.I.MainForm);
        } // using frmProgress
      } // if thread
      else
      {
        FileCopyPerformer copyPerformer = new FileCopyPerformer(arrFileSpecs, threadParam);
        copyPerformer.innerCopyDictations();
        threadParam = copyPerformer.ThreadParam;
      } // if not thread

      return threadParam;

    } // copyDictations

    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(string sDestFolder, String[] arrFileSpecs, bool bDeleteSourceFiles, bool bRunInNewThread)
    {
      return copyDictations(sDestFolder, arrFileSpecs, bDeleteSourceFiles, bRunInNewThread, 
                           bDeleteSourceFiles ? WLStrings.PROGRESS_TITLE_MOVING : WLStrings.PROGRESS_TITLE_COPYING, enDictationState.None);
    } // copyDictations

    /// <summary>
    /// Copy passed dictations
    /// </summary>
    /// <returns><c>Null</c> if user aborted</returns>
    /// <remarks>If thread param returned is not <c>null</c>, we know how many dictations were successfully copied</remarks>
    internal static FileOpThreadParam copyDictations(string sDestFolder, String[] arrFileSpecs, bool bDeleteSourceFiles, bool bRunInNewThread, enDictationState eNewDictState)
    {
      return copyDictations(sDestFolder, arrFileSpecs, bDeleteSourceFiles, bRunInNewThread,
                            bDeleteSourceFiles ? WLStrings.PROGRESS_TITLE_MOVING : WLStrings.PROGRESS_TITLE_COPYING, eNewDictState);
    } // copyDictations

    /// <summary>
    /// Copy passed dictations
    /// </summary>
    private static void doCopyDictationsInThread(object threadParam)
    {
      FileOpThreadParam oFileOpThreadParam = threadParam as FileOpThreadParam;
      if (null == oFileOpThreadParam)
        throw new ExArgument("Thread parameter can not be null!");

      // CAUTION!!!! Newly created thread -> can't call here anythig that would touch GUI!!!
      FileCopyPerformer copyPerformer = new FileCopyPerformer(oFileOpThreadParam.FileSpecs, oFileOpThreadParam);
      copyPerformer.innerCopyDictations();

      oFileOpThreadParam = copyPerformer.ThreadParam;
    } // doCopyDictationsInThread
    #endregion

    #region Drag/drop functionalities

    /// <summary>
    /// Copy dictations from outside
    /// </summary>
    /// <param name="sDestFolder">Destination folder</param>
    /// <param name="arrFileSpecs">Full paths to dictations</param>
    /// <param name="bDeleteSourceFiles">Whether to delete source files</param>
    /// <param name="bRunInNewThread">Whether to run in a new thread</param>
    /// <returns>Thread params</returns>
    internal static FileOpThreadParam CopyDictationsFromOutside(string sDestFolder, String[] arrFileSpecs, bool bDeleteSourceFiles, bool bRunInNewThread = true)
    {
      if(string.IsNullOrEmpty(sDestFolder) || arrFileSpecs == null || arrFileSpecs.Length == 0)
        return null;

      enDictationState eNewState = (RoleInfo.IsTranscriptionist && UserSettController.QuickAccess != null && UserSettController.QuickAccess.WL_DragDropDictOutsideEnforceStateChange) ? 
                                    enDictationState.TranscriptionInProgress : enDictationState.None;

      return copyDictations(sDestFolder, arrFileSpecs, bDeleteSourceFiles, bRunInNewThread,
                            bDeleteSourceFiles ? WLStrings.PROGRESS_TITLE_MOVING : WLStrings.PROGRESS_TITLE_COPYING, true, false, eNewState, enDictationRefreshMode.REFRESH_WHEN_ALL_COPIED, true,
                            enWebDriveSynchronizationMode.UploadInQueue);  

    } // CopyDictationsFromOutside

    #endregion
 
  } // class DictCopyHelper

}
