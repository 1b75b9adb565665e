/*
 * Routes upload queue feedback into an upload queue panel instead of message boxes. The panel
 * passes through the base class as the progress form and is read back by a cast. The reset and
 * clear methods log their entry and then forward to that panel. Web drive errors become conflict
 * info on the panel, and general web drive messages are dropped.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using static Zentevik.GALNENIA.SpeechExec.Worklist.Controllers.DictContWrapper;
using Zentevik.GALNENIA.SpeechExec.DPM;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Panels.UploadQueue;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;
using System.Diagnostics;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Dictation;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views
{
    public class UploadQueueView : WebDriveViewBase
    {
        /// <summary>
        /// Casts the base class's progress form back to the panel type that the constructor
        /// accepts.
        /// </summary>
        private UploadQueuePanel ProgressForm => _progressForm as UploadQueuePanel;

        public UploadQueueView(UploadQueuePanel progressForm) :
            base(progressForm)
        {
            Trace.LogEnter(nameof(UploadQueueView), nameof(UploadQueueView));
        }

        public void ResetIsAborting()
        {
            Trace.LogEnter(nameof(UploadQueueView), nameof(ResetIsAborting));
            ProgressForm.ResetIsAborting();
        }

        public void ClearConflictInfo()
        {
            Trace.LogEnter(nameof(UploadQueueView), nameof(ClearConflictInfo));
            ProgressForm.ClearConflictInfo();
        }

        public void ClearCurrentUploadInfo()
        {
            Trace.LogEnter(nameof(UploadQueueView), nameof(ClearCurrentUploadInfo));
            // Clears the dictation file spec to an empty string before resetting the panel's
            // additional information value.
            SetDictationFileSpec(string.Empty);
            ProgressForm.ResetAdditionalInformationValue();
        }

        protected override void DisplayWebDriveExceptionError(string errorMessage)
        {
            // Passes null as the button text. The upload queue variant below passes its button
            // text through.
            ProgressForm.SetConflictInfo(errorMessage, null);
        }

        protected override void DisplayWebDriveExceptionErrorForUploadQueue(string errorMessage, string buttonText)
        {
            ProgressForm.SetConflictInfo(errorMessage, buttonText);
        }

        /// <summary>
        /// The empty body discards these messages, so no dialog appears while the queue is
        /// processed.
        /// </summary>
        protected override void DisplayWebDriveMessage(string message, 
                                                       string title, 
                                                       System.Windows.Forms.MessageBoxButtons buttons,
                                                       System.Windows.Forms.MessageBoxIcon icon)
        {
        }
    }
}
