/*
 * Shows a close-only dialog holding a read-only FolderListPanel with the Pro app type and an
 * undefined user role, and btnClose returns DialogResult.Cancel. Folders can only be written, and
 * writing it hands the collection to setFolders.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;

using Infragistics.Win.UltraWinTree;

using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
 /// <summary>
 /// A form for selecting a folder from a list view
 /// </summary>
 public class FrmFolderList : FrmBase
 {
  #region UI fields
  private System.Windows.Forms.Button btnClose;
  private Zentevik.GALNENIA.SpeechExec.UICommon.Controls.FolderList.FolderListPanel folderList;
  private System.ComponentModel.IContainer components;
  #endregion //UI fields
  /// <summary>
  /// Formular for selecting a folder from a list representing all availbable work folders
  /// </summary>
  public FrmFolderList()
  {
   //
   // Required for Windows Form Designer support
   //
   Trace.LogEnter("FrmFolderList", "FrmFolderList");
   InitializeComponent();
  }
  #region Internal properties
  /// <summary>
  /// Write-only; there is no getter, so callers cannot read back what they assigned.
  /// </summary>
  internal TreeNodesCollection Folders
  {
   set
   {
    setFolders(value);
   }
  }
  #endregion //Internal properties
  #region Protected/Private methods
  /// <summary>
  /// A null collection returns at once; otherwise the method calls itself on each node's child
  /// collection, reaching every depth of the tree.
  /// </summary>
  protected void setFolders(TreeNodesCollection nodes)
  {
   Trace.LogEnter("FrmFolderList", "setFolders");
   if (nodes == null)
   {
    return;
   }
   foreach (UltraTreeNode node in nodes)
   {
    setFolders(node.Nodes);
   }
  }
  #endregion //Protected/Private methods
  #region Cleaning up resources
  protected override void Dispose(bool disposing)
  {
   Trace.LogEnter("FrmFolderList", "Dispose", "{0}", disposing);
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
  /// The panel's Folders property is set to null here and is not assigned anywhere else in this
  /// form.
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
   this.folderList.AppType = Zentevik.GALNENIA.SpeechExec.Common.Enums.WorklistAppType.Pro;
   this.folderList.Folders = null;
   this.folderList.Name = "folderList";
   this.folderList.ReadOnly = true;
   this.folderList.UserRole = Zentevik.GALNENIA.SpeechExec.Shared.enWorklistUserRoleEnum.Undefined;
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
  #endregion //UI code
 }
}
