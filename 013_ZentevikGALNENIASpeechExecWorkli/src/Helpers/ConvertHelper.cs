/*
 * Converts dictation audio files to another format on background threads and shares one converter
 * between batches started by the user and lower-priority single-file conversions. Public entry
 * points fill a ConvertFileOpThreadParam and start a dedicated thread that runs
 * innerConvertDictations. That method walks the file list, handles overwrite prompts, skipped or
 * encrypted files, WebDrive synchronization and source deletion, and calls innerConvertDictation
 * for each file. innerConvertDictation controls access to DictContWrapper.DictFileMan through
 * static wait handles: a synchronous conversion cancels a running asynchronous one, which restarts
 * later, and batches hold off low-priority conversions until no batch is left. Progress flows from
 * the converter's ConversionProgressEvent to the current batch's progress callback through static
 * fields, and results return as a NameValueCollection mapping each source name to its output file.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Specialized;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.DictController.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.FileOpDialogs;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.Audio.SupportedFormats;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    /// <summary>
    /// Static-only helper. The private constructor prevents outside instances, and all state below
    /// is shared by every conversion thread in the process.
    /// </summary>
    internal sealed class ConvertHelper
    {
        /// <summary>
        /// Converter error code compared with ExSPCAPIError.SPCAPIErrorCode in
        /// innerConvertDictations. On a match the file is reported with the
        /// unsupported-target-format message, and the batch goes on unless the user cancels.
        /// </summary>
        private const int SPCAPI_ERROR_FORMAT_PACK_NOT_AVAILABLE = 12;
        /// <summary>
        /// Error code that, together with a UNC source path, selects the cannot-write-network-file
        /// message instead of the generic error display.
        /// </summary>
        private const int SPCAPI_ERROR_WRITEFILE = 43;
        /// <summary>
        /// Format tag compared with the target WAVEFORMATEX.wFormatTag in convertDictations to
        /// decide whether the DS2-to-DSS warning applies.
        /// </summary>
        private const ushort DSS_WAVE_FORMAT_TAG = 289;

        /// <summary>
        /// Last target confirmed in showChooseTargetConvertFormatDialog. It stays Empty until the
        /// user confirms a choice with OK.
        /// </summary>
        static private WAVEFORMATEX m_ConvertTargetWaveFormat = WAVEFORMATEX.Empty;

        /// <summary>
        /// Target for the convertDictations overloads that take no format: the stored choice, or
        /// GSM 6.10 11025 Hz mono while nothing has been chosen.
        /// </summary>
        static private WAVEFORMATEX ConvertTargetWaveFormat
        {
            get
            {
                return m_ConvertTargetWaveFormat == WAVEFORMATEX.Empty ? SupportedAudioFormats.GSM610_11025HzMono.WaveFormatEx : m_ConvertTargetWaveFormat;
            }
        }


        /// <summary>
        /// Label prefix (the file's display name) that OnConversionProgress extends with the
        /// current percentage, for example "memo.ds2 42%".
        /// </summary>
        static string m_sProgressLabelBase = "";
        /// <summary>
        /// Last percentage shown. It is reset to -1 before each conversion, so the first progress
        /// event, even at 0%, always updates the label, while later events with an unchanged
        /// percentage are ignored.
        /// </summary>
        static int m_iLastProgressPercent = -1;
        /// <summary>
        /// Set by a synchronous conversion to ask the running asynchronous one to stop. It is read
        /// by OnAsyncConversionProgress.
        /// </summary>
        static bool m_cancelAsyncConversion;
        /// <summary>
        /// Records that OnAsyncConversionProgress actually cancelled. innerConvertDictation copies
        /// it into its loop flag and clears both flags in its finally block.
        /// </summary>
        static bool m_asyncConversionCancelled = false;




        /// <summary>
        /// Gate for asynchronous conversions. A synchronous conversion resets it when it starts and
        /// sets it when done. An asynchronous one takes the signal (auto reset) and gives it back
        /// only if it was not cancelled, so a cancelled one waits here until the synchronous
        /// conversion that preempted it has finished.
        /// </summary>
        static private EventWaitHandle m_asyncConversionIsAllowed = new AutoResetEvent(true);
        /// <summary>
        /// Auto-reset event used as a lock around DictFileMan. Each conversion in
        /// innerConvertDictation waits for it before subscribing and converting, and sets it in its
        /// finally block, so conversions use the converter one at a time.
        /// </summary>
        static private EventWaitHandle m_converterIsAvailable = new AutoResetEvent(true);
        // for preventing late records recording interruption by import, but allow to import between two late voice chunks, which conversion cannot be skipped because of timeline continuity
        static private EventWaitHandle m_lowPriorityConversionAllowed = new ManualResetEvent(true);
        /// <summary>
        /// Count of batches running in innerConvertDictations. It changes only while
        /// m_lowPriorityConversionAllowed is locked, and the event is set again once the count
        /// falls to zero or below.
        /// </summary>
        private static int m_numOfHighPriorityConversion = 0;
        /// <summary>
        /// Parameters of the conversion now running, read by OnConversionProgress. Conversions
        /// started through ConvertDictationAsynchronously leave it null and so update no progress
        /// window.
        /// </summary>
        static private ConvertFileOpThreadParam m_actualThreadParam = null;

        private ConvertHelper()
        {

        }


        #region Event handlers
        /// <summary>
        /// Default progress handler, subscribed before every DictFileMan conversion. It turns an
        /// abort on the batch's progress callback into a cancel of the converter and updates the
        /// label only when the percentage changes. A single-file batch began its bar with a range
        /// of 100 in innerConvertDictations, so the bar is stepped to the percentage; multi-file
        /// bars advance one step per finished file instead.
        /// </summary>
        private static void OnConversionProgress(ConversionProgressEventArgs e)
        {
            if (m_actualThreadParam != null)
            {
                if (m_actualThreadParam.ProgressCallback != null && m_actualThreadParam.ProgressCallback.IsAborting)
                {
                    e.Cancel = true;
                }

                if (m_iLastProgressPercent != e.ProgressPercentage)
                {
                    m_iLastProgressPercent = e.ProgressPercentage;

                    m_actualThreadParam.ProgressCallback.SetProgressLabel(m_sProgressLabelBase + string.Format(@" {0}%", e.ProgressPercentage));

                    if (m_actualThreadParam.FileSpecs.Length == 1)
                        m_actualThreadParam.ProgressCallback.StepTo(e.ProgressPercentage);
                }
            }
        }
        #endregion /* Event handlers */


        #region Display handlers


        /// <summary>
        /// Displays an overwrite confirmation dialog.
        /// </summary>
        /// <param name="sFileName">Full path of the overwritten file.</param>
        /// <param name="bMultipleFiles">Determines whether the dialog should display a button for overwriting all the items at once.</param>
        /// <returns>The user's decision.</returns>
        static private enFileOpDialogResult displayOverwriteDialog(string sFileName, bool bMultipleFiles)
        {
            // Any answer other than Yes or No, such as Cancel in the three-button form, leaves the
            // result at CANCEL, and the caller then stops the whole batch.
            enFileOpDialogResult result = enFileOpDialogResult.CANCEL;

            // Shown through the worklist main window's message box method, because the caller runs
            // on the conversion thread. The Cancel button is offered only for multi-file batches.
            DialogResult dlgResult = FormManager.I.WLMain.showMsgBoxInWLThread(
                string.Format(WLStrings.MESSAGE_CONFIRM_OVERWRITE_DICT_X, sFileName),
                WLStrings.MESSAGE_TITLE_OVERWRITE_DICT_GENERIC,
                bMultipleFiles ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            if (dlgResult == DialogResult.Yes)
            {
                result = enFileOpDialogResult.YES;
            }
            else if (dlgResult == DialogResult.No)
            {
                // No maps to NO_ALL. The caller treats NO and NO_ALL alike and skips only the
                // current file, so the question is asked again for the next target that already
                // exists.
                result = enFileOpDialogResult.NO_ALL;
            }

            return result;
        }
        #endregion /* Display handlers */


        #region Dictation conversion

        /// <summary>
        /// Callback method for microrecorder thread
        /// </summary>
        internal static void ConvertDictationAsynchronously(string sourceFile, string destinationFolder, WAVEFORMATEX destinationFormat, ref string destinationFile, bool isAsyncConversion, ConversionProgressDelegate asyncProgressDelegate)
        {
            // Waits while any batch is running, so a batch started by the user is not interrupted.
            // The gate is checked only here, before the conversion starts.
            m_lowPriorityConversionAllowed.WaitOne();
            // Runs with no display name and no thread parameters, so no progress window is
            // updated. Overwriting is allowed, and the output path comes back through
            // destinationFile. isAsyncConversion decides whether this run can be preempted.
            innerConvertDictation(sourceFile, string.Empty, destinationFolder, enAudioFormat.enAudFormatOfDSS, destinationFormat,
                ref destinationFile, isAsyncConversion, asyncProgressDelegate,
                null, true
            );

        }

        /// <summary>
        /// Converts single audio file in another thread. This can be used for any case.
        /// </summary>
        /// <param name="sourceFile">Source file to convert.</param>
        /// <param name="password">Password of source file (if it is encrypted).</param>
        /// <param name="destinationFormat">Output file audio format.</param>
        /// <param name="progressCallback">Progress callback provided to caller.</param>
        internal static void ConvertDictationAsynchronouslyInThread(string sourceFile, string password, WAVEFORMATEX destinationFormat, ConversionProgressCallback progressCallback)
        {
            // Same as the next overload but with no error callback, so failures are shown to the
            // user as message boxes.
            ConvertDictationAsynchronouslyInThread(sourceFile, password, destinationFormat, progressCallback, null);
        }

        /// <summary>
        /// Converts single audio file in another thread. This can be used for any case.
        /// </summary>
        /// <param name="sourceFile">Source file to convert.</param>
        /// <param name="password">Password of source file (if it is encrypted).</param>
        /// <param name="destinationFormat">Output file audio format.</param>
        /// <param name="progressCallback">Progress callback provided to caller.</param>
        /// <param name="errorCallback">Callback that returns eventual error from from conversion thread.</param>
        internal static void ConvertDictationAsynchronouslyInThread(string sourceFile, string password, WAVEFORMATEX destinationFormat, ConversionProgressCallback progressCallback, Common.EventHandling.TemplatedVoidDelegate<Exception> errorCallback)
        {
            // Deletes the source after a conversion that produced a new, differently named file.
            ConvertDictationAsynchronouslyInThread(sourceFile, password, destinationFormat, true, progressCallback, errorCallback);
        }

        internal static void ConvertDictationAsynchronouslyInThread(string sourceFile, string password, WAVEFORMATEX destinationFormat, bool deleteSourceFile, ConversionProgressCallback progressCallback, Common.EventHandling.TemplatedVoidDelegate<Exception> errorCallback)
        {
            // Builds a one-file batch with no overwrite prompt and no DS2-to-DSS conversion, and
            // starts it on its own thread. The method returns at once, and the batch waits in
            // ConvertDictationsInThreadPool until no other batch is running.
            ConvertFileOpThreadParam param = new ConvertFileOpThreadParam();
            param.ActualTargetWaveFormat = destinationFormat;
            param.ConvertDS2ToDSS = false;
            param.CallbackObject = progressCallback;
            param.FileSpecs = new string[] { sourceFile };
            param.ShowOverwriteConfirmation = false;
            param.DeleteSourceFiles = deleteSourceFile;
            param.ErrorCallback = errorCallback;
            createConversionThread().Start(param);
        }

        /// <summary>
        /// Converts one file through DictFileMan and retries an asynchronous conversion that a
        /// synchronous one cancelled. A synchronous run closes the async gate, raises the cancel
        /// flag and waits for the converter. The async run holding the converter sees the flag at
        /// its next progress event, cancels, and releases the converter without reopening the gate.
        /// It then loops back and waits at the gate until the synchronous run ends. The loop
        /// condition is reached only when Convert returns; an exception leaves the loop after the
        /// finally block.
        /// </summary>
        static private void innerConvertDictation(string sourceFile, string fileDisplayName, string destinationFolder, enAudioFormat audioFormat,
            WAVEFORMATEX destinationFormat, ref string destinationFile, bool isAsyncConversion, ConversionProgressDelegate asyncProgressDelegate,
            ConvertFileOpThreadParam threadParam, bool allowOverwriting)
        {
            ConversionProgressDelegate handler = null;
            bool cancelled;
            do
            {
                if (!isAsyncConversion)
                {
                    // Closing the gate keeps new asynchronous conversions waiting, and the flag
                    // asks the one already converting to cancel.
                    m_asyncConversionIsAllowed.Reset();
                    m_cancelAsyncConversion = true;
                }

                if (isAsyncConversion)
                    m_asyncConversionIsAllowed.WaitOne();

                // Waited on outside the try, so the finally block that sets it again runs only
                // once this conversion owns the converter.
                m_converterIsAvailable.WaitOne();
                try
                {
                    // Removes a handler left by an earlier run, so the += below does not subscribe
                    // it twice. Errors from the event accessor are ignored.
                    DictContWrapper.DictFileMan.ConversionProgressEvent -= OnConversionProgress;
                }
                catch
                {
                }
                m_iLastProgressPercent = -1;
                m_sProgressLabelBase = fileDisplayName;
                try
                {
                    if (threadParam != null && threadParam.ProgressCallback != null && !threadParam.ProgressCallback.IsAborting)
                    {
                        threadParam.ProgressCallback.SetProgressLabel(fileDisplayName);
                    }

                    // Published for OnConversionProgress and cleared again in the finally block.
                    m_actualThreadParam = threadParam;
                    // M4A sources bypass DictFileMan. They are decoded to a WAV with the source's
                    // base name in destinationFolder, whatever destinationFormat and
                    // allowOverwriting say, with no progress events, and then the bar jumps to
                    // 100. The return still runs the finally block, which releases both gates.
                    if (M4AConvertHelper.IsM4aFile(sourceFile))
                    {
                        string tmpDestinationFile = Path.Combine(destinationFolder, Path.GetFileNameWithoutExtension(sourceFile) + ".wav");
                        M4AConvertHelper helper = new M4AConvertHelper();
                        helper.ConvertM4AToWav(sourceFile, tmpDestinationFile);
                        destinationFile = tmpDestinationFile;
                        if (m_actualThreadParam != null && m_actualThreadParam.ProgressCallback != null)
                            m_actualThreadParam.ProgressCallback.StepTo(100);
                        return;
                    }
                    DictContWrapper.DictFileMan.ConversionProgressEvent += OnConversionProgress;

                    if (isAsyncConversion)
                    {
                        // has to be added after, so it will be called after default OnConversionProgress
                        if (asyncProgressDelegate != null)
                            DictContWrapper.DictFileMan.ConversionProgressEvent += asyncProgressDelegate;
                        // Kept in a local so that the finally block removes exactly this delegate
                        // instance.
                        handler = OnAsyncConversionProgress;
                        DictContWrapper.DictFileMan.ConversionProgressEvent += handler;
                    }

                    // The target format travels through a property of the shared converter. That
                    // is why it is set only while this conversion holds m_converterIsAvailable.
                    DictContWrapper.DictFileMan.CustomAudioFormat = destinationFormat;

                    // The converter writes the path it actually produced into destinationFile.
                    DictContWrapper.DictFileMan.Convert(sourceFile, destinationFolder, audioFormat, ref destinationFile, allowOverwriting);
                }
                catch (Exception ex)
                {
                    // Logged here and rethrown, so each caller decides how to report the error.
                    Trace.LogError(ex);
                    throw;
                }
                finally
                {
                    try
                    {
                        DictContWrapper.DictFileMan.ConversionProgressEvent -= OnConversionProgress;
                    }
                    catch
                    {

                    }

                    // Cleared before the gates are released, so the next conversion's progress is
                    // never reported to this batch.
                    m_actualThreadParam = null;
                    // The flag is captured before both flags are reset for the next conversion. A
                    // synchronous run also clears here the cancel request it raised.
                    cancelled = m_asyncConversionCancelled;
                    m_asyncConversionCancelled = m_cancelAsyncConversion = false;
                    if (isAsyncConversion)
                    {
                        try
                        {
                            DictContWrapper.DictFileMan.ConversionProgressEvent -= handler;
                        }
                        catch
                        {
                        }

                        try
                        {
                            DictContWrapper.DictFileMan.ConversionProgressEvent -= asyncProgressDelegate;
                        }
                        catch
                        {
                        }

                        // A cancelled asynchronous run leaves the gate closed. The synchronous run
                        // that preempted it reopens the gate when it finishes, and only then can
                        // this run retry.
                        if (!cancelled)
                        {
                            m_asyncConversionIsAllowed.Set();
                        }

                    }
                    else
                    {
                        // Synchronous runs always reopen the gate, which ends any preemption they
                        // started.
                        m_asyncConversionIsAllowed.Set();
                    }
                    m_converterIsAvailable.Set();
                }
            }
            // restart operation if interrupted by async
            while (cancelled & isAsyncConversion);
        }

        /// <summary>
        /// Subscribed only for asynchronous conversions. When a synchronous conversion has raised
        /// the cancel request, it cancels the converter and records the cancellation, so
        /// innerConvertDictation retries the file.
        /// </summary>
        private static void OnAsyncConversionProgress(ConversionProgressEventArgs args)
        {
            if (m_cancelAsyncConversion)
            {
                args.Cancel = m_asyncConversionCancelled = true;
            }
        }

        /// <summary>
        /// Body of a conversion batch, run on a thread from createConversionThread. For each file
        /// spec it works out the target path next to the source and skips files that need no
        /// conversion or may not be converted. It then protects an existing target during an
        /// overwrite, converts, and collects source-to-output pairs, sources to delete and outputs
        /// to refresh. An early return (abort, cancel, failed login or upload, fatal error) still
        /// runs the outer finally, which publishes FilesInOperation, applies the collected
        /// deletions and refreshes, and ends the progress callback.
        /// </summary>
        private static void innerConvertDictations(ConvertFileOpThreadParam threadParam)
        {
            string[] arrFileSpecs = threadParam.FileSpecs;
            NameValueCollection collFilesInOp = new NameValueCollection(arrFileSpecs.Length);
            StringCollection sourceFilesForDeletion = new StringCollection();
            StringCollection convertedFilesSpecs = new StringCollection();

            bool isProgressCbUsed = threadParam != null;
            bool bThreadAborted = false;

            string destinationFolder;
            string destinationFile;
            bool isOverwriteOperationUsed = false;
            bool isDeleteOperationUsed = false;

            bool isMultipleSelection = arrFileSpecs.Length > 1; // Multiple selection allowed speech pogram

            // The range is the file count for multi-file batches, advanced by Increment per file,
            // and 100 for a single file, stepped by OnConversionProgress. With an empty list,
            // Begin is skipped while the finally block still calls End.
            if (isProgressCbUsed)
                if (arrFileSpecs.Length != 0)
                    threadParam.ProgressCallback.Begin(0, isMultipleSelection ? arrFileSpecs.Length : 100);

            try
            {
                destinationFolder = "";
                destinationFile = "";
                // Takes the lock on the event object itself, the same lock the finally block takes
                // for the decrement. While the event is reset, ConvertDictationAsynchronously and
                // newly started batch threads wait.
                lock (m_lowPriorityConversionAllowed)
                {
                    // we have to do it in the same time, when we increase a number (to prevent competitive conditions)
                    m_numOfHighPriorityConversion++;
                    m_lowPriorityConversionAllowed.Reset();
                }

                WebDriveViewBase view = null;
                CommonDictationUploadVM viewModel = null;

                // WebDrive mode needs a login before any file is touched. A failed or cancelled
                // login ends the batch with nothing converted.
                if (threadParam.WebDriveSynchronizationMode != enWebDriveSynchronizationMode.Off)
                {
                    view = new WebDriveViewBase(threadParam.ProgressCallback, arrFileSpecs.Length == 1);
                    viewModel = new CommonDictationUploadVM(view, GetWebDriveFileTypes.Xml | GetWebDriveFileTypes.Audio | GetWebDriveFileTypes.Document);
                    if (!viewModel.TryLoginToWebDriveIfNeeded(arrFileSpecs, SpExec.WebDrive.Client.Controllers.ErrorHandlingType.ShowOnlyConnectionErrors))
                    {
                        // Cancel, user data is invalidated
                        return;
                    }
                }


                // Convert all files one by one
                foreach (string sFileSpec in arrFileSpecs)
                {
                    // Name used as the result key and in messages. The synchronized WebDrive name
                    // may replace it below.
                    string convertedFileName = sFileSpec;

                    // Per-file state is reset here so that a skipped file does not inherit the
                    // previous file's values.
                    destinationFile = "";
                    isOverwriteOperationUsed = false;
                    isDeleteOperationUsed = false;

                    if (isProgressCbUsed)
                    {
                        // Checked before each file, so an abort from the progress window ends the
                        // batch between conversions. OnConversionProgress handles aborts during a
                        // conversion.
                        if (threadParam.ProgressCallback.IsAborting)
                            return;
                    }

                    // Sometimes, we need to force conversion
                    bool originalRWblockDeleteAllowed = DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles;
                    // Restored in this file's finally block, also when the file is skipped with
                    // continue.
                    DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles = true;

                    FileOperationResult opResult = new FileOperationResult(false);
                    try
                    {
                        // Attempt to close files
                        PlayRecController.I.closeFileIfOpened(sFileSpec);

                        bool isFileEncrypted = DictContWrapper.DictFileMan.IsFileEncrypted(sFileSpec);

                        // Output goes to a folder derived from the source path, next to the
                        // source.
                        destinationFolder = DirectoryHelper.getDirectory(sFileSpec, true);

                        bool sFileSpecIsWebDrivePath = ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(sFileSpec);

                        string destinationExt = "." + Common.Audio.AudioFormatHelper.getFileExtensionByAudioFormat(threadParam.ActualTargetWaveFormat).ToLower();

                        string sFileSpecExt = Path.GetExtension(sFileSpec).ToLower();

                        // Example: with a helper result of "WAV", a source folder\memo.ds2 gives
                        // folder\memo.wav.
                        string destinationFileSpec = Path.Combine(destinationFolder, Path.GetFileNameWithoutExtension(sFileSpec) + destinationExt);

                        #region Do not covert a file to itself

                        if (sFileSpecExt == ".ds2" && destinationExt == ".dss" && !threadParam.ConvertDS2ToDSS)
                            continue; // user does not want to convert ds2 into dss (special conversion)

                        // An existing target counts as an overwrite only when the extensions
                        // differ and the source is not a WebDrive path. The same extension means
                        // the target is the source itself, and for WebDrive sources overwriting is
                        // refused in the conversion call instead.
                        if (destinationExt != sFileSpecExt && !sFileSpecIsWebDrivePath && destinationFileSpec.CommonFastFileExists())
                        {
                            // Overwrite confirmation
                            if (threadParam.ShowOverwriteConfirmation && null == threadParam.ErrorCallback)
                            {
                                enFileOpDialogResult fileOpDialogResult = displayOverwriteDialog(destinationFileSpec, isMultipleSelection);
                                // Cancel ends the whole batch. Files already converted are still
                                // handled by the outer finally block.
                                if (enFileOpDialogResult.CANCEL == fileOpDialogResult)
                                    return;

                                if (enFileOpDialogResult.NO == fileOpDialogResult || enFileOpDialogResult.NO_ALL == fileOpDialogResult)
                                    continue; // do not overwrite the selected file, but continue with processing the next one
                            }

                            // User has confirmed (through the overwrite dialog), that he/she wants to overwrite the file
                            isOverwriteOperationUsed = true;
                        }

                        #endregion /* Do not covert a file to itself */

                        string wbdSourceDictationFileSpec = sFileSpec;

                        // Transcriptionists never convert DS2 files; such files are skipped
                        // without a message.
                        if (RoleInfo.IsTranscriptionist && sFileSpecExt == ".ds2")
                        {
                            continue;
                        }

                        if (threadParam.WebDriveSynchronizationMode != enWebDriveSynchronizationMode.Off)
                        {
                            // A failed source synchronization ends the batch.
                            if (!viewModel.SynchronizeSourceDictation(wbdSourceDictationFileSpec))
                                return;

                            // If synchronization produced a dictation path, that path becomes the
                            // reported name. The view's field is cleared so that it does not carry
                            // over to the next file.
                            if (!string.IsNullOrEmpty(view.DictationFileSpec))
                            {
                                convertedFileName = view.DictationFileSpec;
                                view.SetDictationFileSpec(string.Empty);
                            }
                        }

                        // An XML spec stands for its dictation. The dictation path is the XML path
                        // without its extension, and the target path and the encryption check are
                        // redone for it.
                        if (string.Compare(Path.GetExtension(wbdSourceDictationFileSpec), ".xml", true) == 0)
                        {
                            wbdSourceDictationFileSpec = DirectoryHelper.getFullFileNameWithoutExtension(wbdSourceDictationFileSpec);
                            destinationFileSpec = Path.Combine(destinationFolder, Path.GetFileNameWithoutExtension(wbdSourceDictationFileSpec) + destinationExt);
                            isFileEncrypted = DictContWrapper.DictFileMan.IsFileEncrypted(wbdSourceDictationFileSpec);
                        }

                        // Encrypted dictations are skipped without a message and are left out of
                        // the results.
                        if (isFileEncrypted)
                        {
                            // Skip encrypted item
                            continue;
                        }
                        else
                        {
                            try
                            {
                                // Convert dictation
                                if (wbdSourceDictationFileSpec != "")
                                {
                                    // move out asr/templog, because File.Move came slower than delete/create locally
                                    string fileSpecTemp = "";
                                    try
                                    {
                                        try
                                        {
                                            // if we try to convert selected file to other destination, which is the same as source file is, file and sidecars are moved away
                                            if (isOverwriteOperationUsed && destinationFileSpec.CommonFastFileExists())
                                            {
                                                // A new GUID folder per file means the parked old
                                                // target never collides with another parked file.
                                                string tempDirectory = Path.Combine(DirectoryHelper.getTempDirectory(), Guid.NewGuid().ToString());
                                                if (!Directory.Exists(tempDirectory))
                                                {
                                                    Directory.CreateDirectory(tempDirectory);
                                                }
                                                fileSpecTemp = Path.Combine(tempDirectory, Path.GetFileName(destinationFileSpec));
                                                DictContWrapper.moveDictation(destinationFileSpec, fileSpecTemp);
                                            }
                                            // Batches marked isDPMDownload run as asynchronous
                                            // conversions, which a synchronous conversion can
                                            // cancel and restart. All others run synchronously and
                                            // preempt those. Overwriting is refused for WebDrive
                                            // sources.
                                            innerConvertDictation(wbdSourceDictationFileSpec, Path.GetFileName(convertedFileName), destinationFolder, enAudioFormat.enAudFormatOfDSS,
                                                threadParam.ActualTargetWaveFormat, ref destinationFile, threadParam.isDPMDownload, null, threadParam,
                                                // sometimes conversion to new file have to be blocked (because of overwirte confirmation and canceling of convert)
                                                !sFileSpecIsWebDrivePath);
                                        }
                                        catch
                                        {
                                            // something goes wrong during overwriting => try to restore original content in destination file
                                            if (fileSpecTemp != "")
                                            {
                                                // The restore is best effort. Its own errors are
                                                // swallowed, so the original conversion error is the
                                                // one that gets rethrown.
                                                try
                                                {
                                                    // try to remove original
                                                    if (destinationFileSpec.CommonFastFileExists())
                                                    {
                                                        DictContWrapper.deleteDictation(destinationFileSpec);
                                                    }
                                                    // try to put stored file back to his folder
                                                    DictContWrapper.moveDictation(fileSpecTemp, destinationFileSpec);

                                                    if (threadParam.WebDriveSynchronizationMode != enWebDriveSynchronizationMode.Off)
                                                    {
                                                        // The restored target is queued for upload again. A
                                                        // refused queue entry ends the batch, and the temp
                                                        // folder is still removed by the finally block.
                                                        if (!viewModel.AddDictationToUploadQueue(destinationFileSpec, null))
                                                            return;
                                                    }
                                                }
                                                catch { }
                                            }
                                            // Rethrown to the handlers below, which report the
                                            // error and then stop or continue the batch.
                                            throw;
                                        }
                                    }
                                    finally
                                    {
                                        // Runs on success too, so after a successful overwrite the
                                        // parked old target is discarded.
                                        if (fileSpecTemp != "")
                                            DirectoryHelper.deleteDirectorySafe(Path.GetDirectoryName(fileSpecTemp), true);
                                    }

                                    // if destinationFile is returned from convert with the same name as sFileSpec (only case, MP3, WAV, WMA is not changed to obay ISDND limitation),
                                    // then difference is also in extension, only form .dss to .dct and destinationFile is not set in convert, because of conversion of file to itself check
                                    // than file is deleted when not XML
                                    if (destinationFile.ToLower() != wbdSourceDictationFileSpec.ToLower() && destinationFile != "")
                                    {
                                        // The source is deleted right after conversion only when a
                                        // new, differently named output was produced.
                                        // isDeleteOperationUsed then makes the WebDrive upload
                                        // below register a rename.
                                        if (threadParam.DeleteSourceFiles)
                                        {
                                            DictContWrapper.deleteDictation(wbdSourceDictationFileSpec);
                                            // File is deleted, not delete dictation for folder now
                                            isDeleteOperationUsed = true;
                                        }
                                    }
                                }
                            }
                            catch (ExSPCAPIError ex)
                            {
                                // A missing format pack is reported per file and the batch goes
                                // on. Other converter errors are rethrown to the outer handlers.
                                if (ex.SPCAPIErrorCode == SPCAPI_ERROR_FORMAT_PACK_NOT_AVAILABLE)
                                {
                                    if (null != threadParam.ErrorCallback)
                                    {
                                        // The error callback takes the place of the message box.
                                        threadParam.ErrorCallback(ex);
                                    }
                                    else
                                    {
                                        // Cleared so that the failed file is not recorded as
                                        // converted.
                                        destinationFile = "";
                                        string sErrorMessage = string.Format(WLStrings.ERROR_OCCURED_DURING_CONVERSION_WITH_TWO_REASON, WLStrings.MESSAGE_ERROR_UNSUPPORTED_CONVERSION_TARGET_FORMAT, SpeechExec.Dictation.Resources.ErrorStrings.WebLicenseNotFound);
                                        DialogResult res = FormManager.MsgBox(sErrorMessage, SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE,
                                                                              isMultipleSelection ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        // Only multi-file batches offer Cancel, and choosing it
                                        // ends the batch.
                                        if (DialogResult.Cancel == res)
                                            return;
                                    }
                                }
                                else
                                {
                                    // when File.Move or WBD conversion failes we want to throw and show error
                                    throw;
                                }
                            }
                            catch (ExAudioFormatIdentical)
                            {
                                // The source is already in the target format, so the source itself
                                // stands as the result and is recorded below.
                                destinationFile = convertedFileName;
                            }
                            catch
                            {
                                throw;
                            }

                            // Each file that yielded an output is recorded under its reported
                            // name. This also enables the follow-up tasks below.
                            if (destinationFile != "")
                            {
                                collFilesInOp.Add(convertedFileName, destinationFile);
                                opResult.OperationHappened = true;
                            }
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        // Marks the batch as stopped. The outer finally still publishes results
                        // and reopens the low-priority gate.
                        bThreadAborted = true;
                    }
                    catch (ExFileExists exf)
                    {
                        // A clash with an existing file is reported, and the batch continues with
                        // the next file.
                        if (null != threadParam.ErrorCallback)
                        {
                            threadParam.ErrorCallback(exf);
                        }
                        else
                        {
                            ErrorHelper.ShowErrorMessage(exf);
                        }
                    }
                    catch (Exception e)
                    {
                        // Any other error is logged with the file name, reported once, and stops
                        // the batch.
                        bThreadAborted = true;

                        Trace.LogError(convertedFileName);
                        Trace.LogError(e);

                        if (null != threadParam.ErrorCallback)
                        {
                            threadParam.ErrorCallback(e);
                        }
                        else
                        {
                            // A write failure on a UNC source gets a dedicated network message.
                            // Any other error goes to the generic error display.
                            if (e is ExSPCAPIError && ((ExSPCAPIError)e).SPCAPIErrorCode == SPCAPI_ERROR_WRITEFILE && new Uri(convertedFileName).IsUnc)
                            {
                                FormManager.MsgBox(WLStrings.MESSAGE_ERROR_CANNOT_WRITE_NETWORK_FILE, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                ErrorHelper.ShowErrorMessage(e);
                            }
                        }
                    }
                    finally
                    {
                        DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles = originalRWblockDeleteAllowed;
                    }

                    // This return comes after the per-file finally, so the read-only deletion
                    // setting is already restored.
                    if (bThreadAborted)
                        return;

                    DictContWrapper.DictFileMan.CanDeleteReadOnlyFiles = originalRWblockDeleteAllowed;

                    #region  File dictation tasks

                    // Follow-up for a recorded result: queue the source for deletion, register the
                    // WebDrive upload, and queue the output for a grid refresh.
                    if (opResult.OperationHappened)
                    {
                        // Conversion made output file => addd to refresh queue
                        // Check whether to delete original files (moved to another directory)
                        // Record a source file to delete
                        if (convertedFileName.ToLower() != destinationFile.ToLower() &&
                            convertedFileName.CommonFastFileExists() && threadParam.DeleteSourceFiles)
                        {
                            // Deletion is deferred for sources still present after conversion. An
                            // XML spec is resolved to its dictation path, as above.
                            if (string.Compare(Path.GetExtension(convertedFileName), ".xml", true) == 0)
                                sourceFilesForDeletion.Add(DirectoryHelper.getFullFileNameWithoutExtension(convertedFileName));
                            else
                                sourceFilesForDeletion.Add(convertedFileName);

                            isDeleteOperationUsed = true;
                        }

                        // A deleted source is uploaded as a rename from the old name to the
                        // output; otherwise the output is added as a new upload. A refused queue
                        // entry ends the batch.
                        if (threadParam.WebDriveSynchronizationMode != enWebDriveSynchronizationMode.Off)
                        {
                            if (isDeleteOperationUsed)
                            {
                                if (!viewModel.AddDictationToUploadQueueWithNewName(convertedFileName, destinationFile))
                                    return;
                            }
                            else
                            {
                                if (!viewModel.AddDictationToUploadQueue(destinationFile, null))
                                    return;
                            }
                        }

                        // Record a destination file to refresh
                        convertedFilesSpecs.Add(destinationFile);
                    }

                    #endregion /* File dictation tasks */

                    // For a file that reached this point, the window gets another chance to abort
                    // and the multi-file bar advances one step.
                    if (isProgressCbUsed)
                    {
                        if (threadParam.ProgressCallback.IsAborting)
                            return;
                        threadParam.ProgressCallback.Increment(1);
                    }
                }
            }
            finally
            {
                // finally is here to be able to allow another conversion, if exception was thrown
                // thread lock is here to prevent competitive conditions during number of converting threads checking
                lock (m_lowPriorityConversionAllowed)
                {
                    m_numOfHighPriorityConversion--;
                    // The gate reopens only when no batch is left running.
                    if (m_numOfHighPriorityConversion <= 0)
                    {
                        m_lowPriorityConversionAllowed.Set();
                    }
                }
                // Published before the follow-up work, so convertDictations finds the results
                // after its progress window closes, whichever way the batch ended.
                threadParam.FilesInOperation = collFilesInOp;
                try
                {
                    // Grid updates are suspended while entries are deleted and refreshed, and
                    // resumed in the inner finally.
                    if (MainGridController.ActiveGrid != null)
                        MainGridController.ActiveGrid.BeginUpdate();

                    // Delete source dictations in preference to those transferred into data-set
                    // Delete source dictation and its companion material                    
                    string[] sourceFilesForDel = new string[sourceFilesForDeletion.Count];
                    sourceFilesForDeletion.CopyTo(sourceFilesForDel, 0);
                    // The deferred source deletions are done together here, after all conversions.
                    DeleteHelper.deleteDictations(sourceFilesForDel, false, false);

                    // Delete source entries
                    FolderDSManager.I.deleteDictationEntries(sourceFilesForDeletion);

                    // Refresh the output dictations  
                    FolderDSManager.I.refreshDictationEntries(convertedFilesSpecs);

                    if (FormManager.I.WLMain != null) FormManager.I.WLMain.resetStatusBarPanels();
                }
                finally
                {
                    if (MainGridController.ActiveGrid != null)
                        MainGridController.ActiveGrid.EndUpdate();
                    // Ends the progress callback for every batch, including ones that returned
                    // early.
                    if (isProgressCbUsed)
                        threadParam.BeginEndCallback.End();
                }
            }
        }

        /// <summary>
        /// Converts the supplied file specification.
        /// </summary>
        static internal ConvertToTempResult convertToTemp(string sFileSpec, WAVEFORMATEX targetAudioFormat)
        {
            NameValueCollection collResult = null;
            ConvertToTempResult res = new ConvertToTempResult();
            // Copies the file into the user temp folder first, synchronously and without dialogs.
            // The conversion output then lands in the temp folder next to the copy, not beside the
            // original.
            FileOpThreadParam threadParam = DictCopyHelper.copyDictations(UserSettController.QuickAccess.USER_TEMP_PATH, new string[] { sFileSpec },
                false /*runInSeparateThread*/, true/*silentMode*/);
            if (!threadParam.UserAborted)
            {
                if (threadParam.FilesInOperation != null && threadParam.FilesInOperation.Count > 0)
                {
                    // Converts the copy on a conversion thread with a modal progress window and no
                    // DS2 warning. The DSS pro mode check stays applied.
                    collResult = convertDictations(new string[] { threadParam.FilesInOperation[0] }, true /*ignoreUSBP when false*/, false /*warning message about conversion*/, targetAudioFormat, false);
                    if (null != collResult && collResult.Count > 0)
                    {
                        // The result maps the copy's path to its output, so its first value is the
                        // converted temp file. FileSpec stays unset if nothing was converted.
                        res.FileSpec = collResult[0];
                    }
                }
                else
                {
                    Trace.LogError("convertToTemp: Copy to temp failed for: " + sFileSpec);
                }
            }
            else
            {
                // The caller can tell a user cancel from a failed copy, which only logs.
                res.UserCancelled = true;
                Trace.LogError("convertToTemp: Copy to temp aborted by user for: " + sFileSpec);
            }
            return res;
        }

        /// <summary>
        /// Converts dictation(s) - WMA or DS2 to DSS
        /// </summary>
        /// <param name="arrFileSpecs">Dictations to be converted</param>
        /// <param name="bRunInNewThread">Whether to run as separate thread</param>
        /// <returns>Filenames of converted dictation</returns>
        static internal NameValueCollection convertDictations(string[] arrFileSpecs, bool bRunInNewThread)
        {
            // The shortest overload takes its target from ConvertTargetWaveFormat, warns about DS2
            // to DSS, allows cancelling and queues WebDrive uploads. The other overloads default
            // to WebDrive mode Off.
            return convertDictations(arrFileSpecs, bRunInNewThread, true, ConvertTargetWaveFormat, false, false, true, enWebDriveSynchronizationMode.UploadInQueue);
        }

        /// <summary>
        /// Converts dictation(s) - WMA or DS2 to DSS
        /// </summary>
        /// <param name="arrFileSpecs">Dictations to be converted</param>
        /// <param name="bRunInNewThread">Whether to run as separate thread</param>
        /// <param name="bShowWarning">Whether to display the warning message in case of conversion to DSS</param>
        /// <returns>Filenames of converted dictation</returns>
        static internal NameValueCollection convertDictations(string[] arrFileSpecs, bool bRunInNewThread, bool bShowWarning)
        {
            // Same stored target as above, but with WebDrive synchronization off and the DSS pro
            // mode check applied.
            return convertDictations(arrFileSpecs, bRunInNewThread, bShowWarning, ConvertTargetWaveFormat, false);
        }

        /// <summary>
        /// Converts dictation(s) - WMA or DS2 to DSS
        /// </summary>
        /// <param name="arrFileSpecs">Dictations to be converted</param>
        /// <param name="bRunInNewThread">Whether to run as separate thread</param>
        /// <param name="bShowWarning">Whether to display the warning message in case of conversion to DSS</param>
        /// <param name="targetAudioFormat">Target audio format for convered dictations</param>
        /// <param name="ignoreDssProModeCheckForConversion">Ignore the check of uSkip setting: USBP downsampling</param>
        /// <returns>Filenames of converted dictation</returns>
        static internal NameValueCollection convertDictations(string[] arrFileSpecs, bool bRunInNewThread, bool bShowWarning, WAVEFORMATEX targetAudioFormat, bool ignoreDssProModeCheckForConversion)
        {
            return convertDictations(arrFileSpecs, bRunInNewThread, bShowWarning, targetAudioFormat, ignoreDssProModeCheckForConversion, false, true, enWebDriveSynchronizationMode.Off);
        }

        static internal NameValueCollection convertDictations(string[] arrFileSpecs, bool bRunInNewThread, bool bShowWarning, WAVEFORMATEX targetAudioFormat, bool ignoreDssProModeCheckForConversion, enWebDriveSynchronizationMode webDriveSyncMmode)
        {
            return convertDictations(arrFileSpecs, bRunInNewThread, bShowWarning, targetAudioFormat, ignoreDssProModeCheckForConversion, false, true, webDriveSyncMmode);
        }

        static internal NameValueCollection convertDictations(string[] arrFileSpecs, bool bRunInNewThread, bool bShowWarning, WAVEFORMATEX targetAudioFormat, bool ignoreDssProModeCheckForConversion, bool isDPMDownload, bool enableCancel)
        {
            return convertDictations(arrFileSpecs, bRunInNewThread, bShowWarning, targetAudioFormat, ignoreDssProModeCheckForConversion, isDPMDownload, enableCancel, enWebDriveSynchronizationMode.Off);
        }

        static internal NameValueCollection convertDictations(string[] arrFileSpecs, bool bRunInNewThread, bool bShowWarning, WAVEFORMATEX targetAudioFormat, bool ignoreDssProModeCheckForConversion, bool isDPMDownload, bool enableCancel, enWebDriveSynchronizationMode webDriveSyncMode)
        {
            // Only thread mode is supported. The batch runs on a new thread while a modal progress
            // window blocks the caller until it closes, and then the batch's results are copied
            // and returned. Without bRunInNewThread a message box is shown and null is returned.
            if (bRunInNewThread)
            {
                ConvertFileOpThreadParam convertThreadParam = new ConvertFileOpThreadParam();

                convertThreadParam.isDPMDownload = isDPMDownload;
                convertThreadParam.FileSpecs = arrFileSpecs;
                convertThreadParam.WebDriveSynchronizationMode = webDriveSyncMode;

                NameValueCollection result;

                if (bShowWarning)
                {
                    // At most one warning per call. The loop stops at the first DS2 source whose
                    // target is DSS-tagged and not quality play.
                    foreach (string sFileSpec in arrFileSpecs)
                    {
                        if (Path.GetExtension(sFileSpec).ToLower() == ".ds2" &&
                            targetAudioFormat.wFormatTag == DSS_WAVE_FORMAT_TAG &&
                            !SupportedAudioFormats.isQualityPlay(targetAudioFormat))
                        {
                            // User selected a DS2 for conversion into DSS
                            FormManager.MsgBox(WLStrings.MESSAGE_DS2_TO_DSS_CONVERSION_WARNING,
                                WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                        }
                    }
                }

                using (FrmProgressWindow progressWindow = new FrmProgressWindow())
                {
                    progressWindow.Text = WLStrings.PROGRESS_TITLE_CONVERTING;
                    progressWindow.CancelButtonEnabled = enableCancel;
                    convertThreadParam.CallbackObject = progressWindow;

                    // Set target as Standard play only in case of quality play mode and that DSS pro mode is on.
                    if (!ignoreDssProModeCheckForConversion && UserSettController.QuickAccess.Dict_ModeDSS && SupportedAudioFormats.isQualityPlay(targetAudioFormat))
                    {
                        convertThreadParam.ActualTargetWaveFormat = SupportedAudioFormats.STANDARDPLAY.WaveFormatEx;
                    }
                    else
                    {
                        convertThreadParam.ActualTargetWaveFormat = targetAudioFormat;
                    }
                    // Started before ShowDialog so that the thread can report to the window.
                    // ShowDialog returns once the window closes, and by then FilesInOperation
                    // holds the batch results.
                    createConversionThread().Start(convertThreadParam);

                    progressWindow.ShowDialog(WorklistMainClass.I.MainForm);
                }

                result = null;
                if (convertThreadParam.FilesInOperation != null)
                {
                    // Copied into a new collection. The result is null when the batch never set
                    // FilesInOperation.
                    result = new NameValueCollection(convertThreadParam.FilesInOperation);
                }
                convertThreadParam = null;

                return result;
            }
            else
            {
                MessageBox.Show("Converting dictations in main thread is not implemented!");
                return null;
            }
        }
        #endregion /* Dictation conversion */

        /// <summary>
        /// Creates, without starting, the thread for one batch. It is a background thread so that
        /// it does not keep the process alive, runs below normal priority, uses STA so that it can
        /// show Windows Forms dialogs, and takes the caller's cultures so that resource strings and
        /// formats match the UI. The start time in the name tells concurrent conversion threads
        /// apart.
        /// </summary>
        private static Thread createConversionThread()
        {
            Thread convertThread = new Thread(new ParameterizedThreadStart(ConvertDictationsInThreadPool))
            {
                IsBackground = true
            };
            convertThread.Name = @"CONVERSION " + DateTime.Now.ToString(@"yyyyMMdd HH:mm:ss.fffff");
            convertThread.Priority = ThreadPriority.BelowNormal;
            convertThread.SetApartmentState(ApartmentState.STA);
            convertThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            convertThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            return convertThread;
        }

        /// <summary>
        /// Thread entry point. It rejects a missing or wrong parameter, then waits on
        /// m_lowPriorityConversionAllowed before running the batch, so a batch started while
        /// another is running waits for that one to finish.
        /// </summary>
        private static void ConvertDictationsInThreadPool(object threadParam)
        {
            ConvertFileOpThreadParam threadParamConverted = threadParam as ConvertFileOpThreadParam;

            if (!(threadParam is ConvertFileOpThreadParam))
                throw new ExArgument("ConvertDictationsInThreadPool: Thread parameter can not be null!");

            m_lowPriorityConversionAllowed.WaitOne();
            innerConvertDictations(threadParamConverted);
        }


        /// <summary>
        /// Shows the dialog for choosing the target format of converted dictations.
        /// </summary>
        internal static DialogResult showChooseTargetConvertFormatDialog()
        {
            // Opens the format chooser preset to the current target, with DSS unavailable. Only OK
            // stores the selection, which the convertDictations overloads without a format
            // parameter then use.
            using (FrmChooseAudFormatBase frmChooseAudFormat = new FrmChooseAudFormatBase())
            {
                frmChooseAudFormat.Text = WLStrings.FORM_TITLE_CHOOSE_CONVERT_TARGET_FORMAT;
                frmChooseAudFormat.ConversionMode = true;

                frmChooseAudFormat.setSelectedAudioFormat(ConvertTargetWaveFormat);
                frmChooseAudFormat.DSSEnabled = false;

                DialogResult dlgRes = frmChooseAudFormat.ShowDialog(WorklistMainClass.I.MainForm);
                if (DialogResult.OK == dlgRes)
                {
                    m_ConvertTargetWaveFormat = frmChooseAudFormat.SelectedWaveFormat;
                }
                return dlgRes;
            }
        }
    }
}
