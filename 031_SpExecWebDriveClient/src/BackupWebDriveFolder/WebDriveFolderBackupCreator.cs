/*
 * Backs up a SpeechDrive folder's local copy into a separate folder. The target is checked first,
 * then the client tries to go online, and each XML file the view lists is mapped to its audio
 * file; while online, files that are still missing are fetched before copying. A dictation's XML,
 * audio, special-instruction and main-document files are copied to the same path relative to the
 * source folder, so subfolders reappear under the target. The injected view supplies the file
 * list, the dictation properties and the abort flag, shows progress, and receives any exception.
 */
using System;
using System.IO;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.Properties;

namespace SpExec.WebDrive.Client.BackupWebDriveFolder
{
    /// <summary>
    /// Copies the dictations of a SpeechDrive folder's local copy (with their audio, special instruction and attached
    /// document, subfolders kept) into an empty, writeable target folder outside the SpeechDrive storage. When online,
    /// files that were not downloaded yet are fetched first.
    /// </summary>
    public class WebDriveFolderBackupCreator
    {
        /// <summary>
        /// The view used by every step of a backup for progress text, the abort flag, file lookups
        /// and exception handling.
        /// </summary>
        private readonly IRefreshFolderView _refreshFolderView;

        public WebDriveFolderBackupCreator(IRefreshFolderView refreshFolderView)
        {
            Trace.LogEnter(nameof(WebDriveFolderBackupCreator), nameof(WebDriveFolderBackupCreator));
            _refreshFolderView = refreshFolderView;
        }

        /// <summary>
        /// The relative part of each copied file is found by cutting localFolderPath.Length
        /// characters off its path, so every file must lie under localFolderPath with the same
        /// spelling. WasBackupSuccessful stays false after a failed target check, an exception or
        /// an abort, and the count then holds the dictations copied so far.
        /// </summary>
        public BackupWebDriveFolderResult CreateWebDriveFolderBackup(string localFolderPath, string targetFolderPath)
        {
            Trace.LogEnter(nameof(WebDriveFolderBackupCreator), nameof(CreateWebDriveFolderBackup), "{0}, {1}", localFolderPath, targetFolderPath);

            var result = new BackupWebDriveFolderResult();
            try
            {
                var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>();
                // Runs before any connection attempt, so an unsuitable target throws and the catch
                // hands that exception to the view without going online.
                CheckTargetFolder(targetFolderPath, webDriveUtility);

                _refreshFolderView.UpdateProgressText(Resources.ConnectingToWebDrive);
                ObjectFactory.GetInstance<MainController>(true).TryGoOnline(_refreshFolderView);
                // Read once after the attempt to go online; the whole loop then uses this one
                // value.
                bool isOffline = ObjectFactory.GetInstance<ConnectionManager>(false).IsOffline;

                // A null list is treated as an empty folder, so the backup succeeds with zero
                // dictations.
                foreach (string xmlFile in _refreshFolderView.GetXmlFilesInFolder(localFolderPath) ?? new string[0])
                {
                    // Checked once per dictation; files already copied stay in the target, and no
                    // success is reported.
                    if (_refreshFolderView.IsProgressAborted)
                    {
                        return result;
                    }
                    string xmlFilePath = xmlFile;
                    string dictationFilePath = webDriveUtility.GetAudioFileNameForDictation(xmlFilePath);
                    _refreshFolderView.UpdateProgressText(string.Format(Resources.DownloadingFile, Path.GetFileName(dictationFilePath)));
                    if (!isOffline)
                    {
                        // A null or empty result skips the dictation without counting it;
                        // otherwise the returned audio path may differ from the expected one, so
                        // the XML path is derived again from it.
                        string obtained = webDriveUtility.ObtainMissingDictationFiles(dictationFilePath, _refreshFolderView, false);
                        if (string.IsNullOrEmpty(obtained))
                        {
                            continue;
                        }
                        dictationFilePath = obtained;
                        xmlFilePath = webDriveUtility.GetXMLFileNameForDictation(obtained);
                    }

                    string folder = Path.GetDirectoryName(dictationFilePath);
                    IDictationProperty dictProp = _refreshFolderView.GetDictationPropertyObjectWithoutCaching(dictationFilePath);
                    // Empty names are dropped, relative names are resolved against the audio
                    // file's folder, files not on disk are dropped, and paths equal when case is
                    // ignored are copied once; a null dictProp leaves only the XML and audio
                    // files.
                    var files = new[] { xmlFilePath, dictationFilePath, dictProp?.SpecialInstructionFileName, dictProp?.MainDocumentFileName }
                        .Where(f => !string.IsNullOrEmpty(f))
                        .Select(f => Path.IsPathRooted(f) ? f : Path.Combine(folder, f))
                        .Where(File.Exists)
                        .Distinct(StringComparer.OrdinalIgnoreCase);
                    foreach (string file in files)
                    {
                        // Example: source C:\Drive\F and file C:\Drive\F\Sub\a.xml leave
                        // "\Sub\a.xml", which is trimmed to "Sub\a.xml" and gives T\Sub\a.xml;
                        // without the trim, Path.Combine would return the rooted second part and
                        // ignore the target.
                        string target = Path.Combine(targetFolderPath, file.Substring(localFolderPath.Length).TrimStart('\\', '/'));
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        File.Copy(file, target, true);
                    }
                    // A dictation is counted only after all of its files were copied.
                    result.NumberOfBackedUpDictations++;
                }
                result.WasBackupSuccessful = true;
            }
            catch (Exception ex)
            {
                _refreshFolderView.HandleExceptions(ex);
            }
            return result;
        }

        /// <summary>
        /// The tests run in order (exists, outside SpeechDrive storage, empty, writeable), and the
        /// first one that fails decides the error, which is thrown.
        /// </summary>
        private static void CheckTargetFolder(string targetFolderPath, WebDriveUtility webDriveUtility)
        {
            BackupTargetFolderError? error = null;
            if (!Directory.Exists(targetFolderPath))
                error = BackupTargetFolderError.FolderDoesNotExists;
            else if (webDriveUtility.IsWebDrivePath(targetFolderPath))
                error = BackupTargetFolderError.FolderIsWebDriveBackStorage;
            else if (Directory.EnumerateFileSystemEntries(targetFolderPath).Any())
                error = BackupTargetFolderError.FolderIsNotEmpty;
            else
            {
                // A file with a random name is written and deleted again to test both rights; only
                // IO and access errors mean not writeable, and other exceptions propagate.
                string probe = Path.Combine(targetFolderPath, Guid.NewGuid().ToString("N") + ".tmp");
                try
                {
                    File.WriteAllBytes(probe, new byte[0]);
                    File.Delete(probe);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    error = BackupTargetFolderError.FolderIsNotWriteable;
                }
            }
            if (error.HasValue)
            {
                // The message joins the enum name and the path, for example "FolderIsNotEmpty:
                // D:\Backup", and the error value is also set on the exception for callers to
                // test.
                throw new BackupTargetFolderNotSuitableException(error.Value + ": " + targetFolderPath) { BackupTargetFolderError = error.Value };
            }
        }
    }
}
