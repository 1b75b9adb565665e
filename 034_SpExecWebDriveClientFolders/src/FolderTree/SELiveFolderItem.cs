using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Trace;
using SpExec.WebDrive.Client.Activation.ClientSettings;

namespace SpExec.WebDrive.Client.Folders.FolderTree
{
    public class SELiveFolderItem : SELiveFolderItemBase
    {
        public SELiveFolderItem(SELiveFolderKey seLiveFolderKey, FolderType folderType) : base(seLiveFolderKey, folderType)
        {
            LogAgent.Logger.LogEnter("SELiveFolderItem", "SELiveFolderItem");
        }
    }
}
