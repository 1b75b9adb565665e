using System;
using System.IO;
using System.Linq;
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

        /// <summary>The folder of the profile in use (it may not be opened yet), else of the user Dragon has open.</summary>
        private static string CurrentProfileFolder
        {
            get
            {
                DragonProfile used = OnlineRecognizerModel.I.UsedDragonProfile;
                string folder = used != null ? ProfileFolder(used.RoamingFolderPath, used.UserName) : OnlineRecognizerModel.I.Engine?.UserFolder;
                if (folder == null)
                    throw new InvalidOperationException("No Dragon user is open.");
                return folder;
            }
        }

        /// <summary>The folder of the user in the roaming folder, else in Dragon's users folder.</summary>
        internal static string ProfileFolder(string userPath, string user)
        {
            return Path.Combine(string.IsNullOrEmpty(userPath) ? global::Dragon.Engine.DragonEnvironment.GetInstalled().Last().UsersFolder : userPath, user);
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

        /// <summary>Marks the profile (in the roaming folder, else Dragon's users folder) trained for the dictation source, when
        /// Dragon has it trained.</summary>
        public void UpdateIsTrained(string userPath, string user, int dictationSource)
        {
            if (!OnlineRecognizerModel.I.Engine.IsTrained)
                return;
            string marks = TrainedMarksFile(userPath, user);
            if (!File.Exists(marks) || !File.ReadAllLines(marks).Contains(dictationSource.ToString()))
                File.AppendAllText(marks, dictationSource + Environment.NewLine);
        }

        internal static string TrainedMarksFile(string userPath, string user)
        {
            return Path.Combine(ProfileFolder(userPath, user), "SpeechExec.trained");
        }

        /// <summary>The adaptation ended: the backup stays as a plain backup.</summary>
        public void DeleteAdaptationPlaceholderFileFromCurrentProfileBackup()
        {
            File.Delete(Path.Combine(CurrentProfileFolder + BACKUP_SUFFIX, ADAPTATION_PLACEHOLDER));
        }
    }
}
