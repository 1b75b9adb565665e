namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Admin
{
    using System;
    using System.ComponentModel;
    using System.DirectoryServices;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Zentevik.GALNENIA.SpeechExec.Common.Constants;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility.Exceptions.ActiveDirectory;
    using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
    using Infragistics.Win.UltraWinTree;

    /// <summary>
    /// Form to display Active Directory groups in a tree.
    /// The user is given the option of selecting single group and return it to the caller.
    /// </summary>
    public class FrmADGroupsTree : FrmFolderInputBase
    {
        // The image list for AD business logic.
        public static ImageList m_imgADIcons;

        private Panel panTree;
        protected WorklistTree tree;
        private IContainer components;

        // Used to identify existing dummy nodes.
        private readonly string AD_DUMMY_NODE = "***DUMMY-NODE***";

        /// <summary>
        /// Initializes a new instance of the FrmADGroupsTree class.
        /// </summary>
        public FrmADGroupsTree()
        {
            Trace.LogEnter("FrmADGroupsTree", "FrmADGroupsTree");
            InitializeComponent();

            btnOK.Enabled = false;
            
            if (m_imgADIcons != null)
            {
                m_imgADIcons.Dispose();
            }

            m_imgADIcons = new ImageList();
            m_imgADIcons.Images.Add(WLResources.FolderActiveDirectoryDomain);
            m_imgADIcons.Images.Add(WLResources.FolderActiveDirectoryDomainController);
            m_imgADIcons.Images.Add(WLResources.FolderActiveDirectoryGroup);
        }

        /// <summary>
        /// Gets selected Active Directory group.
        /// </summary>
        public string SelectedGroup
        {
            get
            {
                ADGroupTreeNode group = getSelectedGroupTreeNode();
                if (group == null)
                {
                    return null;
                }

                return group.Text;
            }
        }

        /// <summary>
        /// Verifies if Active Directory object can be considered a valid domain
        /// that contains groups.
        /// </summary>
        /// <param name="aDirEntry">AD object to verify.</param>
        /// <returns>True if it is a valid domain that can contain groups.</returns>
        private bool isValidDomainForGroups(DirectoryEntry aDirEntry)
        {
            Trace.LogEnter("FrmADGroupsTree", "isValidDomainForGroups");

            if (((aDirEntry.SchemaClassName == StringConstants.AD_DOMAINDNS) &&
                 (aDirEntry.Name != "DC=DomainDnsZones") &&
                 (aDirEntry.Name != "DC=ForestDnsZones"))
                ||
                ((aDirEntry.SchemaClassName == StringConstants.AD_ORGANIZATIONALUNIT) &&
                 (aDirEntry.Name != "OU=Domain Controllers"))
                ||
                ((aDirEntry.SchemaClassName == StringConstants.AD_CONTAINER) &&
                 (aDirEntry.Name != "CN=Computers") &&
                 (aDirEntry.Name != "CN=ForeignSecurityPrincipals") &&
                 (aDirEntry.Name != "CN=Program Data") &&
                 (aDirEntry.Name != "CN=System")))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills the tree with domain groups.
        /// </summary>
        public void getADDomainGroups()
        {
            Trace.LogEnter("FrmADGroupsTree", "getADDomainGroups");
            tree.Nodes.Clear();

            DirectoryEntry root = new DirectoryEntry(StringConstants.AD_ROOTDSE_PATH);

            tree.BeginUpdate();

            try
            {
                foreach (object namingContext in root.Properties[StringConstants.AD_NAMINGCONTEXTS])
                {
                    string context = namingContext.ToString();
                    DirectoryEntry dirEntry = new DirectoryEntry(StringConstants.AD_ROOT_PATH + context);
                    if (isValidDomainForGroups(dirEntry))
                    {
                        string name = dirEntry.Name.Substring(dirEntry.Name.IndexOf("=") + 1);
                        ADGroupTreeNode node = 
                            new ADGroupTreeNode(StringConstants.AD_ROOTDSE_PATH + "." + name, name, dirEntry, 0);
                        this.tree.Nodes.Add(node);

                        // Add a dummy node which will be replaced later with actual child object when expanded.
                        UltraTreeNode dummyNode = new UltraTreeNode(AD_DUMMY_NODE + Guid.NewGuid().ToString());
                        node.Nodes.Add(dummyNode);
                    }
                    else
                    {
                        dirEntry.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is COMException)
                {
                    ActiveDirectoryException.ThrowSelf(ex as COMException, true);
                }

                throw ex;
            }
            finally
            {
                tree.EndUpdate();
                root.Dispose();
            }
        }

        /// <summary>
        /// Fills the tree with the new child objects and removes the dummy node.
        /// </summary>
        /// <param name="sender">Who sent the event. Unused.</param>
        /// <param name="e">Event parameters.</param>
        private void tree_BeforeExpand(object sender, CancelableNodeEventArgs e)
        {
            Trace.LogEnter("FrmADGroupsTree", "tree_BeforeExpand");
            ADGroupTreeNode expandedNode = e.TreeNode as ADGroupTreeNode;
            bool expand = false;
            if (expandedNode == null)
            {
                return;
            }

            if (expandedNode.Nodes.Count == 0)
            {
                expand = true;
            }

            if ((expandedNode.Nodes.Count == 1) && expandedNode.Nodes[0].Key.StartsWith(AD_DUMMY_NODE))
            {
                expandedNode.Nodes.RemoveAt(0);
                expand = true;
            }
            
            if (expand)
            {
                Cursor = Cursors.WaitCursor;

                DirectoryEntry entry = expandedNode.ADDirEntry;

                try
                {
                    tree.BeginUpdate();

                    foreach (DirectoryEntry subEntry in entry.Children)
                    {
                       if (isValidDomainForGroups(subEntry))
                       {
                            string name = subEntry.Name.Substring(3);
                            UltraTreeNode node = new ADGroupTreeNode(expandedNode.Key + "." + name, name, subEntry, 1);
                            expandedNode.Nodes.Add(node);

                            // Add a dummy node which will be replaced later with actual child object when expanded.
                            UltraTreeNode dummyNode = new UltraTreeNode(AD_DUMMY_NODE + Guid.NewGuid().ToString());
                            node.Nodes.Add(dummyNode);
                       }
                       else if (subEntry.SchemaClassName == StringConstants.AD_GROUP)
                       {
                            string name = subEntry.Name.Substring(3);
                            UltraTreeNode node = new ADGroupTreeNode(expandedNode.Key + "." + name, name, subEntry, 2);
                            expandedNode.Nodes.Add(node);
                       }
                    }
                }
                finally
                {
                    tree.EndUpdate();
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Updated the tree after a node has been collapsed.
        /// </summary>
        /// <param name="sender">Who sent the event. Unused.</param>
        /// <param name="e">Event parameters.</param>
        private void tree_AfterCollapse(object sender, NodeEventArgs e)
        {
            Trace.LogEnter("FrmADGroupsTree", "tree_AfterCollapse");

            UltraTreeNode node = getSelectedUltraTreeNode();
            if ((node != null) && e.TreeNode.IsAncestorOf(node))
            {
                tree.SelectedNodes.Clear();
            }
        }

        /// <summary>
        /// Gets the selected tree node.
        /// </summary>
        /// <returns>Returns the selected tree node, or null an a single node is not selected.</returns>
        private UltraTreeNode getSelectedUltraTreeNode()
        {
            Trace.LogEnter("FrmADGroupsTree", "getSelectedUltraTreeNode");
            if (tree.SelectedNodes.Count == 1)
            {
                return tree.SelectedNodes[0];
            }

            return null;
        }

        /// <summary>
        /// Gets the tree selected node as an Active Directory object.
        /// </summary>
        /// <returns>Returns the selected object as an Active Directory node, or null if the object is not an Active Directory node.</returns>
        private ADGroupTreeNode getSelectedGroupTreeNode()
        {
            Trace.LogEnter("FrmADGroupsTree", "getSelectedGroupTreeNode");
            return getSelectedUltraTreeNode() as ADGroupTreeNode;
        }

        /// <summary>
        /// Verifies if the selected node is a group.
        /// </summary>
        /// <returns>Returns true if the node is an Active Directory group.</returns>
        private bool isSelectedNodeValidGroup()
        {
            Trace.LogEnter("FrmADGroupsTree", "isSelectedNodeValidGroup");
            ADGroupTreeNode node = getSelectedGroupTreeNode();
            return ((node != null) && (node.ADDirEntry.SchemaClassName == StringConstants.AD_GROUP));
        }

        /// <summary>
        /// Sets the tree node and the enabled status based on user selection.
        /// </summary>
        /// <param name="sender">Control that sent the event. Unused.</param>
        /// <param name="e">Event arguments.</param>
        private void tree_AfterSelect(object sender, SelectEventArgs e)
        {
            Trace.LogEnter("FrmADGroupsTree", "tree_AfterSelect");

            btnOK.Enabled = isSelectedNodeValidGroup();
        }

        /// <summary>
        /// Accepts the user selection on double click.
        /// </summary>
        /// <param name="sender">Who sent the event. Unused.</param>
        /// <param name="e">Event parameters.</param>
        private void tree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Trace.LogEnter("FrmADGroupsTree", "tree_MouseDoubleClick");
            if ((tree.GetNodeFromPoint(e.Location) != null) && isSelectedNodeValidGroup())
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Manually called.</param>
        protected override void Dispose(bool disposing)
        {
            Trace.LogEnter("FrmADGroupsTree", "Dispose", "{0}", new Object[] { disposing });
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmADGroupsTree));
            Override treeOverride1 = new Override();
            this.tree = new WorklistTree();
            this.panTree = new System.Windows.Forms.Panel();
            this.panUpper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
            this.panTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            // 
            // panUpper
            // 
            this.panUpper.Controls.Add(this.panTree);
            resources.ApplyResources(this.panUpper, "panUpper");
            // 
            // tree
            // 
            this.tree.AllowDrop = true;
            resources.ApplyResources(this.tree, "tree");
            this.tree.HideSelection = false;
            this.tree.Name = "tree";
            treeOverride1.SelectionType = SelectType.Single;
            this.tree.Override = treeOverride1;
            this.tree.AfterCollapse += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.tree_AfterCollapse);
            this.tree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.tree_AfterSelect);
            this.tree.BeforeExpand += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.tree_BeforeExpand);
            this.tree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tree_MouseDoubleClick);
            // 
            // panTree
            // 
            this.panTree.Controls.Add(this.tree);
            resources.ApplyResources(this.panTree, "panTree");
            this.panTree.Name = "panTree";
            // 
            // FrmADGroupsTree
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "FrmADGroupsTree";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.panUpper.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
            this.panTree.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Active Directory specific tree node.
        /// </summary>
        private class ADGroupTreeNode : UltraTreeNode
        {
            // The Active Directory object associated with the node.
            private DirectoryEntry m_ADDirEntry;

            /// <summary>
            /// Initializes a new instance of the ADGroupTreeNode class.
            /// </summary>
            /// <param name="key">Key associated with the node.</param>
            /// <param name="text">Text associated with the node.</param>
            /// <param name="ADDirEntry">Active Directory object.</param>
            internal ADGroupTreeNode(string key, string text, DirectoryEntry ADDirEntry)
                : base(key, text)
            {
                m_ADDirEntry = ADDirEntry;
            }

            /// <summary>
            /// Initializes a new instance of the ADGroupTreeNode class.
            /// </summary>
            /// <param name="key">Key associated with the node.</param>
            /// <param name="text">Text associated with the node.</param>
            /// <param name="ADDirEntry">Active Directory object.</param>
            /// <param name="indexIcon">Index of icon in the Administrator object hierarchy imagelist.</param>
            internal ADGroupTreeNode(string key, string text, DirectoryEntry ADDirEntry, int indexIcon)
                : base(key, text)
            {
                Trace.LogEnter("ADGroupTreeNode", "ADGroupTreeNode", "{0}, {1}, {2}",
                    new Object[] { key, text, indexIcon});

                m_ADDirEntry = ADDirEntry;
                Override.NodeAppearance.Image = FrmADGroupsTree.m_imgADIcons.Images[indexIcon];
            }

            /// <summary>
            /// Gets the Active Directory object.
            /// </summary>
            internal DirectoryEntry ADDirEntry
            {
                get { return m_ADDirEntry; }
            }
        }
    }
}
