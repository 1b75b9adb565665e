/*
 * Hosts a dictation folder tree and a WPF folder toolbar, embedded through an ElementHost, in one
 * Windows Forms panel; other code reaches the tree directly, and the toolbar's bindings take
 * whatever view model is assigned.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Panels.FolderTree
{
    internal class FolderTreePanel : UserControl
    {
        private IContainer components;
        private DictationFoldersTree tree;
        private System.Windows.Forms.Integration.ElementHost buttonElementHost;
        private SpExec.Controls.Wpf.Toolbar.FolderToolbar.FolderToolbar folderToolbar;

        public FolderTreePanel()
        {
            Trace.LogEnter("FolderTreePanel", "FolderTreePanel");
            InitializeComponent();
        }

        internal DictationFoldersTree Tree
        {
            get { return tree; }
        }

        internal SpExec.Controls.Wpf.Toolbar.ViewModels.FolderToolbarVM FolderToolbarVM
        {
            // Assigning replaces the toolbar's DataContext, so its bindings switch to the new view
            // model; there is no getter.
            set { folderToolbar.DataContext = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FolderTreePanel));
            Infragistics.Win.UltraWinTree.Override @override = new Infragistics.Win.UltraWinTree.Override();
            tree = new DictationFoldersTree();
            buttonElementHost = new System.Windows.Forms.Integration.ElementHost();
            folderToolbar = new SpExec.Controls.Wpf.Toolbar.FolderToolbar.FolderToolbar();
            ((ISupportInitialize)(tree)).BeginInit();
            SuspendLayout();
            // 
            // tree
            // 
            tree.ActivateNodeOnRightClick = true;
            tree.AllowDrop = true;
            tree.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            resources.ApplyResources(tree, "tree");
            tree.DrawsFocusRect = Infragistics.Win.DefaultableBoolean.True;
            tree.HideSelection = false;
            tree.Name = "tree";
            @override.SelectionType = Infragistics.Win.UltraWinTree.SelectType.None;
            tree.Override = @override;
            tree.StyleLibraryName = "NEWSTYLESET";
            tree.StyleSetName = "WORKLISTULTRATREE";
            // 
            // buttonElementHost
            // 
            resources.ApplyResources(buttonElementHost, "buttonElementHost");
            buttonElementHost.Name = "buttonElementHost";
            buttonElementHost.Child = folderToolbar;
            // 
            // FolderTreePanel
            // 
            BackColor = System.Drawing.Color.White;
            Controls.Add(tree);
            Controls.Add(buttonElementHost);
            Name = "FolderTreePanel";
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ((ISupportInitialize)(tree)).EndInit();
            ResumeLayout(false);
        }
    }
}
