/*
 * A singleton that offers to move dictation files when a dictation folder setting changes from one
 * path to another. The public entry point first checks that the old folder is well formed, exists
 * and differs from the new one, ignoring case. It then asks the user with a dialog, but only while
 * IsShowMoveDictationQuestion is true. On Yes, MoveDictations lists the dictations in the old
 * folder and rebuilds each file's relative subfolder under the new folder. It creates those
 * folders and hands the parallel file and destination arrays to the copy helper in one call.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using System.IO;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    internal sealed class MoveDictationController
    {
        private const string sClassName = "MoveDictationController";

        private static MoveDictationController m_instance;
        /// <summary>
        /// Starts true in the constructor; while false, MoveDictationsToNewFolderIfNeeded returns
        /// after its checks without asking or moving anything.
        /// </summary>
        private bool m_bIsShowMoveDictationQuestion;

        /// <summary>
        /// A static constructor runs once per type, so the null check always passes and exactly one
        /// instance is built.
        /// </summary>
        static MoveDictationController()
        {
            if (m_instance == null)
            {
                m_instance = new MoveDictationController();
            }
        }
       
        private MoveDictationController()
        {
            Trace.LogEnter(sClassName, "MoveDictationController");
            m_bIsShowMoveDictationQuestion = true;        
        }

        internal static MoveDictationController I { get { return m_instance; } }

        internal bool IsShowMoveDictationQuestion
        {
            get
            {
                return m_bIsShowMoveDictationQuestion;
            }
            set
            {
                m_bIsShowMoveDictationQuestion = value;
            }
        }

        internal void MoveDictationsToNewFolderIfNeeded(string oldFolder, string newFolder)
        {
            // Passing null for both existence flags makes the overload below check the old folder
            // on disk itself.
            MoveDictationsToNewFolderIfNeeded(oldFolder, newFolder, null, null);
        }
        internal void MoveDictationsToNewFolderIfNeeded(string oldFolder, string newFolder, bool? doesFolderExistOld, bool? doesFolderExistNew)
        {
            Trace.LogEnter(sClassName, "MoveDictationsToNewFolderIfNeeded", "{0}, {1}", oldFolder, newFolder);

            try
            {
                // A null doesFolderExistOld falls back to a timed disk check, while a
                // caller-supplied value skips it; any exception from these checks, for example a
                // null newFolder, ends the method silently.
                if (!DirectoryHelper.isPathWellFormed(oldFolder) || !(doesFolderExistOld ?? DirectoryHelper.directoryExistsWithTimeout(oldFolder)) || oldFolder.ToLower() == newFolder.ToLower())
                    return;
            }
            catch
            {
                return;
            }

            // The dialog is disposed when the block ends, whether or not it was shown.
            using (FrmAskMoveDictations frmAskMoveDictations = new FrmAskMoveDictations())
            {
                if (IsShowMoveDictationQuestion)
                {
                    if (System.Windows.Forms.DialogResult.Yes == frmAskMoveDictations.ShowDialog(FormManager.I.TopMostForm))
                    {
                        MoveDictations(oldFolder, newFolder, frmAskMoveDictations.IsMoveSubfoldersCheckboxChecked);
                    }
                }
            }
        }

        private void MoveDictations(string sourceFolder, string destFolder, bool moveSubfolders)
        {
            Trace.LogEnter(sClassName, "MoveDictations", "{0}, {1}, {2}", sourceFolder, destFolder, moveSubfolders);
            // Both paths are lower-cased and given a trailing backslash before comparing, so
            // "C:\Old" and "c:\old\" count as the same folder and nothing is copied.
            if (DirectoryHelper.addMissingBackslash(sourceFolder.ToLower()) == DirectoryHelper.addMissingBackslash(destFolder.ToLower()))
                return;

            // get all dictations
            Zentevik.GALNENIA.SpeechExec.DictController.IDictationProperty[] dictationPropertyArray = null;
            // The dialog's subfolder choice is passed into the listing; a null response leaves the
            // array null and the method does nothing.
            Zentevik.GALNENIA.SpeechExec.DictController.GetDictationPropertiesOfAllFilesResult response = DictContWrapper.DictPropController.GetDictationPropertiesOfAllFiles(sourceFolder, false, moveSubfolders, false);
            if (response != null)
            {
                dictationPropertyArray = response.DictationProperties;
            }

            if (dictationPropertyArray != null && dictationPropertyArray.Length > 0)
            {

                // create arrays
                string[] dictationsArray = new string[dictationPropertyArray.Length];
                string[] destinationFoldersArray = new string[dictationPropertyArray.Length];

                for (int i = 0; i < dictationPropertyArray.Length; i++)
                {
                    string directoryFrom = DirectoryHelper.addMissingBackslash(DirectoryHelper.getDirectory(dictationPropertyArray[i].DictationFileName));
                    // Keeps the file's path below the source folder and appends it to the
                    // destination, assuming each file path begins with sourceFolder; e.g. source
                    // "C:\Old\" with file "C:\Old\Sub\a.dss" gives "C:\Old\Sub\", Substring(7) is
                    // "Sub\", so with destination "D:\New" the result is "D:\New\Sub\".
                    string directoryNew = DirectoryHelper.addMissingBackslash(destFolder) + directoryFrom.Substring(sourceFolder.Length, directoryFrom.Length - sourceFolder.Length);

                    if (!Directory.Exists(directoryNew))
                    {
                        try
                        {
                            Directory.CreateDirectory(directoryNew);
                        }
                        catch (Exception e)
                        {
                            // A failed folder creation is only logged; the file is still added to
                            // the arrays below.
                            Trace.LogError(e);
                        }
                    }

                    dictationsArray[i] = dictationPropertyArray[i].DictationFileName;
                    destinationFoldersArray[i] = directoryNew;
                }

                // Index i of the two arrays pairs each dictation file with its target folder.
                Helpers.DictCopyHelper.copyDictations(dictationsArray, destinationFoldersArray, true, true, "");
            }
        }
    }
}
