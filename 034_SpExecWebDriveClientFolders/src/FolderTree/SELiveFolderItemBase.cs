/*
 * An abstract folder item that keeps the full SELiveFolderKey. It passes only the key's FolderKey,
 * the folder type and two empty strings to the FolderItem base.
 */
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using FolderType = Zentevik.GALNENIA.SpeechExec.Common.IDs.FolderType;

namespace SpExec.WebDrive.Client.Folders.FolderTree
{
    public abstract class SELiveFolderItemBase : FolderItem
    {
        /// <summary>
        /// Assigned only in the constructor, so an item's key never changes after creation.
        /// </summary>
        public SELiveFolderKey SELiveFolderKey { get; private set; }

        public SELiveFolderItemBase(SELiveFolderKey seLiveFolderKey, FolderType folderType) : base(seLiveFolderKey.FolderKey, folderType, "", "")
        {
            Trace.LogEnter("SELiveFolderItemBase", "SELiveFolderItemBase");
            SELiveFolderKey = seLiveFolderKey;
        }
    }
}
