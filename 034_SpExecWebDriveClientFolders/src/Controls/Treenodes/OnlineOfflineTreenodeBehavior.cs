/*
 * Tracks whether a tree node is online and swaps the node's image when that state changes.
 * Construction switches the node to custom image setting. After that, each real change through the
 * IsOnline setter calls SetOnlineStateImage, which gets the converter from ObjectFactory and sets
 * the top-node image for the new state. Subclasses can override SetOnlineStateImage to choose
 * other images.
 */
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;

namespace SpExec.WebDrive.Client.Folders.Controls.Treenodes
{
    public interface IOnlineOfflineBehaviour
    {
        bool IsOnline { get; set; }
    }

    public class OnlineOfflineTreenodeBehavior : TreenodeBehaviorBase, IOnlineOfflineBehaviour
    {
        /// <summary>
        /// Null means the state has never been set, and the getter reports false in that case.
        /// </summary>
        private bool? _IsOnline;

        public OnlineOfflineTreenodeBehavior(TreeNodeBase treeNode)
            : base(treeNode)
        {
            Trace.LogEnter(nameof(OnlineOfflineTreenodeBehavior), nameof(OnlineOfflineTreenodeBehavior));

            treeNode.UseCustomImageSetter = true;
        }

        public bool IsTodoVisible { get; set; }

        public bool IsOnline
        {
            get
            {
                if (!_IsOnline.HasValue)
                {
                    return false;
                }
                else
                {
                    return _IsOnline.Value;
                }
            }
            set
            {
                // On the first assignment HasValue is false, so even setting false goes through
                // and applies the offline image. Later assignments of the same value return early
                // without touching the image.
                if (_IsOnline.HasValue &&
                    _IsOnline.Value == value)
                    return;

                _IsOnline = value;
                SetOnlineStateImage(value);
            }
        }

        protected virtual void SetOnlineStateImage(bool isOnline)
        {
            Trace.LogEnter(nameof(OnlineOfflineTreenodeBehavior), nameof(SetOnlineStateImage), "{0}", isOnline);

            AttachedTreeNode.SetImage(ObjectFactory.GetInstance<FolderTypeOnlineStateToImageConverter>()
                                                             .GetDefaultImage(isOnline));
        }
    }
}
