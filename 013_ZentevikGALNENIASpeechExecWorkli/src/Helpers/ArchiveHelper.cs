/*
 * Archives a dictation recording in two steps. First, if the user setting is on, it copies the
 * recording's attached document to an external folder. Then it creates a dated subfolder under the
 * archive folder for the user's role and copies the recording into it, optionally deleting the
 * original. Folder paths come from user settings, or from the web drive settings controller when a
 * web drive target is asked for. Errors while creating the folder or copying the recording are
 * traced, shown to the user and reported as false or an empty string.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;


namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    /// <summary>
    /// A helper class containing the code for dictation archiving.
    /// </summary>
    internal sealed class ArchiveHelper
    {
        /// <summary>
        /// getArchiveFolder joins this prefix with the yyyyMMdd date postfix, so every archive
        /// subfolder is named ARCH_ followed by eight digits.
        /// </summary>
        internal const string ARCHIVE_SUBFOLDER_PREFIX = "ARCH_";

        /// <summary>
        /// All members are static, so the private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private ArchiveHelper() { }

        /// <summary>
        /// Returns true only when the archive folder exists or was created and the copy did not
        /// throw. destinationFilePath is cleared first, so it is empty on every false result.
        /// </summary>
        internal static bool ArchiveDictation(string sDictFileSpec, bool bDeleteOrigFile, string password, out string destinationFilePath)
        {
            Trace.LogEnter("ArchiveHelper", "ArchiveDictation", "{0}, {1}", sDictFileSpec, bDeleteOrigFile);

            // This runs before and outside the try block, so an exception from it reaches the
            // caller instead of producing false. Its returned password is not used here.
            ArchiveDocument(sDictFileSpec, password);

            destinationFilePath = "";
            try
            {
                string sArchiveFolder = createArchiveFolder(DateTime.Now, RoleInfo.UserRole);
                // An empty string means no archive base folder is configured or the folder could
                // not be created; in the second case createArchiveFolder has already shown an
                // error message.
                if (sArchiveFolder == "")
                {
                    return false;
                }

                DictCopyHelper.copyDictations(sArchiveFolder, new string[] { sDictFileSpec }, bDeleteOrigFile, false, WLStrings.PROGRESS_TITLE_ARCHIVING);

                // The destination is derived rather than returned by the copy: a recording named
                // rec.dss archived into folder X gives X\rec.dss.
                destinationFilePath = Path.Combine(sArchiveFolder, Path.GetFileName(sDictFileSpec));
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                ErrorHelper.ShowErrorMessage(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Overload for callers that do not need the archived file's path.
        /// </summary>
        internal static bool ArchiveDictation(string sDictFileSpec, bool bDeleteOrigFile, string password)
        {
            string destinationFilePath;
            return ArchiveDictation(sDictFileSpec, bDeleteOrigFile, password, out destinationFilePath);
        }

        /// <summary>
        /// Copies recording's document to external document folder (if specified)
        /// </summary>
        /// <param name="dictationFilePath">file path of the recording that's being archived</param>
        /// <param name="password">recording's password</param>
        /// <returns>recording's password</returns>
        internal static string ArchiveDocument(string dictationFilePath, string password)
        {
            Trace.LogEnter("ArchiveHelper", "ArchiveDocument", "{0}", dictationFilePath);

            // dictationInfo starts as null, so the null check below always loads the recording's
            // properties.
            IDictationProperty dictationInfo = null;
            // The password passes through unchanged and is returned on every path.
            string newPassword = password;

            // Copy attached document to specified external folder
            if (UserSettController.QuickAccess.WL_Archive_CopyAttachedDocumentToAnExternalFolder)
            {
                // Writability is checked before the recording's properties are read. On failure
                // the user sees an access-denied message and nothing is copied.
                if (!DirectoryHelper.directoryWritable(UserSettController.QuickAccess.WL_Archive_ExternalFolderPath))
                {
                    MessageBox.Show(Zentevik.GALNENIA.SpeechExec.Common.Resources.CommonErrorStrings.ERROR_ACCESS_TO_THE_PATH_DENIED, SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return newPassword;
                }

                if (dictationInfo == null)
                {
                    dictationInfo = DictContWrapper.getDictationPropertyObject(dictationFilePath);
                }

                string documentFileName = dictationInfo.MainDocumentFileName;

                // A null main document name means the recording has no attached document, so there
                // is nothing to copy.
                if (documentFileName == null)
                {
                    // finish if no document file
                    return newPassword;
                }

                // The document is looked up next to the recording, in the recording's own folder.
                string documentFileFullPath = Path.Combine(Path.GetDirectoryName(dictationFilePath), documentFileName);
                string externalDocumentFilePath = "";

                // get destination path
                externalDocumentFilePath = Path.Combine(UserSettController.QuickAccess.WL_Archive_ExternalFolderPath, documentFileName);

                // if renaming .rtf to .doc option is enabled
                if (UserSettController.QuickAccess.WL_Archive_RenameCopiedDocumentToDocIfRtf)
                {
                    // The extension check ignores case, so Report.RTF becomes Report.doc. Only the
                    // destination name changes; the file content is copied as is.
                    if (Path.GetExtension(documentFileName).ToLower() == ".rtf")
                    {
                        externalDocumentFilePath = Path.Combine(UserSettController.QuickAccess.WL_Archive_ExternalFolderPath, Path.GetFileNameWithoutExtension(documentFileName) + ".doc");
                    }
                }

                // the document must stay within the recording's folder and the external folder
                if (!isInsideFolder(Path.GetDirectoryName(dictationFilePath), documentFileFullPath) ||
                    !isInsideFolder(UserSettController.QuickAccess.WL_Archive_ExternalFolderPath, externalDocumentFilePath))
                {
                    // For example, a document name of ..\other.doc resolves to the parent of the
                    // recording folder and fails the first check. A rooted name also fails,
                    // because Path.Combine returns a rooted second argument unchanged.
                    Trace.LogDebug("WorkflowManager.ArchiveDocument - Invalid document file name {0}.", documentFileName);
                    return newPassword;
                }

                // copy file
                try
                {
                    // A failed copy is only traced at debug level; the caller still goes on to
                    // archive the recording.
                    DirectoryHelper.copyFile(documentFileFullPath, externalDocumentFilePath);
                }
                catch (Exception ex)
                {
                    Trace.LogDebug("WorkflowManager.ArchiveDocument - Couldn't copy document {0} to {1}.", documentFileFullPath, externalDocumentFilePath);
                    Trace.LogDebug(ex);
                }
            }

            return newPassword;
        }

        /// <summary>
        /// Get Filepath of archive folder for the given date.
        /// </summary>
        /// <param name="baseFolder">the archive base folder</param>
        /// <param name="date"></param>
        /// <returns>the archive folder in the desired date's subfolder, or an empty string if not defined</returns>
        internal static string getArchiveFolder(string baseFolder, DateTime date)
        {
            // A null or empty base folder gives "", which callers read as having no archive
            // folder. In that case no date subfolder is appended.
            string path = string.IsNullOrEmpty(baseFolder) ? "" : DirectoryHelper.resolvePath(baseFolder);
            if (path != "")
            {
                path = Path.Combine(path, ARCHIVE_SUBFOLDER_PREFIX + createDatePostfix(date));
            }

            return path;
        }

        /// <summary>
        /// Authors use the author archive folder and every other role uses TRAN_ARCHIVE_FOLDER. The
        /// web drive branch never sets folderID, so no folder tree node is refreshed for it.
        /// Returns the created path, or "" after showing an error.
        /// </summary>
        internal static string createArchiveFolder(DateTime date, enWorklistUserRoleEnum role, bool forWebDrive = false)
        {
            string baseFolder = String.Empty;
            string folderID = string.Empty;
            if (forWebDrive)
            {
                baseFolder = ObjectFactory.GetInstance<SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveSettingsController>()
                    .GetSELiveFolderPath(SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveFolderTypes.Archive);
            }
            else
            {
                FolderItem archiveFolder = UserSettController.I.getFolderItem((role == enWorklistUserRoleEnum.Author) ? FolderType.AUTH_ARCHIVE_FOLDER
                                                                                    : FolderType.TRAN_ARCHIVE_FOLDER);
                baseFolder = archiveFolder.Path;
                folderID = archiveFolder.ID;
            }
          

            string path = getArchiveFolder(baseFolder, date);

            // An empty path is returned as is: no directory is created and no message is shown.
            if (path != "") // only if path isn't empty
            {
                try
                {
                    DirectoryHelper.createDirectory(path);

                    if (!String.IsNullOrEmpty(folderID))
                    {
                        // After the directory exists, the tree node of the configured archive
                        // folder is refreshed, if it can be found.
                        FolderNodeBase node = FolderTreeController.getNode(folderID);
                        if (node != null)
                        {
                            node.refreshInfo();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                    FormManager.MsgBox(String.Format(WLStrings.MESSAGE_ERROR_CANT_CREATE_ARCHIVE_FOLDER_X, path), SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return "";
                }
            }

            return path;
        }

        /// <summary>
        /// The base path is normalized to end in exactly one separator. Without that, a folder
        /// C:\Arch would wrongly match C:\Archive2\x.doc. The comparison ignores case, and an empty
        /// folder means the current directory.
        /// </summary>
        private static bool isInsideFolder(string folder, string filePath)
        {
            try
            {
                string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(filePath);
                return fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                // Any exception, such as from invalid path characters, counts as outside, so the
                // caller rejects the document.
                Trace.LogDebug(ex);
                return false;
            }
        }

        private static string createDatePostfix(DateTime date)
        {
            // A fixed year-month-day order makes the folder names sort by date when compared as
            // text.
            return date.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Uses the current date and the current user role; forWebDrive picks the web drive archive
        /// folder instead of the role's folder.
        /// </summary>
        internal static string createTodaysArchiveFolder(bool forWebDrive)
        {
            return createArchiveFolder(DateTime.Now, RoleInfo.UserRole, forWebDrive);
        }

        /// <summary>
        /// Uses the current date and the given role, with the user-settings archive folder.
        /// </summary>
        internal static string createTodaysArchiveFolder(enWorklistUserRoleEnum role)
        {
            return createArchiveFolder(DateTime.Now, role);
        }
    }
}
