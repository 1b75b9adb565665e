/*
 * A folder-tree node for a plain physical web drive folder that cannot be deleted, removed or
 * renamed and shows no image of its own. Its image hooks are empty, so the base class never picks
 * an image. Cloning gives the copy its own online/offline behavior, bound to the copy, with the
 * same IsOnline value. The behavior itself comes from outside through AttachOnlineOfflineBehavior.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;


namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.FolderTree.Treenodes
{
    internal class WebDrivePurePhysFolderNode : PurePhysFolderNode, IOnlineOfflineTreenode, ISELiveTreeNode
    {
        private OnlineOfflineTreenodeBehavior _OnlineOfflineBehavior;

        public WebDrivePurePhysFolderNode() : base()
        {
            // Switches to the custom image setter and then clears the image, leaving the node
            // without an icon.
            UseCustomImageSetter = true;
            SetImage(null);
            m_bDeletable = false;
            m_bRemovable = false;
            m_bRenamable = false;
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
            // The base copy must produce an object of this type; any other type makes this cast
            // throw InvalidCastException.
            WebDrivePurePhysFolderNode castedClone = (WebDrivePurePhysFolderNode)clone;
            // The clone gets a new behavior bound to itself instead of sharing this node's. Only
            // IsOnline is carried over, so a behavior must already be attached to this node.
            FolderTypedOnlineOfflineTreenodeBehavior behavior = new FolderTypedOnlineOfflineTreenodeBehavior(castedClone, this.FolderType)
            {
                IsOnline = this.OnlineOfflineBehavior.IsOnline
            };
            castedClone._OnlineOfflineBehavior = behavior;
        }

        public OnlineOfflineTreenodeBehavior OnlineOfflineBehavior
        {
            get { return _OnlineOfflineBehavior; }
        }

        /// <summary>
        /// Replaces any behavior attached earlier. Nothing is registered with the behavior itself.
        /// </summary>
        public void AttachOnlineOfflineBehavior(OnlineOfflineTreenodeBehavior behavior)
        {
            _OnlineOfflineBehavior = behavior;
        }
    }
}
