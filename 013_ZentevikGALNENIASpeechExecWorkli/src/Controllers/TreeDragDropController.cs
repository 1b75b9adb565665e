/*
 * Handles file drops onto the worklist folder tree through a single instance created by the static
 * constructor. attachControl sets which extensions can be dragged and which folder types refuse
 * drops, then subscribes tree_ValidFilesDragDropped. That handler filters the dropped names,
 * checks the destination folder and copies or moves the dictations there. Files dropped from
 * outside the worklist and files from inside go through different copy helpers.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    using System.Collections.Generic;
    using Zentevik.GALNENIA.SpeechExec.Common.Constants;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;
    using Zentevik.GALNENIA.SpeechExec.DictController;
    using Zentevik.GALNENIA.SpeechExec.Shared;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

    internal class TreeDragDropController : DragDropController
    {
        #region Private fields
        private static TreeDragDropController m_instance;
        #endregion

        #region Private constructor / destructor
        protected TreeDragDropController()
        {
            Trace.LogEnter("TreeDragDropController", "TreeDragDropController");
        }
        static TreeDragDropController()
        {
            Initialize();
        }

        #endregion

        #region Event handlers

        // handles drops on tree folder (msg.data is array of file names)
        private void tree_ValidFilesDragDropped(DictationFoldersTree tree, FolderNodeBase folder, string[] fileNames, bool deleteSourceFiles, bool bFromOutside)
        {
            Trace.LogEnter("TreeDragDropController", "tree_ValidFilesDragDropped", "{0}, {1}", deleteSourceFiles, bFromOutside);
            // A drop can arrive on another thread; the call is re-posted to the tree's thread and
            // this pass returns.
            if (FormManager.I.WLMain.InvokeRequired)
            {
                tree.Invoke(new ValidFilesDragDroppedHandler(tree_ValidFilesDragDropped), new object[] { tree, folder, fileNames, deleteSourceFiles, bFromOutside });
                return;
            }

            // Each filter takes the result of the previous one. When moving, only the dictations
            // the current user may delete stay in the list.
            fileNames = excludeSpecialInstructionFiles(fileNames);
            fileNames = CopyPasteController.ExcludeUnnecessaryXMLFiles(fileNames); //DictionaryProperty XML-s which are not accepted by SE
            if (deleteSourceFiles)
            {
                fileNames = DictContWrapper.getDeletableDictForCurrentUser(fileNames);
            }

            // If nothing is left after filtering, nothing is copied and no message is shown.
            if (fileNames.Length == 0)
            {
                return;
            }

            // The drop target must be a PhysFolderNode; the cast throws InvalidCastException for
            // any other node type.
            string sDestPath = ((PhysFolderNode)folder).FolderPath;

            // An unreachable destination gets a warning naming the path, and nothing is copied.
            if (DirectoryHelper.isPathAccessible(sDestPath) == false)
            {
                FormManager.MsgBox(string.Format(WLStrings.MESSAGE_WARNING_FILE_OPERATION_DESTINATION_FOLDER_UNAVAILABLE, sDestPath), WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC);
                return;
            }

            if (bFromOutside)
            {
                // Returns right away, so the row-related update below runs only for drops from
                // inside the worklist.
                DictCopyHelper.CopyDictationsFromOutside(sDestPath, fileNames, deleteSourceFiles, true);
                return;
            }
            else
            {
                // deleteSourceFiles decides both whether the files are moved and the progress
                // title. The list refreshes once after all files are copied, and web drive uploads
                // are queued.
                DictCopyHelper.copyDictations(sDestPath, fileNames, deleteSourceFiles, true, deleteSourceFiles ? WLStrings.PROGRESS_TITLE_MOVING : WLStrings.PROGRESS_TITLE_COPYING, true, false, enDictationState.None, enDictationRefreshMode.REFRESH_WHEN_ALL_COPIED, true, enWebDriveSynchronizationMode.UploadInQueue);
            }

            FileListController.Instance.updateRowRelatedFunctionality();
        }
        #endregion

        #region Internal methods
        // custom build for worklist folder tree
        internal void attachControl(DictationFoldersTree tree)
        {
            Trace.LogEnter("TreeDragDropController", "attachControl");

            // Media extensions plus .xml are accepted for dragging.
            List<string> allowedExtensions = new List<string>();
            allowedExtensions.AddRange(ExtensionConstants.MediaExtensions);
            allowedExtensions.Add(".xml");
            tree.AllowedDraggableExtensions = allowedExtensions.ToArray();

            AttachDisabledDragDropFolderTypes(tree);
            tree.ValidFilesDragDropped += new ValidFilesDragDroppedHandler(tree_ValidFilesDragDropped);
        }

        internal void AttachDisabledDragDropFolderTypes(DictationFoldersTree tree)
        {
            // The folder types come from GetDisabledDropFolderTypes on the base controller.
            tree.DisabledDropFolderTypes = GetDisabledDropFolderTypes();
        }

        #endregion
        #region Private methods
        private static void Initialize()
        {
            Trace.LogEnter("TreeDragDropController", "Initialize");
            if (m_instance == null)
                m_instance = new TreeDragDropController();
        }

        #endregion

        #region Internal properties
        internal static TreeDragDropController I
        {
            get
            {
                return m_instance;
            }
        }
        #endregion
    }
}
