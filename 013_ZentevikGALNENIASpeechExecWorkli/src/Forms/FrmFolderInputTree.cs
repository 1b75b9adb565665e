/*
 * Builds a folder-picker dialog by copying physical folder nodes from a source tree into its own
 * tree. Mail, temp, excluded-type and excluded-path folders are dropped, and the rest are grouped
 * under local and cloud top nodes depending on the quick-access setting and the cloud client
 * state. Callers construct the form with the exclusion lists and an optional preselected path,
 * then call setFolders and optionally selectNodeByFolderPath. Selecting a node copies its name,
 * icon and path into the read-only text box and _selectedFolderPath, and enables OK only for
 * physical folders. The Root properties read the outermost physical folder above the active node
 * instead.
 */
using Infragistics.Win.UltraWinTree;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.WebDrive.Client;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Worklist.Constants;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
	/// <summary>
	/// Dialog for selecting a folder from a tree view.
	/// </summary>
	public class FrmFolderInputTree : FrmFolderInputBase
	{
		/// <summary>
		/// Folder types and paths that are never copied into the tree; either list may be null,
		/// which turns that filter off.
		/// </summary>
		protected List<FolderType> m_arrExcludedFolderTypes;
		protected List<String> m_arrExcludedFolderPaths;

		protected WorklistTree tree;
		protected System.Windows.Forms.ToolTip ttFolderText;
		private System.Windows.Forms.Panel panFolders;
		private System.ComponentModel.IContainer components;
		protected UltraTextEditor txtSelectedFolder;
		private System.Windows.Forms.Panel panCheckbox;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkKeepSubfolders;

		public FrmFolderInputTree(List<FolderType> excludedFolderTypes, List<String> excludedFolderPaths) : this(excludedFolderTypes, excludedFolderPaths, "")
		{
		}
		/// <summary>
		/// Lower-cased and backslash-terminated when set; every copied node whose lower-cased path
		/// is a prefix of it gets selected.
		/// </summary>
		protected String _preselectedValue = "";

		/// <summary>
		/// Set only in tree_AfterSelect for physical folders; for archive folders it holds the
		/// dated folder path rather than the node's own path, and it stays empty until such a
		/// selection.
		/// </summary>
		protected String _selectedFolderPath = String.Empty;
		public FrmFolderInputTree(List<FolderType> excludedFolderTypes, List<String> excludedFolderPaths, String preselectedValue)
		{
			Trace.LogEnter("FrmFolderInputTree", "FrmFolderInputTree");

			InitializeComponent();

			this.m_arrExcludedFolderTypes = excludedFolderTypes;
			this.m_arrExcludedFolderPaths = excludedFolderPaths;

			if(!String.IsNullOrEmpty(preselectedValue))
			{
				// Lower-casing and the trailing backslash let copyTopPhysicalFolderTreeNodes
				// compare it by prefix against lower-cased node paths.
				this._preselectedValue = DirectoryHelper.addMissingBackslash(preselectedValue.ToLower());
			}
		}

		internal String SelectedFolderPath
		{
			get
			{
				return _selectedFolderPath;
			}
		}

		internal String SelectedFolderName
		{
			get
			{
				return txtSelectedFolder.Text;
			}
		}

		internal System.Drawing.Image SelectedFolderImage
		{
			get
			{
				return txtSelectedFolder.Appearance.Image as System.Drawing.Image;
			}
		}

		internal String RootSelectedFolderPath
		{
			get
			{
				// Climbs parents while they are PhysFolderNodes, so it stops at the outermost
				// physical folder below a top node; e.g. an active Archive under Dictations under
				// LocalFoldersTopNode yields the Dictations path. A parentless or non-physical
				// active node falls back to _selectedFolderPath.
				PhysFolderNode myPhysFolderNode = this.tree.ActiveFolderNode as PhysFolderNode;
				if (myPhysFolderNode != null && myPhysFolderNode.Parent != null)
				{
					while ((myPhysFolderNode.Parent != null) && ((myPhysFolderNode.Parent as PhysFolderNode) != null))
					{
						myPhysFolderNode = myPhysFolderNode.Parent as PhysFolderNode;
					}
					if (myPhysFolderNode != null)
					{
						return myPhysFolderNode.FolderPath;
					}
				}
				return _selectedFolderPath;
			}
		}
		internal String RootSelectedFolderName
		{
			get
			{
				// Same climb as RootSelectedFolderPath; a special root returns its customizable
				// name rather than BaseText, and the fallback is the text box text.
				PhysFolderNode myPhysFolderNode = this.tree.ActiveFolderNode as PhysFolderNode;
				if (myPhysFolderNode != null && myPhysFolderNode.Parent != null)
				{
					while((myPhysFolderNode.Parent != null) && (myPhysFolderNode.Parent as PhysFolderNode) != null)
					{
						myPhysFolderNode = myPhysFolderNode.Parent as PhysFolderNode;
					}
					if (myPhysFolderNode != null)
					{
						if (myPhysFolderNode is SpecialPhysFolderNode)
						{
							return ((SpecialPhysFolderNode)myPhysFolderNode).CustomizableName;
						}
						return myPhysFolderNode.BaseText;
					}
				}
				return txtSelectedFolder.Text;

			}
		}
		internal System.Drawing.Image RootSelectedFolderImage
		{
			get
			{
				// Same climb again, returning the root node's image, with the text box image as
				// fallback.
				PhysFolderNode myPhysFolderNode = this.tree.ActiveFolderNode as PhysFolderNode;
				if (myPhysFolderNode != null && myPhysFolderNode.Parent != null)
				{
					while ((myPhysFolderNode.Parent != null) && (myPhysFolderNode.Parent as PhysFolderNode) != null)
					{
						myPhysFolderNode = myPhysFolderNode.Parent as PhysFolderNode;
					}
					if (myPhysFolderNode != null)
					{
						return myPhysFolderNode.Image;
					}
				}
				return txtSelectedFolder.Appearance.Image as System.Drawing.Image;
			}
		}
		internal bool IsArchiveFolderSelected
		{
			get
			{
				PhysFolderNode myPhysFolderNode = this.tree.ActiveFolderNode as PhysFolderNode;
				// Only the two archive folder types count; a missing or non-physical active node
				// gives false.
				return myPhysFolderNode != null && (myPhysFolderNode.FolderType == FolderType.AUTH_ARCHIVE_FOLDER
									|| myPhysFolderNode.FolderType == FolderType.TRAN_ARCHIVE_FOLDER);
			}
		}
		internal bool IsCheckboxChecked
		{
			get
			{
				return this.chkKeepSubfolders.Checked;
			}
			set
			{
				this.chkKeepSubfolders.Checked = value;
			}
		}
		internal bool IsCheckboxVisible
		{
			get
			{
				return this.panCheckbox.Visible;
			}
			set
			{
				this.panCheckbox.Visible = value;
			}
		}

		internal void setFolders(TreeNodesCollection nodes, Constants.FolderNodeDisplayType folderNodeDisplayType)
		{
			Trace.LogEnter("FrmFolderInputTree", "setFolders");

			// Clearing first makes a repeated call replace the tree rather than append to it.
			tree.Nodes.Clear();
			copyTopPhysicalFolderTreeNodes(nodes, tree.Nodes, folderNodeDisplayType);
			if (tree.Nodes != null) tree.RefreshSort(tree.Nodes, true);
		}
		internal void selectNodeByFolderPath(String sFolderPath)
		{
			Trace.LogEnter("FrmFolderInputTree", "selectNodeByFolderPath", "{0}", sFolderPath);

			// The search runs over the copies made by setFolders, so this must follow it; an
			// unmatched path leaves the selection unchanged.
			UltraTreeNode foundNode = findNodeByFolderPath(tree.Nodes, sFolderPath);
			if (foundNode != null)
			{
				TreeHelper.expandNodeParents(foundNode);
				foundNode.Selected = true;
			}
		}
		UltraTreeNode findNodeByFolderPath(TreeNodesCollection nodes, string sFolderPath)
		{
			Trace.LogEnter("FrmFolderInputTree", "findNodeByFolderPath", "{0}", sFolderPath);

			PhysFolderNode myFolderNode = null;
			// Both sides are lower-cased and backslash-terminated, so "C:\Dict" matches a node
			// path of "c:\dict\"; the search is depth-first and returns the first match in tree
			// order.
			sFolderPath = DirectoryHelper.addMissingBackslash(sFolderPath).ToLower();
			foreach (UltraTreeNode node in nodes)
			{
				myFolderNode = node as PhysFolderNode;
				if(myFolderNode != null && DirectoryHelper.addMissingBackslash(myFolderNode.FolderPath).ToLower() == sFolderPath)
				{
					return node;
				}
				if (node.Nodes.Count > 0)
				{
					UltraTreeNode foundNode = findNodeByFolderPath(node.Nodes, sFolderPath);
					if (foundNode != null)
					{
						return foundNode;
					}
				}
			}
			return null;
		}
		protected void copyTopPhysicalFolderTreeNodes(TreeNodesCollection source, TreeNodesCollection target, Constants.FolderNodeDisplayType folderNodeDisplayType)
		{
			Trace.LogEnter("FrmFolderInputTree", "copyTopPhysicalFolderTreeNodes");

			// Filters one source node and adds a clone of it to the given collection; a rejected
			// node returns without adding anything.
			Action<UltraTreeNode, TreeNodesCollection> copy = (sourceNode, targetNodesColl) =>
			{
				PhysFolderNode mySourceFolderNode = sourceNode as PhysFolderNode;
				if (mySourceFolderNode == null 
					|| mySourceFolderNode is MailFolderNode 
					|| mySourceFolderNode is TempFolderNode
					|| (m_arrExcludedFolderTypes != null && m_arrExcludedFolderTypes.Contains(mySourceFolderNode.FolderType)) 
					|| (m_arrExcludedFolderPaths != null && m_arrExcludedFolderPaths.IndexOfPath(mySourceFolderNode.FolderPath) != -1)
				)
				{
					return;					
				}
				PhysFolderNode myFolderNode;
				// Accessibility is read once and passed to both CloneNew and refreshInfo, so both
				// use the same value.
				bool pathAccessible = mySourceFolderNode.PathAccessible;
				myFolderNode = mySourceFolderNode.CloneNew(pathAccessible) as PhysFolderNode;
				if (mySourceFolderNode.FolderType == FolderType.AUTH_ARCHIVE_FOLDER
					|| mySourceFolderNode.FolderType == FolderType.TRAN_ARCHIVE_FOLDER)
				{
					// Archive folders are shown without subfolders; selecting one resolves to a
					// dated folder in tree_AfterSelect.
					myFolderNode.ShowSubfoldersInTree = false;
				}
				targetNodesColl.Add(myFolderNode);

				myFolderNode.refreshInfo(pathAccessible);
				System.Drawing.Image img = myFolderNode.Image;
				// For a 32-pixel-wide icon, CutImage is passed 16 (width minus 16); icons of 16
				// pixels or less are kept unchanged.
				if (img != null && img.Width > 16)
				{
					// Note: Removing an added plus/minus image for tree view.
					myFolderNode.Image = ImageHelper.CutImage(img, img.Width - 16, 0);
				}

				// Prefix match against the lower-cased preselected path, so a parent folder of the
				// preselected path is selected as well as the folder itself.
				if(!String.IsNullOrEmpty(this._preselectedValue) && this._preselectedValue.StartsWith(DirectoryHelper.addMissingBackslash(myFolderNode.FolderPath.ToLower())))
				{
					myFolderNode.Selected = true;
				}
			};

			// With the cloud UI shown, source top nodes are rebuilt as fresh local and cloud top
			// nodes holding filtered children; any other kind of top node is skipped along with
			// its children.
			if (!UserSettController.QuickAccess.WL_SpeechLive_UI_Hidden)
			{
				foreach (UltraTreeNode node in source)
				{
					// Create parent top node.
					TreeNodeBase topNode = null;
					SpExec.WebDrive.Client.Activation.ClientState.AggregatedClientState aggClientState;
					if (node is LocalFoldersTopNode)
					{
						topNode = new LocalFoldersTopNode();
					}
					else if (node is SpExec.WebDrive.Client.Folders.Controls.Treenodes.SELiveFoldersTopNode)
					{
						aggClientState = ObjectFactory.GetInstance<SpExec.WebDrive.Client.Activation.ClientState.ClientStateController>().ClientState;
						// Hidden when the display type hides all cloud nodes, when it hides
						// offline ones and the state is PROTECTED_OFFLINE, or when the state is
						// neither ACTIVATED nor PROTECTED_OFFLINE. E.g. PROTECTED_OFFLINE with
						// HideOfflineSpeechDriveNodes is hidden, while ACTIVATED shows unless
						// HideAnySpeechDriveNodes is set.
						bool canShow = !(folderNodeDisplayType == FolderNodeDisplayType.HideAnySpeechDriveNodes
							|| (folderNodeDisplayType == FolderNodeDisplayType.HideOfflineSpeechDriveNodes
								&& aggClientState == SpExec.WebDrive.Client.Activation.ClientState.AggregatedClientState.InOfflineMode)
							|| (aggClientState != SpExec.WebDrive.Client.Activation.ClientState.AggregatedClientState.InOnlineMode
							&& aggClientState != SpExec.WebDrive.Client.Activation.ClientState.AggregatedClientState.InOfflineMode));
						if (canShow)
						{
							topNode = new SpExec.WebDrive.Client.Folders.Controls.Treenodes.SELiveFoldersTopNode();
							// Only an activated client gets the account name in the top node text.
							if (aggClientState == SpExec.WebDrive.Client.Activation.ClientState.AggregatedClientState.InOnlineMode)
							{
								topNode.Text = FolderTreeController.SpeechLiveTopNodeWithAccountName;
							}
						}
						else
						{
							continue;
						}
					}
					else
					{
						continue;
					}

					// Create physical folder nodes.
					foreach (UltraTreeNode subNode in node.Nodes)
					{
						copy(subNode, topNode.Nodes);
					}

					// Expanded so the filtered children are visible immediately.
					topNode.Expanded = true;

					// Add top node to tree.
					target.Add(topNode);
				}
			}
			else
			{
				// If SpeechLive is hidden, just copy normally.
				foreach (UltraTreeNode sourceNode in source)
				{
					// Source nodes go straight through the filter here, so top nodes that are not
					// physical folders are dropped together with their children.
					copy(sourceNode, target);
				}
			}
		}
		private void tree_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
		{
			Trace.LogEnter("FrmFolderInputTree", "tree_AfterSelect");

			PhysFolderNode node = tree.ActiveFolderNode as PhysFolderNode;
			if(node != null)
			{
				node.refreshInfo();
				System.Drawing.Image img = node.Image;
				if (img != null && img.Width > 16)
				{
					node.Image = ImageHelper.CutImage(img, img.Width - 16, 0);
				}
				String folderPath = node.FolderPath;
				if (node.FolderType == FolderType.AUTH_ARCHIVE_FOLDER
					|| node.FolderType == FolderType.TRAN_ARCHIVE_FOLDER)
				{
					// Archive folders resolve through ArchiveHelper to the folder for the current
					// date, so SelectedFolderPath can differ from the node's path.
					folderPath = ArchiveHelper.getArchiveFolder(folderPath, DateTime.Now);
				}
				txtSelectedFolder.Text = node is SpecialPhysFolderNode ? ((SpecialPhysFolderNode)node).CustomizableName : node.Text;
				_selectedFolderPath = folderPath;
				// Only non-cloud paths get a tooltip with the full path; cloud paths get an empty
				// one.
				if (!ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(_selectedFolderPath))
				{
					ttFolderText.SetToolTip(txtSelectedFolder, _selectedFolderPath);
				}
				else
				{
					ttFolderText.SetToolTip(txtSelectedFolder, String.Empty);
				}
				txtSelectedFolder.Appearance.Image = node.Image;
				this.btnOK.Enabled = true;
			}
			else 
			{
				// Non-physical nodes such as top nodes still show their text and image, but OK is
				// disabled and _selectedFolderPath keeps its previous value.
				TreeNodeBase activeTreeNode = tree.SelectedNode;
				if (activeTreeNode != null)
				{
					txtSelectedFolder.Text = activeTreeNode.Text;
					txtSelectedFolder.Appearance.Image = activeTreeNode.Image;
				}
				ttFolderText.SetToolTip(txtSelectedFolder, String.Empty);
				this.btnOK.Enabled = false;
			}
		}

		private void tree_AfterCollapse(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
		{
			Trace.LogEnter("FrmFolderInputTree", "tree_AfterCollapse");

			// This is needed, because TreeView deselects the node (or does not show the selection).
			e.TreeNode.Selected = true;
		}

		private void tree_BeforeExpand(object sender, Infragistics.Win.UltraWinTree.CancelableNodeEventArgs e)
		{
			Trace.LogEnter("FrmFolderInputTree", "tree_BeforeExpand");

			// Handles any FolderNodeBase, not only physical folders; the node whose key equals
			// LastSelectedNodeKey is expanded without a refresh.
			if(e.TreeNode.Key != this.tree.LastSelectedNodeKey)
			{
				FolderNodeBase myFolderNode = e.TreeNode as FolderNodeBase;
				if(myFolderNode != null)
				{
					myFolderNode.refreshInfo();
					System.Drawing.Image img = myFolderNode.Image;
					if (img != null && img.Width > 16)
					{
						myFolderNode.Image = ImageHelper.CutImage(img, img.Width - 16, 0);
					}
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			Trace.LogEnter("FrmFolderInputTree", "Dispose", "{0}", disposing);
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Places panFolders and panCheckbox in the base form's panUpper and wires the three tree
		/// handlers, so these handlers only run after this call; sizes and texts come from
		/// resources.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFolderInputTree));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
			this.ttFolderText = new System.Windows.Forms.ToolTip(this.components);
			this.panFolders = new System.Windows.Forms.Panel();
			this.txtSelectedFolder = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.tree = new Zentevik.GALNENIA.SpeechExec.Worklist.Controls.WorklistTree();
			this.panCheckbox = new System.Windows.Forms.Panel();
			this.chkKeepSubfolders = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.panUpper.SuspendLayout();
			this.panFolders.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtSelectedFolder)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
			this.panCheckbox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chkKeepSubfolders)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			// 
			// panUpper
			// 
			this.panUpper.Controls.Add(this.panFolders);
			this.panUpper.Controls.Add(this.panCheckbox);
			resources.ApplyResources(this.panUpper, "panUpper");
			// 
			// panFolders
			// 
			this.panFolders.Controls.Add(this.txtSelectedFolder);
			this.panFolders.Controls.Add(this.tree);
			resources.ApplyResources(this.panFolders, "panFolders");
			this.panFolders.Name = "panFolders";
			// 
			// txtSelectedFolder
			// 
			resources.ApplyResources(this.txtSelectedFolder, "txtSelectedFolder");
			appearance2.Cursor = System.Windows.Forms.Cursors.Arrow;
			resources.ApplyResources(appearance2, "appearance2");
			appearance2.ForceApplyResources = "";
			this.txtSelectedFolder.Appearance = appearance2;
			this.txtSelectedFolder.Name = "txtSelectedFolder";
			this.txtSelectedFolder.ReadOnly = true;
			this.txtSelectedFolder.TabStop = false;
			// 
			// tree
			// 
			this.tree.AllowDrop = true;
			resources.ApplyResources(this.tree, "tree");
			this.tree.HideSelection = false;
			this.tree.Name = "tree";
			_override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.None;
			this.tree.Override = _override1;
			this.tree.StyleLibraryName = "NEWSTYLESET";
			this.tree.StyleSetName = "ULTRATREE";
			this.tree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.tree_AfterSelect);
			this.tree.BeforeExpand += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.tree_BeforeExpand);
			this.tree.AfterCollapse += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.tree_AfterCollapse);
			// 
			// panCheckbox
			// 
			this.panCheckbox.Controls.Add(this.chkKeepSubfolders);
			resources.ApplyResources(this.panCheckbox, "panCheckbox");
			this.panCheckbox.Name = "panCheckbox";
			// 
			// chkKeepSubfolders
			// 
			resources.ApplyResources(this.chkKeepSubfolders, "chkKeepSubfolders");
			this.chkKeepSubfolders.Name = "chkKeepSubfolders";
			this.chkKeepSubfolders.UseMnemonics = true;
			// 
			// FrmFolderInputTree
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "FrmFolderInputTree";
			this.panUpper.ResumeLayout(false);
			this.panFolders.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.txtSelectedFolder)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
			this.panCheckbox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chkKeepSubfolders)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
