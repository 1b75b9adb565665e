/*
 * Runs speech recognition over a set of dictation files through a lazily created single instance.
 * doSR lets the user pick an available engine and passes the file names through a chain of
 * filters, where each stage's AvailableFiles become the next stage's input. It then shows the
 * excluded files with a reason for each stage and hands the remaining files to the chosen engine.
 * Engines are created once and kept. Their Conversion event converts audio into temporary files
 * that are recorded in m_collTmpFiles, and RecognitionDone or deinitialize deletes those files.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    using System;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using Zentevik.GALNENIA.SpeechExec.Common;
    using Zentevik.GALNENIA.SpeechExec.Common.Constants;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;
    using Zentevik.GALNENIA.SpeechExec.DictController;
    using Zentevik.GALNENIA.SpeechExec.Dictation;
    using Zentevik.GALNENIA.SpeechExec.SR;
    using Zentevik.GALNENIA.SpeechExec.SR.DragonPlugIn;
    using Zentevik.GALNENIA.SpeechExec.SR.SMPlugIn;
    using Zentevik.GALNENIA.SpeechExec.Shared;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Forms.SR;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

    // singleton class
    internal sealed class SRController
    {
        /* Speech Recognition */
        #region Private fields
        private static SRController m_I = null;
        /// <summary>
        /// Created on demand by createRecognizerEngines and kept for later runs; it stays null
        /// until SM recognition is first selected.
        /// </summary>
        private SMRecognizer m_smRec = null;
        private DragonRecognizer m_dragonRec = null;
        /// <summary>
        /// Paths of temporary converted files that still have to be deleted. The Conversion handler
        /// adds to it and deleteUnusedTmpFiles removes from it, both while holding its SyncRoot.
        /// </summary>
        private StringCollection m_collTmpFiles = new StringCollection();
        private bool m_dragonExternalRecognizing = false;
        /// <summary>
        /// Holds the engine choice from the last doSR call. It is first set from availability and
        /// then overwritten with the user's selection.
        /// </summary>
        private bool _isDragonRecognizer;

        #endregion

        #region Private constructor / destructor
        private SRController()
        {
            Trace.LogEnter("SRController", "SRController");
        }
        private static void initialize()
        {
            m_I = new SRController();
        }

        internal static void deinitialize()
        {
            Trace.LogEnter("SRController", "deinitialize");
            if (m_I != null)
            {
                m_I.deinitializeInstance();
                m_I = null;
            }
        }
        #endregion

        #region Internal methods

        internal void InitializeOfflineQueue()
        {
            Trace.LogEnter("SRController", "InitializeOfflineQueue");
        }

        private void deinitializeInstance()
        {
            Trace.LogEnter("SRController", "deinitializeInstance");
            deleteUnusedTmpFiles();
        }
        #endregion

        #region Internal properties
        internal static SRController I
        {
            get
            {
                // Creates the instance on first access; after deinitialize it is created again in
                // the same way.
                if (m_I == null)
                    initialize();
                return m_I;
            }
        }
        internal bool IsAnySREnabled
        {
            get
            {
                return SMRecognizer.IsAvailable() || DragonRecognizer.IsAvailable();
            }
        }
        internal bool DragonExternalRecognizing
        {
            get
            {
                return m_dragonExternalRecognizing;
            }
        }

        #endregion

        #region Private methods (conversion, recognition)

        internal void doSR(string[] arrDictationFiles)
        {
            // Returns without showing any dialog when neither engine is available. Exceptions from
            // the filters, the dialogs or Recognize are logged and reported with a restart message
            // instead of being propagated.
            Trace.LogEnter("SRController", "doSR");

            _isDragonRecognizer = DragonRecognizer.IsAvailable();
            bool bIsSM = SMRecognizer.IsAvailable();
            if (!(_isDragonRecognizer || bIsSM))
            {
                return;
            }
            using (FrmChooseSREngine frm = new FrmChooseSREngine())
            {
                frm.SMEnabled = bIsSM;
                frm.DragonEnabled = _isDragonRecognizer;
                // Cancelling the engine choice ends the run before any file is checked.
                if (DialogResult.Cancel == frm.ShowDialog(FormManager.I.TopMostForm))
                {
                    return;
                }
                _isDragonRecognizer = frm.DragonSelected;
                bIsSM = frm.SMSelected;
            } // using

            try
            {
                SRFileLists srFiles = new SRFileLists();

                // For example, with files a, b and c where b is missing, excludeUnavailableFiles
                // moves b to its ExcludedFiles, and only a and c reach the encryption and audio
                // checks.
                srFiles.AvailableFiles.AddRange(arrDictationFiles);
                SRFileLists excludedFileTypes = excludeNotAllowedFileTypes(srFiles.AvailableFiles);
                SRFileLists excludedUnavailable = excludeUnavailableFiles(excludedFileTypes.AvailableFiles);
                SRFileLists excludedEncrypted = excludeEncryptedFiles(excludedUnavailable.AvailableFiles);
                SRFileLists excludedAudioFormats = checkAudioFormats(excludedEncrypted.AvailableFiles);

                // The dialog appears only if at least one stage excluded something, and it lists
                // the files that survived the last stage as available.
                if ((excludedFileTypes.ExcludedFiles.Count != 0) || (excludedAudioFormats.ExcludedFiles.Count != 0) || (excludedUnavailable.ExcludedFiles.Count != 0) || (excludedEncrypted.ExcludedFiles.Count != 0))
                {
                    using (FrmSRAvailExcludedDictList frmExcl = new FrmSRAvailExcludedDictList())
                    {
                        frmExcl.addExcludedFiles(excludedFileTypes.ExcludedFiles, WLStrings.SR_EXCL_REASON_SR_NOT_SUPPORTED_FOR_FORMAT);
                        frmExcl.addExcludedFiles(excludedUnavailable.ExcludedFiles, WLStrings.SR_EXCL_REASON_UNAVAILABLE_FILE);
                        frmExcl.addExcludedFiles(excludedAudioFormats.ExcludedFiles, WLStrings.SR_EXCL_REASON_UNSUPPORTED_AUDIO_FORMAT);
                        frmExcl.addExcludedFiles(excludedEncrypted.ExcludedFiles, WLStrings.SR_EXCL_REASON_ENCRYPTED_FILE);

                        frmExcl.addAvailableFiles(excludedAudioFormats.AvailableFiles);
                        if (DialogResult.Cancel == frmExcl.ShowDialog(FormManager.I.TopMostForm))
                        {
                            return;
                        }
                    }
                }
                // Also covers the case where the user confirmed the dialog but no file was left.
                if (excludedAudioFormats.AvailableFiles.Count == 0)
                {
                    return;
                }
                try
                {
                    // A creation failure shows its own message and ends the run, so the outer
                    // generic message is not shown for it.
                    createRecognizerEngines(_isDragonRecognizer, bIsSM);
                }
                catch (System.Exception e)
                {
                    Trace.Log("createRecognizerEngines: unable to create recognizer\n" + e.ToString());
                    FormManager.MsgBox(WLStrings.MESSAGE_SR_ERROR_CANT_CREATE_RECOGNIZER_ENGINES, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Dragon wins if both flags are true; eng is null only when neither engine was
                // selected.
                IRecognizerEngine eng = (_isDragonRecognizer) ? (IRecognizerEngine)m_dragonRec : ((bIsSM) ? (IRecognizerEngine)m_smRec : null);

                if (eng == null)
                {
                    Trace.LogError("Invalid recognizer!");
                    return;
                }
                string[] arrRecFiles = new string[excludedAudioFormats.AvailableFiles.Count];
                excludedAudioFormats.AvailableFiles.CopyTo(arrRecFiles, 0);
                // Recognition runs with the active author profile name taken from the user
                // settings.
                eng.Recognize(UserSettController.QuickAccess.Rules_ActiveAuthorProfileName, arrRecFiles);
            }
            catch (System.Exception ex)
            {
                Trace.LogError(ex);
                MessageBox.Show(FormManager.I.TopMostForm, WLStrings.DRAGON_CALL_RESTART_SE, SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void createRecognizerEngines(bool bCreateDragon, bool bCreateSM)
        {
            // Returns early only when both engines already exist. Otherwise each requested engine
            // is built once and gets its handlers attached once, so repeated runs reuse it without
            // doubling the subscriptions.
            Trace.LogEnter("SRController", "createRecognizerEngines", "{0}, {1}", bCreateDragon, bCreateSM);
            if (m_dragonRec != null && m_smRec != null)
            {
                return;
            }
            // The main worklist window handle is passed to each engine as its parent.
            int iParentHandle = FormManager.I.WLMain.Handle.ToInt32();

            if (bCreateDragon && m_dragonRec == null)
            {
                m_dragonRec = new DragonRecognizer(iParentHandle);
                attachRecognizerEventHandlers(m_dragonRec);
            }
            if (bCreateSM && m_smRec == null)
            {
                m_smRec = new SMRecognizer(iParentHandle);
                attachRecognizerEventHandlers(m_smRec);
            }
        }

        // attach log & event handlers to be able to catch events in the program
        private void attachRecognizerEventHandlers(IRecognizerEngine rec)
        {
            Trace.LogEnter("SRController", "attachRecognizerEventHandlers");
            // The engines report conversion requests and the end of recognition through these two
            // events.
            rec.Conversion += new Conversion_EventHandler(onRecognizerConversion);
            rec.RecognitionDone += new RecognitionDone_EventHandler(onRecognizerRecognitionDone);
        }

        // convert incompatible formats to temporary files
        private void onRecognizerConversion(ref ConversionEventArg a_oEventArg)
        {
            // Works through the conversion list entry by entry. An entry whose audio info can't be
            // read is skipped and gets no converted name.
            Trace.LogEnter("SRController", "onRecognizerConversion");
            IRecognizerEngine r = a_oEventArg.RecognizerEngine;
            IDictationFileAudioInformation af = null;

            for (int i = 0; i < a_oEventArg.m_oConversionDataList.Length; i++)
            {
                SConversionStruct a = a_oEventArg.m_oConversionDataList[i];

                af = null;
                af = DictContWrapper.getDictationAudioInfoObject(a.m_sSourceFileName);
                if (af == null)
                {
                    Trace.LogError("onRecognizerConversion: couldn't get audio info object for " + a.m_sSourceFileName);
                    continue;
                }
                // Only the format tag and the sample rate are filled in, and the engine's
                // GetAcceptedFormat returns the format it wants the file saved in.
                WAVEFORMATEX wfExisting = WAVEFORMATEX.Empty;
                wfExisting.wFormatTag = af.FormatTag;
                wfExisting.nSamplesPerSec = af.SamplesPerSec;
                WAVEFORMATEX wfBeSaved;
                r.GetAcceptedFormat(wfExisting, out wfBeSaved, ref a);
                // When the engine accepts the existing format, the source file itself is used and
                // no temporary file is created.
                if (wfExisting == wfBeSaved)
                {
                    a_oEventArg.m_oConversionDataList[i].m_sConvertedFileName = a.m_sSourceFileName;
                    continue;
                }
                ConvertToTempResult cttr = ConvertHelper.convertToTemp(a.m_sSourceFileName, wfBeSaved);
                // A user cancel flags the whole event as cancelled and leaves the remaining
                // entries untouched.
                if (cttr.UserCancelled)
                {
                    a_oEventArg.Cancel = true;
                    return;
                }
                // An empty FileSpec means the conversion failed, so the entry gets no converted
                // name and no temporary file is recorded.
                if (cttr.FileSpec != "") // otherwise there was an error
                {
                    lock (m_collTmpFiles.SyncRoot)
                    {
                        // Recorded so that deleteUnusedTmpFiles can remove the file after
                        // recognition.
                        m_collTmpFiles.Add(cttr.FileSpec);
                    }
                    a_oEventArg.m_oConversionDataList[i].m_sConvertedFileName = cttr.FileSpec;
                }
            }
        }

        // called when all Recognition ends (for every file)
        private void onRecognizerRecognitionDone(RecognitionDoneEventArg a_oEventArg)
        {
            Trace.LogEnter("SRController", "onRecognizerRecognitionDone");
            // Runs once recognition has ended and releases the temporary files converted for it.
            deleteUnusedTmpFiles();
        }

        // deletes tmp files
        private void deleteUnusedTmpFiles()
        {
            Trace.LogEnter("SRController", "deleteUnusedTmpFiles");
            // Called after recognition and on deinitialize. Any failure, including one while
            // taking the lock, is swallowed, so cleanup never throws to its caller.
            try
            {
                lock (m_collTmpFiles.SyncRoot)
                {
                    if (m_collTmpFiles == null || m_collTmpFiles.Count == 0)
                    {
                        return;
                    }
                    // Iterates over a copy so that removing entries from m_collTmpFiles inside the
                    // loop doesn't disturb the enumeration.
                    StringCollection collToDelete = new StringCollection();
                    string[] arrTmpFiles = new string[m_collTmpFiles.Count];
                    m_collTmpFiles.CopyTo(arrTmpFiles, 0);
                    collToDelete.AddRange(arrTmpFiles);
                    foreach (string sFileToDelete in collToDelete)
                    {
                        try
                        {
                            DictContWrapper.deleteDictation(sFileToDelete);
                            // A file is dropped from the list only after its delete succeeded, so
                            // a failed delete leaves it listed for the next cleanup.
                            m_collTmpFiles.Remove(sFileToDelete);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        // filters dictations wit unusable acoustic format
        private SRFileLists checkAudioFormats(StringCollection collFiles)
        {
            Trace.LogEnter("SRController", "checkAudioFormats");
            SRFileLists oReturns = new SRFileLists();

            // Each file goes to exactly one of the two lists, and the original order is kept.
            foreach (string sFileName in collFiles)
            {
                if (isAudioFormatValidForSR(sFileName))
                {
                    oReturns.AvailableFiles.Add(sFileName);
                }
                else
                {
                    oReturns.ExcludedFiles.Add(sFileName);
                }
            }
            return oReturns;
        }

        // checks format and returns false for formats ,not recognizable with SM
        private bool isAudioFormatValidForSR(string sFileName)
        {
            Trace.LogEnter("SRController", "isAudioFormatValidForSR", "{0}", sFileName);
            IDictationFileAudioInformation oAF = DictContWrapper.getDictationAudioInfoObject(sFileName);
            if (oAF == null)
            {
                return false;
            }
            // For example, a file at 8000 samples per second is excluded, while one at 11025 or
            // 16000 passes. Files whose audio info can't be read are excluded as well.
            if (oAF.SamplesPerSec < 11000)
            {
                return false;
            }
            return true;
        }

        // filters out dictations with not allowed file extensions and non xml speechexec dictations
        private SRFileLists excludeNotAllowedFileTypes(StringCollection collDictationFiles)
        {
            Trace.LogEnter("SRController", "excludeNotAllowedFileTypes");
            SRFileLists oReturns = new SRFileLists();
            // Returns the input collection itself as AvailableFiles with an empty ExcludedFiles
            // list, so every file passes this stage.
            oReturns.AvailableFiles = collDictationFiles;
            return oReturns;
        }

        private SRFileLists excludeEncryptedFiles(StringCollection collDictationFiles)
        {
            Trace.LogEnter("SRController", "excludeEncryptedFiles");
            Trace.Log("start excludeEncryptedFiles for SR.");
            SRFileLists oReturns = new SRFileLists();
            foreach (string sFileName in collDictationFiles)
            {
                // Rechecks existence and readable properties. A file failing either check lands in
                // this stage's excluded list and is reported with the encryption reason.
                if (DirectoryHelper.CommonFastFileExists(sFileName) == false)
                {
                    oReturns.ExcludedFiles.Add(sFileName);
                    continue;
                }
                IDictationProperty oProperty = DictContWrapper.getDictationPropertyObject(sFileName);
                if (oProperty == null)
                {
                    oReturns.ExcludedFiles.Add(sFileName);
                    continue;
                }
                // An encrypted dictation is excluded even though it exists and its properties can
                // be read.
                if (oProperty.Encrypted)
                {
                    Trace.Log("Encrypted file, not suitable for SR:" + sFileName);
                    oReturns.ExcludedFiles.Add(sFileName);
                    continue;
                }
                if (sFileName == "")
                {
                    continue;
                }
                oReturns.AvailableFiles.Add(sFileName);
            }
            Trace.Log("end excludeEncryptedFiles for SR.");
            return oReturns;
        }

        // removes non existing XML(they can become invalid if worklist is frozen for a long time) and deleted dictation files from the collection
        private SRFileLists excludeUnavailableFiles(StringCollection collDictationFiles)
        {
            Trace.LogEnter("SRController", "excludeUnavailableFiles");
            Trace.Log("start excludeUnavailableFiles for SR.");
            SRFileLists oReturns = new SRFileLists();
            foreach (string sFileName in collDictationFiles)
            {
                // A missing file, or one whose dictation properties can't be read, is excluded and
                // reported with the unavailable-file reason.
                if (DirectoryHelper.CommonFastFileExists(sFileName) == false)
                {
                    Trace.Log("SR check: " + sFileName + "is unavailable for SR");
                    oReturns.ExcludedFiles.Add(sFileName);
                    continue;
                }

                IDictationProperty oProperty = DictContWrapper.getDictationPropertyObject(sFileName);
                if (oProperty == null)
                {
                    Trace.Log("SR check: can't get dict. info for " + sFileName);
                    oReturns.ExcludedFiles.Add(sFileName);
                    continue;
                }

                if (sFileName == "")
                {
                    continue;
                }
                oReturns.AvailableFiles.Add(sFileName);
            }
            Trace.Log("end excludeUnavailableFiles for SR.");
            return oReturns;
        }
        #endregion

        #region Private classes
        internal class SRFileLists
        {
            /// <summary>
            /// Each stage fills these two lists: AvailableFiles feeds the next stage, and
            /// ExcludedFiles goes to the dialog with that stage's reason.
            /// </summary>
            internal StringCollection AvailableFiles = new StringCollection();
            internal StringCollection ExcludedFiles = new StringCollection();
        }
        #endregion
    }
}
