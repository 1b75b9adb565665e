/*
 * Maps toolbar-reachable main functionalities to the string ID of their menu functionality and the
 * handler that runs them, and translates a toolbar's string ID back to the enum value. The table
 * is filled once by the static constructor and is read afterward through the public dictionary or
 * the two lookup methods. GetFunctionality throws when no entry matches, so a caller that cannot
 * be sure an ID is bound needs to ask HasFunctionalityBinding with the same ID first. Whether the
 * FTP entry exists depends on the application role seen when the class is first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SpExec.Functionality.Main;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using System.Diagnostics.CodeAnalysis;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using SpExec.Common.Environment;
using SpExec.Common.Tools;
using SpExec.Functionality.Main.ToolbarXml;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
  public static class ToolbarFunctionalityBindings
  {
    /// <summary>
    /// Keyed by enum value, so each MainFunctionality has at most one binding. The string IDs are
    /// not checked for uniqueness, and lookups by ID scan the values. readonly only fixes the
    /// reference, so entries can still be added or removed after construction.
    /// </summary>
    public static readonly Dictionary<MainFunctionality, FunctionalityBinding> FunctionalityBindings;

    /// <summary>
    /// Runs once, before the first access to any member, so the bindings reflect ApplicationInfo at
    /// that moment and ignore later role changes. Dictionary.Add throws ArgumentException on a
    /// repeated key, which would make the type initializer fail and every later access throw
    /// TypeInitializationException, so each enum value may be added only once.
    /// </summary>
    static ToolbarFunctionalityBindings()
    {
      FunctionalityBindings = new Dictionary<MainFunctionality, FunctionalityBinding>();

      // SubmitForFtp is registered only for the Transcriptionist role. For other roles the key is
      // absent, so the dictionary indexer throws KeyNotFoundException for it and
      // HasFunctionalityBinding returns false for the FTP upload ID.
      if (ApplicationInfo.I.Role == Role.Transcriptionist)
        FunctionalityBindings.Add(MainFunctionality.SubmitForFtp,
          new FunctionalityBinding(FunctionalityID.MNU_FILE_UPLOAD_FTP.ID, FunctionalityHandlers.manualFTPDictationIfPossible));

      // From here on every entry is added regardless of role, each pairing a menu functionality ID
      // with the handler passed as a method group.
      FunctionalityBindings.Add(MainFunctionality.SubmitForEmail,
        new FunctionalityBinding(FunctionalityID.MNU_FILE_SEND_EMAIL.ID, FunctionalityHandlers.manualEMailDictationIfPossible));

      FunctionalityBindings.Add(MainFunctionality.SendSelectedDictationsToSR,
        new FunctionalityBinding(FunctionalityID.MNU_FILE_EXTERNAL_SPEECH_RECOGNITION.ID, FunctionalityHandlers.sendSelectedDictationsToSR));

      FunctionalityBindings.Add(MainFunctionality.PlaySpecialInstruction,
        new FunctionalityBinding(FunctionalityID.MNU_FILE_PLAY_SPEC_INSTR.ID, FunctionalityHandlers.hiddenPlaySelectedDictationSpecialInstruction));

      FunctionalityBindings.Add(MainFunctionality.Convert,
        new FunctionalityBinding(FunctionalityID.MNU_FILE_CONVERT.ID, FunctionalityHandlers.convertSelectedDictations));

      FunctionalityBindings.Add(MainFunctionality.DisplayDpmSettings,
        new FunctionalityBinding(FunctionalityID.MNU_SETT_DPM_SETTINGS.ID, FunctionalityHandlers.ShowDpmSettings));

      FunctionalityBindings.Add(MainFunctionality.DownloadFilesFromDpm,
        new FunctionalityBinding(FunctionalityID.MNU_FILE_START_DPM_DOWNLOAD.ID, FunctionalityHandlers.performDPMManualDownload));

      FunctionalityBindings.Add(MainFunctionality.OpenDictation,
        new FunctionalityBinding(FunctionalityID.MNU_FILE_OPEN_DICTATION.ID, FunctionalityHandlers.openSimplePlayer));

      FunctionalityBindings.Add(MainFunctionality.CreateNewDigitalDictation,
        new FunctionalityBinding(FunctionalityID.MNU_FILE_NEW_DICTATION.ID, FunctionalityHandlers.createNewDictation));

      FunctionalityBindings.Add(MainFunctionality.Continue,
        new FunctionalityBinding(FunctionalityID.MNU_FILE_CONTINUE_DICTATION.ID, FunctionalityHandlers.recordSelectedDictation));

      FunctionalityBindings.Add(MainFunctionality.TranscribeDictation,
        new FunctionalityBinding(FunctionalityID.MNU_FILE_TRANSCRIBE_DICTATION.ID, FunctionalityHandlers.transcribeSelectedDictation));

      FunctionalityBindings.Add(MainFunctionality.SendNow,
        new FunctionalityBinding(FunctionalityID.MNU_FILE_SEND_NOW.ID, FunctionalityHandlers.sendNow));

      FunctionalityBindings.Add(MainFunctionality.PlayDictation,
        new FunctionalityBinding(FunctionalityID.MNU_FILE_PLAY_STOP_DICT_TOGGLE.ID, FunctionalityHandlers.hiddenPlaySelectedDictation));

      FunctionalityBindings.Add(MainFunctionality.ShowDictationProperties,
        new FunctionalityBinding(FunctionalityID.MNU_EDIT_DICT_PROPERTIES.ID, FunctionalityHandlers.showDictationPropertiesDialog));

      FunctionalityBindings.Add(MainFunctionality.Delete,
        new FunctionalityBinding(FunctionalityID.MNU_EDIT_DELETE_DICT.ID, FunctionalityHandlers.deleteSelectedDictations));

      FunctionalityBindings.Add(MainFunctionality.Rename,
        new FunctionalityBinding(FunctionalityID.MNU_EDIT_RENAME_DICT.ID, FunctionalityHandlers.renameSelectedDictation));

      FunctionalityBindings.Add(MainFunctionality.CopyToFolder,
        new FunctionalityBinding(FunctionalityID.MNU_EDIT_COPY_TO_FOLDER.ID, FunctionalityHandlers.copySelectedDictations));

      FunctionalityBindings.Add(MainFunctionality.MoveToFolder,
        new FunctionalityBinding(FunctionalityID.MNU_EDIT_MOVE_TO_FOLDER.ID, FunctionalityHandlers.moveSelectedDictations));

      FunctionalityBindings.Add(MainFunctionality.ChangeDictationState,
        new FunctionalityBinding(FunctionalityID.MNU_EDIT_CHANGE_STATE.ID, FunctionalityHandlers.changeSelectedDictationState));

      FunctionalityBindings.Add(MainFunctionality.DisplayGeneralSettings,
        new FunctionalityBinding(FunctionalityID.MNU_SETT_GENERAL.ID, FunctionalityHandlers.showGeneralSettingsDialog));

      // Refresh is bound to the synchronize handler, so refreshing the current folder runs the
      // same synchronization as that handler's other callers.
      FunctionalityBindings.Add(MainFunctionality.Refresh,
        new FunctionalityBinding(FunctionalityID.MNU_VIEW_REFRESH_ACTUAL_FOLDER.ID, FunctionalityHandlers.synchronize));

      FunctionalityBindings.Add(MainFunctionality.Help,
        new FunctionalityBinding(FunctionalityID.MNU_HELP_CONTENTS.ID, FunctionalityHandlers.showHelpContents));

      FunctionalityBindings.Add(MainFunctionality.ImportDictations,
        new FunctionalityBinding(FunctionalityID.MNU_FILE_IMPORT_DICT.ID, FunctionalityHandlers.showImportDictationDialog));

      FunctionalityBindings.Add(MainFunctionality.WebDriveStart,
        new FunctionalityBinding(FunctionalityID.FUNC_WEBDRIVE_START.ID, FunctionalityHandlers.StartWebDrive));

      FunctionalityBindings.Add(MainFunctionality.WebDriveSettings,
        new FunctionalityBinding(FunctionalityID.FUNC_WEBDRIVE_SETTINGS.ID, FunctionalityHandlers.ShowWebDriveSettings));

      FunctionalityBindings.Add(MainFunctionality.WebDriveConnect,
        new FunctionalityBinding(FunctionalityID.FUNC_WEBDRIVE_CONNECT.ID, FunctionalityHandlers.GoOnline));

      FunctionalityBindings.Add(MainFunctionality.WebDriveUploads,
        new FunctionalityBinding(FunctionalityID.FUNC_WEBDRIVE_UPLOADS.ID, FunctionalityHandlers.toggleShowUploadQueue));

      // The transcription-service and SpeechLive entries use MNU_EDIT IDs rather than
      // FUNC_WEBDRIVE IDs, so reverse lookups must be given those menu IDs to find the WebDrive
      // enum values.
      FunctionalityBindings.Add(MainFunctionality.WebDriveSendToTS,
        new FunctionalityBinding(FunctionalityID.MNU_EDIT_SEND_FOR_TRANSCRIPTION_SERVICE.ID, FunctionalityHandlers.SendSelectedDictationsForTranscriptionService));

      FunctionalityBindings.Add(MainFunctionality.WebDriveRecallFromTS,
        new FunctionalityBinding(FunctionalityID.MNU_EDIT_RECALL_FROM_TRANSCRIPTION_SERVICE.ID, FunctionalityHandlers.PerformRecallFromTS));

      FunctionalityBindings.Add(MainFunctionality.WebDriveSendToSpeechLiveSR,
        new FunctionalityBinding(FunctionalityID.MNU_EDIT_SEND_FOR_SPEECHLIVE_SPEECH_RECOGNITION.ID, FunctionalityHandlers.SendSelectedDictationsForVoiceRecognition));

      FunctionalityBindings.Add(MainFunctionality.WebDriveGoToSpeechLive,
        new FunctionalityBinding(FunctionalityID.FUNC_WEBDRIVE_GO_TO_SPEECHLIVE.ID, FunctionalityHandlers.ShowGoToSpeechLive));

      FunctionalityBindings.Add(MainFunctionality.DiscoverMoreSELive,
        new FunctionalityBinding(FunctionalityID.MNU_DISCOVER_MORE_SELIVE.ID, FunctionalityHandlers.ShowDiscoverMore));

      FunctionalityBindings.Add(MainFunctionality.DPMDL_DOWNLOADSETTING,
        new FunctionalityBinding(FunctionalityID.FUNC_DPM_CONFIG_DOWNLOAD_SETTINGS.ID, FunctionalityHandlers.showDPMAdvSettingsDownloadSettingsPage));

      // RecordingControl is bound to the DPM configuration menu ID, so a reverse lookup of that ID
      // yields RecordingControl.
      FunctionalityBindings.Add(MainFunctionality.RecordingControl,
        new FunctionalityBinding(FunctionalityID.MNU_DPM_CONFIG.ID, FunctionalityHandlers.showDPMAdvSettings));

      FunctionalityBindings.Add(MainFunctionality.PlaybackControl,
        new FunctionalityBinding(FunctionalityID.MNU_SETT_OS_AUDIO_PROPERTIES.ID, FunctionalityHandlers.showSoundsAndAudioDevicesDialog));

      FunctionalityBindings.Add(MainFunctionality.DisplaySpeechMikeSettings,
        new FunctionalityBinding(FunctionalityID.MNU_SETT_SPEECHMIKE_SETTINGS.ID, FunctionalityHandlers.showSpeechMikeSettings));

      FunctionalityBindings.Add(MainFunctionality.DisplayFootControlSettings,
        new FunctionalityBinding(FunctionalityID.MNU_SETT_FOOTCONTROL_SETTINGS.ID, FunctionalityHandlers.showFootControlSettings));

      FunctionalityBindings.Add(MainFunctionality.DisplaySpeechOneSettings,
        new FunctionalityBinding(FunctionalityID.MNU_SETT_SPEECHONE_DEVICE_SETTINGS.ID, FunctionalityHandlers.showSpeechOneSettings));

      // Last entry; a new toolbar functionality needs one more Add here with an enum key not used
      // above.
      FunctionalityBindings.Add(MainFunctionality.StartLicenseManagementTool,
        new FunctionalityBinding(FunctionalityID.MNU_HELP_LICENSING.ID, FunctionalityHandlers.showLicenseInfo));
    }

    /// <summary>
    /// Scans every entry, comparing with ordinal, case-sensitive string equality; Count() walks the
    /// whole dictionary on every call instead of stopping at the first hit. A null ID returns false
    /// unless some binding's ID is null.
    /// </summary>
    public static bool HasFunctionalityBinding(string functionalityID)
    {
      Trace.LogEnter(@"ToolbarFunctionalityBindings",@"HasFunctionalityBinding", "{0}", functionalityID);

      return FunctionalityBindings.Where(x => x.Value.FunctionalityID == functionalityID).Count() > 0;
    }

    /// <summary>
    /// Returns the key of the first entry whose ID matches. First() throws
    /// InvalidOperationException when none does, for example with the FTP upload ID in a
    /// non-Transcriptionist session. If two entries ever shared an ID, which key comes back would
    /// depend on the dictionary's enumeration order.
    /// </summary>
    public static MainFunctionality GetFunctionality(string functionalityID)
    {
      Trace.LogEnter(@"ToolbarFunctionalityBindings", @"GetFunctionality", "{0}", functionalityID);

      return FunctionalityBindings.Where(x => x.Value.FunctionalityID == functionalityID).First().Key;
    }
  }
}
