using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;

using SpeechExec.Core.UI.WinForms;
using SpeechExec.Core.UI.WinForms.Forms;
using SpeechExec.Core.WinAPI;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using FolderType = Zentevik.GALNENIA.SpeechExec.Common.IDs.FolderType;

using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.API;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.IO;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.DictPropUI;
using Zentevik.GALNENIA.SpeechExec.DPM;
using Zentevik.GALNENIA.SpeechExec.DPM.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.UICommon.Enums;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.AutoDismiss;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive;
using Zentevik.GALNENIA.SpeechExec.Worklist.Workflow;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    /// <summary>
    /// Helper for the dpmAutoDownload. Handles the auto download process at application start
    /// and the download process specified by context menu item in the DGFileList.
    /// The sequence of the downloading:
    /// 1. Determines the drive of the recorder
    /// 2. Gets the list of the dictations for download based on the dictation filtering settings. 
    ///		(performDPMAutoDownload)   
    /// 3. Makes backup copies from the dictations if needed. (performDPMAutoDownload)
    /// 4. Downloads the dictations to a temporary! location. (performDPMAutoDownload)
    /// 5. Updates the existing xml files for these dictations - marks them as dictations 
    ///    downloaded from DPM - OR - creates a new xml file for each of the dictations. (performDPMAutoDownload)
    /// 6. If mark as pending state is selected the downloaded dictations are updated.
    /// 7. Adds the dictations to the current List.
    /// 8. Sends the dictations that can be transmitted automatically. (performDPMAutoDownload)
    /// 9. Copies them to their final destination folder. (copyToDestFolders)
    /// 10. If delete after download is selected, the dictations are deleted from the device. 
    ///     (performDPMAutoDownload)
    /// </summary>
    internal sealed class DPMAutoDownloadHelper
    {
        private const string OneDigitalFile1 = "Manifest.txt";
        private const string OneDigitalFile2 = "Manifest.txt.sig";
        
        /// <summary>
        /// Keyword texts used by GetDeliveryType. The keyword-4 usage must equal
        /// DPMKeywordUsageDelivery, ignoring case, before any content keyword is looked at. The
        /// Email, SR and Transcription service texts are then compared with Keyword4, also ignoring
        /// case.
        /// </summary>
        public const string DPMKeywordUsageDelivery = "Delivery";
        public const string DPMKeywordContentEmail = "Email";
        public const string DPMKeywordContentSR = "SR";
        public const string DPMKeywordContentTranscriptionService = "Transcription service";
        /// <summary>
        /// Suffixes checked in this order by GetDeliveryType with a case-sensitive EndsWith. Index
        /// 0 maps to TS_2Speakers, 1 to TS_3Speakers, 2 to TS_45Speakers and 3 to TS_6Speakers. For
        /// example, a Keyword4 of "Letters - TS4-5" gives TS_45Speakers.
        /// </summary>
        public static readonly string[] DPMKeywordContentTSMultiSpeakerSuffixes = new string[]
        {
            "- TS2",
            "- TS3",
            "- TS4-5",
            "- TS6"
        };

        /// <summary>
        /// Maps the language code string that SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes
        /// holds for each listed language to the matching SpeechLive_SR_* delivery type.
        /// GetDeliveryType looks Keyword4 up here as its last check before falling back to Folder,
        /// and SetStateToQueuedForSpeechLiveSRIfEnabled maps each flag back to the six-character
        /// code, so a new language needs an entry in both places. The default string comparer makes
        /// the lookup case-sensitive.
        /// </summary>
        public static readonly Dictionary<string, enDPMDownloadDeliveryType> DPMKeywordContentSpeechLiveSRLanguages = new Dictionary<string, enDPMDownloadDeliveryType>()
        {
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_ces_CZE], enDPMDownloadDeliveryType.SpeechLive_SR_CZ },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_dan_DNK], enDPMDownloadDeliveryType.SpeechLive_SR_DK },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_nld_NLD], enDPMDownloadDeliveryType.SpeechLive_SR_NL },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_eng_AUS], enDPMDownloadDeliveryType.SpeechLive_SR_EN_AUS },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_eng_GBR], enDPMDownloadDeliveryType.SpeechLive_SR_EN_GB },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_eng_USA], enDPMDownloadDeliveryType.SpeechLive_SR_EN_US },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_fin_FIN], enDPMDownloadDeliveryType.SpeechLive_SR_FI },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_fra_CAN], enDPMDownloadDeliveryType.SpeechLive_SR_FR_CAN },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_fra_FRA], enDPMDownloadDeliveryType.SpeechLive_SR_FR_FR },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_deu_DEU], enDPMDownloadDeliveryType.SpeechLive_SR_DE },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_hun_HUN], enDPMDownloadDeliveryType.SpeechLive_SR_HU },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_ita_ITA], enDPMDownloadDeliveryType.SpeechLive_SR_IT },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_nor_NOR], enDPMDownloadDeliveryType.SpeechLive_SR_NO },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_pol_POL], enDPMDownloadDeliveryType.SpeechLive_SR_PL },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_por_PRT], enDPMDownloadDeliveryType.SpeechLive_SR_PT },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_rus_RUS], enDPMDownloadDeliveryType.SpeechLive_SR_RU },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_slk_SVK], enDPMDownloadDeliveryType.SpeechLive_SR_SK },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_spa_ESP], enDPMDownloadDeliveryType.SpeechLive_SR_ES },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_spa_XLA], enDPMDownloadDeliveryType.SpeechLive_SR_ES_LAM },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_swe_SWE], enDPMDownloadDeliveryType.SpeechLive_SR_SV },
            { SELiveVoiceRecognitionLanguageHelper.DPMLanguageCodes[SELiveVoiceRecognitionLanguageHelper.ecLanguage_tur_TUR], enDPMDownloadDeliveryType.SpeechLive_SR_TR }
        };

        /// <summary>
        /// Carries the items and the two settings that decide destination folders from
        /// prepareCopyToDestFolders to prepareCopyToDestFoldersInThread. The base class supplies
        /// the progress callbacks and the SuccessfullyQueuedFiles collection that the worker reads.
        /// </summary>
        private class DPMAutoDLCopyToFinalPrepareThreadParam : SuccessfullyQueuedThreadParamBase
        {
            public DpmDownloadItem[] DpmDownloadItems { get; set; }
            public DpmDownloadTargetLocationSettingType TargetLocationForDownload { get; set; }
            public bool KeepSourceSubfolderStructure { get; set; }
        }

        /// <summary>
        /// The single instance, created when the type is initialized. The private constructor keeps
        /// other code from creating more, and callers reach it through I.
        /// </summary>
        private static DPMAutoDownloadHelper m_I = new DPMAutoDownloadHelper();

        /// <summary>
        /// Name of the dictation whose property dialog is open. displayDictPropDialogs sets it
        /// before each file and clears it afterwards, so OnCommonPlayButtonClick plays that file;
        /// it is empty whenever no dialog is showing.
        /// </summary>
        private string m_sFileNameForPropertyDialog = "";

        private DPMAutoDownloadHelper()
        {
        }

        internal static DPMAutoDownloadHelper I
        {
            get
            {
                return m_I;
            }
        }

        #region Public Methods

        /// <summary>
        /// Refreshes the download functionality state in DPMController and then tells the user that
        /// a manual download cannot start; every early exit of performDPMManualDownload goes
        /// through here.
        /// </summary>
        private void showDPMManualDownloadNotPossibleErrorMessage()
        {
            DPMController.I.updateStartDPMDownloadFunctionality();
            FormManager.MsgBox(WLStrings.MESSAGE_ERROR_DPM_MANUAL_DOWNLOAD_NOT_POSSIBLE,
                                                    WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Reports through its ref parameters whether the recorder is connected and its drive is
        /// accessible. When the controller reports no connection, sDPMPath keeps whatever the
        /// caller passed in. An empty drive letter counts as unavailable, and an exception from the
        /// accessibility check is logged and also treated as unavailable instead of being passed
        /// on.
        /// </summary>
        private void checkDPMPathForManualDownload(ref string sDPMPath, ref bool bPathAvailable)
        {
            bPathAvailable = DPMController.I.IsConnected;
            if (bPathAvailable)
            {
                sDPMPath = DPMController.I.DriveLetter;
                try
                {
                    // The && short-circuits, so isPathAccessible is never called with an empty
                    // drive letter.
                    bPathAvailable = sDPMPath != "" && DirectoryHelper.isPathAccessible(sDPMPath);
                }
                catch (Exception ex)
                {
                    bPathAvailable = false;
                    Trace.LogError("checkDPMPathForManualDownload: Determine DPM device path failed!");
                    Trace.LogError(ex);
                }
            }
        }

        /// <summary>
        /// Starts a user-requested download. It finds out which sources can be used and lets the
        /// user choose when more than one is available. If the recorder was chosen it checks it
        /// again, then forces the NonEOL filter so that performDPMDownload always shows the file
        /// selection list for a manual download.
        /// </summary>
        internal void performDPMManualDownload()
        {
            // If the controller already says download is impossible, the message appears before
            // any path is checked.
            if (!DPMController.I.IsDPMDownloadPossible)
            {
                showDPMManualDownloadNotPossibleErrorMessage();
                return;
            }

            // The manually assigned folder counts as a source only if the feature is enabled and
            // the trimmed path is non-empty and accessible. A failing accessibility check is
            // logged and counted as not available.
            bool bManualDownloadPathExists = UserSettController.QuickAccess.DPM_AssignPathManuallyEnabled;
            string sManualDownloadPath = UserSettController.QuickAccess.DPM_ManuallyAssignedPath.Trim(); ;
            if (bManualDownloadPathExists)
            {
                try
                {
                    bManualDownloadPathExists = sManualDownloadPath != "" && DirectoryHelper.isPathAccessible(sManualDownloadPath);
                }
                catch (Exception ex)
                {
                    bManualDownloadPathExists = false;
                    Trace.LogError("performDPMManualDownload: Determine manual path failed!");
                    Trace.LogError(ex);
                }
            }

            bool bRecorderConnected = false;
            string sDrive = "";
            // Fills sDrive only when the controller reports a connection; otherwise sDrive stays
            // empty and bRecorderConnected false.
            checkDPMPathForManualDownload(ref sDrive, ref bRecorderConnected);
            bool bSpeechAirAvailable = false;

            // With no usable source the error message is shown and nothing else happens.
            if (!(bRecorderConnected | bSpeechAirAvailable | bManualDownloadPathExists))
            {
                showDPMManualDownloadNotPossibleErrorMessage();
                return;
            }

            enDPMDownloadType downloadType = enDPMDownloadType.FromDPM;

            DeviceDownloadConfiguration downloadConfiguration;

            // The choice dialog is shown only when at least two sources are available; with
            // exactly one, the else branch below takes it without asking.
            if (bSpeechAirAvailable && bRecorderConnected || bSpeechAirAvailable && bManualDownloadPathExists || bRecorderConnected && bManualDownloadPathExists)

            {
                using (FrmTaskDialog MsgBoxEx = new FrmTaskDialog())
                {
                    MsgBoxEx.IsCancelable = true;
                    MsgBoxEx.Title = WLStrings.FORM_TITLE_DOWNLOAD_FROM_RECORDER;
                    MsgBoxEx.Message = WLStrings.DESCRIPTION_DOWNLOAD_FROM_RECORDER;
                    MsgBoxEx.Icon = SystemIcons.Question;

                    // Button indexes are handed out in order, so buttons appear only for available
                    // sources and Cancel always comes last. Each source button returns the integer
                    // value of its enDPMDownloadType, which the checks below map back to the type.
                    int nButtonIndex = 0;
                    // SpeechAir
                    if (bSpeechAirAvailable)
                    {
                        MsgBoxEx.SetButtonOptions(nButtonIndex++, "", "", (int)enDPMDownloadType.FromSpeechAir, WLResources.SpeechAirDownloadIcon);
                    }

                    // DPM
                    if (bRecorderConnected)
                    {
                        // The recorder button shows the device type string and its drive letter in
                        // parentheses, for example "(E:)".
                        MsgBoxEx.SetButtonOptions(nButtonIndex++, DPMController.I.UIDeviceTypeString, "(" + DPMController.I.DriveLetter + ")", (int)enDPMDownloadType.FromDPM, WLResources.DpmDownloadIcon);
                    }

                    // manual path
                    if (bManualDownloadPathExists)
                    {
                        MsgBoxEx.SetButtonOptions(nButtonIndex++, WLStrings.DPM_MANUAL_PATH_TEXT, "(" + sManualDownloadPath + ")", (int)enDPMDownloadType.FromManualPath, WLResources.FolderDownloadIcon);
                    }

                    // Result value of the Cancel button, compared with the dialog's return value
                    // below; it must differ from every enDPMDownloadType value passed to
                    // SetButtonOptions, or Cancel would be read as a source.
                    const int dialogResultCancel = 999;

                    // Common items
                    MsgBoxEx.SetButtonOptions(nButtonIndex++, WLStrings.TEXT_CANCEL, WLStrings.TEXT_DO_NOT_START_DOWNLOAD, dialogResultCancel);

                    var DialogResult = MsgBoxEx.ShowDialog(FormManager.I.TopMostForm);

                    // Cancel ends the download. A result that matches none of these branches
                    // leaves downloadType at its initial FromDPM.
                    if (DialogResult == dialogResultCancel)
                    {
                        return;
                    }
                    else if (DialogResult == (int)enDPMDownloadType.FromSpeechAir)
                    {
                        downloadType = enDPMDownloadType.FromSpeechAir;
                    }
                    else if (DialogResult == (int)enDPMDownloadType.FromDPM)
                    {
                        downloadType = enDPMDownloadType.FromDPM;
                    }
                    else if (DialogResult == (int)enDPMDownloadType.FromManualPath)
                    {
                        downloadType = enDPMDownloadType.FromManualPath;
                    }
                }
            }
            else
            {
                // Exactly one flag is true here: the check above ruled out none, and the condition
                // above ruled out two or more. So exactly one of these assignments takes effect.
                if (bSpeechAirAvailable)
                    downloadType = enDPMDownloadType.FromSpeechAir;
                if (bRecorderConnected)
                    downloadType = enDPMDownloadType.FromDPM;
                if (bManualDownloadPathExists)
                    downloadType = enDPMDownloadType.FromManualPath;
            }

            // The recorder is checked again because the user may have spent time in the choice
            // dialog. If its drive is gone by now, the error is shown instead of starting a
            // download from a missing path.
            if (downloadType == enDPMDownloadType.FromDPM)
            {
                checkDPMPathForManualDownload(ref sDrive, ref bRecorderConnected);
                if (!bRecorderConnected)
                {
                    showDPMManualDownloadNotPossibleErrorMessage();
                    return;
                }
            }

            // GetDownloadConfiguration already fills DevicePath from the controller or the
            // settings. The switch below replaces it with the value validated here: the drive
            // rechecked above, or the trimmed manual path checked earlier.
            downloadConfiguration = GetDownloadConfiguration(downloadType);
            // Forcing NonEOL makes performDPMDownload show the file list dialog for every manual
            // download, whatever filter the settings hold.
            downloadConfiguration.DownloadFilter = enDownloadFilter.NonEOL;

            switch (downloadType)
            {
                case enDPMDownloadType.FromDPM:
                    downloadConfiguration.DevicePath = sDrive;
                    break;
                case enDPMDownloadType.FromManualPath:
                    downloadConfiguration.DevicePath = sManualDownloadPath;
                    break;
                case enDPMDownloadType.FromSpeechAir:
                    break;
                default:
                    break;
            }

            performDPMDownload(downloadConfiguration);
        }

        /// <summary>
        /// Starts a download from the given source without user interaction, keeping the configured
        /// filter. The file list dialog appears only if that filter is NonEOL, or if web drive is
        /// enabled with the AlwaysAsk target.
        /// </summary>
        internal void performDPMAutoDownload(enDPMDownloadType downloadType)
        {
            DeviceDownloadConfiguration downloadSettings = GetDownloadConfiguration(downloadType);

            performDPMDownload(downloadSettings);
        }

        /// <summary>
        /// Runs the whole download for one configuration. The first phase chooses the
        /// DpmDownloadItem entries. The second copies them into a fresh temp folder and records
        /// each copy's path on its item. The third post-processes the temp copies and keeps the
        /// item array in step with the files that survive each step, and the last hands the items
        /// to copyToDestFolders. The method returns early, with nothing copied, when DevicePath is
        /// empty, nothing matches, the user cancels or the temp folder cannot be created.
        /// </summary>
        private void performDPMDownload(DeviceDownloadConfiguration downloadSettings)
        {
            string sDPMPath = downloadSettings.DevicePath;
            // An empty device path ends the run before any dialog or status symbol.
            if (sDPMPath == "")
                return;

            DpmDownloadItem[] dpmDownloadItems = null;

            // Stays true until the selection phase finishes normally. The finally block below
            // therefore shows the delayed success symbol on every early return or exception of
            // that phase, replacing the transfer symbol shown at its start.
            bool bCursorToWaitRequired = true;
            bool bIsOneDigitalCD = false;
            // When set, doDelivery is skipped further down. It becomes true only for the
            // AskSpeechexecWebDrive target with web drive enabled, and the NonEOL branch resets it
            // to false.
            bool bIsDvdRootInTerminalServer = false;
            bool srInvolved = false;
            try
            {
                DPMController.showTransferSymbolSafe();

                // Returns null when the path is not accessible, and otherwise an array that may be
                // empty; both cases end in the no-files dialog below.
                IDictationProperty[] arrDictObjsToDL =
                    getDictObjsToDownload(downloadSettings.DownloadFilter,
                            downloadSettings.DownloadFilterAuthorMatchValue,
                            sDPMPath,
                            bIsOneDigitalCD,
                            downloadSettings.KeepSourceSubfolderStructure);

                if (arrDictObjsToDL == null || arrDictObjsToDL.Length == 0)
                {
                    showNoFilesToDownloadDialog();
                    return;
                }

                var webDriveSettingsController = ObjectFactory.GetInstance<WebDriveSettingsController>();
                if (webDriveSettingsController.IsWebDriveEnabled)
                {
                    switch (downloadSettings.TargetLocationForDownload)
                    {
                        // With web drive enabled, the AskSpeechexecWebDrive target marks the run
                        // so that delivery is skipped. The AlwaysAsk target forces the NonEOL
                        // filter so the user sees the file list dialog.
                        case DpmDownloadTargetLocationSettingType.AskSpeechexecWebDrive:
                            bIsDvdRootInTerminalServer = true;
                            break;

                        case DpmDownloadTargetLocationSettingType.AlwaysAsk:
                            {
                                downloadSettings.DownloadFilter = enDownloadFilter.NonEOL;
                                break;
                            }

                        default:
                            break;
                    }
                }

                // NonEOL means the user picks the files. The dialog receives every matching
                // dictation and the current delete-after-download choice, and returns the selected
                // items and possibly a changed choice. Other filters skip the dialog and take
                // every matching file that passes the size limit.
                if (downloadSettings.DownloadFilter == enDownloadFilter.NonEOL)
                {
                    bIsDvdRootInTerminalServer = false;

                    using (FrmDPMDownloadFileList downloadFileList = new FrmDPMDownloadFileList(arrDictObjsToDL, sDPMPath, downloadSettings))
                    {
                        downloadFileList.DeleteDownloadedFilesChecked = downloadSettings.DeleteFilesAfterDownload;
                        DialogResult dr = downloadFileList.ShowDialog(FormManager.I.TopMostForm);
                        // The user's delete-after-download choice from the dialog replaces the
                        // configured one for the rest of this run.
                        downloadSettings.DeleteFilesAfterDownload = downloadFileList.DeleteDownloadedFilesChecked;
                        FormManager.I.TopMostForm.RefreshWindow();

                        if (dr == DialogResult.Cancel)
                        {
                            return;
                        }

                        dpmDownloadItems = downloadFileList.DPMSelectedFileNames;
                    }
                }
                else
                {
                    // Filtered -> filter by file size also if needed
                    dpmDownloadItems = getFileNamesToDownloadFilteredBySize(arrDictObjsToDL, bIsOneDigitalCD, downloadSettings.UseFileSizeLimitDuringDownload);
                }

                // An empty selection ends the run; the finally block still shows the delayed
                // success symbol.
                if (dpmDownloadItems.Length == 0)
                {
                    return;
                }

                // For items found below the device root, records the path between the root and the
                // file's folder, so the temp and final copies can rebuild it. Example: device path
                // "E:\" and original file "E:\FOLDER A\0001.dss" give the parent "E:\FOLDER A".
                // That is longer than "E:\", so OriginalSubfolderPath becomes "FOLDER A". A file
                // directly in "E:\" matches the root and gets no subfolder.
                if (downloadSettings.KeepSourceSubfolderStructure)
                {
                    foreach (DpmDownloadItem item in dpmDownloadItems)
                    {
                        string sOriginalParentFolder = Path.GetDirectoryName(item.OriginalFilePath);
                        if (!DirectoryHelper.dirCompareByPath(sOriginalParentFolder, sDPMPath)
                            // Make sure the structure is a sub-subfolder structure: E.g. at DPM path 'C:\DPM', item's original filepath: 'C:\DPMINBOX\00008765.dcf' - 'DPMINBOX' should be omited
                            && sOriginalParentFolder.Length > sDPMPath.Length)
                        {
                            item.OriginalSubfolderPath = sOriginalParentFolder.Substring(sDPMPath.Length).TrimStart('\\');
                        }
                    }
                }

                // Reached only when the selection phase completed, so the finally block leaves the
                // transfer symbol in place for the copy phase.
                bCursorToWaitRequired = false;
            }
            finally
            {
                // show success delayed
                if (bCursorToWaitRequired)
                    DPMController.showSuccessSymbolDelayedSafe();
            }

            // Creates a new timestamped folder below the local work path for this run. An empty
            // result means the user cancelled after a creation failure, and nothing has been
            // copied yet.
            string sLocalWorkFolder = determineDownloadDirectory();
            if (sLocalWorkFolder == "")
                return;

            // Prepare download items for copy
            if (!downloadSettings.KeepSourceSubfolderStructure)
            {
                // keep only one file with the same name, if structure is not kept
                List<string> tmp = new List<string>();
                // Without the subfolder structure every file lands in the same temp folder, so
                // only the first item with a given file name (compared lower-cased) is kept.
                // Example: "E:\A\0001.DSS" and "E:\B\0001.dss" both reduce to "0001.dss", and only
                // the item from A remains.
                List<DpmDownloadItem> useFiles = new List<DpmDownloadItem>();
                string filename = "";
                foreach (DpmDownloadItem file in dpmDownloadItems)
                {
                    filename = Path.GetFileName(file.OriginalFilePath).ToLower();
                    if (!tmp.Contains(filename))
                    {
                        tmp.Add(filename);
                        useFiles.Add(file);
                    }
                }
                dpmDownloadItems = useFiles.ToArray();
            }

            FileOpThreadParam fileOpThreadParams = null;
            // Maps a lower-cased file name without extension to the word ReadNextWord reads from
            // the matching .sha1 file. convertRenameAndEncrypt renames by these entries instead of
            // by dictation properties whenever the map is non-empty.
            Dictionary<string, string> onedigitalCdHashNameDict = new Dictionary<string, string>();
            bool bErrOccurred = false;
            try
            {
                WorklistMainClass.I.MainForm.Cursor = Cursors.WaitCursor;

                // The device is checked again because the selection dialogs may have been open for
                // some time. A missing device ends the run with a message before anything is
                // copied, and the finally block restores the cursor.
                if (!DirectoryHelper.isPathAccessible(sDPMPath))
                {
                    FormManager.MsgBox(WLStrings.MESSAGE_ERROR_DPM_IS_NOT_CONNECTED_TO_DOWNLOAD_FILES,
                                                            WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC,
                                                            MessageBoxButtons.OK,
                                                            MessageBoxIcon.Hand);
                    return;
                }

                // For a third-party device, the registry value decides deletion. Otherwise the
                // user's choice stands only if DpmDictationDeleter reports the source as writable,
                // so the later delete step is skipped for a source it reports as not writable.
                downloadSettings.DeleteFilesAfterDownload = DPMController.I.IsThirdPartyDeviceConnected ?
                    DeleteAfterDownloadSettingFromRegistry() :
                    downloadSettings.DeleteFilesAfterDownload &&
                    (new DpmDictationDeleter()).IsDictationSourceWritable(DPMController.I.DPM, sDPMPath);

                Trace.Log("performDPMDownload copy dicts to tmp START");
                CoreIOOperation coreIOOperation = ObjectFactory.GetInstance<CoreIOOperation>(true);

                int floIndex = 0;
                // Holds, for each item in the same order, the folder its copy goes to. That is the
                // run's temp folder, or the kept subfolder below it when that subfolder is
                // writable.
                string[] origFilePaths = new string[dpmDownloadItems.Length];
                foreach (DpmDownloadItem item in dpmDownloadItems)
                {
                    if (bIsOneDigitalCD)
                    {
                        // read & store the CD hash_name for post rename 
                        try
                        {
                            // Any failure to open or read the .sha1 file is ignored, so that file
                            // keeps its name in the later rename. Example: for "E:\Track01.mp3"
                            // the key is "track01" and the value is read from
                            // "E:\Track01.mp3.sha1".
                            using (StreamReader reader = File.OpenText(item.OriginalFilePath + ".sha1"))
                            {
                                onedigitalCdHashNameDict[Path.GetFileNameWithoutExtension(item.OriginalFilePath).ToLower()] = coreIOOperation.ReadNextWord(reader);
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Set basefolder as the download directory
                    string destinationFolder = sLocalWorkFolder;
                    if (!String.IsNullOrEmpty(item.OriginalSubfolderPath))
                    {
                        string destinationSubfolder = Path.Combine(sLocalWorkFolder, item.OriginalSubfolderPath);
                        // The kept subfolder is used only if it can be written to; otherwise the
                        // copy falls back to the root of the temp folder.
                        if (DirectoryHelper.directoryWritable(destinationSubfolder))
                        {
                            destinationFolder = destinationSubfolder;
                        }
                    }

                    origFilePaths[floIndex++] = destinationFolder;

                }
                // Copies the originals into their temp folders, showing progress according to the
                // user setting. The code below reads each key of the returned FilesInOperation as
                // a source path and its value as the path of that file's copy.
                fileOpThreadParams = DictCopyHelper.copyDictations(
                            DpmDownloadItemExtensions.GetOriginalFilePaths(dpmDownloadItems),
                            origFilePaths,
                            false,
                            UserSettController.QuickAccess.DPM_ShowDownloadProgress,
                            WLStrings.PROGRESS_TITLE_DOWNLOADING_DPM);

                Trace.Log("performDPMDownload copy dicts to tmp END");
                // A user abort counts as an error, which later marks the run as failed and skips
                // conversion and delivery.
                bErrOccurred = fileOpThreadParams.UserAborted;
            }
            catch (Exception ex)
            {
                // An exception during the temp copy ends the run after showing the failure symbol
                // and the error. The temp folder is not removed on this path.
                bErrOccurred = true;
                DPMController.I.showFailureSymbol();
                Trace.LogError(ex);
                ErrorHelper.ShowErrorMessage(ex);
                return;
            }
            finally
            {
                // Restored in finally so the wait cursor is reset after an error and after the
                // device-missing return.
                WorklistMainClass.I.MainForm.Cursor = Cursors.Default;
            }
            // Writes each copy's path onto the item whose original path matches the key, compared
            // with DirectoryHelper.dirCompareByPath. Items whose copy failed keep
            // DownloadedFilePath unset.
            foreach (string originalFilePath in fileOpThreadParams.FilesInOperation.Keys)
            {
                DpmDownloadItem matchingItem = dpmDownloadItems.FirstOrDefault(x => DirectoryHelper.dirCompareByPath(originalFilePath, x.OriginalFilePath));
                if (matchingItem != null)
                {
                    matchingItem.DownloadedFilePath = fileOpThreadParams.FilesInOperation[originalFilePath];
                }
            }

            // The run counts as successful only with no error and every item copied. Example: 5
            // selected items and 4 entries in FilesInOperation give bSuccess false. The failure
            // symbol then shows and conversion, renaming and delivery are skipped, but the 4
            // copies are still processed and moved on.
            bool bSuccess = !bErrOccurred && !(fileOpThreadParams.FilesInOperation.Count < dpmDownloadItems.Length);
            if (!bSuccess)
                DPMController.showFailureSymbolSafe();
            // If nothing was copied, the temp folder is removed (errors ignored) and the run ends.
            if (fileOpThreadParams.FilesInOperation.Count == 0)
            {
                try
                {
                    DirectoryHelper.deleteDirectory(sLocalWorkFolder, true);
                }
                catch
                {
                }
                DPMController.I.showSuccessSymbol();
                return;
            }

            // The path list is taken before backups and dialogs, so each copied file is backed up
            // and has its properties updated before the user edits them.
            string[] arrDownloadedFiles = DpmDownloadItemExtensions.GetDownloadedFilePaths(dpmDownloadItems);
            createBackupCopies(arrDownloadedFiles,
                                                WLStrings.MESSAGE_TITLE_DPM_DL_BACKUP,
                                                downloadSettings.BackupAfterDownload);

            // Turn off read only flags upon unchecking checkbox
            foreach (string file in arrDownloadedFiles)
            {
                // Clears the read-only attribute on every temp copy before the property steps
                // below modify them.
                DirectoryHelper.clearReadOnlyFileAttributeSafe(file);
            }

            // filter dictprop with confim issue # => WL_12.0_ERR_DPM_UPDATE_XML_01
            updateOrCreateXMLs(arrDownloadedFiles,
                                                downloadSettings.EnforceTranPendingStateForDPMDownloadedFiles);

            List<string> arrDeletableItems = new List<string>();
            // The dialogs may shrink arrDownloadedFiles to the files to keep. They also fill
            // arrDeletableItems with temp copies whose mandatory properties were left blank, and
            // those copies are deleted right away.
            displayDictPropDialogs(ref arrDownloadedFiles,
                                                    ref arrDeletableItems,
                                                    downloadSettings.DisplayDictationPropertiesAfterDownload);
            if (arrDeletableItems.Count > 0)
            {
                DeleteHelper.deleteDictations(arrDeletableItems.ToArray(), false, false);
            }

            // When the dialogs leave no file to keep, the temp folder is removed and the run ends
            // here, before any original is deleted from the device.
            if (arrDownloadedFiles.Length == 0)
            {
                try
                {
                    DirectoryHelper.deleteDirectory(sLocalWorkFolder, true);
                }
                catch
                {
                }
                DPMController.I.showSuccessSymbol();
                return;
            }

            // Rebuild the download items from the remaining downloaded files
            List<DpmDownloadItem> lstCopyableFiles = new List<DpmDownloadItem>();
            // Rebuilds the item array from the files that survived the dialogs by matching each
            // remaining path against DownloadedFilePath, so all later steps work only on kept
            // files.
            foreach (string tmpFilePath in arrDownloadedFiles)
            {
                if (!string.IsNullOrEmpty(tmpFilePath))
                {
                    DpmDownloadItem matchingItem = dpmDownloadItems.FirstOrDefault(x => DirectoryHelper.dirCompareByPath(tmpFilePath, x.DownloadedFilePath));
                    if (matchingItem != null)
                    {
                        lstCopyableFiles.Add(matchingItem);
                    }
                }
            }
            dpmDownloadItems = lstCopyableFiles.ToArray();

            // Flip 'Keep downloaded dictations...' according the delivery settings
            if (downloadSettings.DeleteFilesAfterDownload)
            {
                // Deletes the originals on the device only for items that were kept and copied;
                // files dropped in the property dialogs stay on the device. The list is cleared
                // first because it still holds the temp copies deleted above.
                arrDeletableItems.Clear();
                foreach (DpmDownloadItem item in dpmDownloadItems)
                {
                    if (!string.IsNullOrEmpty(item.DownloadedFilePath))
                    {
                        arrDeletableItems.Add(item.OriginalFilePath);
                    }
                }
                DeleteHelper.deleteDictations(arrDeletableItems.ToArray(), false, false);

                // if deleted, and speechawaredpm(InTray) is opened, refresh list
                if (arrDeletableItems.Count > 0)
                {
                    // After deleting, the list is reloaded if the device folder is the one
                    // currently selected in the folder tree, so deleted files do not stay visible.
                    FolderNodeBase selectedNode = FolderTreeController.SelectedFolderNode;
                    if (selectedNode != null && selectedNode.FolderType == FolderType.DPM_FOLDER)
                    {
                        FunctionalityHandlers.refreshWithDSReload();
                    }
                }
            }

            // determine delivery
            bool srAddingInvolved = false;
            StringCollection lstSuccessfullyQueuedFiles = null;
            // Conversion, renaming and delivery run only after a fully successful copy.
            if (bSuccess)
            {
                // The FromSpeechAir download type skips conversion and renaming.
                if (downloadSettings.DownloadType != enDPMDownloadType.FromSpeechAir)
                {
                    convertRenameAndEncrypt(dpmDownloadItems, onedigitalCdHashNameDict);
                }

                // Delivery runs unless the run was marked through the AskSpeechexecWebDrive
                // target. The queued files are passed to the copy step only when successful
                // deliveries should be removed after download and at least one file was queued.
                if (!bIsDvdRootInTerminalServer)
                {
                    lstSuccessfullyQueuedFiles = doDelivery(dpmDownloadItems);
                    srAddingInvolved = UserSettController.QuickAccess.DPM_RemoveSuccessfulDeliveriesAfterDownload && lstSuccessfullyQueuedFiles != null && lstSuccessfullyQueuedFiles.Count > 0;
                }
            }

            try
            {
                // copy dictations to their final destination
                copyToDestFolders(dpmDownloadItems, downloadSettings, srAddingInvolved ? lstSuccessfullyQueuedFiles : null, out srInvolved);

                // The temp folder is removed only when no files are left directly in it.
                // Directory.GetFiles does not recurse, so files left in kept subfolders do not
                // count. A failing listing is logged and leaves the folder in place.
                bool bEmptyDir = false;
                try
                {
                    string[] tmp = Directory.GetFiles(sLocalWorkFolder);
                    bEmptyDir = (tmp == null || tmp.Length == 0);
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                }
                if (bEmptyDir)
                {
                    try
                    {
                        DirectoryHelper.deleteDirectory(sLocalWorkFolder, true);
                    }
                    catch
                    {
                    }
                }

                // Notification
                if (downloadSettings.DownloadType != enDPMDownloadType.FromSpeechAir)
                {
                    // The sound notification and the start of the external application are skipped
                    // for the FromSpeechAir download type.
                    performSoundNotification();
                }

                DPMController.showSuccessSymbolDelayedSafe();

                // Called with zero dictations not added to the SR queue and SR not involved, so
                // the dialog shows no such count.
                showDownloadPartFinishedDialog(0, false, downloadSettings.SrEnabledAfterDpmDownload);

                if (downloadSettings.DownloadType != enDPMDownloadType.FromSpeechAir)
                {
                    if (UserSettController.QuickAccess.DPM_StartExternalAppAfterDownloadEnabled)
                    {
                        FunctionalityHandlers.startExternalApplication(
                            SettingIDs.DPM_StartExternalAppAfterDownloadEnabled,
                            SettingIDs.DPM_StartExternalAppPath,
                            SettingIDs.DPM_StartExternalAppCommandLine
                            );
                    }
                }
            }
            finally
            {
                // Runs even when the copy step throws. A web-drive synchronization marked as
                // interrupted is therefore resumed at the end of every run that got this far.
                if (WebDriveAutoSynchronizator.I.IsInterrupted)
                {
                    WebDriveAutoSynchronizator.I.StartOrResumeSynchronization();
                }
            }
        }

        /// <summary>
        /// Builds the settings for one download from the device-related user settings and the
        /// controller's filter and keyword. The switch then sets the source path and the delete
        /// choice for each source. The FromSpeechAir type replaces most values with its own
        /// settings, turns off subfolder keeping, the size limit and SR after download, and sets no
        /// DevicePath.
        /// </summary>
        private DeviceDownloadConfiguration GetDownloadConfiguration(enDPMDownloadType downloadType)
        {
            DeviceDownloadConfiguration downloadConfiguration = new DeviceDownloadConfiguration
            {
                DownloadType = downloadType,

                DownloadFilter = DPMController.I.DownloadFilter,
                DownloadFilterAuthorMatchValue = DPMController.I.Keyword1String,

                DisplayDictationPropertiesAfterDownload = UserSettController.QuickAccess.DPM_DisplayDictationPropertiesAfterDownload,
                EnforceTranPendingStateForDPMDownloadedFiles = UserSettController.QuickAccess.DPM_EnforceTranPendingStateForDPMDownloadedFiles,
                BackupAfterDownload = UserSettController.QuickAccess.DPM_BackupAfterDownload,
                TargetLocationForDownload = UserSettController.QuickAccess.DPM_TargetLocationForDownload,

                KeepSourceSubfolderStructure = UserSettController.QuickAccess.DPM_KeepSourceSubfolderStructure,
                UseFileSizeLimitDuringDownload = UserSettController.QuickAccess.DPM_UseFileSizeLimitDuringDownload,

                SrEnabledAfterDpmDownload = UserSettController.QuickAccess.DPM_SrEnabledAfterDpmDownload
            };

            switch (downloadConfiguration.DownloadType)
            {
                case enDPMDownloadType.FromDPM:
                    downloadConfiguration.DevicePath = DPMController.I.DriveLetter;
                    downloadConfiguration.DeleteFilesAfterDownload = DPMController.I.DeleteFilesAfterDownload;
                    break;
                case enDPMDownloadType.FromManualPath:
                    // The manual path is trimmed here just as in performDPMManualDownload, so both
                    // routes use the same folder string.
                    downloadConfiguration.DevicePath = UserSettController.QuickAccess.DPM_ManuallyAssignedPath.Trim();
                    downloadConfiguration.DeleteFilesAfterDownload = UserSettController.QuickAccess.DPM_DeleteFilesFromManualPath;
                    break;
                case enDPMDownloadType.FromSpeechAir:
                    downloadConfiguration.DeleteFilesAfterDownload  = UserSettController.QuickAccess.SpeechAir_DeleteFilesAfterDownload;
                    downloadConfiguration.DownloadFilter            = UserSettController.QuickAccess.SpeechAir_DownloadFilterType;
                    downloadConfiguration.DownloadFilterAuthorMatchValue = UserSettController.QuickAccess.SpeechAir_DownloadFilterAuthorMatchValue;
                    downloadConfiguration.DisplayDictationPropertiesAfterDownload = UserSettController.QuickAccess.SpeechAir_DisplayDictationPropertiesAfterDownload;
                    downloadConfiguration.EnforceTranPendingStateForDPMDownloadedFiles = UserSettController.QuickAccess.SpeechAir_EnforceTranPendingStateForDPMDownloadedFiles;
                    downloadConfiguration.BackupAfterDownload = UserSettController.QuickAccess.SpeechAir_BackupAfterDownload;
                    downloadConfiguration.TargetLocationForDownload = UserSettController.QuickAccess.SpeechAir_TargetLocationForDownload;
                    downloadConfiguration.KeepSourceSubfolderStructure  = false;
                    downloadConfiguration.UseFileSizeLimitDuringDownload= false;
                    downloadConfiguration.SrEnabledAfterDpmDownload     = false;
                    break;
                default:
                    break;
            }

            return downloadConfiguration;
        }

        /// <summary>
        /// Reads the delete-after-download choice for third-party devices from a per-user registry
        /// value. Only a stored integer 0 means keep the files. A missing value, or one that is not
        /// a boxed int (for example the string "0"), leaves -1 and returns true.
        /// </summary>
        private bool DeleteAfterDownloadSettingFromRegistry()
        {
            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Zentevik Speech\\SpeechExec\\", false))
            if (regKey != null)
            {
                int deleteAfterDownload = -1;
                Object deleteAfterDownloadValue = regKey.GetValue("DPM_DeleteAfterDownload");
                if (deleteAfterDownloadValue != null)
                {
                    try
                    {
                        deleteAfterDownload = (int)deleteAfterDownloadValue;
                    }
                    catch
                    {
                    }
                }
                return (deleteAfterDownload != 0);
            }
            // With no registry key at all, deletion is on.
            return true;
        }

        /// <summary>
        /// Hands the items to DeliveryController, which delivers those configured for delivery, and
        /// returns the files it reports as queued. Any exception is logged and an empty collection
        /// is returned, so a delivery failure does not stop the copy step.
        /// </summary>
        private StringCollection doDelivery(DpmDownloadItem[] dpmDownloadItems)
        {
            var successfullyQueuedFiles = new StringCollection();
            try
            {
                successfullyQueuedFiles = DeliveryController.I.batchDeliverDPMDownloadedDictationsIfConfigured(dpmDownloadItems, true, true);
            }
            catch (Exception ex)
            {
                Trace.LogError("Error occured while trying to submit dictation downloaded from DPM for delivery.", ex);
            }
            return successfullyQueuedFiles;
        }

        /// <summary>
        /// Optionally converts the temp copies, then renames them either by the stored .sha1 names
        /// or by their dictation properties. Finally it writes the new paths back onto the items by
        /// position. The property-based rename is skipped only when oneDigitalCdHashNames has
        /// entries.
        /// </summary>
        private void convertRenameAndEncrypt(DpmDownloadItem[] dpmDownloadItems, Dictionary<string, string> oneDigitalCdHashNames)
        {
            string[] arrDownloadedFiles = DpmDownloadItemExtensions.GetDownloadedFilePaths(dpmDownloadItems);
            // Conversion if needed
            if (UserSettController.QuickAccess.AutoConv_AtDPMDownloadAutoConvEnabled)
            {
                var origToConvertedPairs = ConvertHelper.convertDictations(
                        arrDownloadedFiles,
                        true,
                        true,
                        UserSettController.QuickAccess.AutoConv_AtDPMDownloadWAVAudioFormatBinary,
                        false
                        );

                // Conversion can change file names, so the array is replaced by the names after
                // conversion, in input order, before any renaming.
                arrDownloadedFiles = this.determineNewNamesAfterConversion(arrDownloadedFiles, origToConvertedPairs);
            }

            if (oneDigitalCdHashNames.Count > 0)
            {
                arrDownloadedFiles = renameByOneDigitalHash(arrDownloadedFiles, oneDigitalCdHashNames);
            }
            else
            {
                arrDownloadedFiles = renameByDictPropsIfNeeded(arrDownloadedFiles);
            }

            // Paths are written back by index, only as far as both arrays reach.
            for (int i = 0; i < arrDownloadedFiles.Length; ++i)
            {
                if (dpmDownloadItems.Length > i)
                {
                    dpmDownloadItems[i].DownloadedFilePath = arrDownloadedFiles[i];
                }
            }
        }

        /// <summary>
        /// Asynchronously (with progress dialog) determines the final local destination folders of the current batch.
        /// Estimated length: 500 files/sec
        /// </summary>
        /// <param name="dpmDownloadItems"></param>
        /// <param name="downloadSettings"></param>
        /// <param name="collSuccessfullyQueuedFiles"></param>
        private void prepareCopyToDestFolders(DpmDownloadItem[] dpmDownloadItems, DeviceDownloadConfiguration downloadSettings, StringCollection collSuccessfullyQueuedFiles)
        {
            // 1. Prepare thread params
            DPMAutoDLCopyToFinalPrepareThreadParam fileOpThreadParam = new DPMAutoDLCopyToFinalPrepareThreadParam();
            // The worker gets the items and the two settings that decide destinations.
            // SuccessfullyQueuedFiles is set only when a collection is passed in.
            fileOpThreadParam.DpmDownloadItems = dpmDownloadItems;
            fileOpThreadParam.TargetLocationForDownload = downloadSettings.TargetLocationForDownload;
            fileOpThreadParam.KeepSourceSubfolderStructure = downloadSettings.KeepSourceSubfolderStructure;

            // Progress dialog for thread handling -> must exist before thread starts executing.
            //  ProgressCallback ctor requires the dialog's Handle !!
            using (FrmProgressWindow waitingForm = new FrmProgressWindow())
            {
                waitingForm.Text = WLStrings.PROGRESS_TITLE_DOWNLOADING_DPM;
                waitingForm.CancelButtonEnabled = false;

                // The progress window must exist before the worker is queued because the worker
                // reports through it. ShowDialog then blocks the UI thread while the worker runs,
                // and the worker ends every path after its argument check with
                // BeginEndCallback.End.
                fileOpThreadParam.CallbackObject = waitingForm;
                if (collSuccessfullyQueuedFiles != null)
                {
                    fileOpThreadParam.SuccessfullyQueuedFiles = collSuccessfullyQueuedFiles;
                }

                // CAUTION!!
                // Cannot convert to lambda expression because ThreadPool.QueueUserWorkItem fails with AccessViolationException in freed context
                ThreadPool.QueueUserWorkItem(prepareCopyToDestFoldersInThread, fileOpThreadParam);
                waitingForm.ShowDialog(WorklistMainClass.I.MainForm);
            }
        }

        /// <summary>
        /// Returns firstTryFolder when it is non-empty and writable, otherwise sFallbackFolder,
        /// which is not checked. Example: an inbox path that does not exist or cannot be written
        /// yields the local work path given as fallback. The static lock makes concurrent calls,
        /// such as those from worker threads, run one at a time.
        /// </summary>
        internal static string determineFolder(string firstTryFolder, string sFallbackFolder)
        {
            lock (m_lockObj)
            {
                if (firstTryFolder != null && firstTryFolder != "")
                {
                    if (DirectoryHelper.directoryWritable(firstTryFolder))
                    {
                        return firstTryFolder;
                    }
                }
                return sFallbackFolder;
            }
        }

        /// <summary>
        /// Authors download into the web-drive folder configured for AUTH_FINISH_FOLDER, and other
        /// roles into the one for TRAN_SUSPENDED_FOLDER. Only authors who do not keep the source
        /// subfolder structure get the property-based subfolder below it, with createSubFolders
        /// passed on.
        /// </summary>
        internal static string GetWebDriveDpmDownloadDestinationFolder(IDictationProperty dictProp, bool keepSubfolderStructure, bool createSubFolders)
        {
            string sDestFolder = UserSettController.QuickAccess.GetWebDriveFolderPathForType(RoleInfo.IsAuthor ? FolderType.AUTH_FINISH_FOLDER : FolderType.TRAN_SUSPENDED_FOLDER);
            if (!keepSubfolderStructure && RoleInfo.IsAuthor)
            {
                sDestFolder = WorkflowManager.getAndCreatePropertyBasedSubFolder(sDestFolder, dictProp, createSubFolders);
            }
            return sDestFolder;
        }

        /// <summary>
        /// Works out the local destination folder for one dictation and reports whether a kept
        /// subfolder still had to be created. Authors use the finished folder. Other roles use the
        /// writable folder from the author's profile, or else the inbox. A property-based subfolder
        /// is added only when the structure is not kept, and a kept source subfolder is appended
        /// only when it can be written.
        /// </summary>
        internal static string GetLocalDpmDownloadDestinationFolder(IDictationProperty dict, string sAuthDictFinishedFolder, string sLocalWorkFolder, string sAuthDictSuspFolder, string sTranInboxFolder, bool keepSubfolderStructure, string subfolderStructure, bool createSubFolders, out bool newFolderCreated)
        {
            newFolderCreated = false;

            string sDestFolder;
            if (RoleInfo.IsAuthor)
            {
                // The property-based subfolder is used only when the given finished folder is the
                // configured local one, not a fallback such as the local work path that
                // determineFolder may have returned.
                bool bDpmToAuthLocalFolder = !keepSubfolderStructure && sAuthDictFinishedFolder == UserSettController.QuickAccess.GetLocalFolderPathForType(FolderType.AUTH_FINISH_FOLDER);
                sDestFolder = sLocalWorkFolder;
                sDestFolder = bDpmToAuthLocalFolder ? WorkflowManager.getAndCreatePropertyBasedSubFolder(sAuthDictFinishedFolder, dict, createSubFolders) : sAuthDictFinishedFolder;
            }
            else
            {
                // Transcriptionist should download to her inbox...
                sDestFolder = sTranInboxFolder;

                // ...except if a profile is attached to merch
                string sTransProfileDestinationFolder;
                try
                {
                    // An exception while reading the author's profile is treated as having no
                    // profile folder.
                    sTransProfileDestinationFolder = UserSettController.I.getDestinationFolderFromAuthorProfile(dict.Author);
                }
                catch
                {
                    sTransProfileDestinationFolder = "";
                }

                // The profile folder wins only when it is non-empty and writable; otherwise the
                // transcriptionist's inbox is used.
                sDestFolder = determineFolder(sTransProfileDestinationFolder, sTranInboxFolder);

                // Property-based subfolders apply only when the profile folder was chosen, never
                // to the inbox fallback, and only when the source structure is not kept.
                if (!keepSubfolderStructure && DirectoryHelper.dirCompareByPath(sDestFolder, sTransProfileDestinationFolder))
                {
                    sDestFolder = WorkflowManager.getAndCreatePropertyBasedSubFolder(sDestFolder, dict, createSubFolders);
                }
            }

            if (keepSubfolderStructure && !String.IsNullOrEmpty(sDestFolder) && !String.IsNullOrEmpty(subfolderStructure))
            {
                string sDestSubfolder = Path.Combine(sDestFolder, subfolderStructure);
                string sFirstExistingSubfolder = sDestSubfolder;
                // Without createSubFolders, this loop walks up from the full subfolder to the
                // topmost missing folder below sDestFolder, which may be deleted below. Example:
                // sDestFolder "D:\In", subfolder "A\B", and only "D:\In" exists. The start is
                // "D:\In\A\B"; its parent "D:\In\A" is missing, so sFirstExistingSubfolder becomes
                // "D:\In\A". That folder's parent is sDestFolder, which ends the loop.
                if (!createSubFolders && sDestSubfolder.Length > sDestFolder.Length + 1)
                {
                    while (!DirectoryHelper.dirCompareByPath(Path.GetDirectoryName(sFirstExistingSubfolder), sDestFolder)
                        && !DirectoryHelper.directoryExists(Path.GetDirectoryName(sFirstExistingSubfolder)))
                    {
                        sFirstExistingSubfolder = Path.GetDirectoryName(sFirstExistingSubfolder);
                    }
                }
                // Both checks run before any decision. A subfolder that did not exist before but
                // passes the writability check is reported as newly created when createSubFolders
                // is set. Otherwise the chain found above is deleted, and failures are ignored.
                bool bSubfolderExists = DirectoryHelper.directoryExists(sDestSubfolder);
                bool bCanWriteSubfolder = DirectoryHelper.directoryWritable(sDestSubfolder);
                if (!bSubfolderExists && bCanWriteSubfolder)
                {
                    if (createSubFolders)
                    {
                        newFolderCreated = true;
                    }
                    else
                    {
                        // Remove unneeded newly created subfolders
                        // NOTE: Clean up attemps are done here (before download starts) to reduce confusion for auhors, who might see empty folders being created all the time
                        try
                        {
                            Directory.Delete(sFirstExistingSubfolder, true);
                        }
                        catch
                        {
                            // Do not care with failure
                        }
                    }
                }

                // The kept subfolder replaces the base folder only when it is writable; otherwise
                // the file goes to the base folder.
                if (bCanWriteSubfolder)
                {
                    sDestFolder = sDestSubfolder;
                }
            }

            return sDestFolder;
        }

        internal static bool QueueDownloadedDictationForSR(string destinationFilePath, IDictationProperty dictProp)
        {
            return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Callback method to determine the destination folders of the downloaded dictations in thread.
        /// Estimated length: 500 files/sec
        /// </summary>
        /// <param name="threadParam"></param>
        private static void prepareCopyToDestFoldersInThread(object threadParam)
        {
            // Worker body run on the thread pool. It sets DestinationFolder on every item it can
            // place, and sets it empty for author dictations that were queued and deleted. It then
            // refreshes the folder tree nodes under which new folders were created. An empty item
            // array returns at once, but the finally block still ends progress handling.
            DPMAutoDLCopyToFinalPrepareThreadParam downloadThreadParam = threadParam as DPMAutoDLCopyToFinalPrepareThreadParam;
            if (downloadThreadParam == null)
            {
                throw new ExArgument("Thread parameter can not be null!");
            }

            DpmDownloadItem[] dpmDownloadItems = downloadThreadParam.DpmDownloadItems;
            FileOperationResult fileOpRes = new FileOperationResult(false);
            List<string> newSubFolderPaths = new List<string>();
            bool subfolderStructure = downloadThreadParam.KeepSourceSubfolderStructure;
            // The local work path is the fallback everywhere: for the inbox here, for the author
            // folders below, and as the destination when no dictation properties can be read.
            string sLocalDPMDownloadWorkFolder = UserSettController.QuickAccess.USER_LOCALWORK_PATH;
            string sTranInboxFolder = determineFolder(UserSettController.QuickAccess.USER_INBOX_PATH, sLocalDPMDownloadWorkFolder);
            // The next folders are needed to apply more effectively the 'read only' rule
            string sAuthDictSuspFolder = "";
            string sAuthDictFinishedFolder = "";
            try
            {
                // set starting range
                if (dpmDownloadItems.Length != 0)
                {
                    // The progress range is the item count. Each item advances it by one,
                    // including items that failed.
                    downloadThreadParam.ProgressCallback.Begin(0, dpmDownloadItems.Length);
                }
                else return;

                // Author folders are resolved once per batch rather than per file, each falling
                // back to the local work path when it is missing or not writable.
                if (RoleInfo.IsAuthor)
                {
                    sAuthDictSuspFolder = determineFolder(UserSettController.QuickAccess.GetLocalFolderPathForType(FolderType.AUTH_SUSPENDED_FOLDER), sLocalDPMDownloadWorkFolder);
                    sAuthDictFinishedFolder = determineFolder(UserSettController.QuickAccess.GetLocalFolderPathForType(FolderType.AUTH_FINISH_FOLDER), sLocalDPMDownloadWorkFolder);
                }

                foreach (DpmDownloadItem item in dpmDownloadItems)
                {
                    // An abort stops the loop before the next item starts; the folder refresh
                    // after the loop still runs.
                    if (downloadThreadParam.ProgressCallback.IsAborting) break;

                    try
                    {
                        downloadThreadParam.ProgressCallback.SetProgressLabel(DirectoryHelper.getFileName(item.DownloadedFilePath));

                        // Special case, because in Dispatche, want to specify the destination folder from the beginning
                        if (!String.IsNullOrEmpty(item.DestinationFolder))
                        {
                            // An item that already has a destination keeps it. The folder is
                            // created if missing and recorded so that its tree node is refreshed.
                            if (!DirectoryHelper.directoryExists(item.DestinationFolder))
                            {
                                DirectoryHelper.createDirectorySafe(item.DestinationFolder);
                                newSubFolderPaths.Add(item.DestinationFolder);
                            }
                        }
                        else
                        {
                            // Web drive is the target only when web drive is enabled and the
                            // target setting is AskSpeechexecWebDrive. The AlwaysAsk target throws
                            // here; the per-item handler below logs it, and this item's
                            // DestinationFolder stays as it was.
                            bool targetLocationIsWebDrive = false;
                            var webDriveSettingsController = ObjectFactory.GetInstance<WebDriveSettingsController>();
                            if (webDriveSettingsController.IsWebDriveEnabled)
                            {
                                switch (downloadThreadParam.TargetLocationForDownload)
                                {
                                    case DpmDownloadTargetLocationSettingType.AskSpeechexecWebDrive:
                                        targetLocationIsWebDrive = true;
                                        break;

                                    case DpmDownloadTargetLocationSettingType.AlwaysAsk:
                                        throw new Exception("AlwaysAsk auto-download type shouldn't be selected at this point.");

                                    default:
                                        break;
                                }
                            }

                            // Starts as the local work path, which remains the destination when no
                            // dictation properties can be read.
                            string sDestFolder = sLocalDPMDownloadWorkFolder;
                            IDictationProperty dictationProperty = DictContWrapper.getDictationPropertyObject(item.DownloadedFilePath);
                            if (dictationProperty != null)
                            {
                                if (targetLocationIsWebDrive)
                                {
                                    sDestFolder = GetWebDriveDpmDownloadDestinationFolder(dictationProperty, subfolderStructure, true);
                                }
                                else if ((RoleInfo.IsAuthor) && (dictationProperty.State == enDictationState.TranscriptionPending) && downloadThreadParam.SuccessfullyQueuedFiles.Contains(item.DownloadedFilePath))
                                {
                                    // An author's pending dictation that delivery already queued
                                    // is deleted from the temp folder and gets an empty
                                    // destination.
                                    DictContWrapper.deleteDictation(item.DownloadedFilePath);
                                    sDestFolder = "";
                                }
                                else
                                {
                                    bool newFolderCreated;
                                    // Computes the local destination with createSubFolders set, so
                                    // a missing kept subfolder is kept rather than cleaned up.
                                    // Each newly created folder is recorded once.
                                    sDestFolder = GetLocalDpmDownloadDestinationFolder(dictationProperty, sAuthDictFinishedFolder, sLocalDPMDownloadWorkFolder, sAuthDictSuspFolder, sTranInboxFolder, subfolderStructure, item.OriginalSubfolderPath, true, out newFolderCreated);
                                    if (newFolderCreated && !newSubFolderPaths.Contains(sDestFolder))
                                    {
                                        newSubFolderPaths.Add(sDestFolder);
                                    }
                                }
                            }
                            item.DestinationFolder = sDestFolder;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing item is logged with its path, and the loop continues with the
                        // next one.
                        Trace.LogError("doPrepareCopyToDestFoldersInThread: " + item.DownloadedFilePath + " " + ex.Message);
                    }
                    if (downloadThreadParam.ProgressCallback.IsAborting) break;

                    // increment progress
                    downloadThreadParam.ProgressCallback.Increment(1);
                }

                // refreshedNodes makes sure each node is refreshed at most once, even when several
                // new folders fall under it. A node matches when a new folder equals its path or
                // starts with it, compared lower-cased.
                List<PhysFolderNode> refreshedNodes = new List<PhysFolderNode>();

                FolderItem[] arrFolders = UserSettController.I.getFolderItems();
                foreach (string newFolderPath in newSubFolderPaths)
                {

                    foreach (FolderItem folder in arrFolders)
                    {
                        PhysFolderNode affectedNode = FolderTreeController.getNode(folder.ID) as PhysFolderNode;
                        if (affectedNode != null && !refreshedNodes.Contains(affectedNode))
                        {
                            // Filesystem class does not listen for filesystem changes in DPM folders and 'incoming' / 'author' folders
                            if (DirectoryHelper.dirCompareByPath(affectedNode.FolderPath, newFolderPath) ||
                                newFolderPath.ToLower().StartsWith(affectedNode.FolderPath.ToLower()))
                            {
                                affectedNode.refreshInfo();
                                refreshedNodes.Add(affectedNode);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Finish progress handling
                downloadThreadParam.BeginEndCallback.End();                
            }
        }

        /// <summary>
        /// Fixes each item's destination with the threaded preparation. It then removes the XML
        /// files of the temp copies unless properties should be kept, and copies every temp copy to
        /// its destination in one copy operation. Nothing is copied when no item received a
        /// destination.
        /// </summary>
        private string[] copyToDestFolders(DpmDownloadItem[] dpmDownloadItems, DeviceDownloadConfiguration downloadSettings, StringCollection collSuccessfullyQueuedFiles, out bool srInvolved)
        {
            bool srInvolvedInner;
            srInvolved = false;

            // The source paths are read in item order. GetDestinationFolderPaths builds the
            // destination list from the same array, so both lists line up in the copy below.
            string[] arrDownloadedFiles = DpmDownloadItemExtensions.GetDownloadedFilePaths(dpmDownloadItems);
            // Set the filename for all item
            prepareCopyToDestFolders(dpmDownloadItems, downloadSettings, collSuccessfullyQueuedFiles);

            // delete existing obsolete xml files for sucessful enOneX copies
            if (downloadSettings.DownloadType != enDPMDownloadType.FromSpeechAir)
            {
                // For downloads other than FromSpeechAir, the XML files of the temp copies are
                // removed unless the setting asks to create dictation properties after download.
                if (!UserSettController.QuickAccess.DPM_CreateDictationPropertiesAfterDownload)
                {
                    // dispatch and jobManager handles the properties in manifest.xml
                    deleteXMLs(arrDownloadedFiles);
                }
            }

            // The copy is skipped entirely when no item received a destination, for example when
            // every item was an author dictation already queued for delivery.
            bool atLeastOneDestinationFolderIsPending = false;
            foreach (DpmDownloadItem item in dpmDownloadItems)
            {
                if (!String.IsNullOrEmpty(item.DestinationFolder))
                {
                    // We should use vital mover, because we can set the first copy file as read only!!
                    atLeastOneDestinationFolderIsPending = true;
                    break;
                }
            }

            List<string> dictationsSuccessfullyAddedToSR = new List<string>();


            if (atLeastOneDestinationFolderIsPending)
            {
                // vital copying of files
                srInvolvedInner = false;

                // The callback runs once for each copied file, with the temp path and the
                // destination path. It finds the item by a case-insensitive comparison of
                // DownloadedFilePath and records the destination file name on it.
                DictCopyHelper.copyDictations(
                        arrDownloadedFiles,
                        DpmDownloadItemExtensions.GetDestinationFolderPaths(dpmDownloadItems),
                        true,
                        true,
                        WLStrings.PROGRESS_TITLE_COPYING,
                        DPMController.I.IsDTSDevice,
                        enWebDriveSynchronizationMode.UploadInQueue,
                        (string originalFileName, string destinationFilePath) =>
                        {

                            // filter dpm-download-folders to be write-able for SR
                            IDictationProperty dictProp = null;
                            DpmDownloadItem matchingItem = dpmDownloadItems.FirstOrDefault(x => string.Compare(x.DownloadedFilePath, originalFileName, true) == 0);
                            if (matchingItem != null)
                            {
                                matchingItem.DestinationFileName = Path.GetFileName(destinationFilePath);

                                var needToAddFileToSRQueue = NeedToAddFileToSRQueue(matchingItem, downloadSettings.SrEnabledAfterDpmDownload, ref dictProp);
                                if (needToAddFileToSRQueue.HasValue)
                                {
                                    srInvolvedInner = true;
                                    if (needToAddFileToSRQueue.Value)
                                    {
                                        if (ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(matchingItem.DestinationFilePath))
                                        {
                                            return true;
                                        }
                                        else if (QueueDownloadedDictationForSR(matchingItem.DestinationFilePath, dictProp))
                                        {
                                            dictationsSuccessfullyAddedToSR.Add(matchingItem.DestinationFilePath);
                                        }
                                    }
                                }
                                // For files copied to a web-drive path, the state is set according
                                // to the delivery type. The transcription service check runs first
                                // and moves a pending dictation to Sent, while the SR check
                                // requires TranscriptionPending.
                                if (!needToAddFileToSRQueue.HasValue || !needToAddFileToSRQueue.Value)
                                {
                                    // Check added due to issue #400: a SpeechLive SR dict will not be passed on if a TS delivery shortly followed the SR src dict upload to the SE WS
                                    if (ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(destinationFilePath))
                                    {
                                        SetStateToQueuedForTranscriptionServiceIfEnabled(matchingItem, dictProp);
                                        SetStateToQueuedForSpeechLiveSRIfEnabled(matchingItem, dictProp);
                                    }
                                }
                            }

                            return false;
                        }
                        );

                srInvolved = srInvolvedInner;
            }
            return dictationsSuccessfullyAddedToSR.ToArray();
        }

        /// <summary>
        /// Marks a dictation copied to the web drive for the transcription service. It acts only
        /// when that service is enabled, the item's delivery type is some TS kind, the copy is not
        /// encrypted and the dictation is TranscriptionPending. It then sets the state to Sent,
        /// sets the transcription service type and speaker count, and saves. Errors while loading
        /// or saving are logged, not thrown.
        /// </summary>
        private void SetStateToQueuedForTranscriptionServiceIfEnabled(DpmDownloadItem item, IDictationProperty dictProp)
        {
            if (ObjectFactory.GetInstance<WebDriveSettingsController>().IsTranscriptionServiceEnabled)
            {
                if (!item.DPMDownloadDeliveryType.IsAnyKindOfTS() || DictContWrapper.DictFileMan.IsFileEncrypted(item.DestinationFilePath))
                {
                    return;
                }

                try
                {
                    if (dictProp == null)
                    {
                        dictProp = DictContWrapper.getDictationPropertyObject(item.DestinationFilePath);
                    }

                    if (dictProp == null || dictProp.State != enDictationState.TranscriptionPending)    // it must be the only one check
                    {
                        return;
                    }

                    dictProp.State = enDictationState.Sent;
                    dictProp.DictationType = DictationType.TypeWITranscriptionService;

                    // Multi speaker TS is only possible if NumberOfSpeakers is not set
                    if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.TranscriptionService) != 0)
                    {
                        // Flags are tested in order and the first one set wins:
                        // TranscriptionService, TS_2Speakers, TS_3Speakers, TS_45Speakers and
                        // TS_6Speakers map to the matching NumberOfSpeakers. With none set, the
                        // speaker count is left unchanged.
                        dictProp.NumberOfSpeakers = NumberOfSpeakers.TranscriptionService;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.TS_2Speakers) != 0)
                    {
                        dictProp.NumberOfSpeakers = NumberOfSpeakers.TwoSpeakers;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.TS_3Speakers) != 0)
                    {
                        dictProp.NumberOfSpeakers = NumberOfSpeakers.ThreeSpeakers;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.TS_45Speakers) != 0)
                    {
                        dictProp.NumberOfSpeakers = NumberOfSpeakers.FourOrFiveSpeakers;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.TS_6Speakers) != 0)
                    {
                        dictProp.NumberOfSpeakers = NumberOfSpeakers.SixShpeakers;
                    }

                    dictProp.SaveDictationProperties();
                }
                catch (Exception exception)
                {
                    Trace.LogError("Cannot save dictprop after DPM download.", exception);
                }
            }
        }

        /// <summary>
        /// Marks a dictation copied to the web drive for SR. It acts only when voice recognition is
        /// enabled, IsAnyKindOfSpeechLiveSR holds for the item's delivery type, the copy is not
        /// encrypted and the dictation is TranscriptionPending. It then sets the state to
        /// SpeechRecognitionPending, sets the SR dictation type and language code, and saves.
        /// Errors are logged, not thrown.
        /// </summary>
        private void SetStateToQueuedForSpeechLiveSRIfEnabled(DpmDownloadItem item, IDictationProperty dictProp)
        {
            if (ObjectFactory.GetInstance<WebDriveSettingsController>().IsVoiceRecognitionEnabled)
            {
                if (!item.DPMDownloadDeliveryType.IsAnyKindOfSpeechLiveSR() || DictContWrapper.DictFileMan.IsFileEncrypted(item.DestinationFilePath))
                {
                    return;
                }

                try
                {
                    if (dictProp == null)
                    {
                        dictProp = DictContWrapper.getDictationPropertyObject(item.DestinationFilePath);
                    }

                    if (dictProp == null || dictProp.State != enDictationState.TranscriptionPending)    // it must be the only one check
                    {
                        return;
                    }

                    dictProp.State = enDictationState.SpeechRecognitionPending;
                    dictProp.DictationType = DictationType.TypeSpeechLiveSR;

                    // Each language flag maps back to the six-character code that
                    // DPMKeywordContentSpeechLiveSRLanguages was built from. The first flag set
                    // wins, and with none set the stored code is left unchanged.
                    if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_CZ) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_ces_CZE;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_DE) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_deu_DEU;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_DK) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_dan_DNK;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_EN_AUS) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_eng_AUS;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_EN_GB) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_eng_GBR;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_EN_US) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_eng_USA;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_ES) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_spa_ESP;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_ES_LAM) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_spa_XLA;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_FI) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_fin_FIN;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_FR_CAN) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_fra_CAN;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_FR_FR) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_fra_FRA;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_HU) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_hun_HUN;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_IT) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_ita_ITA;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_NL) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_nld_NLD;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_NO) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_nor_NOR;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_PL) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_pol_POL;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_PT) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_por_PRT;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_RU) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_rus_RUS;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_SK) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_slk_SVK;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_SV) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_swe_SWE;
                    }
                    else if ((item.DPMDownloadDeliveryType & enDPMDownloadDeliveryType.SpeechLive_SR_TR) != 0)
                    {
                        dictProp.SELiveSpeechRecLanguageCode6Char = SELiveVoiceRecognitionLanguageHelper.ecLanguage_tur_TUR;
                    }

                    dictProp.SaveDictationProperties();
                }
                catch (Exception exception)
                {
                    Trace.LogError("Cannot save dictprop after DPM download.", exception);
                }
            }
        }

        private bool? NeedToAddFileToSRQueue(DpmDownloadItem item, bool srEnabledAfterDpmDownload, ref IDictationProperty dictProp)
        {
            return null;
        }

        /// <summary>
        /// Renames each temp copy whose lower-cased base name has a stored hash name, replacing
        /// that name inside the full path. Example: "C:\Work\track01.mp3" with the entry track01 →
        /// abc becomes "C:\Work\abc.mp3". A failed move is ignored and that entry keeps its old
        /// path. The array is changed in place and also returned.
        /// </summary>
        private string[] renameByOneDigitalHash(string[] arrFileNames, Dictionary<string, string> oneDigitalCdHashNames)
        {
            string sOrigFileName = "";
            string sMetaFileName = "";
            string sRenamedFileName = "";

            for (int i = 0; i < arrFileNames.Length; i++)
            {
                sOrigFileName = arrFileNames[i];
                sMetaFileName = Path.GetFileNameWithoutExtension(sOrigFileName).ToLower();
                sRenamedFileName = oneDigitalCdHashNames.ContainsKey(sMetaFileName) ? sOrigFileName.Replace(sMetaFileName, oneDigitalCdHashNames[sMetaFileName]) : sOrigFileName;

                try
                {
                    // Rename dictation
                    DictContWrapper.moveDictation(sOrigFileName, sRenamedFileName);
                    arrFileNames[i] = sRenamedFileName;
                }
                catch
                {
                }
            }
            return arrFileNames;
        }

        /// <summary>
        /// Renames each file by its dictation properties when the setting is on. An entry is
        /// replaced only when a rename actually happened, and the array is changed in place.
        /// </summary>
        private string[] renameByDictPropsIfNeeded(string[] arrFileNames)
        {
            if (!UserSettController.QuickAccess.DPM_RenameDownloadedDictFilenameUsingDictProps)
            {
                return arrFileNames;
            }

            string sOrigFileName = "";

            for (int i = 0; i < arrFileNames.Length; i++)
            {
                sOrigFileName = arrFileNames[i];

                FileOperationResult fileOperationResult = RenameByDictPropsHelper.I.renameByDictProps(sOrigFileName, false, true);
                if (fileOperationResult.OperationHappened)
                {
                    arrFileNames[i] = fileOperationResult.DestinationFileInfo.FullName;
                }
            }
            return arrFileNames;
        }

        /// <summary>
        /// Determines the new names of the downloaded files after conversion.
        /// The both array must contains the same file paths but in different order.
        /// </summary>
        /// <param name="arrOrigFiles"></param>
        /// <param name="collOrigNameNewNamePairs"></param>
        /// <returns>The array with the new names (with path). These are needed for postprocessing (queueing for SR) of the downloaded files.</returns>
        internal string[] determineNewNamesAfterConversion(string[] arrOrigFiles, NameValueCollection collOrigNameNewNamePairs)
        {

            // Builds the list in input order. Each file is replaced by its converted name when the
            // collection has a non-empty one, every name is lower-cased, and a name already in the
            // list is dropped. The collection's default lookup ignores case. Example: "A.dss",
            // "B.dss" with the pair A.dss → A.wav give "a.wav", "b.dss".
            ArrayList arrNewNamesAL = new ArrayList();

            for (int i = 0; i < arrOrigFiles.Length; i++)
            {
                string sOrigFileName = arrOrigFiles[i];
                string sTrgFileName = null;
                try
                {
                    // A missing entry gives null from the indexer, which keeps the original name
                    // below.
                    sTrgFileName = collOrigNameNewNamePairs[sOrigFileName];
                }
                catch
                {
                }

                string sFileNameLower = "";
                sFileNameLower = sTrgFileName != null && (sTrgFileName != "") ? sTrgFileName.ToLower() : sOrigFileName.ToLower();

                if (!arrNewNamesAL.Contains(sFileNameLower))
                {
                    arrNewNamesAL.Add(sFileNameLower);
                }
            }

            return (string[])arrNewNamesAL.ToArray(typeof(string));
        }

        /// <summary>
        /// Asks the user to fill out the missing mandatory property at transcriptionist role,
        /// and the 'register' dict. props at author role.
        /// </summary>
        /// <param name="arrFileNames">The filenames of the downloaded DSS files, that are modified by the user. No mandatory-missing dss must be present because this should be removed at pre-delivery onDictPropsDialog_CloseDialogBox -> validateRequiredDictPropsInDialog.</param>
        /// <param name="lstDeletableFileNames"></param>
        private void displayDictPropDialogs(ref string[] arrFileNames, ref List<string> lstDeletableFileNames, bool displayDictationPropertiesAfterDownload)
        {
            // Shows the property dialog for downloaded files and splits them into files to keep,
            // written back to arrFileNames, and files to delete, added to lstDeletableFileNames.
            // Every file is shown when displayDictationPropertiesAfterDownload is set; otherwise
            // only files with an unfilled mandatory property. One dialog object is reused for all
            // files, and its audio handlers are removed in the outer finally.
            DictationPropertyUI dictPropDialog = null;
            try
            {
                // Separate dictations that haven't got mandatory properties set from dictations
                // that have at least one property mandatory property blank

                StringCollection lstDictWithMissingMandatoryProperty = new StringCollection();
                foreach (string fileName in arrFileNames)
                {
                    if (WorkflowManager.hasUnfilledMandatoryProperty(
                        DictContWrapper.getDictationPropertyObject(fileName))
                        )
                    {
                        lstDictWithMissingMandatoryProperty.Add(fileName);
                    }
                }

                // Nothing to show: arrFileNames stays as it was and nothing is marked for
                // deletion.
                if (lstDictWithMissingMandatoryProperty.Count == 0 && !displayDictationPropertiesAfterDownload)
                {
                    return;
                }

                // If the dialog cannot be created, the error is shown and arrFileNames stays
                // unchanged, so every file is kept.
                try
                {
                    // Required / mandatory prop dialog creation caution!! Do not create in each iteration
                    dictPropDialog = DictContWrapper.createDictPropUI();
                }
                catch (Exception exc)
                {
                    Trace.LogError(exc);
                    ErrorHelper.ShowErrorMessage(exc);
                    return;
                }
                dictPropDialog.SetAudioPanelVisible(true);
                RegisterAudioClickHandlers(dictPropDialog);

                int i = 0;

                List<string> arrEditedFileNames = new List<string>();
                foreach (string fileName in arrFileNames)
                {
                    m_sFileNameForPropertyDialog = fileName;
                    // A file gets no dialog when properties are not to be displayed and none of
                    // its mandatory properties is missing. It still goes through the
                    // keep-or-delete logic below.
                    bool bByPass = !displayDictationPropertiesAfterDownload && !lstDictWithMissingMandatoryProperty.Contains(fileName);

                    try
                    {
                        dictPropDialog.AllowedDictPropIDs = null;
                        dictPropDialog.Role = RoleInfo.UserRole;

                        //hide dictPropId over app-config - opt-in mode
                        HiddenDictPropertiesInfo hidProps = new HiddenDictPropertiesInfo(UserSettController.QuickAccess.Dict_HiddenDictPropIDs);
                        // fallback for not upgraded config user.config
                        if (hidProps.HiddenPropertyIDs == null)
                        {
                            hidProps = LocalPreferencesManager.I.loadHiddenDictationPropertiesInfo(RoleInfo.UserRoleAsInt);
                        }

                        // Bug #14906: [DPM] Author properties aren't disabled.
                        dictPropDialog.ShowAsLocked = !DictContWrapper.isDictPropEditableByUser(fileName);
                        dictPropDialog.ShowAuthorAsLocked = UserSettController.QuickAccess.WL_ProhibitToModifyAllFile;
                        // The main document file name is offered in the dialog only when it is not
                        // among the hidden property IDs.
                        dictPropDialog.PrepareDialogBox(fileName, !hidProps.HiddenPropertyIDs.Contains("MainDocumentFileName"));

                        dictPropDialog.CurrentDictHasMandatoryProperty = lstDictWithMissingMandatoryProperty.Contains(fileName);
                        dictPropDialog.SkipAllVisible = (i < arrFileNames.Length - 1); // Bug #12561: last dict also needs the 'Skip all' button

                        dictPropDialog.RemainingDictsHaveMandatoryProperty = false;
                        // Every file except the last tells the dialog whether any file in the
                        // missing-mandatory list remains.
                        if (i < arrFileNames.Length - 1)
                        {
                            // Only dictations left in queue from which at least one dictation has missing mandatory prop
                            if (lstDictWithMissingMandatoryProperty.Count > 0)
                                dictPropDialog.RemainingDictsHaveMandatoryProperty = true;

                            // current processed item must be removed from the missing mandatory props too - otherwise 'remaining' calculation above does not work
                            lstDictWithMissingMandatoryProperty.Remove(fileName);
                        }

                        if (hidProps != null && hidProps.HiddenPropertyIDs != null)
                        {
                            dictPropDialog.HiddenPropertyIDs = hidProps.HiddenPropertyIDs;
                        }

                        // dictprop order
                        hidProps = new HiddenDictPropertiesInfo(UserSettController.QuickAccess.Dict_DictPropsOrder);
                        // The same HiddenDictPropertiesInfo type parses the configured property
                        // order, which becomes the dialog's PropertiesOrder.
                        if (hidProps != null && hidProps.HiddenPropertyIDs != null)
                        {
                            dictPropDialog.PropertiesOrder = hidProps.HiddenPropertyIDs;
                        }

                        // #13960: Store dictation properties and set dictation state to 'New'
                        // #13958, #15013: Attempt to assign a dictation transcription job at once after having set its properties
                        dictPropDialog.CloseDialogBox += new DictPropDialogButtonPressedEventHandler(onDictPropsDialog_CloseDialogBox);
                        // Both handlers are attached for this file only and removed in the finally
                        // block, so the reused dialog never carries them twice.
                        dictPropDialog.EditDictationPropertiesVisibilityAndOrder += ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationPropertiesVisibilityAndOrder;
                        try
                        {
                            if (!bByPass)
                            {
                                dictPropDialog.ShowDialogBox(FormManager.I.TopMostForm);
                            }
                        }
                        finally
                        {
                            // unregister close handling
                            try { dictPropDialog.CloseDialogBox -= new DictPropDialogButtonPressedEventHandler(onDictPropsDialog_CloseDialogBox); }
                            catch { };
                            // unregister change visibility/order
                            try { dictPropDialog.EditDictationPropertiesVisibilityAndOrder -= ChangeDictPropsVisibilityAndOrderHelper.I.OnEditDictationPropertiesVisibilityAndOrder; }
                            catch { };
                        }

                        // A confirmed dialog saves the properties and keeps the file. On cancel, a
                        // file without missing mandatory properties is still kept, and one with
                        // missing mandatory properties is marked for deletion.
                        if (!dictPropDialog.DialogCanceled)
                        {
                            dictPropDialog.SaveDictationProperties();
                            arrEditedFileNames.Add(fileName);
                        }
                        else
                        {
                            if (!dictPropDialog.CurrentDictHasMandatoryProperty)
                            {
                                // Dict without missing mandatory prop -> transfer it whatever happens to the missing prop dict
                                arrEditedFileNames.Add(fileName);
                            }
                            else
                            {
                                // Dict with missing mandatory prop
                                lstDeletableFileNames.Add(fileName);
                            }

                            // Skip all applies the same rule to every later file without showing
                            // dialogs. Files still in the missing-mandatory list are marked for
                            // deletion, the rest are kept, and the method returns with the kept
                            // list.
                            if (dictPropDialog.SkipAllCanceled)
                            {
                                for (int j = i + 1; j < arrFileNames.Length; j++)
                                {
                                    if (!lstDictWithMissingMandatoryProperty.Contains(arrFileNames[j]))
                                    {
                                        arrEditedFileNames.Add(arrFileNames[j]);
                                    }
                                    else
                                    {
                                        lstDeletableFileNames.Add(arrFileNames[j]);
                                    }
                                }

                                arrFileNames = arrEditedFileNames.ToArray();

                                return;    // outer loop + finally covers clean up
                            }
                        }
                        i++;
                    }
                    catch (Exception exc)
                    {
                        // A file whose dialog handling throws is logged and lands in neither list,
                        // so it drops out of arrFileNames.
                        Trace.LogError("DPMAutoDownloadHelper.displayDictPropDialogs: " + fileName + " " + exc.Message);
                        Trace.LogError(exc);

                        continue;
                    }
                    finally
                    {
                        // Cleared after every file, so the play handler never plays a file whose
                        // dialog has closed.
                        m_sFileNameForPropertyDialog = "";
                    }
                }
                arrFileNames = arrEditedFileNames.ToArray();
            }
            finally
            {
                // Stop playing audio in dict prop dialog
                try
                {
                    if (dictPropDialog != null)
                    {
                        dictPropDialog.SetAudioPanelVisible(false);
                        UnRegisterAudioClickHandlers(dictPropDialog);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Validates required properties as the dialog closes; displayDictPropDialogs attaches this
        /// handler for one file at a time.
        /// </summary>
        private void onDictPropsDialog_CloseDialogBox(DictPropDialogButtonPressedEventArgs e)
        {
            FunctionalityHandlers.validateRequiredDictPropsInDialog(e);
        }

        /// <summary>
        /// Lock object taken by determineFolder.
        /// </summary>
        private static object m_lockObj = new object();

        /// <summary>
        /// Updates the xml files for the given files.
        /// If there is no xml file, than creates one with default values for the known fields.
        /// </summary>
        /// <param name="arrFileSpecs"></param>
        /// <returns></returns>
        private static DeviceDownloadThreadParam updateOrCreateXMLs(string[] arrFileSpecs, bool enforceTranPendingStateForDPMDownloadedFiles)
        {
            // Runs doUpdateCreateXMLsInThread on the thread pool behind a modal progress window
            // that cannot be cancelled. Returns the parameter object after the window has closed.
            DeviceDownloadThreadParam downloadThreadParam = new DeviceDownloadThreadParam();
            downloadThreadParam.FileSpecs = arrFileSpecs;
            downloadThreadParam.EnforceTranPendingStateForDPMDownloadedFiles = enforceTranPendingStateForDPMDownloadedFiles;

            // Progress dialog for thread handling -> must exist before thread starts executing.
            using (FrmProgressWindow waitingForm = new FrmProgressWindow())
            {
                waitingForm.Text = WLStrings.MESSAGE_UPDATING_DPM_DL_DICTATIONS;
                waitingForm.CancelButtonEnabled = false;

                downloadThreadParam.CallbackObject = waitingForm;

                // CAUTION!!
                // Cannot convert to lambda expression because ThreadPool.QueueUserWorkItem fails with AccessViolationException in freed context
                ThreadPool.QueueUserWorkItem(doUpdateCreateXMLsInThread, downloadThreadParam);
                waitingForm.ShowDialog(WorklistMainClass.I.MainForm);
            }
            return downloadThreadParam;
        }

        /// <summary>
        /// Estimated length: 50 files/sec
        /// </summary>
        /// <param name="threadParam"></param>
        private static void doUpdateCreateXMLsInThread(object threadParam)
        {
            // Worker for updateOrCreateXMLs. An empty file list returns at once, and the finally
            // block ends progress handling on every path after the argument check.
            DeviceDownloadThreadParam downloadThreadParam = threadParam as DeviceDownloadThreadParam;
            if (downloadThreadParam == null)
            {
                throw new ExArgument("Thread parameter can not be null!");
            }

            string[] arrFileNames = downloadThreadParam.FileSpecs;
            FileOperationResult fileOpRes = new FileOperationResult(false);

            try
            {
                if (arrFileNames.Length != 0)
                {
                    downloadThreadParam.ProgressCallback.Begin(0, arrFileNames.Length);
                }
                else return;

                // When the enforce setting is on, every downloaded dictation is set to
                // TranscriptionPending; otherwise it keeps its current state. Either way the
                // download date is set to now and saved.
                bool bEnforceTranPendingStateForDPMDownloadedFiles = downloadThreadParam.EnforceTranPendingStateForDPMDownloadedFiles;

                foreach (string fileFullPath in arrFileNames)
                {
                    // An abort before a file returns and one after a file breaks; both still reach
                    // the finally block.
                    if (downloadThreadParam.ProgressCallback.IsAborting) return;

                    try
                    {
                        downloadThreadParam.ProgressCallback.SetProgressLabel(DirectoryHelper.getFileName(fileFullPath));

                        // Remember read only flag before touching dictation
                        bool bIsReadonly = WorkflowManager.isDictationReadOnly(fileFullPath);

                        // prevent for error setting Read only by file-systems - #20912
                        DictContWrapper.DictFileMan.HandleReadOnlyFlag(fileFullPath, false);

                        // The read-only flag is removed before saving and set again afterwards
                        // only if the dictation was read-only before, so the flag survives the
                        // update.
                        IDictationProperty dictProp = null;
                        dictProp = DictContWrapper.getDictationPropertyObject(fileFullPath);
                        if (dictProp != null)
                        {
                            // Note:    Two cases:  1. Author-DSS, UseTransferQueue (acts like transcriptionist) 
                            //          2. Transcriptionist-DSS (transcriptionist role)
                            enDictationState dictState = bEnforceTranPendingStateForDPMDownloadedFiles ? enDictationState.TranscriptionPending : dictProp.State;

                            // #15845: Do not delete jobticket even if a job gets transferred back from the recorder
                            dictProp.State = dictState;
                            dictProp.DownloadDate = DateTime.Now;

                            dictProp.SaveDictationProperties();
                            dictProp = null;
                        }

                        // bugfix #20912 - restore readonly file system if needed
                        if (bIsReadonly)
                        {
                            DictContWrapper.DictFileMan.HandleReadOnlyFlag(fileFullPath, true);
                        }
                    }
                    catch (Exception exc)
                    {
                        // A failing file is logged and the loop moves on; progress still advances
                        // for it.
                        Trace.LogError("doUpdateCreateXMLsInThread: " + fileFullPath + " " + exc.Message);
                    }
                    if (downloadThreadParam.ProgressCallback.IsAborting) break;

                    // increment progress
                    downloadThreadParam.ProgressCallback.Increment(1);
                }
            }
            finally
            {
                // Finish progress handling
                downloadThreadParam.BeginEndCallback.End();                
            }
        }

        /// <summary>
        /// Deletes dss xml files for sucessful copies.
        /// </summary>
        /// <param name="arrFileSpecs"></param>
        /// <returns></returns>
        private static FileOpThreadParam deleteXMLs(string[] arrFileSpecs)
        {
            // Same threading pattern as updateOrCreateXMLs: a non-cancellable progress window
            // blocks the UI while doDeleteXMLsInThread runs.
            FileOpThreadParam fileOpThreadParam = new FileOpThreadParam();
            fileOpThreadParam.FileSpecs = arrFileSpecs;

            // Progress dialog for thread handling -> must exist before thread starts executing.
            using (FrmProgressWindow waitingForm = new FrmProgressWindow())
            {
                waitingForm.Text = WLStrings.MESSAGE_UPDATING_DPM_DL_DICTATIONS;
                waitingForm.CancelButtonEnabled = false;

                fileOpThreadParam.CallbackObject = waitingForm;
                // CAUTION!!
                // Cannot convert to lambda expression because ThreadPool.QueueUserWorkItem fails with AccessViolationException in freed context
                ThreadPool.QueueUserWorkItem(doDeleteXMLsInThread, fileOpThreadParam);
                waitingForm.ShowDialog(WorklistMainClass.I.MainForm);
            }
            return fileOpThreadParam;
        }
        /// <summary>
        /// Deletes the XML file of each given dictation whose properties report a non-empty
        /// XMLFileName. Failures are logged per file, and an abort stops the loop.
        /// </summary>
        private static void doDeleteXMLsInThread(object threadParam)
        {
            FileOpThreadParam fileOpThreadParam = threadParam as FileOpThreadParam;
            if (fileOpThreadParam == null)
            {
                throw new ExArgument("Thread parameter can not be null!");
            }

            string[] arrFileNames = fileOpThreadParam.FileSpecs;
            FileOperationResult fileOpRes = new FileOperationResult(false);
            try
            {
                if (arrFileNames.Length != 0)
                {
                    fileOpThreadParam.ProgressCallback.Begin(0, arrFileNames.Length);
                }
                else return;

                foreach (string fileFullPath in arrFileNames)
                {
                    if (fileOpThreadParam.ProgressCallback.IsAborting) return;

                    try
                    {
                        fileOpThreadParam.ProgressCallback.SetProgressLabel(DirectoryHelper.getFileName(fileFullPath));

                        IDictationProperty dictProp = null;
                        dictProp = DictContWrapper.getDictationPropertyObject(fileFullPath);
                        if (dictProp != null && dictProp.XMLFileName != "")
                        {
                            DirectoryHelper.deleteFileSafe(dictProp.XMLFileName);
                        }
                    }
                    catch (Exception exc)
                    {
                        Trace.LogError("doDeleteXMLsInThread: " + fileFullPath + " " + exc.Message);
                    }
                    if (fileOpThreadParam.ProgressCallback.IsAborting) break;

                    // increment progress
                    fileOpThreadParam.ProgressCallback.Increment(1);
                }
            }
            finally
            {
                // Finish progress handling
                fileOpThreadParam.BeginEndCallback.End();
            }
        }

        /// <summary>
        /// Plays the configured sound asynchronously, without the system default sound, when audio
        /// notification is on. A missing setting or file only beeps. Exceptions are logged and
        /// shown.
        /// </summary>
        private void performSoundNotification()
        {
            try
            {
                if (UserSettController.I.getBoolItem(SettingIDs.DPM_AudioNotifEnabled).BoolValue)
                {
                    StringSettingItem audioNotifSetting = UserSettController.I.getStringItem(SettingIDs.DPM_AudioNotifSoundfile);
                    if (audioNotifSetting == null || (!DirectoryHelper.CommonFastFileExists(audioNotifSetting.Value)))
                    {
                        // Warn user if sound file doesn't exist!
                        APIHelper.Beep();

                        // Bugfix #18821: Don't display error message
                    }
                    else
                        APIHelper.sndPlaySound(audioNotifSetting.Value, sndPlaySoundFlags.SND_ASYNC | sndPlaySoundFlags.SND_NODEFAULT);
                }
            }
            catch (Exception exc)
            {
                Trace.LogError(exc.Message);
                ErrorHelper.ShowErrorMessage(exc);
            }
        }

        /// <summary>
        /// Creates the backup copies.
        /// </summary>
        /// <param name="arrDownloadedFiles"></param>
        /// <param name="progressDlgText"></param>
        /// <param name="backupAfterDownload"></param>
        /// <returns></returns>
        internal FileOpThreadParam createBackupCopies(string[] arrDownloadedFiles, string progressDlgText, bool backupAfterDownload)
        {
            // Copies the downloaded files into the backup folder when backup is enabled and the
            // folder setting is non-empty, then stamps each backup copy's properties with the
            // current download date. Errors are logged and shown. The result is the copy's
            // parameter object, or an unused new one when no backup is made.
            FileOpThreadParam fileOpThreadParam = new FileOpThreadParam();

            string backupFolder = UserSettController.QuickAccess.USER_BACKUP_PATH;


            if ((backupFolder != "") & backupAfterDownload)
            {
                try
                {
                    //Create backup folder in the user profile folder if it does not exist.
                    DirectoryHelper.createDirectory(backupFolder);

                    // Make a backup copy of the dictations via backup thread
                    fileOpThreadParam
                        = DictCopyHelper.copyDictations(backupFolder, arrDownloadedFiles, false, true, progressDlgText);

                    foreach (string filename in arrDownloadedFiles)
                    {
                        string destname = Path.Combine(backupFolder, Path.GetFileName(filename));
                        string destXmlName = destname + ".xml";
                        // The backup's path is the backup folder plus the file name, and its XML
                        // is that path plus ".xml". Whether that XML exists is recorded before
                        // saving, because a new one is deleted again after the save. Example: a
                        // backup "B:\0001.dss" without "B:\0001.dss.xml" gets its date saved, and
                        // the XML file created by the save is then removed.
                        bool xmlFileAlreadyExisted = DirectoryHelper.CommonFastFileExists(destXmlName);

                        IDictationProperty dictProp = null;
                        dictProp = DictContWrapper.getDictationPropertyObject(destname);
                        if (dictProp != null)
                        {
                            dictProp.DownloadDate = DateTime.Now;

                            dictProp.SaveDictationProperties();
                            dictProp = null;

                            // covering the non-IO problem = dict exists but .xml gets created
                            if (!xmlFileAlreadyExisted)
                            {
                                ObjectFactory.GetInstance<IOOperation>(true).DeleteFile(destXmlName);
                            }
                        }
                    }

                }
                catch (Exception exc)
                {
                    Trace.LogError(exc);
                    ErrorHelper.ShowErrorMessage(exc);
                }
            }

            return fileOpThreadParam;
        }

        private void deleteDownloadedFiles(string[] arrOrigDPMFiles)
        {
            if (DPMController.I.DeleteFilesAfterDownload)
            {
                bool bOrigCanDeleteReadOnlyFiles = DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles;
                try
                {
                    DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles = true;
                    FunctionalityHandlers.deleteDictations(arrOrigDPMFiles, true, false);
                }
                catch (Exception exc)
                {
                    Trace.Log(exc.ToString());
                    ErrorHelper.ShowErrorMessage(exc);
                }
                finally
                {
                    DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles = bOrigCanDeleteReadOnlyFiles;
                }
            }
        }

        /// <summary>
        /// Builds a folder name from the local work path, "DPMDL_" and a compact timestamp, and
        /// creates that folder. If creation fails or the folder is not writable, a Retry/Cancel
        /// message names the path. Retry tries the same path again, and Cancel returns an empty
        /// string, which ends the download.
        /// </summary>
        private string determineDownloadDirectory()
        {
            string localDPMDownloadDirectoryFullPath = UserSettController.QuickAccess.USER_LOCALWORK_PATH + "DPMDL_" + DateHelper.dateTimeToCompactString(DateTime.Now);
            bool bLoop;
            do
            {
                bLoop = false;
                if (!DirectoryHelper.directoryExists(localDPMDownloadDirectoryFullPath))
                {
                    try
                    {
                        DirectoryHelper.createDirectory(localDPMDownloadDirectoryFullPath);
                    }
                    catch
                    {
                        bLoop = true;
                    }
                }
                if (!bLoop)
                {
                    bLoop = !DirectoryHelper.directoryWritable(localDPMDownloadDirectoryFullPath);
                }

                if (bLoop)
                {
                    DialogResult result = MessageBox.Show(FormManager.I.TopMostForm,
                        string.Format(WLStrings.MESSAGE_ERROR_DPM_DL_DIR_CANNOT_CREATE, localDPMDownloadDirectoryFullPath),
                        WLStrings.MESSAGE_TITLE_DPM_DL_GENERIC, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error);
                    if (result == DialogResult.Cancel)
                    {
                        return "";
                    }
                }
            } while (bLoop);

            return localDPMDownloadDirectoryFullPath;
        }

        private bool IsPathCdOrDvdOrRootInTerminalServer(string path)
        {
            if (ObjectFactory.GetInstance<WinApiFunctionality>().IsRunningInTerminalServices)
            {
                return DirectoryHelper.dirCompareByPath(Path.GetPathRoot(path), path);
            }

            foreach (DriveInfo tmpDrive in DriveInfo.GetDrives())
            {
                if (tmpDrive.DriveType == DriveType.CDRom)
                {
                    if (String.Compare(path, tmpDrive.Name, true) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the download items of the given dictations, filtered by the file size limit if needed.
        /// </summary>
        /// <returns></returns>
        private DpmDownloadItem[] getFileNamesToDownloadFilteredBySize(IDictationProperty[] arrDictObjs, bool isOneDigitalCD, bool useFileSizeLimitDuringDownload)
        {
            // A file is included when the isOneDigitalCD case applies, when the size limit is off,
            // or when its size in bytes is at most the configured maximum. Each included item gets
            // its delivery type from GetDeliveryType. Example: a maximum of 10,000,000 leaves out
            // a 12,000,000-byte file.
            List<DpmDownloadItem> lstFilesToDownload = new List<DpmDownloadItem>();
            foreach (IDictationProperty dictObj in arrDictObjs)
            {
                if (isOneDigitalCD || !useFileSizeLimitDuringDownload || (new FileInfo(dictObj.DictationFileName).Length <= UserSettController.QuickAccess.DPM_MaxFileSizeDuringDownload))
                {
                    lstFilesToDownload.Add(new DpmDownloadItem
                    {
                        OriginalFilePath = dictObj.DictationFileName,
                        DPMDownloadDeliveryType = GetDeliveryType(dictObj)
                    });
                }
            }
            return lstFilesToDownload.ToArray();
        }

        /// <summary>
        /// Returns the dictObjs, that matches to the downloadFilter and auauthor condition.
        /// </summary>
        /// <returns></returns>
        private IDictationProperty[] getDictObjsToDownload(enDownloadFilter filter, string downloadFilterAuthorMatchValue, string sDPMPath, bool isOneDigitalCD, bool keepSourceSubfolderStructure)
        {
            // Returns null when the device path is not accessible, after showing any exception
            // from the check. Otherwise returns an array, possibly empty, of the dictations that
            // pass the filter, ordered by their sort keys.
            IDictationProperty[] arrDictObjs = null;

            // A trailing backslash is added before the accessibility check and the listing.
            sDPMPath = DirectoryHelper.addMissingBackslash(sDPMPath);

            bool bPathAccessible = true;
            try
            {
                bPathAccessible = DirectoryHelper.isPathAccessible(sDPMPath);
            }
            catch (Exception exc)
            {
                ErrorHelper.ShowErrorMessage(exc, WLStrings.MESSAGE_TITLE_DPM_DL_GENERIC);
                bPathAccessible = false;
            }

            if (!bPathAccessible)
            {
                return null;
            }

            SortedList lstDictWithDate;
            try
            {
                // Determine 'outbox' specific settings
                FolderItem dpmFolderItem = UserSettController.I.getFolderItem(FolderType.DPM_FOLDER);
                // Subfolders are listed for third-party devices, when the structure is kept, or
                // when the device folder in the tree shows subfolder contents.
                var thirdPartyDeviceMode = (DPMController.I.IsThirdPartyDeviceConnected);

                // Get list of dictations from drive
                bool showSubfolderContent = thirdPartyDeviceMode || keepSourceSubfolderStructure || (dpmFolderItem != null ? dpmFolderItem.ShowSubfolderContents : false);
                // A listing exception is published and shown and leaves arrDictObjs null, which
                // yields an empty array below rather than null.
                var result = DictContWrapper.DictPropController.GetDictationPropertiesOfAllFiles(sDPMPath, false, showSubfolderContent, false);
                if (result != null)
                {
                    arrDictObjs = result.DictationProperties;
                }
            }
            catch (Exception ex)
            {
                Trace.PublishException(ex);
                arrDictObjs = null;
                ErrorHelper.ShowErrorMessage(ex);
            }

            // sort by date filenames w. path
            // remark: changed from DownloadDate to better sorting capability in datagridview reporting or dispatch "since last year"
            lstDictWithDate = new System.Collections.SortedList(20);

            if (arrDictObjs != null && arrDictObjs.Length != 0)
            {
                DateTime lastWriteDate = System.DateTime.MinValue;
                String lastWriteDateStr = "";
                foreach (IDictationProperty dictObj in arrDictObjs)
                {
                    bool bFilterOk = false;

                    if (isOneDigitalCD)
                    {
                        bFilterOk = Path.GetExtension(dictObj.DictationFileName).ToLower() == ".mp3"
                            && DirectoryHelper.CommonFastFileExists(dictObj.DictationFileName + ".sha1"); // safety check
                    }
                    else
                    {
                        // All and NonEOL accept every file, and EOLOnes only files with EOL set.
                        // KeywordMatchEOLOnes takes files with EOL set whose Keyword1 or Author
                        // equals the match value exactly, case-sensitive.
                        switch (filter)
                        {
                            case enDownloadFilter.All:
                            case enDownloadFilter.NonEOL:
                                bFilterOk = true;
                                break;
                            case enDownloadFilter.EOLOnes:
                                if (dictObj.EOL) bFilterOk = true;
                                break;
                            case enDownloadFilter.KeywordMatchEOLOnes:
                                bFilterOk = dictObj.EOL && ((dictObj.Keyword1 == downloadFilterAuthorMatchValue) || (dictObj.Author == downloadFilterAuthorMatchValue));
                                break;
                        }
                    }

                    if (bFilterOk == true)
                    {
                        // The file's last write time is preferred. If reading it fails, the
                        // dictation's LastModificationDateTime is used instead.
                        lastWriteDate = System.DateTime.MinValue;
                        try
                        {
                            lastWriteDate = new FileInfo(dictObj.DictationFileName).LastWriteTime;
                        }
                        catch
                        {
                        }

                        // no sense to control any exception, since we will compare if > 0 at least
                        lastWriteDateStr = DateHelper.dateTimeToInnerString((lastWriteDate > System.DateTime.MinValue) ? lastWriteDate : dictObj.LastModificationDateTime) + dictObj.DictationFileName;

                        // The key is the date string followed by the full path, so files with the
                        // same time stay apart, and a repeated key replaces the earlier entry.
                        // SortedList keeps entries ordered by key, and that order becomes the
                        // order of the returned array.
                        lstDictWithDate[lastWriteDateStr] = dictObj;
                    }
                }
            }

            // List preparation
            IDictationProperty[] arrDictObjsToDL = new IDictationProperty[lstDictWithDate.Count];
            lstDictWithDate.GetValueList().CopyTo(arrDictObjsToDL, 0);

            return arrDictObjsToDL;
        }

        private void showNoFilesToDownloadDialog()
        {
            using (FrmDPMNoFilesToDownload noFilesToDLForm = new FrmDPMNoFilesToDownload())
            {
                noFilesToDLForm.ShowDialog(FormManager.I.TopMostForm);
            }
        }

        /// <summary>
        /// Shows the closing dialog of a download. The criteria note appears only when SR after
        /// download and its criteria are both enabled, and the not-queued count only when SR was
        /// involved.
        /// </summary>
        private void showDownloadPartFinishedDialog(int numOfDictsNotAddedToSrQueue, bool srInvolved, bool srEnabledAfterDpmDownload)
        {
            using (FrmDPMDLPartFinished dlPartFinishedForm = new FrmDPMDLPartFinished())
            {
                dlPartFinishedForm.IsCriteriaUsed = srEnabledAfterDpmDownload && UserSettController.QuickAccess.DPM_CriteriaEnabledForSrAfterDpmDownload;
                dlPartFinishedForm.NumOfDictsNotAddedToSrQueue = srInvolved ? numOfDictsNotAddedToSrQueue : 0;
                dlPartFinishedForm.ShowDialog(FormManager.I.TopMostForm);
            }
        }
        #endregion

        #region Callback Handlers

        /// <summary>
        /// Plays the dictation named by m_sFileNameForPropertyDialog, which is the file whose
        /// property dialog is open.
        /// </summary>
        private void OnCommonPlayButtonClick(bool specialInst)
        {
            Trace.LogEnter("DPMAutoDownloadHelper", "OnCommonPlayButtonClick");
            PlayStopToggleHelper.playSelectedDictation(m_sFileNameForPropertyDialog, specialInst);
        }

        /// <summary>
        /// Removes both handlers first, so repeated registration on the reused dialog never
        /// attaches them twice.
        /// </summary>
        private void RegisterAudioClickHandlers(DictationPropertyUI dictPropUI)
        {
            Trace.LogEnter("DPMAutoDownloadHelper", "RegisterAudioClickHandlers");

            UnRegisterAudioClickHandlers(dictPropUI);

            dictPropUI.AudioCommonPlayButtonClick += OnCommonPlayButtonClick;
            dictPropUI.AudioStopPlayback += PlayStopToggleHelper.stop;
        }

        /// <summary>
        /// Each removal is wrapped separately, so a failure on one still lets the other run.
        /// </summary>
        private void UnRegisterAudioClickHandlers(DictationPropertyUI dictPropUI)
        {
            Trace.LogEnter("DPMAutoDownloadHelper", "UnRegisterAudioClickHandlers");

            try { dictPropUI.AudioCommonPlayButtonClick -= OnCommonPlayButtonClick; }
            catch { };
            try { dictPropUI.AudioStopPlayback -= PlayStopToggleHelper.stop; }
            catch { };
        }
        #endregion

        #region Properties
        public static FolderItem[] folders
        {
            get;
            set;
        }
        #endregion // Properties

        #region Delivery types

        /// <summary>
        /// Derives the delivery type from keyword 4. The usage comes from the raw DPMKeywordUsage4
        /// property, or from the audio header when that is empty; unless it equals "Delivery",
        /// ignoring case, the result is None. Keyword4 is then checked in a fixed order: Email, SR
        /// and Transcription service by case-insensitive equality, then the multi-speaker suffixes,
        /// then the language table; anything else gives Folder. Example: usage "delivery" with
        /// Keyword4 "Report - TS2" gives TS_2Speakers, and "Archive" gives Folder.
        /// </summary>
        internal static enDPMDownloadDeliveryType GetDeliveryType(IDictationProperty dictProp)
        {
            // Both casts need the concrete DictationProperty type; any other IDictationProperty
            // implementation throws InvalidCastException here.
            string keyword4usageValue = ((DictationProperty)dictProp).GetRawPropertyValue("DPMKeywordUsage4");
            if (String.IsNullOrEmpty(keyword4usageValue))
            {
                keyword4usageValue = ((DictationProperty)dictProp).GetKeyword4UsageValueFromAudioHeader();
            }

            string keyword4 = dictProp.Keyword4;

            if (String.Compare(keyword4usageValue, DPMKeywordUsageDelivery, true) != 0)
            {
                return enDPMDownloadDeliveryType.None;
            }

            if (String.Compare(keyword4, DPMKeywordContentEmail, true) == 0)
            {
                return enDPMDownloadDeliveryType.Email;
            }

            if (String.Compare(keyword4, DPMKeywordContentSR, true) == 0)
            {
                return enDPMDownloadDeliveryType.SR;
            }

            if (String.Compare(keyword4, DPMKeywordContentTranscriptionService, true) == 0)
            {
                return enDPMDownloadDeliveryType.TranscriptionService;
            }

            if (keyword4.EndsWith(DPMKeywordContentTSMultiSpeakerSuffixes[0]))
            {
                return enDPMDownloadDeliveryType.TS_2Speakers;
            }

            if (keyword4.EndsWith(DPMKeywordContentTSMultiSpeakerSuffixes[1]))
            {
                return enDPMDownloadDeliveryType.TS_3Speakers;
            }

            if (keyword4.EndsWith(DPMKeywordContentTSMultiSpeakerSuffixes[2]))
            {
                return enDPMDownloadDeliveryType.TS_45Speakers;
            }

            if (keyword4.EndsWith(DPMKeywordContentTSMultiSpeakerSuffixes[3]))
            {
                return enDPMDownloadDeliveryType.TS_6Speakers;
            }

            if (DPMKeywordContentSpeechLiveSRLanguages.ContainsKey(keyword4))
            {
                return DPMKeywordContentSpeechLiveSRLanguages[keyword4];
            }

            return enDPMDownloadDeliveryType.Folder;
        }

        #endregion
    }
}
