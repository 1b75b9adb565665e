using System;
using System.Drawing;
using System.Reflection;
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

        /// <summary>The text the node was given, without what the node adds to show its state.</summary>
        protected string m_sBaseText;

        public string BaseText
        {
            get { return m_sBaseText ?? Text; }
        }

        public Image Image
        {
            get { return Override.NodeAppearance.Image as Image; }
            set { Override.NodeAppearance.Image = value; }
        }

        public Color ForeColor
        {
            get { return Override.NodeAppearance.ForeColor; }
            set { Override.NodeAppearance.ForeColor = value; }
        }

        /// <summary>A new node of the same type and key (made by its key constructor) with this node's own fields.</summary>
        public object CloneNew(bool? doesFolderExist)
        {
            object clone = Activator.CreateInstance(GetType(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { Key }, null);
            copyOwnMembers(ref clone, doesFolderExist);
            return clone;
        }

        /// <summary>Copies this node's own fields to a clone of it.</summary>
        protected virtual void copyOwnMembers(ref object clone)
        {
            copyOwnMembers(ref clone, null);
        }

        protected virtual void copyOwnMembers(ref object clone, bool? doesFolderExist)
        {
            TreeNodeBase node = (TreeNodeBase)clone;
            node.m_sBaseText = m_sBaseText;
            node.UseCustomImageSetter = UseCustomImageSetter;
        }
    }
}
