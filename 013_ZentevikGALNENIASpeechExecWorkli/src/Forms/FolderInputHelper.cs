/*
 * Runs a modal folder picker for a caller and hands the outcome back through the
 * BrowseForFolderEventArgs it was given. A single shared instance offers four showDialog
 * overloads. Each fills in defaults and passes on to the next, ending in the one that builds the
 * FrmFolderInputTree, fills it from the supplied tree nodes and shows it modally. When the user
 * accepts, the chosen folder, its root folder, the archive flag and the subfolder checkbox state
 * are copied into the arguments; on Cancel only the Cancel flag is set.
 */
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
    /// <summary>
    /// Shows the folder selection dialog and writes the selection back into the event arguments.
    /// </summary>
    internal sealed class FolderInputHelper
    {
        #region Local variables

        private static FolderInputHelper m_I = new FolderInputHelper();

        #endregion

        #region Constructor

        private FolderInputHelper()
        {
            Trace.LogEnter("FolderInputHelper", "FolderInputHelper");
        }

        #endregion Constructor

        #region Public methods
        internal static FolderInputHelper I
        {
            get { return m_I; }
        }

        internal void showDialog(Infragistics.Win.UltraWinTree.TreeNodesCollection treeNodes, string sTitle, BrowseForFolderEventArgs e)
        {
            Trace.LogEnter("FolderInputHelper", "showDialog", "{0}", sTitle);
            // Uses help ID 1; the next overload then adds the main form as owner and shows all
            // folder node types.
            showDialog(treeNodes, sTitle, e, 1);
        }

        internal void showDialog(Infragistics.Win.UltraWinTree.TreeNodesCollection treeNodes, string sTitle, BrowseForFolderEventArgs e, int iHelpID,
                                 Constants.FolderNodeDisplayType folderNodeDisplayType = Constants.FolderNodeDisplayType.ShowAllNodes)
        {
            Trace.LogEnter("FolderInputHelper", "showDialog", "{0}, {1}", sTitle, iHelpID);
            // The worklist main form becomes the owner, and the display type passed in (or its
            // default ShowAllNodes) is kept.
            showDialog(treeNodes, sTitle, e, iHelpID, WorklistMainClass.I.MainForm, folderNodeDisplayType);
        }

        internal void showDialog(Infragistics.Win.UltraWinTree.TreeNodesCollection treeNodes, string sTitle, BrowseForFolderEventArgs e, int iHelpID, Form frmParent, Constants.FolderNodeDisplayType folderNodeDisplayType)
        {
            // Keeps the subfolder checkbox hidden and unchecked.
            showDialog(treeNodes, sTitle, e, iHelpID, frmParent, false, false, folderNodeDisplayType);
        }

        internal void showDialog(Infragistics.Win.UltraWinTree.TreeNodesCollection treeNodes, string sTitle, BrowseForFolderEventArgs e, int iHelpID, Form frmParent, bool showCheckbox, bool checkboxChecked, Constants.FolderNodeDisplayType folderNodeDisplayType = Constants.FolderNodeDisplayType.ShowAllNodes)
        {
            Trace.LogEnter("FolderInputHelper", "showDialog", "{0}, {1}, {2}", sTitle, iHelpID, showCheckbox);

            // The excluded folder types, excluded paths and previous path come from the event
            // arguments, and the using block disposes the dialog once its results have been copied
            // out.
            using (var folderInputDialog = new FrmFolderInputTree(e.ExcludedFolderTypes, e.ExcludedFolderPaths, e.OldFolderPath))
            {
                folderInputDialog.HelpID = iHelpID;

                //Fill the treenodecollection with the folders and display for which selected type (IDM/NDS/File) they should be displayed
                folderInputDialog.setFolders(treeNodes, folderNodeDisplayType);
                folderInputDialog.Text = sTitle;

                folderInputDialog.HelpWrapperObject = Help.I;

                //checkbox indicating whether subfolders should be created
                folderInputDialog.IsCheckboxVisible = showCheckbox;
                folderInputDialog.IsCheckboxChecked = checkboxChecked;

                // Any result other than Cancel counts as acceptance, so both OK and Yes copy the
                // selection.
                if (folderInputDialog.ShowDialog(frmParent) != DialogResult.Cancel)
                {
                    e.Cancel = false;
                    e.FolderPath = folderInputDialog.SelectedFolderPath;
                    e.FolderDisplayName = folderInputDialog.SelectedFolderName;
                    e.FolderImage = folderInputDialog.SelectedFolderImage;
                    e.RootFolderPath = folderInputDialog.RootSelectedFolderPath;
                    e.RootFolderDisplayName = folderInputDialog.RootSelectedFolderName;
                    e.RootFolderImage = folderInputDialog.RootSelectedFolderImage;
                    e.IsArchiveFolder = folderInputDialog.IsArchiveFolderSelected;
                    //select checkbox indicating whether subfolders should be created
                    e.IsSubfolderCreationEnabled = folderInputDialog.IsCheckboxChecked;
                }
                else
                {
                    // Only Cancel is written here; the path, name, image, root and flag fields of
                    // e keep whatever values they held before.
                    e.Cancel = true;
                }

            } // using
        }

        #endregion Public methods
    }
}
