/*
 * Declares the contract through which folder-tree code is set up with the SELiveFoldersTopNode and
 * creates nodes for SELiveFolderItem values. It also registers and unregisters those nodes with
 * dictation management. Created nodes are returned as IOnlineOfflineTreenode so that each one can
 * carry an online/offline behavior.
 */
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;

namespace SpExec.WebDrive.Client.Folders.FolderTree
{
    public interface IFolderTreeNodeOperationPerformer
    {
        void Initialize(SELiveFoldersTopNode seLiveTopNode);
        IOnlineOfflineTreenode CreateFolderTreeNode(SELiveFolderItem folderItem);
        void AddFolderTreeNodeToDictationManagement(IOnlineOfflineTreenode folderNode, SELiveFolderItem folderItem);
        void StartWebDrive();
        void EnableWebDrive();
        void RemoveFolderTreeNodeFromDictationManagement(IOnlineOfflineTreenode folderNode);
        void LegacyRestorePreviouslySelectedNode();
    }
}
