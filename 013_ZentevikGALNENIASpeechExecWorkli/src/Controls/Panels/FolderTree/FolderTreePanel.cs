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
        // The ElementHost with the WPF folder toolbar, kept in members typed apart from WPF (see WpfHostHelper); null where WPF is missing.
        private Control buttonElementHost;
        private object folderToolbar;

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
            set
            {
                if (folderToolbar != null)
                    setFolderToolbarDataContext(value);
            }
        }

        private void setFolderToolbarDataContext(object value)
        {
            ((SpExec.Controls.Wpf.Toolbar.FolderToolbar.FolderToolbar)folderToolbar).DataContext = value;
        }

        private void createFolderToolbarHost(ComponentResourceManager resources)
        {
            var toolbar = new SpExec.Controls.Wpf.Toolbar.FolderToolbar.FolderToolbar();
            var host = new System.Windows.Forms.Integration.ElementHost();
            // 
            // buttonElementHost
            // 
            resources.ApplyResources(host, "buttonElementHost");
            host.Name = "buttonElementHost";
            host.Child = toolbar;
            folderToolbar = toolbar;
            buttonElementHost = host;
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
            Helpers.WpfHostHelper.TryCreate(() => createFolderToolbarHost(resources));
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
            // FolderTreePanel
            // 
            BackColor = System.Drawing.Color.White;
            Controls.Add(tree);
            if (buttonElementHost != null)
                Controls.Add(buttonElementHost);
            Name = "FolderTreePanel";
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            ((ISupportInitialize)(tree)).EndInit();
            ResumeLayout(false);
        }
    }
}
