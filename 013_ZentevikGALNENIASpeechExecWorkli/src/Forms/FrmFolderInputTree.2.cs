/*
 * Builds a folder-picking dialog that copies physical folder nodes from a caller's tree into its
 * own tree, filtering and preselecting them on the way, and reports the user's choice through
 * internal properties. The caller constructs it with exclusion lists and an optional preselected
 * path, then calls setFolders to populate the tree, and may call selectNodeByFolderPath
 * afterwards. Selecting a node runs tree_AfterSelect, which fills the read-only text box, tooltip
 * and image, stores the chosen path in _selectedFolderPath and enables OK only for physical folder
 * nodes. The Root* properties walk up from the active node to its topmost physical-folder
 * ancestor, falling back to the last selection when there is none.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;

using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Activation.ClientState;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
 /// <summary>
 /// A form for selecting a folder from a tree view
 /// </summary>
 public class FrmFolderInputTree : FrmFolderInputBase


 {
  #region Protected/Private fields
  /// <summary>
  ///  Collection of folder types which should not be visible in the tree
  /// </summary>
  protected List<FolderType> m_arrExcludedFolderTypes;

  /// <summary>
  ///  Collection of physical folder pathes which should not be visible in the tree
  /// </summary>
  protected List<string> m_arrExcludedFolderPaths;
  #endregion //Protected/Private fields
  #region UI field
  protected Zentevik.GALNENIA.SpeechExec.Worklist.Controls.WorklistTree tree;
  protected System.Windows.Forms.ToolTip ttFolderText;
  private System.Windows.Forms.Panel panFolders;
  private System.ComponentModel.IContainer components;
  protected UltraTextEditor txtSelectedFolder;
  private Panel panCheckbox;
  private UltraCheckEditor chkKeepSubfolders;
  #endregion //UI field
  /// <summary>
  /// Formular for selecting a folder from a tree representing all availbable work folders
  /// </summary>
  /// <param name="excludedFolderTypes">Any folder of this type will not be visible in the tree</param>
  /// <param name="excludedFolderPaths">Any folder with the specified physical path will not be visible in the tree</param>
  public FrmFolderInputTree(List<FolderType> excludedFolderTypes, List<string> excludedFolderPaths)
   : this(excludedFolderTypes, excludedFolderPaths, "")
  {
  }
  /// <summary>
  /// Lower case path of the folder to preselect
  /// </summary>
  protected string _preselectedValue = "";

  /// <summary>
  /// Folder path of selected folder
  /// </summary>
  protected string _selectedFolderPath = string.Empty;

  /// <summary>
  /// Formular for selecting a folder from a tree representing all availbable work folders
  /// </summary>
  /// <param name="excludedFolderTypes">Any folder of this type will not be visible in the tree</param>
  /// <param name="excludedFolderPaths">Any folder with the specified physical path will not be visible in the tree</param>
  /// <param name="preselectedValue">Path of the folder to preselect</param>
  public FrmFolderInputTree(List<FolderType> excludedFolderTypes, List<string> excludedFolderPaths,
   string preselectedValue)
  {
   //
   // Required for Windows Form Designer support
   //
   Trace.LogEnter("FrmFolderInputTree", "FrmFolderInputTree");
   // InitializeComponent has to run first, because every later step and every property reads the
   // tree, text box or checkbox it creates.
   InitializeComponent();
   //
   // Save given collections
   //
   m_arrExcludedFolderTypes = excludedFolderTypes;
   // The lists are stored as references, not copied; either may be null, which
   // copyTopPhysicalFolderTreeNodes treats as no exclusion of that kind.
   m_arrExcludedFolderPaths = excludedFolderPaths;
   //
   // Save given preselected value
   //
   if (!string.IsNullOrEmpty(preselectedValue))
   {
    // The value is lower-cased and passed through addMissingBackslash, and node paths get the same
    // treatment before the StartsWith test in copyTopPhysicalFolderTreeNodes, so the match ignores
    // case. Because it is a prefix test, a node whose path is a parent of this value is selected
    // too, not only the exact folder.
    _preselectedValue = Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.addMissingBackslash(preselectedValue.ToLower());
   }
  }

  #region Internal properties
  /// <summary>
  /// Written only by tree_AfterSelect, so it stays empty until a physical folder node is selected;
  /// for archive folders it holds the path from ArchiveHelper.getArchiveFolder, not the node's own
  /// FolderPath.
  /// </summary>
  internal string SelectedFolderPath
  {
   get { return _selectedFolderPath; }
  }

  /// <summary>
  /// Text box content, which tree_AfterSelect fills with CustomizableName for SpecialPhysFolderNode
  /// and with Text for other nodes.
  /// </summary>
  internal string SelectedFolderName
  {
   get { return txtSelectedFolder.Text; }
  }

  internal System.Drawing.Image SelectedFolderImage
  {
   get { return this.txtSelectedFolder.Appearance.Image as Image; }
  }

  /// <summary>
  /// Climbs while the parent is a PhysFolderNode and stops below the first non-folder ancestor,
  /// such as a top node. Example: active node C under B under A under a LocalFoldersTopNode returns
  /// A.FolderPath. An active node that is not a physical folder, or has no parent, falls back to
  /// _selectedFolderPath.
  /// </summary>
  internal string RootSelectedFolderPath
  {
   get
   {
    PhysFolderNode physFolderNode = tree.ActiveFolderNode as PhysFolderNode;
    if (physFolderNode != null && physFolderNode.Parent != null)
    {
     while (
      physFolderNode.Parent != null && physFolderNode.Parent is PhysFolderNode)
     {
      physFolderNode = physFolderNode.Parent as PhysFolderNode;
     }
     if (physFolderNode != null)
     {
      return physFolderNode.FolderPath;
     }
    }

    return _selectedFolderPath;
   }
  }

  /// <summary>
  /// Same upward walk as RootSelectedFolderPath; the name comes from CustomizableName for special
  /// nodes and from BaseText otherwise, whereas the fallback is the text box content.
  /// </summary>
  internal string RootSelectedFolderName
  {
   get
   {
    PhysFolderNode physFolderNode = tree.ActiveFolderNode as PhysFolderNode;
    if (physFolderNode != null && physFolderNode.Parent != null)
    {
     while (
      physFolderNode.Parent != null && physFolderNode.Parent is PhysFolderNode)
     {
      physFolderNode = physFolderNode.Parent as PhysFolderNode;
     }
     if (physFolderNode != null)
     {
      if (!(physFolderNode is SpecialPhysFolderNode))
      {
       return physFolderNode.BaseText;
      }
      else
      {
       return ((SpecialPhysFolderNode)physFolderNode).CustomizableName;
      }
     }
    }

    return txtSelectedFolder.Text;
   }
  }

  /// <summary>
  /// Same upward walk; falls back to the image that tree_AfterSelect put into the text box.
  /// </summary>
  internal System.Drawing.Image RootSelectedFolderImage
  {
   get
   {
    PhysFolderNode physFolderNode = tree.ActiveFolderNode as PhysFolderNode;
    if (physFolderNode != null && physFolderNode.Parent != null)
    {
     while (
      physFolderNode.Parent != null && physFolderNode.Parent is PhysFolderNode)
     {
      physFolderNode = physFolderNode.Parent as PhysFolderNode;
     }
     if (physFolderNode != null)
     {
      return physFolderNode.Image;
     }
    }

    return this.txtSelectedFolder.Appearance.Image as Image;
   }
  }

  /// <summary>
  /// Checks only the active node's own type, not that of its root ancestor.
  /// </summary>
  internal bool IsArchiveFolderSelected
  {
   get
   {
    PhysFolderNode physFolderNode = tree.ActiveFolderNode as PhysFolderNode;
    return physFolderNode != null && 
     (physFolderNode.FolderType == FolderType.AUTH_ARCHIVE_FOLDER || physFolderNode.FolderType == FolderType.TRAN_ARCHIVE_FOLDER);
   }
  }

  internal bool IsCheckboxChecked
  {
   get
   {
    return chkKeepSubfolders.Checked;
   }
   set
   {
    chkKeepSubfolders.Checked = value;
   }
  }

  /// <summary>
  /// Shows or hides the whole panel that holds chkKeepSubfolders.
  /// </summary>
  internal bool IsCheckboxVisible
  {
   get
   {
    return panCheckbox.Visible;
   }
   set
   {
    panCheckbox.Visible = value;
   }
  }
  #endregion //Internal properties

  #region Internal methods
  /// <summary>
  /// Clearing first means a second call replaces the tree instead of appending; the tree receives
  /// new top nodes and cloned folder nodes, not the source nodes themselves.
  /// </summary>
  internal void setFolders(TreeNodesCollection nodes, Zentevik.GALNENIA.SpeechExec.Worklist.Constants.FolderNodeDisplayType folderNodeDisplayType)
  {
   Trace.LogEnter("FrmFolderInputTree", "setFolders");
   tree.Nodes.Clear();
   
   copyTopPhysicalFolderTreeNodes(nodes, tree.Nodes, folderNodeDisplayType);
   if (tree.Nodes != null)
   {
    tree.RefreshSort(tree.Nodes, true);
   }
  }

  /// <summary>
  /// Does nothing when no node matches; otherwise parents are expanded first so that the selected
  /// node is visible.
  /// </summary>
  internal void selectNodeByFolderPath(string sFolderPath)
  {
   Trace.LogEnter("FrmFolderInputTree", "selectNodeByFolderPath", "{0}", sFolderPath);
   UltraTreeNode nodeFound = findNodeByFolderPath(tree.Nodes, sFolderPath);
   if (nodeFound != null)
   {
    Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper.TreeHelper.expandNodeParents(nodeFound);
    nodeFound.Selected = true;
   }
  }
  #endregion //Internal methods

  #region Protected/Private methods
  /// <summary>
  /// *This method works recursively.
  /// The method searches all nodes in the UltraTree for any folder node starting from the root
  /// node, that matches the specified folderPath.
  /// The first node that fulfills this criterium is returned.
  /// </summary>
  /// <param name="nodes">Initial collection of root level nodes</param>
  /// <param name="sFolderPath">*The method will return the physical folder node
  /// that has a matching physical folder path</param>
  /// <returns>The physical folder node matching the specified physical folder path,
  /// or null if there is none</returns>
  private UltraTreeNode findNodeByFolderPath(TreeNodesCollection nodes, string sFolderPath)
  {
   Trace.LogEnter("FrmFolderInputTree", "findNodeByFolderPath", "{0}", sFolderPath);
   PhysFolderNode tmpFolderNode = null;
   // The search path is normalized once here, and each node path is normalized the same way, so
   // the comparison ignores case. Nodes are checked before their children, so the first match in
   // depth-first order wins.
   sFolderPath = Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.addMissingBackslash(sFolderPath).ToLower();
   foreach (UltraTreeNode tmpNode in nodes)
   {
    tmpFolderNode = tmpNode as PhysFolderNode;
    if (tmpFolderNode != null
     && Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.addMissingBackslash(tmpFolderNode.FolderPath).ToLower() == sFolderPath)
    {
     return tmpNode;
    }
    if (tmpNode.Nodes.Count > 0)
    {
     UltraTreeNode subNodeFound = findNodeByFolderPath(tmpNode.Nodes, sFolderPath);
     if (subNodeFound != null)
     {
      return subNodeFound;
     }
    }
   }
   return null;
  }

  /// <summary>
  /// TreeNodes from the root directory of user directory will be shown/copied
  /// </summary>
  /// <param name="source">Source collection</param>
  /// <param name="target">Target collection</param>
  protected void copyTopPhysicalFolderTreeNodes(TreeNodesCollection source, TreeNodesCollection target,
   Zentevik.GALNENIA.SpeechExec.Worklist.Constants.FolderNodeDisplayType folderNodeDisplayType)
  {
   Trace.LogEnter("FrmFolderInputTree", "copyTopPhysicalFolderTreeNodes");

   // Only LocalFoldersTopNode and SELiveFoldersTopNode sources get a new top node; any other
   // source node leaves tmpTopNode null and is skipped below.
   foreach (UltraTreeNode tmp in source)
   {
    TreeNodeBase tmpTopNode = null;
    if (tmp is LocalFoldersTopNode)
    {
     tmpTopNode = new LocalFoldersTopNode();
    }
    else if (tmp is SELiveFoldersTopNode)
    {

     AggregatedClientState clientState = ObjectFactory.GetInstance<ClientStateController>(false).ClientState;

     // The live top node is hidden when the display type is HideAnySpeechDriveNodes, when it is
     // HideOfflineSpeechDriveNodes and the client is offline, or when the state is neither online
     // nor offline. Example: ClientOffline with any other display type keeps the node and shows
     // the account-name text.
     bool bHide2ndClassOfNodes = (folderNodeDisplayType == Zentevik.GALNENIA.SpeechExec.Worklist.Constants.FolderNodeDisplayType.HideAnySpeechDriveNodes ||
      (folderNodeDisplayType == Zentevik.GALNENIA.SpeechExec.Worklist.Constants.FolderNodeDisplayType.HideOfflineSpeechDriveNodes && clientState == AggregatedClientState.ClientOffline)
      ||
      ((clientState != AggregatedClientState.ClientOnline) &&
      (clientState != AggregatedClientState.ClientOffline)));
     if (!bHide2ndClassOfNodes)
     {
      tmpTopNode = new SELiveFoldersTopNode();
      if (clientState == AggregatedClientState.ClientOffline)
      {
       tmpTopNode.Text = FolderTreeController.SpeechLiveTopNodeWithAccountName;
      }
     }
    }

    if (tmpTopNode == null)
    {
     continue;
    }

    // Only direct children of each source top node are visited here.
    foreach (UltraTreeNode subNode in tmp.Nodes)
    {
     if (subNode is PhysFolderNode)
     {
      PhysFolderNode tmpPhysFolderNode = subNode as PhysFolderNode;
      // Mail and temp folder nodes are always left out, whatever the exclusion lists say.
      if (tmpPhysFolderNode is MailFolderNode || tmpPhysFolderNode is TempFolderNode)
      {
       continue;
      }
      if ((m_arrExcludedFolderTypes != null) && m_arrExcludedFolderTypes.Contains(tmpPhysFolderNode.FolderType))
      {
       continue;
      }
      // IndexOfPath returning -1 means the folder's path is not in the exclusion list.
      if (m_arrExcludedFolderPaths != null &&
       Zentevik.GALNENIA.SpeechExec.Common.Utility.StringHelper.IndexOfPath(m_arrExcludedFolderPaths, tmpPhysFolderNode.FolderPath) != -1)
      {
       continue;
      }
      bool currentAccessible = tmpPhysFolderNode.PathAccessible;
      PhysFolderNode physFolderNodeClone = tmpPhysFolderNode.CloneNew(currentAccessible) as PhysFolderNode;
      if (tmpPhysFolderNode.FolderType == FolderType.AUTH_ARCHIVE_FOLDER
       || tmpPhysFolderNode.FolderType == FolderType.TRAN_ARCHIVE_FOLDER)
      {
       // Archive folder clones do not show their subfolders in this tree.
       physFolderNodeClone.ShowSubfoldersInTree = false;
      }
      tmpTopNode.Nodes.Add(physFolderNodeClone);

      // Do not overwrite the PathAccessible passed in CloneNew()
      physFolderNodeClone.refreshInfo(currentAccessible);

      System.Drawing.Image tmpImage = physFolderNodeClone.Image;
      //because some images are to wide, cut them if required
      if (tmpImage != null && tmpImage.Width > 16)
      {
       // Images wider than 16 pixels are trimmed; for a 32-pixel image the call passes 16 as the
       // amount to cut.
       physFolderNodeClone.Image = Zentevik.GALNENIA.SpeechExec.Common.Utility.ImageHelper.CutImage(tmpImage, tmpImage.Width - 16, 0);
      }
      //preselect node
      if (!string.IsNullOrEmpty(_preselectedValue) &&
       _preselectedValue.StartsWith(Zentevik.GALNENIA.SpeechExec.Common.Utility.DirectoryHelper.addMissingBackslash(physFolderNodeClone.FolderPath.ToLower())))
      {
       // Several nodes can be marked selected here, since every ancestor whose normalized path
       // prefixes _preselectedValue matches.
       physFolderNodeClone.Selected = true;
      }
     }
    }
    // The top node is expanded and added even when filtering left it without children.
    tmpTopNode.Expanded = true;
    target.Add(tmpTopNode);
   }
  }
  /// <summary>
  /// Reads tree.ActiveFolderNode rather than the event args. A physical folder node is refreshed,
  /// its image trimmed to 16 pixels, and its path stored, with the tooltip showing the path only
  /// for non-WebDrive paths. Any other node, such as a top node, shows its text and image but
  /// disables OK and leaves _selectedFolderPath unchanged.
  /// </summary>
  private void tree_AfterSelect(object sender, SelectEventArgs e)
  {
   Trace.LogEnter("FrmFolderInputTree", "tree_AfterSelect");
   PhysFolderNode physFolderNode = tree.ActiveFolderNode as PhysFolderNode;
   if (physFolderNode != null)
   {
    physFolderNode.refreshInfo();

    System.Drawing.Image tmpImage = physFolderNode.Image;
    //because some images are to wide, cut them if required
    if (tmpImage != null && tmpImage.Width > 16)
    {
     physFolderNode.Image = Zentevik.GALNENIA.SpeechExec.Common.Utility.ImageHelper.CutImage(tmpImage, tmpImage.Width - 16, 0);
    }

    string sFolderPathToSelect = physFolderNode.FolderPath;
    if (physFolderNode.FolderType == FolderType.AUTH_ARCHIVE_FOLDER ||
     physFolderNode.FolderType == FolderType.TRAN_ARCHIVE_FOLDER)
    {
     // DateTime.Now is passed, so the stored archive path depends on the moment of selection.
     sFolderPathToSelect = Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.ArchiveHelper.getArchiveFolder(sFolderPathToSelect, System.DateTime.Now);
    }

    txtSelectedFolder.Text = physFolderNode is SpecialPhysFolderNode ? ((SpecialPhysFolderNode)physFolderNode).CustomizableName : physFolderNode.Text;
    _selectedFolderPath = sFolderPathToSelect;

    if (!ObjectFactory.GetInstance<WebDriveUtility>(false).IsWebDrivePath(_selectedFolderPath))
    {
     ttFolderText.SetToolTip(this.txtSelectedFolder, _selectedFolderPath);
    }
    else
    {
     ttFolderText.SetToolTip(this.txtSelectedFolder, string.Empty);
    }

    this.txtSelectedFolder.Appearance.Image = physFolderNode.Image;
    btnOK.Enabled = true;
   }
   else
   {
    Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes.TreeNodeBase selectedTreeNode = tree.SelectedNode;
    if (selectedTreeNode != null)
    {
     txtSelectedFolder.Text = selectedTreeNode.Text;
     this.txtSelectedFolder.Appearance.Image = selectedTreeNode.Image;
    }
    ttFolderText.SetToolTip(this.txtSelectedFolder, string.Empty);
    btnOK.Enabled = false;
   }
  }
  private void tree_AfterCollapse(object sender, NodeEventArgs e)
  {
   Trace.LogEnter("FrmFolderInputTree", "tree_AfterCollapse");
   // Collapsing a node makes that node the selected one.
   e.TreeNode.Selected = true;
  }

  private void tree_BeforeExpand(object sender, CancelableNodeEventArgs e)
  {
   Trace.LogEnter("FrmFolderInputTree", "tree_BeforeExpand");
   // Refresh and image trimming are skipped when the expanded node's key equals the tree's
   // LastSelectedNodeKey.
   if (e.TreeNode.Key != this.tree.LastSelectedNodeKey)
   {
    FolderNodeBase folderNode = e.TreeNode as FolderNodeBase;
    if (folderNode != null)
    {
     folderNode.refreshInfo();
     System.Drawing.Image tmpImage = folderNode.Image;
     //because some images are to wide, cut them if required
     if (tmpImage != null && tmpImage.Width > 16)
     {
      folderNode.Image = Zentevik.GALNENIA.SpeechExec.Common.Utility.ImageHelper.CutImage(tmpImage, tmpImage.Width - 16, 0);
     }
    }
   }
  }
  #endregion //Protected/Private methods
  #region Cleaning up resources
  /// <summary>
  /// Disposes the designer container, and with it the tooltip created on it, before the base form
  /// is disposed.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
   Trace.LogEnter("FrmFolderInputTree", "Dispose", "{0}", disposing);
   if (disposing)
   {
    if (components != null)
    {
     components.Dispose();
    }
   }
   base.Dispose(disposing);
  }
  #endregion //Cleaning resources
  #region UI code
  /// <summary>
  /// Selection type None is set on the tree's Override here, the text box is made read-only, and
  /// the three tree handlers are wired up here; without them the text box and OK button never react
  /// to the tree.
  /// </summary>
  private void InitializeComponent()
  {
   this.components = new System.ComponentModel.Container();
   System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFolderInputTree));
   Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
   Infragistics.Win.UltraWinTree.Override Override1 = new Infragistics.Win.UltraWinTree.Override();
   this.ttFolderText = new System.Windows.Forms.ToolTip(this.components);
   this.panFolders = new System.Windows.Forms.Panel();
   this.txtSelectedFolder = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
   this.tree = new Zentevik.GALNENIA.SpeechExec.Worklist.Controls.WorklistTree();
   this.panCheckbox = new Panel();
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
   Override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.None;
   this.tree.Override = Override1;
   this.tree.StyleLibraryName = "NEWSTYLESET";
   this.tree.StyleSetName = "ULTRATREE";
   this.tree.AfterCollapse += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.tree_AfterCollapse);
   this.tree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.tree_AfterSelect);
   this.tree.BeforeExpand += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.tree_BeforeExpand);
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
  #endregion //UI code
 }
}
