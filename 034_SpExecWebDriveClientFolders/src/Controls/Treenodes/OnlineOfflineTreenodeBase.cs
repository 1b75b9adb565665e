/*
 * A tree node that carries one attached OnlineOfflineTreenodeBehavior and exposes it through
 * IOnlineOfflineTreenode. The node does not create the behavior itself. OnlineOfflineBehavior
 * returns null until AttachOnlineOfflineBehavior has been called.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;

namespace SpExec.WebDrive.Client.Folders.Controls.Treenodes
{
    public interface IOnlineOfflineTreenode : ISELiveTreeNode
    {
        OnlineOfflineTreenodeBehavior OnlineOfflineBehavior { get; }

        void AttachOnlineOfflineBehavior(OnlineOfflineTreenodeBehavior behavior);
    }

    public class OnlineOfflineTreenodeBase : TreeNodeBase, IOnlineOfflineTreenode
    {
        private OnlineOfflineTreenodeBehavior _OnlineOfflineTreenodeBehavior;

        public OnlineOfflineTreenodeBase(string nodeKey)
            : base(nodeKey)
        {
            Trace.LogEnter(nameof(OnlineOfflineTreenodeBase), nameof(OnlineOfflineTreenodeBase), "{0}", nodeKey);
        }

        public OnlineOfflineTreenodeBehavior OnlineOfflineBehavior
        {
            get
            {
                return _OnlineOfflineTreenodeBehavior;
            }
        }

        public void AttachOnlineOfflineBehavior(OnlineOfflineTreenodeBehavior behavior)
        {
            Trace.LogEnter(nameof(OnlineOfflineTreenodeBase), nameof(AttachOnlineOfflineBehavior));

            // A later call replaces the earlier behavior, and passing null detaches it. The
            // behavior keeps its own reference to the node, so each side of the link is set
            // separately.
            _OnlineOfflineTreenodeBehavior = behavior;
        }
    }
}
