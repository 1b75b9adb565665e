/*
 * Shows a read-only folder list panel with a Close button whose DialogResult is Cancel. Assigning
 * Folders walks the given node tree recursively through setFolders.
 */
using Infragistics.Win.UltraWinTree;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
	/// <summary>
	/// Folder list dialog box.
	/// </summary>
	public class FrmFolderList : FrmBase
	{
		private System.Windows.Forms.Button btnClose;
		private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.FolderList.FolderListPanel folderList;
		private System.ComponentModel.IContainer components;

		public FrmFolderList()
		{
			Trace.LogEnter("FrmFolderList", "FrmFolderList");
			InitializeComponent();
		}

		/// <summary>
		/// sets the folders ( UltraTreeNode collection)
		/// </summary>
		internal TreeNodesCollection Folders
		{
			set
			{
				setFolders(value);
			}
		}

		/// <summary>
		/// Walks through the given nodes and their subnodes.
		/// </summary>
		protected void setFolders(TreeNodesCollection nodes)
		{
			Trace.LogEnter("FrmFolderList", "setFolders");
			// A null collection ends that branch of the recursion.
			if (nodes == null)
				return;
			foreach (UltraTreeNode node in nodes)
			{
				// Depth-first: a node's whole subtree is visited before its next sibling.
				setFolders(node.Nodes);
			}

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			Trace.LogEnter("FrmFolderList", "Dispose", "{0}", disposing);
			// Components are disposed only on explicit disposal, not from a finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFolderList));
			this.btnClose = new System.Windows.Forms.Button();
			this.folderList = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.FolderList.FolderListPanel();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Name = "btnClose";
			// 
			// folderList
			// 
			resources.ApplyResources(this.folderList, "folderList");
			this.folderList.AppType = ((Zentevik.GALNENIA.SpeechExec.Common.Enums.WorklistAppType)(0));
			this.folderList.Folders = null;
			this.folderList.Name = "folderList";
			this.folderList.ReadOnly = true;
			this.folderList.UserRole = ((Zentevik.GALNENIA.SpeechExec.Shared.enWorklistUserRoleEnum)(-1));
			// 
			// FrmFolderList
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.folderList);
			this.Controls.Add(this.btnClose);
			this.Name = "FrmFolderList";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
