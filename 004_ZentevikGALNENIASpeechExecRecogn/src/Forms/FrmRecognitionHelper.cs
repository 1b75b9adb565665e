using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Recognition;
using Zentevik.GALNENIA.SpeechExec.Recognition.Helpers;
using Zentevik.GALNENIA.SpeechExec.Recognition.Offline;
using Zentevik.GALNENIA.SpeechExec.Recognition.Offline.Adaptation;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Forms
{
    public class FrmRecognitionHelper
    {
        /// <summary>
        /// Constructor for base class
        /// </summary>
        public FrmRecognitionHelper()
        {
            Trace.LogEnter();
        }
        /// <summary>
        /// Updates the progress text to lm adaptation.
        /// </summary>
        /// <param name="vocabularyExtensionProgress">The vocabulary extension progress.</param>
        public virtual void UpdateProgressTextToLMAdaptation(FrmProgress vocabularyExtensionProgress)
        {
            Trace.LogEnter();

            vocabularyExtensionProgress.Text = SRUIStrings.TITLE_LM_ADAPTATION;
            vocabularyExtensionProgress.ProgressText = SRUIStrings.TEXT_LM_ADAPT_PROGRESS;
            vocabularyExtensionProgress.Refresh();
        }

        /// <summary>
        /// Updates the progress text to profile backup.
        /// </summary>
        /// <param name="vocabularyExtensionProgress">The vocabulary extension progress.</param>
        public virtual void UpdateProgressTextToProfileBackup(FrmProgress vocabularyExtensionProgress)
        {
            Trace.LogEnter();
            vocabularyExtensionProgress.Text = SRUIStrings.TITLE_PROFILE_BACKUP_PROGRESS;
            vocabularyExtensionProgress.ProgressText = SRUIStrings.TEXT_PROFILE_BACKUP_PROGRESS;
            vocabularyExtensionProgress.Refresh();
        }

        /// <summary>
        /// Updates the progress text to vocabulary extension.
        /// </summary>
        /// <param name="vocabularyExtensionProgress">The vocabulary extension progress.</param>
        public void UpdateProgressTextToVocabularyExtension(FrmProgress vocabularyExtensionProgress)
        {
            Trace.LogEnter();
            vocabularyExtensionProgress.Text = SRUIStrings.TITLE_VOCABULARY_EXTENSION;
            vocabularyExtensionProgress.ProgressText = SRUIStrings.TEXT_VOCABULARY_EXTENSION_IN_PROGRESS;
            vocabularyExtensionProgress.Refresh();
        }

        /// <summary>
        /// Starts the LM adaptation.
        /// </summary>
        /// <param name="onlineVM">The online VM.</param>
        public virtual void StartLMAdaptation(OnlineViewModel onlineVM)
        {
            Trace.LogEnter();

            bool fail = false;
            try
            {
                // Save the current content in the document in RTF format. This will be used by Dragon Naturally Speaking as a proxy for
                // information about the recent error corrections, for Lexicon and Acoustic Adaptation.
                onlineVM.SaveOnlyRTFDocument();
            }
            catch
            {
                fail = true;
            }

            if (fail)
            {
                _ = System.Windows.Forms.MessageBox.Show(onlineVM.RecognitionControl.ParentForm, SRUIStrings.ERROR_LM_ADAPT_SAVE_DOCUMENT, SRUIStrings.TITLE_LM_ADAPTATION, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            else
            {
                AdaptationManager.I.AdaptLanguageModel(onlineVM.RecognitionControl.DocumentFilePath, SingletonManager.DragonWrapper.UsedDragonProfile);
            }
        }
        /// <summary>
        /// Performs the backup cleanup.
        /// </summary>
        public virtual void PerformBackupCleanup()
        {
            Trace.LogEnter();
            SingletonManager.DragonProfileManager.DeleteAdaptationPlaceholderFileFromCurrentProfileBackup();
        }

        /// <summary>
        /// Performs the backup current profile.
        /// </summary>
        /// <param name="vocabularyExtensionProgress">The vocabulary extension progress.</param>
        internal void PerformBackupCurrentProfile(FrmProgress vocabularyExtensionProgress)
        {
            Trace.LogEnter();

            bool origProgressMarquee = vocabularyExtensionProgress.IsProgressMarquee;
            string origText = vocabularyExtensionProgress.Text;
            try
            {
                UpdateProgressTextToProfileBackup(vocabularyExtensionProgress);
                vocabularyExtensionProgress.IsProgressMarquee = true;

                //Backup current profile
                BackupCurrentProfile();
            }

            finally
            {
                vocabularyExtensionProgress.IsProgressMarquee = origProgressMarquee;
                vocabularyExtensionProgress.Text = origText;
            }
        }
        /// <summary>
        /// Backups the current profile.
        /// </summary>
        public virtual void BackupCurrentProfile()
        {
            Trace.LogEnter();
            SingletonManager.DragonProfileManager.BackupCurrentProfile();
        }
    }
}
