/*
 * A folder-tree node for a special physical web drive folder that is identified by a
 * SELiveFolderKey. The full constructor passes the key's FolderKey to the base class as the node
 * key and keeps the whole key in SELiveFolderKey. It makes the node renamable and removable, lists
 * its subfolders and lets the file list show their contents. The image hooks are empty, and
 * cloning gives the copy its own online/offline behavior with the same IsOnline value.
 */
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Delivery;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using SELiveFolderKey = SpExec.WebDrive.Client.Activation.ClientSettings.SELiveFolderKey;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.FolderTree.Treenodes
{
    internal class WebDriveSpecialPhysFolderNode : SpecialPhysFolderNode, IOnlineOfflineTreenode, ISELiveTreeNode
    {
        private OnlineOfflineTreenodeBehavior _OnlineOfflineBehavior;
        /// <summary>
        /// Set only by the four-argument constructor. The key-only constructor leaves it at its
        /// default.
        /// </summary>
        public SELiveFolderKey SELiveFolderKey { get; private set; }

        /// <summary>
        /// Passes only the key to the base class and sets none of this class's flags or its
        /// SELiveFolderKey.
        /// </summary>
        public WebDriveSpecialPhysFolderNode(string sKey) : base(sKey)
        {
            Trace.LogEnter("WebDriveSpecialPhysFolderNode", "WebDriveSpecialPhysFolderNode", "{0}", sKey);
        }

        /// <summary>
        /// The base class receives FolderKey and the path, folder type and existence flag, while
        /// the full key object is kept for this class.
        /// </summary>
        public WebDriveSpecialPhysFolderNode(SELiveFolderKey seLiveFolderKey, string sPath, FolderType folderType, bool? doesFolderExist) : base(seLiveFolderKey.FolderKey, sPath, folderType, doesFolderExist)
        {
            Trace.LogEnter("WebDriveSpecialPhysFolderNode", "WebDriveSpecialPhysFolderNode", "{0}, {1}", seLiveFolderKey.FolderKey, sPath);
            // Clears the image and then selects the custom image setter, so the base class does
            // not assign an icon.
            SetImage(null);
            UseCustomImageSetter = true;
            m_bRenamable = true;
            m_bRemovable = true;
            // Lists the subfolders in the tree, and the next call lets the file list include the
            // contents of those subfolders.
            m_bShowSubfoldersInTree = true;
            setCanShowSubfolderContentsInFileList(true);
            SELiveFolderKey = seLiveFolderKey;
        }

        protected override void determineImages()
        {
            // do nothing, these items cannot be accessed anyway
        }

        protected override void determineImages(bool? doesFolderExist)
        {
            // do nothing, these items cannot be accessed anyway
        }

        /// <summary>
        /// Clones without folder-existence information by passing null to the two-argument
        /// overload.
        /// </summary>
        protected override void copyOwnMembers(ref object clone)
        {
            copyOwnMembers(ref clone, null);
        }

        protected override void copyOwnMembers(ref object clone, bool? doesFolderExist)
        {
            base.copyOwnMembers(ref clone, doesFolderExist);
            // The base copy must produce an object of this type, or this cast throws
            // InvalidCastException.
            WebDriveSpecialPhysFolderNode castedClone = (WebDriveSpecialPhysFolderNode)clone;
            // The behavior is new and bound to the clone. Only IsOnline is copied, which requires
            // that this node already has a behavior attached.
            FolderTypedOnlineOfflineTreenodeBehavior behavior = new FolderTypedOnlineOfflineTreenodeBehavior(castedClone, this.FolderType)
            {
                IsOnline = this.OnlineOfflineBehavior.IsOnline
            };
            castedClone._OnlineOfflineBehavior = behavior;
        }

        public OnlineOfflineTreenodeBehavior OnlineOfflineBehavior
        {
            get { return _OnlineOfflineBehavior; }
            private set { }
        }

        /// <summary>
        /// Replaces any behavior attached earlier. This is the only member that sets
        /// _OnlineOfflineBehavior on an existing node.
        /// </summary>
        public void AttachOnlineOfflineBehavior(OnlineOfflineTreenodeBehavior behavior)
        {
            _OnlineOfflineBehavior = behavior;
        }
    }
}
