/*
 * Lets the worklist copy, cut and paste dictation files through the Windows clipboard, and keeps
 * the Edit menu's copy, cut and paste entries in step with the selected folder and the clipboard
 * contents. A single instance, reached through I, must get Initialize before use; Initialize loads
 * the folder types where copy/cut or paste is denied and the file extensions that count as
 * dictations. Copy and cut put a data object on the clipboard with a file list, a drop effect and
 * a private marker. Paste reads these back, filters the file list, and hands the files to
 * DictCopyHelper along one of four paths, chosen by copy versus cut and by whether the marker is
 * present.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;

using SpExec.WebDrive.Client.Activation.ClientState;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    /// <summary>
    /// Handles copy and paste operations.
    /// </summary>
    internal class CopyPasteController
    {
        #region singleton constructor

        /// <summary>
        /// The single shared instance, created once by the static constructor and returned by I.
        /// </summary>
        static private CopyPasteController m_instance;

        /// <summary>
        /// Runs once before the first use of the type, so the null check always finds no instance
        /// yet and creates it here.
        /// </summary>
        static CopyPasteController()
        {
            if (m_instance == null)
            {
                m_instance = new CopyPasteController();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected CopyPasteController()
        {
            Trace.LogEnter();

            // The list is created here so that it is never null, even before Initialize sets any
            // extensions.
            m_allowedExtensions = new ArrayList();
        }

        #endregion

        #region internal functions

        internal void Initialize(string[] allowedFileExtensions)
        {
            Trace.LogEnter();

            // Denied folder types are read from DragDropController.I, so that controller must be
            // available when Initialize is called.
            AttachDisabledFolderTypes();
            // A null array leaves the extension list empty, and then IsFileValid rejects every
            // file.
            AllowedFileExtensions = allowedFileExtensions;
        }

        /// <summary>
        /// Read list of denied source and target folder types from DragDropController,
        /// so that we can determine if copy/cut or paste is allowed in these folders
        /// (e.g. there is not paste processed in "Dictations of Type Correct" folder).
        /// </summary>
        internal void AttachDisabledFolderTypes()
        {
            DeniedSourceFolderTypes = DragDropController.I.GetDisabledDragFolderTypes();
            DeniedTargetFolderTypes = DragDropController.I.GetDisabledDropFolderTypes();
        }

        internal void CutFilesToClipboard(string[] fileNames)
        {
            Trace.LogEnter();

            // Cut and copy share one path and differ only in the drop effect byte written to the
            // clipboard.
            putCopyOrCutFilesDataToClipboard(fileNames, ClipboardOperation.Cut);
        }


        /// <summary>
        /// Convenience wrapper around Clipboard.SetDataObject
        /// </summary>
        /// <param name="data">Data object</param>
        /// <param name="bKeepDataInClipboardAfterAppExit">Keep data in clipboard</param>
        internal static void setClipboardDataObject(object data, bool bKeepDataInClipboardAfterAppExit)
        {
            // Passing false for the second argument means the data is removed from the clipboard
            // when the application exits.
            Trace.LogEnter("{0}", bKeepDataInClipboardAfterAppExit);
            try
            {
                // This setting can fail when some application still has the clipboard open.
                Clipboard.SetDataObject(data, bKeepDataInClipboardAfterAppExit);
            }
            catch (Exception exc)
            {
                // Ignore exceptions.
                Trace.LogError(StringConstants.ERR_CLIPBOARD_OPERATION_FAILED);
                // Failures are only logged, so callers continue as if the clipboard had been set.
                Trace.LogError(exc);
            }
        }

        internal void CopyFilesToClipboard(string[] fileNames)
        {
            Trace.LogEnter();

            // Nothing is placed on the clipboard when the list is null or empty, or when the
            // selected folder type is denied as a source.
            putCopyOrCutFilesDataToClipboard(fileNames, ClipboardOperation.Copy);
        }

        /// <summary>
        /// Copy or cut files to clipboard.
        /// </summary>
        /// <param name="fileNames"></param>
        /// <param name="operation"></param>
        private void putCopyOrCutFilesDataToClipboard(string[] fileNames, ClipboardOperation operation)
        {
            // Any failure while building the data object is logged and the clipboard is left
            // unchanged.
            Trace.LogEnter();

            try
            {
                // Check that we have files to copy/cut and that the current folder allows that.
                if ((null == fileNames) || (0 == fileNames.Length) || (!IsCurrentFolderValidForCopyCut()))
                {
                    // Returning here leaves whatever was on the clipboard before untouched.
                    return;
                }

                // Three formats go on one data object: the plain file list, which other programs
                // can read, the drop effect, and the private marker checked by
                // ClipboardDataComesFromSE.
                DataObject data = new DataObject();

                /* Supported format: List of filenames */
                data.SetData(DataFormats.FileDrop, fileNames);

                /* Also specify desired effect */
                byte[] bytes = new byte[] { (operation == ClipboardOperation.Copy) ?
                    DROPEFFECT_COPY : DROPEFFECT_MOVE, 0, 0, 0 };
                /* Found somewhere on the internet as the only way to store DropEffect in clipboard */
                MemoryStream stream = new MemoryStream(bytes);
                // The drop effect is stored as a four-byte value whose first byte carries the
                // effect, for example {5,0,0,0} for copy; GetClipboardOperation reads only that
                // first byte back.
                data.SetData("Preferred DropEffect", stream);

                /* And SpeechExec specific */
                data.SetData(CFSTR_SE_CLIPBOARDFORMAT, CFSTR_SE_CLIPBOARDFORMAT);

                // The marker's value is its own format name, which is exactly what
                // ClipboardDataComesFromSE compares against.
                setClipboardDataObject(data, false);
            }
            catch (Exception exc)
            {
                Trace.LogError(StringConstants.ERR_CLIPBOARD_OPERATION_FAILED);
                Trace.LogError(exc);
            }
        }

        /// <summary>
        /// Paste runs only when the selected folder accepts pastes and the clipboard holds at least
        /// one existing file with an allowed extension.
        /// </summary>
        internal void PasteFilesFromClipboard()
        {
            Trace.LogEnter();

            // Check if current folder allows paste.
            if ((IsCurrentFolderValidForPaste()) && (HasValidClipboardData()))
            {
                // The list is filtered in three steps: allowed extension and not already in the
                // target folder, then instruction files named by a pasted dictation, then XML
                // files that accompany another pasted file.
                string[] fileNames = GetPasteableFileNames();
                string targetFolderPath = GetCurrentFolderPath();

                fileNames = GetOutSpokenInstructionFiles(fileNames);
                fileNames = ExcludeUnnecessaryXMLFiles(fileNames);

                // A non-physical folder gives a null path, and filtering can leave no files;
                // either case ends the paste without a message.
                if ((0 != fileNames.Length) && (!string.IsNullOrEmpty(targetFolderPath)))
                {
                    if (DirectoryHelper.isPathAccessible(targetFolderPath))
                    {
                        // When the clipboard holds no drop effect the result is Other, which
                        // matches neither case below, so nothing is pasted.
                        ClipboardOperation operation = GetClipboardOperation();
                        // Data without the marker was put there by another program and goes
                        // through CopyDictationsFromOutside instead of copyDictations.
                        bool bFromOutside = (!ClipboardDataComesFromSE(Clipboard.GetDataObject() as DataObject));
                        switch (operation)
                        {
                            // The third argument to both helpers is true for a cut and false for a
                            // copy; otherwise the two branches pass the same values.
                            case ClipboardOperation.Cut:
                                if (bFromOutside)
                                {
                                    DictCopyHelper.CopyDictationsFromOutside(GetCurrentFolderPath(),
                                        fileNames, true, true);
                                }
                                else
                                {
                                    DictCopyHelper.copyDictations(
                                        GetCurrentFolderPath(),
                                        fileNames,
                                        true,
                                        true,
                                        WLStrings.PROGRESS_TITLE_MOVING,
                                        true,
                                        false,
                                        enDictationState.None,
                                        enDictationRefreshMode.REFRESH_WHEN_ALL_COPIED,
                                        true,
                                        enWebDriveSynchronizationMode.UploadInQueue
                                    );
                                }
                                // After a move the source files are gone, so the clipboard is
                                // emptied to prevent a second paste of the same list.
                                setClipboardDataObject("", false);
                                // Re-evaluates the menu states, which now disables paste because
                                // the clipboard no longer holds a file list.
                                UpdateTreeRelatedOperations();
                                break;
                            // A copy leaves the clipboard as it is, so the same files can be
                            // pasted again into another folder.
                            case ClipboardOperation.Copy:
                                if (bFromOutside)
                                {
                                    DictCopyHelper.CopyDictationsFromOutside(GetCurrentFolderPath(),
                                        fileNames, false, true);
                                }
                                else
                                {
                                    DictCopyHelper.copyDictations(
                                        GetCurrentFolderPath(),
                                        fileNames,
                                        false,
                                        true,
                                        WLStrings.PROGRESS_TITLE_COPYING,
                                        true,
                                        false,
                                        enDictationState.None,
                                        enDictationRefreshMode.REFRESH_WHEN_ALL_COPIED,
                                        true,
                                        enWebDriveSynchronizationMode.UploadInQueue
                                    );
                                }

                                break;
                        }
                    }
                    else
                    {
                        // Shown only when the target folder passed the earlier checks but is not
                        // accessible at paste time.
                        FormManager.MsgBox(
                            string.Format(
                                WLStrings.MESSAGE_WARNING_FILE_OPERATION_DESTINATION_FOLDER_UNAVAILABLE,
                                (targetFolderPath)
                            ),
                            WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC);
                    }
                }
            }
        }

        /// <summary>
        /// Gets kind of clipboard operation depending on data present in clipboard.
        /// </summary>
        /// <returns>Clipboard operation to be performed</returns>
        private ClipboardOperation GetClipboardOperation()
        {
            // Recovers the effect written by putCopyOrCutFilesDataToClipboard or by another
            // program using the same format.
            Trace.LogEnter();

            try
            {
                DataObject dataObj = Clipboard.GetDataObject() as DataObject;
                if ((dataObj != null) && (dataObj.GetDataPresent("Preferred DropEffect")))
                {
                    // If the stored object is not a MemoryStream, the cast throws, the catch
                    // swallows it, and the result is Other.
                    MemoryStream stream = (MemoryStream)dataObj.GetData("Preferred DropEffect");
                    // The stream may have been read before, so the position is reset so that the
                    // first byte is the effect.
                    stream.Position = 0;
                    byte[] bytes = new byte[4];
                    stream.Read(bytes, 0, 4);
                    // Only the first byte is checked: 2 gives Cut, 5 gives Copy, and any other
                    // value falls through to Other.
                    switch (bytes[0])
                    {
                        case DROPEFFECT_MOVE:
                            return ClipboardOperation.Cut;
                        case DROPEFFECT_COPY:
                            return ClipboardOperation.Copy;
                        default:
                            break;
                    }
                }
            }
            catch
            {
                // Ignore problems here.
            }

            // Reached when there is no data object, no drop effect, an unknown effect byte, or any
            // exception.
            return ClipboardOperation.Other;
        }
        #endregion

        #region internal properties

        /// <summary>
        /// Filled by AttachDisabledFolderTypes; a null array denies nothing.
        /// </summary>
        internal Type[] DeniedSourceFolderTypes
        {
            get; set;
        }

        /// <summary>
        /// Filled by AttachDisabledFolderTypes and used only by IsCurrentFolderValidForPaste; a
        /// null array denies nothing.
        /// </summary>
        internal Type[] DeniedTargetFolderTypes
        {
            get; set;
        }

        /// <summary>
        /// Setting replaces the whole list; reading returns a new array each time, so changing it
        /// does not affect the stored list.
        /// </summary>
        internal string[] AllowedFileExtensions
        {
            get
            {
                return (string[])m_allowedExtensions.ToArray(typeof(string));
            }
            set
            {
                m_allowedExtensions.Clear();
                if (null != value)
                {
                    m_allowedExtensions.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Always returns the instance created by the static constructor.
        /// </summary>
        internal static CopyPasteController I
        {
            get
            {
                return m_instance;
            }
        }

        #endregion

        #region internal functions

        /// <summary>
        /// Checks data given in parameter if it comes from some SpeechExec client
        /// </summary>
        /// <param name="dataObj">Data object</param>
        /// <returns>True, if such marking exist, false otherwise.</returns>
        internal static bool ClipboardDataComesFromSE(DataObject dataObj)
        {
            // Used by paste to choose between the internal copy path and the path for files coming
            // from other programs.
            Trace.LogEnter();

            try
            {
                if ((null != dataObj) &&
                    (null != dataObj) &&
                    (dataObj.GetDataPresent(CFSTR_SE_CLIPBOARDFORMAT)))
                {
                    // The marker counts only if its value is a string equal to the format name,
                    // ignoring surrounding spaces and letter case.
                    string s = dataObj.GetData(CFSTR_SE_CLIPBOARDFORMAT) as string;
                    if ((!string.IsNullOrEmpty(s)) &&
                        (s.Trim().ToLower() == CFSTR_SE_CLIPBOARDFORMAT.Trim().ToLower()))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            // Any exception while reading the clipboard also ends here, so uncertainty is treated
            // as data from outside.
            return false;
        }

        #endregion

        #region private functions

        /// <summary>
        /// Get filenames from clipboard
        /// </summary>
        /// <returns>Filenames from clipboard</returns>
        private string[] GetPasteableFileNames()
        {
            // Returns an empty array rather than null on every failure path, so callers can check
            // Length directly.
            Trace.LogEnter();

            DataObject dataObj = null;

            try
            {
                // Get filenames from clipboard
                dataObj = Clipboard.GetDataObject() as DataObject;
            }
            catch (Exception exc)
            {
                // Ignore exceptions.
                Trace.LogError(StringConstants.ERR_CLIPBOARD_OPERATION_FAILED);
                // After a failed read dataObj stays null, and the second block then falls through
                // to the empty result.
                Trace.LogError(exc);
            }

            try
            {
                // Get filenames from clipboard
                if ((dataObj != null) && (dataObj.GetDataPresent(DataFormats.FileDrop)))
                {
                    // Skip filenames that already reside in the current folder.
                    ArrayList result = new ArrayList();
                    string[] filenames = dataObj.GetData(DataFormats.FileDrop) as string[];
                    string folder = GetCurrentFolderPath();
                    // Without a physical target folder or a file list, nothing is pasteable.
                    if ((!(String.IsNullOrEmpty(folder))) && (null != filenames))
                    {
                        foreach (string filename in filenames)
                        {
                            // Both sides are lowercased and given a trailing backslash before
                            // comparing, so "C:\Dict" and "C:\Dict\" count as the same folder;
                            // files already in the target folder are skipped.
                            if ((IsFileValid(filename)) &&
                                (DirectoryHelper.addMissingBackslash(folder.ToLower()) != DirectoryHelper.addMissingBackslash(DirectoryHelper.getDirectoryName(filename).ToLower())))
                            {
                                result.Add(filename);
                            }
                        }
                        return (string[])result.ToArray(typeof(string));
                    }
                }
            }
            catch (Exception exc)
            {
                // Ignore exceptions.
                Trace.LogError(StringConstants.ERR_CLIPBOARD_OPERATION_FAILED);
                Trace.LogError(exc);
            }

            return new string[0];
        }

        /* Avoid copy of out-spoken instruction files separately */
        private string[] GetOutSpokenInstructionFiles(string[] filePaths)
        {
            // Keeps only files that DictContWrapper recognises as dictations, and drops any file
            // already named as the special instruction file of a dictation earlier in the sorted
            // list.
            Trace.LogEnter();

            List<string> alFilesWithProps = new List<string>();
            alFilesWithProps.AddRange(filePaths);

            // Sorting fixes the order of processing; an instruction file is skipped only if it
            // comes after the dictation that names it.
            alFilesWithProps.Sort();

            ArrayList alDictionation = new ArrayList();
            ArrayList alSpecialInstructionFileName = new ArrayList();

            foreach (string filesWithProps in alFilesWithProps)
            {
                /* Skip files already referenced as special instruction files */
                if (alSpecialInstructionFileName.Contains(filesWithProps))
                    continue;

                // A null result means the file is not treated as a dictation, and it is left out
                // of the result.
                IDictationProperty oDictationProperty = DictContWrapper.getDictationPropertyObject(filesWithProps);
                if (null != oDictationProperty)
                {
                    /* Remember the special instruction file of this dictation */
                    if ((null != oDictationProperty.SpecialInstructionFileName) &&
                        (("" != oDictationProperty.SpecialInstructionFileName)))
                    {
                        // The stored name is compared by exact string against later paths, so it
                        // only matches when it equals the clipboard path as given.
                        alSpecialInstructionFileName.Add(oDictationProperty.SpecialInstructionFileName);
                    }

                    alDictionation.Add(filesWithProps);
                }
            }

            return (string[])alDictionation.ToArray(typeof(string));
        }

        private bool IsFileValid(string fileName)
        {
            // The extension, including its leading dot, is lowercased before lookup, so stored
            // entries only match in lowercase form such as ".dss".
            Trace.LogEnter("{0}", fileName);

            // Check extension
            if (m_allowedExtensions.Contains(Path.GetExtension(fileName).ToLower()))
            {
                return true;
            }

            return false;
        }

        internal bool HasValidClipboardData()
        {
            // Used both to guard paste and to set the paste menu state; one existing file with an
            // allowed extension is enough.
            Trace.LogEnter();

            try
            {
                // Get filenames from clipboard
                IDataObject dataObj = Clipboard.GetDataObject();
                if ((dataObj != null) && (dataObj.GetDataPresent(DataFormats.FileDrop)))
                {
                    bool bValid = false;
                    // If the data is not a string array, the loop throws on null, the exception is
                    // caught, and the result is false.
                    string[] filenames = dataObj.GetData(DataFormats.FileDrop) as string[];
                    foreach (string filename in filenames)
                    {
                        if ((DirectoryHelper.CommonFastFileExists(filename)) && (IsFileValid(filename)))
                        {
                            bValid = true;
                            break;
                        }
                    }
                    return bValid;
                }
            }
            catch
            {
                // Ignore exceptions.
            }

            return false;
        }

        /// <summary>
        /// Checks if currently selected folder allows copy operation
        /// </summary>
        private bool IsCurrentFolderValidForCopyCut()
        {
            // With no folder selected, copy and cut are allowed; only a selected folder whose type
            // is denied blocks them.
            Trace.LogEnter();

            FolderNodeBase folder = FolderTreeController.SelectedFolderNode;
            if (null != folder)
            {
                // Check if folder is not listed in deniedSource folders
                if ((null != DeniedSourceFolderTypes)
                    && (DeniedSourceFolderTypes.Contains(folder.GetType(), new DeniedFolderTypeComparer())))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Get absolute path to current folder
        /// </summary>
        /// <returns>Absolute path to current folder</returns>
        private string GetCurrentFolderPath()
        {
            // Only physical folder nodes have a path; any other selected node gives null, which
            // stops a paste.
            Trace.LogEnter();

            PhysFolderNode folder = FolderTreeController.SelectedFolderNode as PhysFolderNode;
            if (null != folder)
            {
                return folder.FolderPath;
            }
            return null;
        }

        /// <summary>
        /// Checks if currently selected folder will allow paste operation
        /// </summary>
        private bool IsCurrentFolderValidForPaste()
        {
            // Unlike copy/cut, paste needs a selected folder, a type not denied as a target, and a
            // physical folder that exists.
            Trace.LogEnter();

            FolderNodeBase folder = FolderTreeController.SelectedFolderNode;
            if (null != folder)
            {
                // Check if folder is not listed in deniedTarget folders
                if ((null != DeniedTargetFolderTypes)
                    && (DeniedTargetFolderTypes.Contains(folder.GetType(), new DeniedFolderTypeComparer())))
                {
                    return false;
                }

                // Check if folder is accessible
                PhysFolderNode physFolder = folder as PhysFolderNode;
                // The existence check has a time limit, so a slow or unreachable path counts as
                // not existing.
                if ((null != physFolder)
                    && (DirectoryHelper.directoryExistsWithTimeout(physFolder.FolderPath)))
                {
                    // WebDrive and not connected
                    if ((ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(physFolder.FolderPath))
                        && ((ObjectFactory.GetInstance<ClientStateController>().ClientState != AggregatedClientState.InOnlineMode)))
                    {
                        // A WebDrive folder accepts pastes only while the client state is online.
                        return false;
                    }
                    return true;
                }
            }

            return false;
        }

        internal void UpdateTreeRelatedOperations()
        {
            // Copy and cut are only ever disabled here, never enabled; paste is switched either
            // way from the clipboard and the selected folder.
            Trace.LogEnter();

            if (!IsCurrentFolderValidForCopyCut())
            {
                FunctionalityController.disableFunctionality(FunctionalityID.MNU_EDIT_COPY);
                FunctionalityController.disableFunctionality(FunctionalityID.MNU_EDIT_CUT);
            }
            if ((HasValidClipboardData()) && (IsCurrentFolderValidForPaste()))
            {
                FunctionalityController.enableFunctionality(FunctionalityID.MNU_EDIT_PASTE);
            }
            else
            {
                FunctionalityController.disableFunctionality(FunctionalityID.MNU_EDIT_PASTE);
            }
        }

        /* No need to copy *.aud.xml & *.ver.xml */
        internal static string[] ExcludeUnnecessaryXMLFiles(string[] fileNames)
        {
            // Drops each ".xml" file whose name without ".xml" ends another list entry; for
            // example "a.aud.xml" is dropped when a path ending in "a.aud" is also in the list,
            // and is kept when it stands alone.
            List<string> result = new List<string>();

            foreach (string fileName in fileNames)
            {
                // The ".xml" suffix is matched case-sensitively here, while the match against
                // other entries below ignores case.
                if (fileName.EndsWith(".xml")) // *.aud.xml, *.ver.xml
                {
                    var xmlName = Path.GetFileNameWithoutExtension(fileName);
                    int resultCount = fileNames.Where(f => f.EndsWith(xmlName, StringComparison.InvariantCultureIgnoreCase)).Count();

                    if (resultCount <= 0) // no corresponding file
                    {
                        result.Add(fileName);
                    }
                }
                else
                {
                    result.Add(fileName);
                }
            }

            return result.ToArray();
        }

        #endregion

        #region private constants

        /// <summary>
        /// Used as both the format name and the stored value of the marker that identifies data
        /// copied by this controller.
        /// </summary>
        internal const string CFSTR_SE_CLIPBOARDFORMAT = "SpeechExec ClipboardFormat";
        /// <summary>
        /// Written as the first byte of the drop effect for a copy and matched back in
        /// GetClipboardOperation.
        /// </summary>
        internal const byte DROPEFFECT_COPY = 5;
        internal const byte DROPEFFECT_MOVE = 2;

        #endregion

        #region private members

        /// <summary>
        /// Holds the allowed extensions as strings; it is set through AllowedFileExtensions and
        /// read by IsFileValid.
        /// </summary>
        private ArrayList m_allowedExtensions;

        #endregion
    }
}
