/*
 * A concrete folder item with no members of its own. It exists so the factory has a type it can
 * create from the abstract SELiveFolderItemBase.
 */
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using FolderType = Zentevik.GALNENIA.SpeechExec.Common.IDs.FolderType;

namespace SpExec.WebDrive.Client.Folders.FolderTree
{
    public class SELiveFolderItem : SELiveFolderItemBase
    {
        public SELiveFolderItem(SELiveFolderKey seLiveFolderKey, FolderType folderType) : base(seLiveFolderKey, folderType)
        {
            Trace.LogEnter("SELiveFolderItem", "SELiveFolderItem");
        }
    }
}
