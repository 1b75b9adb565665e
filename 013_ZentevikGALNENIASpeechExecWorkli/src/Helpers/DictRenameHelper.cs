/*
 * Asks the user for a new dictation name when a save or rename would collide with an existing
 * file, checks that name, and renames dictations that are not locked. ShowChooseNewDictationName
 * runs a conflict dialog on the UI thread whose "save as new" option calls askForNewName.
 * askForNewName stores the source dictation in the static m_dictFile, which GetUniqueFileName,
 * createNewFullFileName and the OK-button handler all read while the name dialog is open; it
 * resets that field afterwards. Every candidate name goes through isNewFileNameValid, which
 * reports each failure in an error box and returns false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions.FileOperation;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using static Zentevik.GALNENIA.SpeechExec.Worklist.Workflow.WorkflowManager;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Properties;
using SpExec.Core.UI.Resources;
using SpeechExec.Core.UI.WinForms.Forms;
using HelpWrapper = SpeechExec.Core.UI.Help.HelpWrapper;
using UICommonStrings = Zentevik.GALNENIA.SpeechExec.UICommon.Resources.UICommonStrings;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    using Resources = SpExec.WebDrive.Client.Properties.Resources;

    internal sealed class DictRenameHelper
    {
        #region Members

        /// <summary>
        /// Dictation being renamed, shared by the helpers below. It is only meaningful between its
        /// assignment in askForNewName and the reset at the end of that method, so calls must not
        /// overlap.
        /// </summary>
        private static DictFiles m_dictFile;

        #endregion

        #region Constructor

        private DictRenameHelper()
        {
        }

        #endregion

        public static string ShowChooseNewDictationName(string dictationFilePath)
        {
            Trace.LogEnter(nameof(DictRenameHelper), nameof(ShowChooseNewDictationName), "dictationFilePath: {0}",
                dictationFilePath);
            // When called off the UI thread, the method re-invokes itself through the top-most
            // form and returns the string the UI-thread call produces.
            if (FormManager.I.TopMostForm.IsInvokeRequired)
            {
                return (string)FormManager.I.TopMostForm.Invoke(new Func<string, string>(ShowChooseNewDictationName),
                    dictationFilePath);
            }

            using (FrmTaskDialog taskDialog = new FrmTaskDialog())
            {
                // A WebDrive path selects the WebDrive-specific description text for the "save as
                // new" option.
                bool isWebDrivePath =
                    ObjectFactory.GetInstance<WebDriveUtility>(false).IsWebDrivePath(dictationFilePath);
                // Stays null unless the "save as new" option gets a name back, so choosing "skip"
                // returns null to the caller.
                string renamedDictationFileSpec = null;

                taskDialog.Title = Resources.ErrorConflictOccuredTitle;
                taskDialog.Message =
                    string.Format(Resources.ErrorDictationAlreadyExistsMessage,
                        Path.GetFileName(dictationFilePath));
                taskDialog.Icon = SystemIcons.Question;

                taskDialog.SetButtonOptions(0, Resources.ErrorConflictResolverOptionSaveAsNew,
                    isWebDrivePath
                        ? Resources.ErrorConflictResolverOptionSaveAsNewDescription
                        : WLStrings.ErrorConflictResolverOptionSaveAsNewDescription,
                    string.Empty,
                    () =>
                    {
                        // Both flags are true, so the name dialog opens as "save as new" and is
                        // prefilled with a unique copy-style name.
                        renamedDictationFileSpec = askForNewName(dictationFilePath, true, true);
                        if (!string.IsNullOrEmpty(renamedDictationFileSpec))
                        {
                            return (int)DialogResult.OK;
                        }

                        // An empty or rejected name returns 0 instead of DialogResult.OK.
                        return 0;
                    }, true);
                taskDialog.SetButtonOptions(1, Resources.ErrorConflictResolverOptionSkipDictation,
                    Resources.ErrorConflictResolverOptionSkipDictationDescription, 100,
                    (Image)null);

                taskDialog.ShowDialog(FormManager.I.TopMostForm);

                return renamedDictationFileSpec;
            }
        }

        #region Methods

        #region Dict file handling

        /// <summary>
        ///     called for save as new / rename command
        /// </summary>
        internal static string askForNewName(string sDictFile, bool saveAsNew, bool addCopyOfText)
        {
            // For an .xml sidecar path, the .xml is removed before building m_dictFile and
            // appended again to the result, so the user only edits the dictation name.
            Trace.LogEnter(nameof(GetUniqueFileName), nameof(askForNewName), "sDictFile: {0}, saveAsNew: {1}, addCopyOfText: {2}",
                sDictFile, saveAsNew, addCopyOfText);
            bool isXmlFile = false;
            if (String.Compare(Path.GetExtension(sDictFile), ".xml", true) == 0)
            {
                isXmlFile = true;
                m_dictFile = new DictFiles(DirectoryHelper.getFullFileNameWithoutExtension(sDictFile));
            }
            else
                m_dictFile = new DictFiles(sDictFile);

            string sRet = "";

            using (FrmTextInput dictRenameDlg = new FrmTextInput())
            {
                dictRenameDlg.Text = saveAsNew ? WLStrings.FORM_TITLE_SAVE_AS_NEW_DICTATION : WLStrings.FORM_TITLE_RENAME_DICTATION;
                dictRenameDlg.Extension = Path.GetExtension(m_dictFile.OrigDictFileNameWithExtension);
                // The handler checks the name before the dialog closes and keeps it open while the
                // name is rejected.
                dictRenameDlg.OKButtonClicked += onDictRenameOKButtonClicked;
                dictRenameDlg.TextInput = addCopyOfText ? GetUniqueFileName() : m_dictFile.OrigDictFileName;
                dictRenameDlg.TextInputLabel = WLStrings.TEXT_NEW_DICTATION_NAME;
                dictRenameDlg.HelpWrapperObject = Help.I;
                dictRenameDlg.Icon = AppSpecificResources.AppIcon;

                // The name is rebuilt and checked again after the dialog closes. This second check
                // includes the .xml suffix for sidecar files, which the handler's check does not.
                if (dictRenameDlg.ShowDialog(FormManager.I.TopMostForm) != DialogResult.Cancel)
                {
                    sRet = createNewFullFileName(dictRenameDlg.TextInput);
                    if (isXmlFile)
                        sRet += ".xml";
                    if (!isNewFileNameValid(sRet))
                        sRet = "";
                }
            }

            // Clears the shared field so later calls start from a fresh dictation object.
            m_dictFile = new DictFiles("");
            return sRet;
        }

        /// <summary>
        /// Builds a copy name in the dictation's folder and adds " (2)", " (3)" and so on until no
        /// matching .xml sidecar exists. Example: if the copy name with the original extension plus
        /// .xml already exists, the next try is the copy name followed by " (2)". Only the
        /// file-name part is returned, for use as dialog text.
        /// </summary>
        private static string GetUniqueFileName()
        {
            Trace.LogEnter(nameof(GetUniqueFileName), nameof(GetUniqueFileName));
            string fileDirectory = Path.GetDirectoryName(m_dictFile.OrigDictFileFullPath);
            string nameWithoutExtension = Path.Combine(fileDirectory, string.Format(UICommonStrings.TEXT_COPY_OF, m_dictFile.OrigDictFileName));
            string candidateName = nameWithoutExtension;
            string candidateFullPath = candidateName + m_dictFile.OrigDictFileExtension + ".xml";
            int indexSuffix = 2;
            while (DirectoryHelper.CommonFastFileExists(candidateFullPath))
            {
                candidateName = nameWithoutExtension + " (" + indexSuffix++ + ")";
                candidateFullPath = candidateName + m_dictFile.OrigDictFileExtension + ".xml";
            }

            return Path.GetFileName(candidateName);
        }

        /// <summary>
        /// Moves the dictation to sNewFullName unless its lock state, state and last user show it
        /// as locked for the current user. A locked dictation raises DictationLockedException with
        /// a plain message and a localized message.
        /// </summary>
        internal static void renameDictation(string sDictFile, string sNewFullName)
        {
            Trace.LogEnter(nameof(GetUniqueFileName), nameof(renameDictation), "sDictFile: {0}, sNewFullName: {1}", sDictFile,
                sNewFullName);
            IDictationProperty dictProperty = DictContWrapper.getDictationPropertyObject(sDictFile);

            if (!DictContWrapper.isLockedForCurrentUser(dictProperty.Locked, dictProperty.State,
                dictProperty.LastUserName))
            {
                DictContWrapper.moveDictation(sDictFile, sNewFullName);
            }
            else
            {
                string sName = Path.GetFileName(sDictFile);
                throw new DictationLockedException(string.Format("The {0} dictation cannot be renamed, because it is locked.", sName), 
                    string.Format(WLStrings.MESSAGE_ERROR_DICTATION_RENAME_FAILED_BECAUSE_IT_IS_LOCKED, sName));
            }
        }

        private static void onDictRenameOKButtonClicked(object sender, CancelEventArgs e)
        {
            FrmTextInput dlg = sender as FrmTextInput;
            // Starts as cancelled so every early return keeps the dialog open; only a successful
            // check at the end clears it.
            e.Cancel = true;
            if (dlg == null)
            {
                MessageBox.Show("Internal error in DictRenameHelper.onDictRenameOKButtonClicked!");
                return;
            }

            // Input is lowercased before comparison. Any character that cleanFileNameString
            // removes, or any leading or trailing whitespace, makes the strings differ and rejects
            // the name. The later path check also uses the lowercased text, while askForNewName
            // builds the final name from the original casing.
            string sTextInputLower = dlg.TextInput.ToLower();
            if (sTextInputLower != StringHelper.cleanFileNameString(sTextInputLower).Trim())
            {
                e.Cancel = true;
                displayErrorMsg(CommonErrorStrings.SPX_E_INVALIDFILENAME);
                return;
            }

            string fullPath = createNewFullFileName(sTextInputLower);
            e.Cancel = !isNewFileNameValid(fullPath);

        }

        /// <summary>
        /// Joins the stored path, the new name and the original extension by plain string
        /// concatenation, with no separator added.
        /// </summary>
        private static string createNewFullFileName(string sNewName)
        {
            return (m_dictFile.OrigDictFileFullPath + sNewName + m_dictFile.OrigDictFileExtension);
        }

        private static bool isNewFileNameValid(string sFullNewName)
        {
            try
            {
                //dot file do not support
                if (Path.GetFileName(sFullNewName).StartsWith("."))
                {
                    throw new NotSupportedException();
                }

                // A name is taken if the file exists. On WebDrive paths it is also taken if a .xml
                // sidecar with that name exists.
                if (DirectoryHelper.CommonFastFileExists(sFullNewName) ||
                    (DirectoryHelper.CommonFastFileExists(sFullNewName + ".xml") &&ObjectFactory.GetInstance<WebDriveUtility>(false).IsWebDrivePath(sFullNewName)))
                {

                    displayFileExistsErrorMsg();
                    return false;
                }

                // Creating and then deleting the file checks that the name is valid and the folder
                // is writable. Errors from the create reach the handlers below; a failed delete is
                // ignored.
                DirectoryHelper.createFile(sFullNewName);
                try
                {
                    DirectoryHelper.deleteFileSafe(sFullNewName);
                }
                catch { }
            }
            catch (UnauthorizedAccessException)
            {
                displayErrorMsg(CommonErrorStrings.ERROR_ACCESS_TO_THE_PATH_DENIED);
                return false;
            }
            catch (ArgumentException)
            {
                displayErrorMsg(CommonErrorStrings.SPX_E_INVALIDFILENAME);
                return false;
            }
            catch (NotSupportedException)
            {
                displayErrorMsg(CommonErrorStrings.SPX_E_INVALIDFILENAME);
                return false;
            }
            catch (Exception e)
            {
                displayErrorMsg(ErrorHelper.ErrorString(e));
                return false;
            }

            return true;
        }
        #endregion

        #region MessageBox handling

        private static DialogResult displayFileExistsErrorMsg()
        {
            return displayErrorMsg(UICommonStrings.ERROR_FILE_ALREADY_EXISTS);
        }

        /// <summary>
        /// Uses the generic error title for every message from this helper.
        /// </summary>
        private static DialogResult displayErrorMsg(string sText)
        {
            return displayErrorMsg(sText, Strings.ERROR_GENERIC_TITLE);
        }

        private static DialogResult displayErrorMsg(string sText, string sCaption)
        {
            // Always shows a single OK button with the error icon.
            return FormManager.MsgBox(sText, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion

        #endregion

    }
}
