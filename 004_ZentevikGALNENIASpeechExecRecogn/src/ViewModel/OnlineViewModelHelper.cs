using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Models;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources;
using System;
using System.IO;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel
{
    public class OnlineViewModelHelper
    {
        #region public functions

        public OnlineViewModelHelper()
        {
            Trace.LogEnter("OnlineViewModelHelper", "OnlineViewModelHelper");
        }

        #region Check document details.
        /// <summary>
        /// Check whether document is exist.
        /// </summary>
        /// <param name="documentPath">document path.</param>
        /// <returns>true if document exists.</returns>
        public virtual bool IsDocumentExistForOpenDictation(string documentPath)
        {
            Trace.LogEnter("OnlineViewModelHelper", "IsDocumentExistForOpenDictation", "{0}", new object[] { documentPath });
            return File.Exists(documentPath);
        }
        #endregion

        /// <summary>
        /// Saves RTF.
        /// </summary>
        /// <param name="recognitionControl"> Recognition control </param>
        public virtual void SaveOnlyRTFDocument(RecognitionControl recognitionControl)
        {
            Trace.LogEnter("OnlineViewModelHelper", "SaveOnlyRTFDocument");
            recognitionControl.SaveRtf();
        }

        /// <summary>
        /// Shows the VRA dialog.
        /// </summary>
        /// <param name="recognitionControl"> Recognition control </param>
        public virtual void ShowCorrectionDialog(RecognitionControl recognitionControl)
        {
            Trace.LogEnter("OnlineViewModelHelper", "ShowCorrectionDialog");
            OnlineRecognizerModel.I.ShowCorrectionDialog(recognitionControl.FindForm().Handle.ToInt32());
        }

        /// <summary>
        /// Saves Dictation.
        /// </summary>
        /// <param name="recognitionControl"> Recognition control </param>
        /// <param name="isDocumentModified"> is document modified </param>
        /// <param name="isDraModified"> is DRA modified </param>
        public virtual void SaveDictation(RecognitionControl recognitionControl, bool isDocumentModified, bool isDraModified)
        {
            Trace.LogEnter("OnlineViewModelHelper", "SaveDictation", "{0}, {1}", new object[] { isDocumentModified, isDraModified });

            if (isDocumentModified | isDraModified)
            {
                bool isOrigDocumentModified = isDocumentModified;
                bool isOrigDraModified = isDraModified;

                isDocumentModified = false;
                isDraModified = false;

                // Save the old status msg for restore after save is completed.
                string oldStatusMsg = null;

                // Note:- No exception handling done here to try to restore existing text,
                // since any crashed immediately afterwards due to for example failing recording/standby.
                // So no point doing slow operations, just try quick operation to set statusbar.
                // Need to do that since the OnRecognizerController event handler is sometimes called even when rt is closed.
                try
                {
                    oldStatusMsg = recognitionControl.GetStatusbarText();
                    recognitionControl.SetStatusbarText(SRUIStrings.TEXT_SAVING);
                }
                catch
                {
                }

                Exception exception = null;

                // Save Dv data first.
                if (isOrigDraModified)
                {
                    try
                    {
                        OnlineRecognizerModel.I.SaveDictation();
                    }
                    catch(Exception e)
                    {
                        Trace.LogError(e);
                        isDraModified = isOrigDraModified;
                        exception = e;
                    }
                }

                // Save RTF data.
                try
                {
                    if (exception == null)
                    {
                        // Stores RTF text if needed because of doing 10 KD while sound/video attachments exist
                        // (see RecognitionControl.StoreTextIfAutoSaveNeeded for more info).
                        if (recognitionControl != null && recognitionControl.StoreTextIfAutoSaveNeededAtKeyDown)
                        {
                            recognitionControl.StoreTextIfAutoSaveNeededAtKeyDown = false;
                            recognitionControl.StoreText();
                        }

                        recognitionControl.SaveRtf();
                    }
                }
                catch(Exception e)
                {
                    Trace.LogError(e);
                    isDocumentModified = isOrigDocumentModified;

                    // If DV saved ok but RTF not then store RTF to temporary location for extra safety.
                    // Then if crash happens after this save, RecognitionControl.TryReadRecoveryAudioStreamFile() will
                    // notice and read it next SpeechExec startup..
                    if (isDocumentModified && recognitionControl != null)
                        recognitionControl.StoreText(true);

                    exception = e;
                }

                // Restore statusbar text
                try
                {
                    if (recognitionControl.GetStatusbarText() == SRUIStrings.TEXT_SAVING)
                        recognitionControl.SetStatusbarText(oldStatusMsg);
                }
                catch
                {
                }

                // How to return exceptions from this function in this case is a bit tricky
                // since if some saving succeeds and some doesn't then ideally we should then
                // make it work again at next save, even though save "times out".
                // For instance, saving problems with the TEMP dir would then be solved on next save.
                // See SaveTimer_Tick comment.
                // So, do it, ie state that data saved ok by resetting the dirty flags even if it's really the next save that succeeds.
                // Therefore now we just return any exception to calling SaveTimer_Tick for display by broadcasting function.
                // The DA editing will have started anyway (trivial bug that duplicate edits might get broadcasted in such cases).
                if (exception != null)
                {
                    throw exception;
                }
            }
        }
        #endregion
    }
}
