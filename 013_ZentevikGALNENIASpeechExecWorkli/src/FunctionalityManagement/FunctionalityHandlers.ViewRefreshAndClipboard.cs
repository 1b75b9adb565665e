/*
 * Handles menu, toolbar and hotkey commands for help, filtered view, column customization, list
 * refresh, background web drive folder refresh and backup, clipboard hotkeys and folder-tree
 * editing. The refresh entry points all go through refreshListInner. It claims a running-refresh
 * flag from FunctionalityController, may start a background web drive refresh for the selected
 * folder, and reloads the data source. Around that reload it saves and then restores the grid
 * selection, the first visible row, the active control and the synchronization state. Background
 * work is started through WebDriveProcess with a thread parameter object that carries the progress
 * form and the inputs. RefreshWebDriveFolder sets up the subscription and service clients on
 * demand before refreshing. Hotkey variants act only while the main worklist form is the top-most
 * form.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.ServiceModel.Description;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.UICommon.Filtering;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.FolderTree.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views;
using GALNENIA = Zentevik.GALNENIA.SpeechExec;
using PSPSYS = Zentevik.GALNENIA.SpeechExec.Core;
using WL = Zentevik.GALNENIA.SpeechExec.Worklist;


using SpExec.Common.Environment;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.BackupWebDriveFolder;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using FolderType = Zentevik.GALNENIA.SpeechExec.Common.IDs.FolderType;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using SpExec.WebDrive.Client.ThreadParams;
using SpExec.WebDrive.Client.ViewModels;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement {
  internal sealed partial class FunctionalityHandlers {
    #region Menu action: ?-help
    /// <summary>
    /// Any failure while opening help is shown as an error message instead of being thrown.
    /// </summary>
    internal static void showHelpContents() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "showHelpContents");
      try {
        Help.I.Show(2);
      } catch (Exception ex) {
        ErrorHelper.ShowErrorMessage(ex);
      }
    }
    /// <summary>
    /// Shows the active form's own help when it is a FrmBase with UseF1Help set; otherwise it falls
    /// back to the general help contents.
    /// </summary>
    internal static void showF1HelpForActiveWindow() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "showF1HelpForActiveWindow");
      FrmBase activeFrmBase = FormManager.I.TopMostForm as FrmBase;
      if ((activeFrmBase != null) && activeFrmBase.UseF1Help) {
        activeFrmBase.ShowHelp();
      }
      else {
        showHelpContents();
      }
    }
    #endregion
    #region Menu action: View->Filtered view
    internal static void toggleFilteringOfDictationList() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "toggleFilteringOfDictationList");
      try {
        // The new state is the inverse of the data source manager's current filter flag.
        bool bUseFilterNew = !FolderDSManager.I.UseFilters;
        //store first in settings's default filter and then reapply the default filtering 
        GridFilter defaultFilter = UserSettController.I.getDefaultFilter();
        // The new filter state and the default filter are stored per user role before filtering is
        // switched.
        LocalPreferencesManager.I.storeFilteringInfo(RoleInfo.UserRoleAsInt, bUseFilterNew, defaultFilter);
        changeFilteringOfDictationList(bUseFilterNew);
        //deal with selection which is lost when activating filtering
        if (bUseFilterNew) {
          // Turning filtering on can hide rows that are still selected. Rows with a negative
          // VisibleIndex are filtered out, so the selection is replaced by the visible ones only.
          // Example: three selected rows with one filtered out leave two selected. If no selected
          // row is hidden, the selection is left as it is.
          FileListController controller = MainGridController.ActiveController as FileListController;
          if (controller != null) {
            bool bSpecialCase = false;
            List<UltraGridRow> visRows = new List<UltraGridRow>();
            foreach (UltraGridRow row in controller.Grid.SelectedRows) {
              if (row.VisibleIndex < 0) {
                bSpecialCase = true;
              }
              else {
                visRows.Add(row);
              }
            }
            if (bSpecialCase) {
              controller.Grid.SelectedRows.All = visRows.ToArray();
            }
          }
        }
      } 
      catch (Exception ex) {
        ErrorHelper.ShowErrorMessage(ex);
      }
    }
    /// <summary>
    /// Updates the toolbar check state and the data source flag. Node texts are refreshed in
    /// finally, even when setting either one fails.
    /// </summary>
    internal static void changeFilteringOfDictationList(bool bFilteringActive) {
      Trace.LogEnter(nameof(FunctionalityHandlers), "changeFilteringOfDictationList", "{0}", new object[] { bFilteringActive });
      try {
        MainToolbarController.setStateToolCheckedState(
                                      FunctionalityID.MNU_VIEW_FILTERED_VIEW.ID, bFilteringActive, false);
        FolderDSManager.I.UseFilters = bFilteringActive;
      } 
      catch (Exception ex) {
        ErrorHelper.ShowErrorMessage(ex);
      }
      finally {
        FolderTreeController.refreshAllNodeTexts();
      }
    }
    #endregion
    #region Menu action: Customize Properties
    internal static void showColumnSettingsDialog() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "showColumnSettingsDialog");
      // The event args carry the current hidden-column list and column order into the dialog; the
      // dialog may change them or set Cancel.
      EditDictationPropertiesVisibilityAndOrderEventArgs eventArgs = new EditDictationPropertiesVisibilityAndOrderEventArgs();
      eventArgs.HiddenProperties = UserSettController.QuickAccess.WL_HiddenDictationListColumnIDs;
      eventArgs.PropertiesOrder = UserSettController.QuickAccess.WL_DictationListColumnsOrder;
      ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationListColumnsVisibilityAndOrder(eventArgs);
      // On cancel, neither the settings nor the grid are changed.
      if (!eventArgs.Cancel) {
        UserSettController.QuickAccess.WL_HiddenDictationListColumnIDs = eventArgs.HiddenProperties;
        UserSettController.QuickAccess.WL_DictationListColumnsOrder = eventArgs.PropertiesOrder;
        GridControllerBase activeController = MainGridController.ActiveController;
        // The new settings are saved even when there is no active grid to update.
        if (activeController == null) {
          return;
        }
        StringCollection visProys = new StringCollection();
        StringCollection hiddenProys = new StringCollection();
        // Both settings are comma-separated lists of column keys.
        visProys.AddRange(eventArgs.PropertiesOrder.Split(new char[] { ',' }));
        hiddenProys.AddRange(eventArgs.HiddenProperties.Split(new char[] { ',' }));
        // The position is 1-based and advances only for columns that are not in the hidden list.
        // Example: order "A,B,C" with "B" hidden puts A at 1 and C at 2. A column in
        // AlwaysHiddenColumnIDs that is not in the hidden list is kept invisible but still gets a
        // position.
        int pos = 1;
        try {
          // Watching of column position changes is off while columns are moved here, and it is
          // turned back on in finally even if a column call throws.
          activeController.watchColPosChanges(false);
          foreach (string activeColKey in visProys) {
            activeController.setColumnVisibility(activeColKey, !hiddenProys.Contains(activeColKey) &&
                                                    !FileListController.Instance.AlwaysHiddenColumnIDs.Contains(activeColKey));
            if (!hiddenProys.Contains(activeColKey)) {
              activeController.setColumnVisiblePosition(activeColKey, pos);
              pos = pos + 1;
            }
          }
        }
        finally {
          activeController.watchColPosChanges(true);
        }
      }
    }
    #endregion

    #region Menu/Toolbar action: Refresh

    /// <summary>
    /// Returns the smallest Index among the selected rows, or -1 when none are selected. Example:
    /// rows with Index 5, 2 and 7 give 2. The counter i only marks that the first row has been
    /// seen.
    /// </summary>
    private static int GetFirstSelectionIndex(SelectedRowsCollection rows) {
      Trace.LogEnter(nameof(FunctionalityHandlers), "GetFirstSelectionIndex");

      int index = -1;
      int i = 0;
      foreach (UltraGridRow row in rows) {
        if (i == 0) {
          //first row
          index = row.Index;
          i++;
        }
        else {
          //all following rows
          if (row.Index < index) {
            //new minimum
            index = row.Index;
          }
        }
      }
      return index;
    }

    private static void refreshList(bool bWithDSReload) {
      refreshList(bWithDSReload, null);
    }

    /// <summary>
    /// Uses the cache and skips the web drive check.
    /// </summary>
    private static void refreshList(bool bWithDSReload, bool? doesFolderExist) {
      refreshListInner(bWithDSReload, doesFolderExist, true, false);
    }

    /// <summary>
    /// Checks the web drive, with the cache setting chosen by the caller.
    /// </summary>
    private static void refreshList(bool bWithDSReload, bool? doesFolderExist, bool useCache) {
      refreshListInner(bWithDSReload, doesFolderExist, useCache, true);
    }

    private static void refreshListInner(bool bWithDSReload, bool? doesFolderExist, bool useCache, bool checkWebDrive, bool refreshAtStartup = false) {
      Trace.LogEnter(nameof(FunctionalityHandlers), "refreshList", "{0}, {1}, {2}, {3}", bWithDSReload, doesFolderExist.HasValue ? doesFolderExist.Value.ToString() : "null", useCache, checkWebDrive);

      // If another refresh already holds the flag, this call does nothing at all. The flag is
      // released in the outer finally.
      if (FunctionalityController.SetIsRefreshExecutionRunningIfPossible()) {
        try {
          FolderNodeBase selFolderNode = FolderTreeController.SelectedFolderNode;

          // At startup with the web drive check on, a selection that is not a web drive node is
          // replaced by a role-dependent default folder.
          if (checkWebDrive && refreshAtStartup) {
            if (selFolderNode == null || !(selFolderNode is ISELiveTreeNode)) {
              selFolderNode = SelectAppDependentDefaultWebDriveFolder();
            }
          }

          if (selFolderNode != null) {

            // A background folder refresh starts only for web drive nodes that resolve to at least
            // one path, and only when the first path is a web drive path.
            if (checkWebDrive && selFolderNode is ISELiveTreeNode) {
              string[] localFolderPaths = DetermineRelevantSELiveFolderPaths(selFolderNode);

              if (localFolderPaths.Length > 0) {
                RefreshFolderThreadParam threadParam = new RefreshFolderThreadParam(localFolderPaths, refreshAtStartup, refreshAtStartup);
                if (ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(localFolderPaths[0])) {
                  WebDriveProcess wdp = new WebDriveProcess();
                  wdp.Start(RefreshWebDriveFolder, threadParam);
                }
              }
            }

            // The active control is remembered so focus can be put back after the grid is rebuilt.
            Control origActiveControl = null;
            try {
              origActiveControl = WLMainForm.ActiveControl;
            }
            catch  {
              //setting active control fails when control is not visible
              //this is e.g. the case with the hidden search grid
            }
            List<string> oldMarkedSpecs = null;
            string oldFirstVisFileSpec = "";
            WLMainForm.Cursor = Cursors.WaitCursor;
            try {
              // Grid settings are saved before anything is reloaded.
              MainGridController.storeGridSettings();
              int index = -1;
              if (MainGridController.ActiveController != null) {
                oldFirstVisFileSpec = MainGridController.ActiveController.Grid.FirstVisibleRowFileSpec;
                oldMarkedSpecs = MainGridController.ActiveController.SelectedDictationFileSpecsAsColl;
                try {
                  // If this fails, index stays -1.
                  index = GetFirstSelectionIndex(MainGridController.ActiveController.Grid.SelectedRows);
                } catch (Exception) { }
              }
              if (bWithDSReload) {
                // The data source reloads only when requested; useCache decides whether the node
                // may read from its cache.
                selFolderNode.reload(useCache);
              }
              WLMainForm.refreshTreeNodeRelatedDictationElements(false, index, doesFolderExist);
              if (MainGridController.ActiveController != null) {
                // Scroll position and selection are put back by file spec, so they survive row
                // objects being rebuilt.
                MainGridController.ActiveController.Grid.FirstVisibleRowFileSpec = oldFirstVisFileSpec;
                MainGridController.ActiveController.reselectSelectedDictations(oldMarkedSpecs);
              }
            }
            finally {
              // Synchronization that was interrupted, for example by account changes or a
              // background refresh, is resumed here even when the refresh throws.
              if (WebDriveAutoSynchronizator.I.IsInterrupted) {
                WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
              }

              if (origActiveControl != null) {
                try {
                  WLMainForm.ActiveControl = origActiveControl;
                }
                catch {
                  //setting active control fails when control is not visible
                  //this is e.g. the case with the hidden search grid
                }
              }
              // The tree-related elements and the cursor are restored on every exit from the inner
              // block.
              WLMainForm.refreshTreeNodeRelatedElements(doesFolderExist);
              WLMainForm.Cursor = Cursors.Default;
            }
          }
        }
        finally {
          FunctionalityController.SetIsRefreshExecutionNotRunningIfPossible();
        }
      }
    }

    /// <summary>
    /// Chooses the startup folder. An ADVANCED author gets the first to-do node. Otherwise the
    /// first special node that matches the role wins: finished folders for a transcriptionist, and
    /// pending folders for an author, or the finished folder when exactly one preferred node
    /// exists. If nothing matches, the current selection is returned.
    /// </summary>
    private static FolderNodeBase SelectAppDependentDefaultWebDriveFolder() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "SelectAppDependentDefaultWebDriveFolder");

      if (ApplicationInfo.I.Role == Role.Author && ApplicationInfo.I.Level == ApplicationLevel.ADVANCED) {
        foreach (UltraTreeNode node in FolderTreeController.PreferredTreeNodes) {
          if (node is WebDriveToDoFolderNode) {
            return (FolderNodeBase)node;
          }
        }
      }

      foreach (UltraTreeNode node in FolderTreeController.PreferredTreeNodes) {
        if (node is WebDriveSpecialPhysFolderNode specialNode) {
          if (ApplicationInfo.I.Role == Role.Transcriptionist && specialNode.FolderType == FolderType.AUTH_FINISH_FOLDER) {
            return (FolderNodeBase)node;
          }
          else if (ApplicationInfo.I.Role == Role.Author && (specialNode.FolderType == FolderType.TRAN_PENDING_FOLDER || FolderTreeController.PreferredTreeNodes.Count == 1 && specialNode.FolderType == FolderType.AUTH_FINISH_FOLDER)) {
            return (FolderNodeBase)node;
          }
        }
      }

      return FolderTreeController.SelectedFolderNode;
    }

    /// <summary>
    /// Maps a web drive node to its physical folder paths. For a to-do node this is the union of
    /// pending and to-do-finished paths, with duplicates removed. Any other node type gives an
    /// empty array. Each path is resolved through DirectoryHelper before it is returned.
    /// </summary>
    private static string[] DetermineRelevantSELiveFolderPaths(FolderNodeBase selectedNode) {
      Trace.LogEnter(nameof(FunctionalityHandlers), "DetermineRelevantSELiveFolderPaths");

      string[] folderPaths = new string[0];
      if (selectedNode is WebDrivePurePhysFolderNode purePhysFolderNode) {
        folderPaths = new string[] { purePhysFolderNode.FolderPath };
      }
      else if (selectedNode is WebDriveToDoFolderNode) {
        WebDriveSettingsController settingsController = ObjectFactory.GetInstance<WebDriveSettingsController>();
        List<string> allPhysFolderPaths = settingsController.GetSELiveFolderPaths(WebDriveFolderTypes.Pending);
        List<string> authorFinishedPhysFolderPaths = settingsController.GetSELiveFolderPaths(WebDriveFolderTypes.TodoFinish);
        folderPaths = allPhysFolderPaths.Union(authorFinishedPhysFolderPaths).ToArray();
      }
      else if (selectedNode is WebDriveSpecialPhysFolderNode specialPhysFolderNode) {
        folderPaths = new string[] { specialPhysFolderNode.FolderPath };
      }

      return folderPaths.Select(folderPath => DirectoryHelper.resolvePath(folderPath)).ToArray();
    }

    #region WebDrive methods used asynchronously, executed in the background
    /// <summary>
    /// Runs in the background with a RefreshFolderThreadParam. Every exit, including the early
    /// returns, ends the progress form in finally.
    /// </summary>
    private static void RefreshWebDriveFolder(object threadParam) {
      Trace.LogEnter(nameof(FunctionalityHandlers), "RefreshWebDriveFolder");
      RefreshFolderThreadParam refreshFolderThreadParam = (RefreshFolderThreadParam)threadParam;
      try {
        refreshFolderThreadParam.ProgressForm.Begin();

        AzureController azureController = ObjectFactory.GetInstance<AzureController>();
        WebDriveSettingsController settingsController = ObjectFactory.GetInstance<WebDriveSettingsController>();

        // When no subscription name is stored, the associated subscriptions are fetched with the
        // decrypted account password and the user's role. The matching subscription's name and
        // encrypted session info are then stored.
        if (string.IsNullOrWhiteSpace(settingsController.Settings.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionName", (string)null))) {
          // Must be called before the service client initialization since they depend on it.
          try {
            refreshFolderThreadParam.ProgressForm.SetProgressLabel(SpExec.WebDrive.Client.Properties.Resources.ConnectingToWebDrive);

            int subscriptionId = settingsController.Settings.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionId", 0);
            string accountName = settingsController.Settings.APPSETTINGS.GetSettingValue("WebDrive_AccountName", (string)null);
            string encryptedAccountPassword = settingsController.Settings.APPSETTINGS.GetSettingValue("WebDrive_AccountPassword", (string)null);
            SpExec.WebDrive.Client.WebDriveServer.UserRole useRole = RoleInfo.IsAuthor ? SpExec.WebDrive.Client.WebDriveServer.UserRole.Author : SpExec.WebDrive.Client.WebDriveServer.UserRole.Secretary;

            IEnumerable<SpExec.WebDrive.Client.Broker.SubscriptionContext> associatedSubscriptions =
                azureController.GetAssociatedSubscriptionList(
                    accountName,
                    Encryption.I.DecryptString(encryptedAccountPassword),
                    (int)useRole).AssociatedSubscriptions;

            // If no listed subscription matches the stored ID, nothing is stored and the method
            // goes on to the service client check.
            SpExec.WebDrive.Client.Broker.SubscriptionContext existingListedSubscriptionContext = associatedSubscriptions.FirstOrDefault(x => x.SubscriptionId == subscriptionId);

            if (existingListedSubscriptionContext != null) {
              WebDriveSettingsController controller = ObjectFactory.GetInstance<WebDriveSettingsController>();
              controller.ChangeSubscriptionNameAndBlobPassword(existingListedSubscriptionContext.SubscriptionName, Encryption.I.EncryptString(existingListedSubscriptionContext.SessionInfo));
            }
          }
          catch (Exception ex) {
            // Errors are shown only for refreshes the user started from the UI; in every case the
            // refresh stops here.
            if (refreshFolderThreadParam.StartedByUserInUI) {
              new WebDriveViewBase().HandleExceptions(ex);
            }
            return;
          }
        }

        // Service clients are built only once. Settings are loaded from the path in the
        // WebDrive_Settings user setting, and when they cannot be loaded the method returns
        // without refreshing.
        if (!azureController.IsSELiveServiceClientInitialized) {
          // Load the web drive settings.
          string wdPath = WL.Controllers.UserSettController.I.getStringItem(SettingIDs.WebDrive_Settings).Value;
          DSAPPSETTINGS webDriveSettings = WebDriveFunctionality.I.LoadWebDriveSettings(wdPath);
          if (webDriveSettings == null) {
            return;
          }
          refreshFolderThreadParam.ProgressForm.SetProgressLabel(SpExec.WebDrive.Client.Properties.Resources.ConnectingToWebDrive);
          int subscriptionId = webDriveSettings.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionId", 0);
          string userName = webDriveSettings.APPSETTINGS.GetSettingValue("WebDrive_AccountName", (string)null);
          string password = webDriveSettings.APPSETTINGS.GetSettingValue("WebDrive_AccountPassword", (string)null);

          // The endpoint behaviour attaches the stored account and the role from AppType to every
          // service message.
          SpExec.WebDrive.Client.Activation.ClientSettings.ClientEndpointBehavior endpointBahavior = new ClientEndpointBehavior(new ClientMessageInspector(new SpExec.WebDrive.Client.ClientSettings.UserAccount(subscriptionId, userName, password, Common.SystemSettings.AppType.I.IsAuthor ? SpExec.WebDrive.Client.WebDriveServer.UserRole.Author : SpExec.WebDrive.Client.WebDriveServer.UserRole.Secretary)));

          try {
            azureController.ReinitializeSELiveServiceClients(subscriptionId, endpointBahavior);

            // Availability checks run only after the clients have been initialized successfully; a
            // failure in either one skips the refresh.
            WebDriveFunctionality.I.CheckTranscriptionServiceAvailabilityInAccountIfNeeded(webDriveSettings);
            WebDriveFunctionality.I.CheckNDEVSRAvailabilityInAccountIfNeeded(webDriveSettings);
          }
          catch (Exception ex) {
            if (refreshFolderThreadParam.StartedByUserInUI) {
              new WebDriveViewBase().HandleExceptions(ex);
            }
            return;
          }
        }

        // Background synchronization is stopped before the folders are refreshed through the view
        // model.
        RefreshFolderView refreshFolderView = new RefreshFolderView(refreshFolderThreadParam.ProgressForm, false);
        refreshFolderView.InterruptBackgroundSynchronizationAndWaitForExitIfRunning();

        RefreshFolderVM viewModel = new RefreshFolderVM(refreshFolderView);
        viewModel.Refresh(refreshFolderThreadParam.LocalFolderPaths, refreshFolderThreadParam.ShowError);
      }
      finally {
        refreshFolderThreadParam.ProgressForm.End();
      }
    }

    /// <summary>
    /// Copies a web drive folder to the target path in the background. On failure it sets IsAborted
    /// and leaves the dictation count untouched.
    /// </summary>
    private static void BackupWebDriveFolder(object threadParam) {
      Trace.LogEnter(nameof(FunctionalityHandlers), "BackWebDriveFolder");
      bool finallyInactivatesProgressForm = false;
      BackupWebDriveFolderThreadParam backupWebDriveFolderThreadParam = (BackupWebDriveFolderThreadParam)threadParam;
      try {
        backupWebDriveFolderThreadParam.ProgressForm.Begin();

        RefreshFolderView refreshFolderView = new RefreshFolderView(backupWebDriveFolderThreadParam.ProgressForm, false);
        refreshFolderView.InterruptBackgroundSynchronizationAndWaitForExitIfRunning();

        WebDriveFolderBackupCreator creator = new WebDriveFolderBackupCreator(refreshFolderView);
        BackupWebDriveFolderResult result = creator.CreateWebDriveFolderBackup(backupWebDriveFolderThreadParam.LocalFolderPath, backupWebDriveFolderThreadParam.TargetFolderPath);
        if (!result.WasBackupSuccessful) {
          backupWebDriveFolderThreadParam.IsAborted = true;

          return;
        }

        backupWebDriveFolderThreadParam.NumberOfBackedUpDictations = result.NumberOfBackedUpDictations;
      }
      finally {
        // finallyInactivatesProgressForm is never set to true here, so End runs on every exit.
        if (!finallyInactivatesProgressForm) {
          backupWebDriveFolderThreadParam.ProgressForm.End();
        }
      }
    }
    #endregion

    /// <summary>
    /// The hotkey refreshes only while the main worklist form is top-most, so it has no effect
    /// while a dialog is in front.
    /// </summary>
    internal static void refreshByHotkey() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "refreshByHotkey");
      if (FormManager.I.TopMostForm == FormManager.I.WLMain) {
        FunctionalityHandlers.refreshWithDSReload();
      }
    }

    internal static void refreshWithDSReload() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "refreshWithDSReload");
      refreshWithDSReload(null);
    }

    internal static void refreshWithDSReload(bool? doesFolderExist) {
      Trace.LogEnter(nameof(FunctionalityHandlers), "refreshWithDSReload");
      refreshList(true, doesFolderExist);
    }

    internal static void refreshWithDSReload(bool? doesFolderExist, bool useCache) {
      Trace.LogEnter(nameof(FunctionalityHandlers), "refreshWithDSReload");
      refreshList(true, doesFolderExist, useCache);
    }

    internal static void refreshWithoutDSReload() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "refreshWithoutDSReload");
      refreshWithoutDSReload(null);
    }

    internal static void refreshWithoutDSReload(bool? doesFolderExist) {
      Trace.LogEnter(nameof(FunctionalityHandlers), "refreshWithoutDSReload");
      refreshList(false, doesFolderExist);
    }

    /// <summary>
    /// Runs a normal local sync, then a refresh that reloads the data source with the cache and
    /// checks the web drive.
    /// </summary>
    internal static void synchronize() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "synchronize");
      GALNENIA.SpeechExec.Worklist.Helpers.LocalWorkSyncHelper.Synchronize(SynchronizationType.Normal);
      refreshList(true, null, true);
    }

    internal static void synchronizeWithoutCache() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "synchronizeWithoutCache");
      GALNENIA.SpeechExec.Worklist.Helpers.LocalWorkSyncHelper.Synchronize(SynchronizationType.Normal);
      // Same as synchronize, but the reload bypasses the cache.
      refreshList(true, null, false);
    }

    internal static void GoOnlineAndRefreshSelectedWebDriveFolder() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "GoOnlineAndRefreshSelectedWebDriveFolder");
      // If the web drive was activated during startup, only a background refresh runs, with null
      // folder paths. Otherwise a full list refresh runs in startup mode, which picks the default
      // web drive folder.
      if (WebDriveFunctionality.I.ActivatedDuringStartup) {
        WebDriveProcess wDriveProcess = new WebDriveProcess();
        wDriveProcess.Start(RefreshWebDriveFolder, new RefreshFolderThreadParam((string[])null, true, true));
      }
      else {
        refreshListInner(true, null, true, true, true);
      }
    }
    #endregion Menu/Toolbar action: Refresh
    #region Menu/Toolbar+hotkey action: Copy
    /// <summary>
    /// Copies only while the main worklist form is top-most.
    /// </summary>
    internal static void clipboardCopySelectedDictationByHotkey() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "clipboardCopySelectedDictationByHotkey");
      if (FormManager.I.TopMostForm == FormManager.I.WLMain) {
        FunctionalityHandlers.clipboardCopySelectedDictation();
      }
    }
    #endregion
    #region Menu/Toolbar+hotkey action: Cut
    /// <summary>
    /// Cuts only while the main worklist form is top-most.
    /// </summary>
    internal static void clipboardCutSelectedDictationByHotkey() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "clipboardCutSelectedDictationByHotkey");
      if (FormManager.I.TopMostForm == FormManager.I.WLMain) {
        FunctionalityHandlers.clipboardCutSelectedDictation();
      }
    }
    #endregion
    #region Menu/Toolbar+hotkey action: Paste
    /// <summary>
    /// Pastes only while the main worklist form is top-most.
    /// </summary>
    internal static void clipboardPasteSelectedDictationByHotkey() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "clipboardPasteSelectedDictationByHotkey");
      if (FormManager.I.TopMostForm == FormManager.I.WLMain) {
        FunctionalityHandlers.clipboardPasteSelectedDictation();
      }
    }
    
    private static bool IsCarouselWindowOpen() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "IsCarouselWindowOpen");
      return false;
    }
    #endregion

    /// <summary>
    /// Errors from opening the new-folder menu are shown to the user rather than thrown.
    /// </summary>
    internal static void createNewFolderNode() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "createNewFolderNode");
      try {
        FolderTreeController.showNewFolderContextMenu();
      }
      catch (Exception ex) {
        ErrorHelper.ShowErrorMessage(ex);
      }
    }

    /// <summary>
    /// Errors from renaming are shown to the user rather than thrown.
    /// </summary>
    internal static void renameActiveFolderNode() {
      Trace.LogEnter(nameof(FunctionalityHandlers), "renameActiveFolderNode");
      try {
        FolderTreeController.renameActiveFolderNode();
      }
      catch (Exception ex) {
        ErrorHelper.ShowErrorMessage(ex);
      }
    }
  } //end sealed class FunctionalityHandlers
}
