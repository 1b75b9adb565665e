/*
 * Restores a settings folder kept from before an upgrade. A named mutex lets only one instance
 * run. The current settings folder is renamed aside as a backup, the pre-upgrade folder is moved
 * into its place, and the backup is then deleted. If that move fails, the backup is renamed back.
 * Every message goes through ShowMessage, which stays quiet when the first argument is "/s".
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace RestoreSettings
{
    class Program
    {
        /// <summary>
        /// Set only in Main from the first argument and read by ShowMessage.
        /// </summary>
        private static bool _silentMode;

        static void Main(string[] args)
        {
            Mutex mutex = null;
            try
            {
                bool notRunning;
                // The mutex name includes the product version, so instances of different versions
                // do not block each other. When another process already holds it, notRunning is
                // false and Main returns at once.
                mutex = new Mutex(true, "SpeechExec_Restore_Settings_" + Application.ProductVersion, out notRunning);
                if (!notRunning)
                    return;

                // The comparison ignores case, so "/S" also works, but only the first argument is
                // checked.
                if (args.Length > 0 && String.Compare(args[0], "/s", true) == 0)
                    _silentMode = true;

                string settingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zentevik Speech", "SpeechExec");
                // The pre-upgrade folder sits beside the settings folder, named with a "_pre"
                // suffix plus the running product version.
                string preUpgradeSettingsFolder = settingsFolder + "_pre" + Application.ProductVersion;

                if (!Directory.Exists(preUpgradeSettingsFolder))
                {
                    ShowMessage("No restore is needed.", MessageBoxIcon.Asterisk);
                    return;
                }

                string backupSettingsFolder = null;
                if (Directory.Exists(settingsFolder))
                {
                    // Create a back-up of the current settings, just in case
                    backupSettingsFolder = settingsFolder + "_" + Application.ProductVersion;

                    try
                    {
                        // Any exception here is reported as the folder being in use. Nothing has
                        // been moved yet, so returning leaves both folders as they were.
                        Directory.Move(settingsFolder, backupSettingsFolder);
                    }
                    catch
                    {
                        ShowMessage(
                            settingsFolder + " is currently under use. Make sure " +
                            "you have stopped all SpeechExec products including all the services.",
                            MessageBoxIcon.Hand
                            );
                        return;
                    }
                }

                try
                {
                    // The settings path is free here, because it either never existed or was just
                    // moved to the backup name.
                    Directory.Move(preUpgradeSettingsFolder, settingsFolder);
                }
                catch (Exception exception)
                {
                    // Rollback puts the backup back under the settings name. A failure there is
                    // swallowed so that the original error is still reported.
                    if (backupSettingsFolder != null)
                    {
                        try
                        {
                            Directory.Move(backupSettingsFolder, settingsFolder);
                        }
                        catch
                        { }
                    }
                    ShowMessage(
                        "Restore settings failed because of the following error: " + exception.Message,
                        MessageBoxIcon.Hand
                        );
                    return;
                }

                // Removing the backup is best effort after a successful restore, and whatever
                // cannot be deleted stays on disk without an error.
                if (backupSettingsFolder != null && Directory.Exists(backupSettingsFolder))
                {
                    try
                    {
                        DeleteDirectory(backupSettingsFolder);
                    }
                    catch 
                    { }
                }

                ShowMessage("Restore settings finished successfully.", MessageBoxIcon.Asterisk);
            }
            finally
            {
                if(mutex != null)
                {
                    try
                    {
                        // Runs on every return path, including the early one when another instance
                        // holds the mutex.
                        mutex.Close();
                    }
                    catch
                    {}
                }
            }
        }

        /// <summary>
        /// Deletes depth-first: files first, then subfolders recursively, then the folder itself.
        /// Each failure is swallowed so one locked item does not stop the rest, and a folder that
        /// still holds content simply remains.
        /// </summary>
        private static void DeleteDirectory(string directoryPath)
        {
            foreach (string filePath in Directory.GetFiles(directoryPath))
            {
                try
                {
                    DeleteFile(filePath);
                }
                catch
                { }
            }

            foreach (string subDirectoryPath in Directory.GetDirectories(directoryPath))
            {
                try
                {
                    DeleteDirectory(subDirectoryPath);
                }
                catch 
                { }
            }

            try
            {
                Directory.Delete(directoryPath);
            }
            catch
            { }
        }

        private static void DeleteFile(string filePath)
        {
            // Hidden and ReadOnly are cleared before deleting, and the attributes are written back
            // only when at least one of these bits was set.
            bool attributesHasChanged = false;

            var attributes = File.GetAttributes(filePath);
            if ((attributes & FileAttributes.Hidden) != 0)
            {
                attributes &= ~FileAttributes.Hidden;
                attributesHasChanged = true;
            }
            if ((attributes & FileAttributes.ReadOnly) != 0)
            {
                attributes &= ~FileAttributes.ReadOnly;
                attributesHasChanged = true;
            }
            if (attributesHasChanged)
                File.SetAttributes(filePath, attributes);
            File.Delete(filePath);
        }

        private static void ShowMessage(string message, MessageBoxIcon icon)
        {
            // In silent mode every message, errors included, is dropped.
            if (!_silentMode)
                MessageBox.Show(message, "Restore pre-7.1 settings", MessageBoxButtons.OK, icon);
        }
    }
}
