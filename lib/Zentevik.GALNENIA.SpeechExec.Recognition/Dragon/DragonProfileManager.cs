using System;
using System.IO;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Recognition.Models;
using Zentevik.GALNENIA.SpeechExec.Recognition.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>
    /// The backup of the opened Dragon profile (its folder) taken before the profile is adapted. The backup holds a
    /// placeholder file while the adaptation runs; a backup that still holds it belongs to an adaptation that did not end,
    /// and restoring puts it back in place of the profile.
    /// </summary>
    public class DragonProfileManager
    {
        private const string BACKUP_SUFFIX = ".backup";
        private const string ADAPTATION_PLACEHOLDER = "adaptation.placeholder";

        private static string CurrentProfileFolder
        {
            get
            {
                string folder = OnlineRecognizerModel.I.Engine?.UserFolder;
                if (folder == null)
                    throw new InvalidOperationException("No Dragon user is open.");
                return folder;
            }
        }

        public void BackupCurrentProfile()
        {
            string profile = CurrentProfileFolder;
            try
            {
                string backup = profile + BACKUP_SUFFIX;
                if (Directory.Exists(backup))
                    Directory.Delete(backup, true);
                DirectoryHelper.copyDirectoryContent(profile, backup);
                File.WriteAllText(Path.Combine(backup, ADAPTATION_PLACEHOLDER), DateTime.Now.ToString("o"));
            }
            catch (IOException ex)
            {
                throw new ProfileBackupException(ex.Message, RecognitionErrorStrings.PROFILE_BACKUP_FAILED, ex);
            }
        }

        /// <summary>Puts back the backup of an adaptation that did not end; does nothing otherwise.</summary>
        public void RestoreCurrentProfile()
        {
            string profile = CurrentProfileFolder;
            string backup = profile + BACKUP_SUFFIX;
            string placeholder = Path.Combine(backup, ADAPTATION_PLACEHOLDER);
            if (!File.Exists(placeholder))
                return;
            try
            {
                File.Delete(placeholder);
                Directory.Delete(profile, true);
                DirectoryHelper.copyDirectoryContent(backup, profile);
            }
            catch (IOException ex)
            {
                throw new ProfileRestoreException(ex.Message, RecognitionErrorStrings.PROFILE_RESTORE_FAILED, !Directory.Exists(profile), ex);
            }
        }

        /// <summary>The adaptation ended: the backup stays as a plain backup.</summary>
        public void DeleteAdaptationPlaceholderFileFromCurrentProfileBackup()
        {
            File.Delete(Path.Combine(CurrentProfileFolder + BACKUP_SUFFIX, ADAPTATION_PLACEHOLDER));
        }
    }
}
