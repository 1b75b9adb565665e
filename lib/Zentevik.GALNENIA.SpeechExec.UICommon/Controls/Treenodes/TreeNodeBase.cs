using System.Drawing;
using Infragistics.Win.UltraWinTree;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes
{
    /// <summary>A node of the folder tree. A node whose icon depends on its own state sets <see cref="UseCustomImageSetter"/> and sets the icon itself.</summary>
    public class TreeNodeBase : UltraTreeNode
    {
        public TreeNodeBase(string key)
            : base(key)
        {
        }

        /// <summary>Whether the node sets its icon itself (through <see cref="SetImage"/>) instead of the tree's icon rules.</summary>
        public bool UseCustomImageSetter { get; set; }

        public virtual void SetImage(Image image)
        {
            Override.NodeAppearance.Image = image;
        }
    }
}
