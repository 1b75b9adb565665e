using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.Common.Environment;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;

namespace SpExec.WebDrive.Client.Folders.Controls.Treenodes
{
    /// <summary>
    /// Class specifying a FolderTypedOnlineOfflineTreenodeBehavior, which is non-custom online/offline behavior (folder type dependend).
    /// </summary>
    public class FolderTypedOnlineOfflineTreenodeBehavior : OnlineOfflineTreenodeBehavior
    {
        FolderType _folderType;

        /// <summary>
        /// Constructor of FolderTypedOnlineOfflineTreenodeBehavior
        /// </summary>
        /// <param name="treeNode"> The specific treenode to use </param>
        /// <param name="folderType"> The folder type </param>
        public FolderTypedOnlineOfflineTreenodeBehavior(TreeNodeBase treeNode, FolderType folderType) : base(treeNode)
        {
            Trace.LogEnter(this.GetType().Name, "FolderTypedOnlineOfflineTreenodeBehavior");
            treeNode.UseCustomImageSetter = true;
            
            _folderType = folderType;
        }


        /// <summary>
        /// Sets the online stated image
        /// </summary>
        /// <param name="isOnline"> Indicates if it is Onlne state </param>
        protected override void SetOnlineStateImage(bool isOnline)
        {
            Trace.LogEnter(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "{0}", isOnline);

            AttachedTreeNode.SetImage(ObjectFactory.GetInstance<FolderTypeOnlineStateToImageConverter>(true).GetImage(_folderType, isOnline, this.IsTodoVisible));            
        }
    }
}
