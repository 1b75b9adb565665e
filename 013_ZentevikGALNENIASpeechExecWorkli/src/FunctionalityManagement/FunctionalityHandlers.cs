using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.Threading.Tasks;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.Analytics;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;

using Zentevik.GALNENIA.SpeechExec.Common.Utility;

using CommonResources = Zentevik.GALNENIA.SpeechExec.Common.Resources;
using CoreStrings = SpExec.Core.UI.Resources.Strings;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
  /// <summary>
  /// Used to handle a specific functionality within a controller.
  /// </summary>
  internal sealed partial class FunctionalityHandlers
  {
    internal static Task TelemetryFlushingTask { get; private set; }

    /// <summary>
    /// Private constructor to avoid instances of this class
    /// </summary>
    private FunctionalityHandlers()
    {
    }

    /// <summary>Activates the application and main form. </summary>
    internal static void activateApplication()
    {
      Trace.LogEnter("FunctionalityHandlers", "activateApplication");
      WLMainForm.activateWindow();
    }

    /// <summary>Hides the application to the system tray. </summary>
    internal static void hideApplication()
    {
      Trace.LogEnter("FunctionalityHandlers", "hideApplication");
      WLMainForm.storeSizeToUserLocalPreferences();
      WLMainForm.minimizeApplicationToTray();
    }

    /// <summary>Minimize the application. </summary>
    internal static void minimizeApplication()
    {
      Trace.LogEnter("FunctionalityHandlers", "minimizeApplication");
      WLMainForm.minimizeApplication();
    }

    /// <summary>Logs off the application user. </summary>
    internal static void logOffApplication()
    {
      Trace.LogEnter("FunctionalityHandlers", "logOffApplication");
      try
      {
        if (FormManager.MsgBox(string.Format(WLStrings.MESSAGE_CONFIRM_LOG_OFF, SpeechExec.Common.SystemSettings.SpeechExecEnvironment.I.UserName), WLStrings.MESSAGE_TITLE_CONFIRM_LOG_OFF, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
        {
          if (WorklistMainClass.I.MainForm is FrmWorkListMain)
          {
            ((FrmWorkListMain)WorklistMainClass.I.MainForm).LoggedOffApplication = true;
          }

          exitApplication();
        }
      }
      catch (Exception ex)
      {
        Trace.LogError(ex);
      }
    }

    /// <summary>Exits the application. </summary>
    internal static void exitApplication()
    {
      Trace.LogEnter("FunctionalityHandlers", "exitApplication");

      FlushTelemetryInTask();
      MainForm.Close();
    }

    /// <summary>
    /// Flushes the telemetry in task asynchronously without blocking the caller
    /// </summary>
    /// <remarks>
    /// Telemetry is persisted and uploaded in blocks which in some cases are tiny.
    /// This flush trigger ensures minimum loss of data even if the application exits before the next upload would happen.
    /// </remarks>
    internal static void FlushTelemetryInTask()
    {
      TelemetryFlushingTask = Task.Factory.StartNew(() =>
      {
        Trace.Log("Flushing analytics events STARTED");
        try
        {
          SEProTelemetry.Flush();
        }
        catch (Exception ex)
        {
          Trace.LogError(ex);
        }
        finally
        {
          Trace.Log("Flushing analytics events FINISHED");
        }
      });
    }

    /// <summary>The main form. </summary>
    private static Form MainForm
    {
      get
      {
        return WorklistMainClass.I == null ? null : WorklistMainClass.I.MainForm;
      }
    }

    /// <summary>The WL main form. </summary>
    internal static FrmWorkListMain WLMainForm
    {
      get
      {
        return WorklistMainClass.I == null ? null : WorklistMainClass.I.NormalMainForm;
      }
    }

    /// <summary>Toggle the toolbar visibility. </summary>
    internal static void toggleShowToolbar()
    {
      Trace.LogEnter("FunctionalityHandlers", "toggleShowToolbar");
      setShowToolbar(!WLMainForm.MainToolbarHost.Visible);

      LocalPreferencesManager.I.storeUIItemInfo(RoleInfo.UserRoleAsInt, FunctionalityID.MNU_VIEW_TOOLBAR.LocalizationID, WLMainForm.MainToolbarHost.Visible);
    }

    /// <summary>Sets the visibility of the toolbar. </summary>
    /// <param name="bVisible">True/false. </param>
    internal static void setShowToolbar(bool bVisible)
    {
      Trace.LogEnter("FunctionalityHandlers", "setShowToolbar", "{0}", bVisible);
      WLMainForm.MainToolbarHost.Visible = bVisible;
      MainToolbarController.setStateToolCheckedState(FunctionalityID.MNU_VIEW_TOOLBAR.ID, bVisible);
    }

    /// <summary>Toggle the statusbar visibility. </summary>
    internal static void toggleShowStatusbar()
    {
      Trace.LogEnter("FunctionalityHandlers", "toggleShowStatusbar");
      bool bVisible = WLMainForm.toggleShowStatusbar();
      MainToolbarController.setStateToolCheckedState(FunctionalityID.MNU_VIEW_STATUSBAR.ID, bVisible);
      LocalPreferencesManager.I.storeUIItemInfo(RoleInfo.UserRoleAsInt, FunctionalityID.MNU_VIEW_STATUSBAR.LocalizationID, bVisible);
    }

    /// <summary>Toggle the folder tree visibility. </summary>
    internal static void toggleShowFolderTree()
    {
      Trace.LogEnter("FunctionalityHandlers", "toggleShowFolderTree");
      WLMainForm.ToggleShowPanel(WorklistPanelType.FolderTree);
    }

    /// <summary>Toggle the DPM tree visibility. </summary>
    internal static void toggleShowDevicesTree()
    {
      Trace.LogEnter("FunctionalityHandlers", "toggleShowDevicesTree");
      WLMainForm.toggleShowDpmTree();
    }

    /// <summary>Toggle the filter panel visibility. </summary>
    internal static void toggleShowFilterPanel()
    {
      Trace.LogEnter("FunctionalityHandlers", "toggleShowFilterPanel");
      WLMainForm.ToggleShowPanel(WorklistPanelType.Filter);
    }

    /// <summary>Toggle the upload queue window visibility. </summary>
    internal static void toggleShowUploadQueue()
    {
      Trace.LogEnter("FunctionalityHandlers", "toggleShowUploadQueue");
      WLMainForm.ToggleShowPanel(WorklistPanelType.UploadQueue);
    }

    /// <summary>Toggle the grid lines. </summary>
    internal static void toggleShowGridLines()
    {
      Trace.LogEnter("FunctionalityHandlers", "toggleShowGridLines");
      bool bVisible = WLMainForm.toggleShowGridLines();
      MainToolbarController.setStateToolCheckedState(FunctionalityID.MNU_VIEW_GRIDLINES.ID, bVisible);
      LocalPreferencesManager.I.storeUIItemInfo(RoleInfo.UserRoleAsInt, FunctionalityID.MNU_VIEW_GRIDLINES.LocalizationID, bVisible);
    }

    /// <summary>Reset the UI to defaults. </summary>
    internal static void resetUIToDefaults()
    {
      Trace.LogEnter("FunctionalityHandlers", "resetUIToDefaults");
      WLMainForm.ResetDockLayout();

      WLMainForm.setShowGridLines(false);
      MainToolbarController.setStateToolCheckedState(FunctionalityID.MNU_VIEW_GRIDLINES.ID, false);
      LocalPreferencesManager.I.storeUIItemInfo(RoleInfo.UserRoleAsInt, FunctionalityID.MNU_VIEW_GRIDLINES.LocalizationID, false);

      WLMainForm.MainToolbarHost.Visible = true;
      MainToolbarController.setStateToolCheckedState(FunctionalityID.MNU_VIEW_TOOLBAR.ID, true);
      LocalPreferencesManager.I.storeUIItemInfo(RoleInfo.UserRoleAsInt, FunctionalityID.MNU_VIEW_TOOLBAR.LocalizationID, true);

      WLMainForm.setShowStatusbar(true);
      MainToolbarController.setStateToolCheckedState(FunctionalityID.MNU_VIEW_STATUSBAR.ID, true);
      LocalPreferencesManager.I.storeUIItemInfo(RoleInfo.UserRoleAsInt, FunctionalityID.MNU_VIEW_STATUSBAR.LocalizationID, true);
    }

    /// <summary>Shows the general settings dialog. </summary>
    internal static void showGeneralSettingsDialog()
    {
      Trace.LogEnter("FunctionalityHandlers", "showGeneralSettingsDialog");

      try
      {
        UserSettController.I.showGeneralSettingsDialog();
      }
      catch (Exception theException)
      {
        ErrorHelper.ShowErrorMessage(theException);
      }
    }

    /// <summary>Opens the folder settings dialog for the selected folder. </summary>
    internal static void showFolderSettings()
    {
      Trace.LogEnter("FunctionalityHandlers", "showFolderSettings");

      try
      {
        FolderTreeController.showFolderSettings();
      }
      catch (Exception theException)
      {
        ErrorHelper.ShowErrorMessage(theException);
      }
    }

    /// <summary>Shows the OS audio properties dialog. </summary>
    internal static void showOSAudioPropertiesDialog()
    {
      Trace.LogEnter("FunctionalityHandlers", "showOSAudioPropertiesDialog");
      try
      {
        // Show sound control panel
        System.Diagnostics.Process.Start("control.exe", SpeechExec.Common.SystemSettings.CommonRegistrySettings.CommonInstance.SoundsAndAudioDevicesControl);
      }
      catch (Exception exc)
      {
        Trace.LogError(exc);
      }
    }

    /// <summary>Shows the additional DPM settings. </summary>
    internal static void ShowDpmSettings()
    {
      Trace.LogEnter("FunctionalityHandlers", "ShowDpmSettings");
      try
      {
        UserSettController.I.showGeneralSettingsDialog(enGeneralSettingsNode.DPMAdvSettings);
      }
      catch (Exception theException)
      {
        ErrorHelper.ShowErrorMessage(theException);
      }
    }

    /// <summary>Shows the SpeechAir settings. </summary>
    internal static void ShowSpeechAirSettings()
    {
      Trace.LogEnter("FunctionalityHandlers", "ShowSpeechAirSettings");
      try
      {
        UserSettController.I.showGeneralSettingsDialog(enGeneralSettingsNode.SpeechAirDownload);
      }
      catch (Exception theException)
      {
        ErrorHelper.ShowErrorMessage(theException);
      }
    }

    /// <summary>Shows the SpeechMike device wizard, as its preferences page does. </summary>
    internal static void showSpeechMikeSettings()
    {
      Trace.LogEnter("FunctionalityHandlers", "showSpeechMikeSettings");
      showDeviceConfigWizard(() => SpeechMike2ConfigHelper.I.showSpeechMikeDeviceConfigWizard(AudioManager.Enums.SpeechMikeDeviceType.Default));
    }

    /// <summary>Shows the foot control device wizard, as its preferences page does. </summary>
    internal static void showFootControlSettings()
    {
      Trace.LogEnter("FunctionalityHandlers", "showFootControlSettings");
      showDeviceConfigWizard(() => SpeechMike2ConfigHelper.I.showFootControlDeviceConfigWizard(false));
    }

    /// <summary>Shows the device wizard for the SpeechOne. </summary>
    internal static void showSpeechOneSettings()
    {
      Trace.LogEnter("FunctionalityHandlers", "showSpeechOneSettings");
      showDeviceConfigWizard(() => SpeechMike2ConfigHelper.I.showSpeechMikeDeviceConfigWizard(AudioManager.Enums.SpeechMikeDeviceType.SpeechOneCombinedDevice));
    }

    private static void showDeviceConfigWizard(Action showWizard)
    {
      try
      {
        showWizard();
      }
      catch (Exception theException)
      {
        ErrorHelper.ShowErrorMessage(theException);
      }
    }

    /// <summary>Shows the SpeechAir or DPM settings. </summary>
    internal static void ShowDpmOrSpeechAirSettings()
    {
      Trace.LogEnter("FunctionalityHandlers", "ShowDpmOrSpeechAirSettings");
      try
      {
        UserSettController.I.showGeneralSettingsDialog(enGeneralSettingsNode.DPMAdvSettings);
      }
      catch (Exception theException)
      {
        ErrorHelper.ShowErrorMessage(theException);
      }
    }

    /// <summary>
    /// Check ReadOnly attribute of dictation file and show message box is allowed to remove that.
    /// </summary>
    /// <param name="sDictFile">Dictation file spec.</param>
    /// <param name="confirmMessage">Confirm dialog message.</param>
    /// <param name="skipConfirmation">If set, the user confirmation will not be required (even if needed).</param>
    internal static RemoveReadOnlyResult showRemoveReadOnlyFlagOfDictation(string sDictFile, string confirmMessage, bool skipConfirmation = false)
    {
      Trace.LogEnter("FunctionalityHandlers", "showRemoveReadOnlyFlagOfDictation", "{0}, {1}, {2}", sDictFile, confirmMessage, skipConfirmation);
      RemoveReadOnlyResult result = new RemoveReadOnlyResult();
      try
      {
        bool dictationDriveIsReadOnly = new VolumeInfo(DirectoryHelper.getDirectory(sDictFile, true)).ReadOnly;
        if (!dictationDriveIsReadOnly)
        {
          bool isDictationFlagReadOnly = WorkflowManager.isDictationReadOnly(sDictFile);
          if (isDictationFlagReadOnly)
          {
            if (skipConfirmation || WLMainForm.showMsgBoxInWLThread(confirmMessage, WLStrings.MESSAGE_TITLE_READONLY_DICT, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
              DictContWrapper.DictFileMan.HandleReadOnlyFlag(sDictFile, false);
              result.ReadOnlyRemoved = true;
            }
            else
            {
              result.UserCanceled = true;
            }
          }
          else
          {
            result.ReadOnlyRemoved = true;
          }
        }
      }
      catch (Exception e)
      {
        MessageBox.Show(WLMainForm, WLStrings.MESSAGE_ERROR_CANT_REMOVE_READ_ONLY_FLAG + Environment.NewLine + ErrorHelper.ErrorString(e), CoreStrings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      return result;
    }

    /// <summary>Shows the delivery information dialog for the selected dictation. </summary>
    internal static void showDeliveryInfoDialog()
    {
      Trace.LogEnter("FunctionalityHandlers", "showDeliveryInfoDialog");
      FileListController FileListCont = MainGridController.ActiveController as FileListController;

      //this can happen if you just logged in or deleted all files from a folder
      if (FileListCont == null)
      {
        MessageBox.Show("FrmWorkListMain.showDeliveryInfoDialog() problem");
        return;
      }

      DSFILELIST.DICTATIONRow currentRow = FileListCont.Grid.SelectedDataRow as DSFILELIST.DICTATIONRow;
      if (currentRow == null)
      {
        currentRow = FileListCont.Grid.SelectedCellsDataRow as DSFILELIST.DICTATIONRow;
      }
      if (currentRow != null && DeliveryController.I != null)
      {
        FileListCont.refreshRow(ref currentRow);

        if (currentRow != null && currentRow.INNER_ISDELIVERY)
        {
          try
          {
            DeliveryController.I.showDictationDeliveryPropDialog(currentRow.FILESPEC, currentRow["Delivery"] as string);
          }
          catch (Exception theException)
          {
            ErrorHelper.ShowErrorMessage(theException);
          }
        }
      }
    }

    /// <summary>Send the selected dictations for transcription service. </summary>
    internal static void SendSelectedDictationsForTranscriptionService()
    {
      Trace.LogEnter("FunctionalityHandlers", "SendSelectedDictationsForTranscriptionService");
      FileListController theCtrl = null;
      try
      {
        theCtrl = MainGridController.ActiveController as FileListController;

        //this can happen if you just logged in or deleted all files from a folder
        if (theCtrl == null)
        {
          MessageBox.Show("FunctionalityHandlers.SendSelectedDictationsForTranscriptionService() problem");
          return;
        }

        if (FolderTreeController.IsArchiveFolderSelected)
        {
          FormManager.MsgBox(WLStrings.MESSAGE_WARNING_ARCHIVED_DICTATIONS_CANNOT_BE_SENT_FOR_TS, CommonResources.CommonStrings.WARNING, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return;
        }

        // now we only collect the selected items
        string[] selectedDictations = theCtrl.SelectedDictationFileSpecs;

        // nothing to send
        if (selectedDictations.Length == 0)
        {
          return;		//EXIT
        }

        // Filter the dictations to the ones which are eligible by their properties and state
        List<string> toSendDictations = new List<string>();
        foreach (string fSpec in selectedDictations)
        {
          IDictationProperty dictProperty = DictContWrapper.getDictationPropertyObject(fSpec);
          if (dictProperty != null
              && Utilities.IsDictationEligibleForTSOrSpeechLiveSR(dictProperty)
              && Utilities.IsDictationEligibleForTSOrSpeechLiveSRByState(dictProperty.State)
             )
          {
            toSendDictations.Add(fSpec);
          }
        }

        selectedDictations = toSendDictations.ToArray();

        // Return if there are no dictations to send to Transcription Service.
        if (selectedDictations.Length == 0)
        {
          return;
        }

        // 017's Role has no recognition-only role (its comment forbids new items), so every role and level passes.
        bool showMultiSpeakerSupport = ObjectFactory.GetInstance<SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveSettingsController>(false).IsMultiSpeakersTranscriptionAvailable;

        using (var dlg = new global::SpeechExec.Core.UI.WinForms.Forms.FrmTaskDialog())
        {
          dlg.Title = WLStrings.TITLE_SEND_FOR_TRANSCRIPTION_SERVICE;
          dlg.Message = WLStrings.MESSAGE_SEND_FOR_TRANSCRIPTION_SERVICE;
          dlg.Icon = System.Drawing.SystemIcons.Question;

          if (showMultiSpeakerSupport)
          {
            dlg.NumberOfSpeakersText = WLStrings.TEXT_TS_NUMBER_OF_SPEAKERS;
            dlg.MultiSpeakerHelpLinkDisplayedText = WLStrings.TEXT_TS_MULTI_SPEAKER_HELP;
            dlg.MultiSpeakerHelpID = 169;
          }

          dlg.SetButtonOptions(
              0,
              WLStrings.TEXT_SEND_FOR_TRANSCRIPTION_SERVICE_YES,
              string.Empty,
              WLStrings.TEXT_SEND_FOR_TRANSCRIPTION_SERVICE_YES_EXPLANATION_HIGHLIGHT,
              (int)DialogResult.Yes,
              null,
              true);

          dlg.SetButtonOptions(
              1,
              WLStrings.TEXT_CANCEL,
              WLStrings.TEXT_SEND_FOR_TRANSCRIPTION_SERVICE_NO_EXPLANATION,
              (int)DialogResult.No,
              null);

          dlg.IsCancelable = true;

          if (showMultiSpeakerSupport)
          {
            new FunctionalityHandlersHelpers().FillNumberOfSpeakers(dlg);
          }

          if (dlg.ShowDialog(FormManager.I.TopMostForm) != (int)DialogResult.Yes)
          {
            return; //EXIT
          }

          if (showMultiSpeakerSupport)
          {
            new FunctionalityHandlersHelpers().SaveSelectedNumberOfSpeakers(selectedDictations, dlg.SelectedNumberOfSpeakersOption);
          }
        }

        //clear old last errors before sending for transcription
        new FunctionalityHandlersHelpers().ClearSELiveLastDictationErrors(selectedDictations);

        DictStateHelper.ChangeDictationState(selectedDictations, enDictationState.Sent, false);
        theCtrl.updateRowRelatedFunctionality();
      }
      catch (Exception theException)
      {
        ErrorHelper.ShowErrorMessage(theException);
      }
    }

    /// <summary>Sends the selected dictations to SpeechLive Voice Recognition. </summary>
    internal static void SendSelectedDictationsForVoiceRecognition()
    {
      Trace.LogEnter("FunctionalityHandlers", "SendSelectedDictationsForVoiceRecognition");
      try
      {
        FileListController theCtrl = MainGridController.ActiveController as FileListController;

        //this can happen if you just logged in or deleted all files from a folder
        if (theCtrl == null)
        {
          MessageBox.Show("FunctionalityHandlers.SendSelectedDictationsForVoiceRecognition() problem");
          return;
        }

        if (FolderTreeController.IsArchiveFolderSelected)
        {
          FormManager.MsgBox(WLStrings.MESSAGE_WARNING_ARCHIVED_DICTATIONS_CANNOT_BE_SENT_FOR_SPEECHLIVE_SR, CommonResources.CommonStrings.WARNING, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return;
        }

        // now we only collect the selected items
        string[] selectedDictations = theCtrl.SelectedDictationFileSpecs;

        // nothing to send
        if (selectedDictations.Length == 0)
        {
          return;		//EXIT
        }

        // Filter the dictations to the ones which are eligible by their properties and state
        List<string> toSendDictations = new List<string>();
        foreach (string fSpec in selectedDictations)
        {
          IDictationProperty dictProperty = DictContWrapper.getDictationPropertyObject(fSpec);
          if (dictProperty != null
              && Utilities.IsDictationEligibleForTSOrSpeechLiveSR(dictProperty)
              && Utilities.IsDictationEligibleForTSOrSpeechLiveSRByState(dictProperty.State)
             )
          {
            toSendDictations.Add(fSpec);
          }
        }

        selectedDictations = toSendDictations.ToArray();

        // Return if there are no dictations to send.
        if (selectedDictations.Length == 0)
        {
          return;
        }

        using (var dlg = new global::SpeechExec.Core.UI.WinForms.Forms.FrmTaskDialog())
        {
          dlg.Title = WLStrings.TITLE_SEND_TO_SPEECHLIVE_VOICE_RECOGNITION;
          dlg.Message = WLStrings.MESSAGE_SEND_MULTIPLE_DICTATIONS_TO_SPEECHLIVE_VOICE_RECOGNITION;
          dlg.Icon = System.Drawing.SystemIcons.Question;
          dlg.NumberOfSpeakersText = WLStrings.TEXT_SPEECHLIVE_VOICE_RECOGNITION_LANGUAGE;
          dlg.MultiSpeakerHelpLinkDisplayedText = WLStrings.TEXT_SPEECHLIVE_VOICE_RECOGNITION_HELP;
          dlg.MultiSpeakerHelpID = 172;

          dlg.SetButtonOptions(
              0,
              WLStrings.TEXT_SEND_FOR_TRANSCRIPTION_SERVICE_YES,
              string.Empty,
              WLStrings.TEXT_SEND_FOR_TRANSCRIPTION_SERVICE_YES_EXPLANATION_HIGHLIGHT,
              (int)DialogResult.Yes,
              null,
              true);

          dlg.SetButtonOptions(
              1,
              WLStrings.TEXT_CANCEL,
              WLStrings.TEXT_SEND_FOR_TRANSCRIPTION_SERVICE_NO_EXPLANATION,
              (int)DialogResult.No,
              null);

          dlg.IsCancelable = true;

          new FunctionalityHandlersHelpers().FillVoiceRecognitionLanguages(dlg);

          if (dlg.ShowDialog(FormManager.I.TopMostForm) != (int)DialogResult.Yes)
          {
            return; //EXIT
          }

          new FunctionalityHandlersHelpers().SaveSelectedVoiceRecognitionLanguage(selectedDictations, dlg.SelectedVoiceRecLanguageOption);
        }

        new FunctionalityHandlersHelpers().ClearSELiveLastDictationErrors(selectedDictations);

        DictStateHelper.ChangeDictationState(selectedDictations, enDictationState.SpeechRecognitionPending, false);
        theCtrl.updateRowRelatedFunctionality();
      }
      catch (Exception theException)
      {
        ErrorHelper.ShowErrorMessage(theException);
      }
    }

    /// <summary>Show the UI dependent dictation properties dialog. </summary>
    internal static void ShowUiDependentDictationPropertiesDialog()
    {
      Trace.LogEnter("FunctionalityHandlers", "ShowUiDependentDictationPropertiesDialog");
      if (!PlayRecController.I.IsFileOpen)
      {
        if (FunctionalityController.isFunctionalityEnabled(FunctionalityID.MNU_EDIT_DICT_PROPERTIES))
        {
          showDictationPropertiesDialog();
        }
      }
      else
      {
        PlayRecController.I.ShowDictationPropertyDialog();
      }
    }

    /// <summary>Shows the dictation properties dialog for the selected dictation. </summary>
    internal static void showDictationPropertiesDialog()
    {
      Trace.LogEnter("FunctionalityHandlers", "showDictationPropertiesDialog");

      try
      {
        FileListController FileListCont = MainGridController.ActiveController as FileListController;

        //this can happen if you just logged in or deleted all files from a folder
        if (FileListCont == null)
        {
          MessageBox.Show("FrmWorkListMain.showDictationPropertiesDialog() problem");
          return;
        }

        showDictationPropertiesDialog(FileListCont.Grid, FileListCont);
      }
      catch (Exception theException)
      {
        ErrorHelper.ShowErrorMessage(theException);
      }
    }
  }
}
