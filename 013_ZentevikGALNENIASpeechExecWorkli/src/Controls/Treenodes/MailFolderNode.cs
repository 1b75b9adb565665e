/*
 * Base for mail folder nodes. It uses the folder type's text as the customizable name and makes
 * the node renamable and removable but not deletable. It shows no subfolders in the tree, allows
 * no subfolder creation and keeps a path the user cannot modify.
 */
using System.Drawing; //V2353
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.Utility; //V2365


namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes
{
    /// <summary>
    /// abstract folder node representing mail folders
    /// </summary>
    internal abstract class MailFolderNode : SpecialPhysFolderNode
    {
        #region constructors
        /// <summary>
        /// Without an explicit folder type, the node is treated as an outbox folder.
        /// </summary>
        public MailFolderNode( string sKey ) : this( sKey, FolderType.OUTBOX_FOLDER )
        {
            Trace.LogEnter( "MailFolderNode", "MailFolderNode", "{0}", sKey );
        }

        public MailFolderNode( string sKey, FolderType folderType ) : base( sKey, "", folderType )
        {
            Trace.LogEnter( "MailFolderNode", "MailFolderNode", "{0}", sKey );
            CustomizableName = folderType.Text;
            ShowSubfoldersInTree = false;
            m_bRemovable = true;
            m_bRenamable = true;
            m_bDeletable = false;
            FolderPathModifiableByUser = false;
            CanCreateSubfolders = false;
        }

        #endregion
    }
}
