/*
 * Folder tree holding FolderNodeBase nodes, adding typed lookups, root-node insertion and
 * selection tracking on top of the Infragistics tree. addRootNode inserts a node at root level and
 * refreshes its info, which builds its displayed text. Selecting a node makes it the active node
 * and records its key, which keeps its value after focus leaves the tree. Focus changes switch the
 * selected-node colors between the system highlight colors and the lighter control colors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;

using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using DSFILELIST = Zentevik.GALNENIA.SpeechExec.Worklist.Controllers.DSFILELIST;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls
{
    /// <summary>
    /// Tree with folder nodes - uses FolderNodeBase and its derived classes.
    /// Server nodes.
    /// It`s behaviour is controlled by FolderTreeController class
    /// It`s position, width is controlled by instance of MainSplitContainer
    /// </summary>
    public class WorklistTree :
        ExecUltraTree
    {
        #region constructors
        public WorklistTree()
        {
            Trace.LogEnter( "WorklistTree", "WorklistTree" );
            // In design mode the styling below is not applied.
            if ( DesignMode ) return;
            this.Initialize();
        }
        #endregion constructors

        #region properties
        internal FolderNodeBase ActiveFolderNode
        {
            get { return this.ActiveNode as FolderNodeBase; }
        }

        internal FolderNodeBase SelectedFolderNode
        {
            get { return this.SelectedNode as FolderNodeBase; }
        }

        /// <summary>
        /// The Key of the node that was last selected.
        /// Doesn't need to be selected anymore when getting this property, see OnLeave event.
        /// </summary>
        internal string LastSelectedNodeKey
        {
            get { return m_sLastSelectedNodeKey; }
        }
        /// <summary>
        /// Hides the base Nodes with a virtual property that returns the same collection.
        /// </summary>
        public new virtual TreeNodesCollection Nodes
        {
            get
            {
                return base.Nodes;
            }
        }

        #endregion

        #region private and internal methods
        /// <summary>
        /// Initialises WorklistTree Control.
        /// </summary>
        internal virtual void Initialize()
        {
            Trace.LogEnter( "WorklistTree", "Initialize" );

            // Applies the named application style library and style set to the tree.
            UseAppStyling = true;
            StyleLibraryName = "NEWSTYLESET";
            StyleSetName = "ULTRATREE";
        }

        /// <summary>
        /// Adds the node at root level, then runs refreshInfo so its text reflects doesFolderExist.
        /// An exception from either step is swallowed and gives false, and a node added before a
        /// failed refresh stays in the tree.
        /// </summary>
        internal bool addRootNode( FolderNodeBase newNode, bool? doesFolderExist )
        {
            Trace.LogEnter( "WorklistTree", "addRootNode" );
            try
            {
                Nodes.Add( newNode );
                newNode.refreshInfo( doesFolderExist );
                return true;
            }
            catch
            {
                return false;
            }
        }

        internal virtual FolderNodeBase GetNodeByKey( string sKey )
        {
            Trace.LogEnter( "WorklistTree", "GetNodeByKey", "{0}", sKey );
            // Returns null when no node has the key or when the node found is not a
            // FolderNodeBase.
            return base.GetNodeByKey( sKey ) as FolderNodeBase;
        }

        internal virtual FolderNodeBase[] GetRootNodesByFolderType( FolderType folderType )
        {
            Trace.LogEnter( "WorklistTree", "GetRootNodesByFolderType" );
            return GetRootNodesByFolderType( folderType, false );
        }

        /// <summary>
        /// Searches only the tree's root collection.
        /// </summary>
        internal virtual FolderNodeBase[] GetRootNodesByFolderType( FolderType folderType, bool bVisibleOnly )
        {
            return GetRootNodesByFolderType( Nodes, folderType, bVisibleOnly );
        }

        /// <summary>
        /// Checks only the direct children of nodeCollection, not deeper levels, and skips entries
        /// that are not FolderNodeBase. A null collection or no match gives an empty array, never
        /// null. When bVisibleOnly is false, hidden nodes are included.
        /// </summary>
        internal virtual FolderNodeBase[] GetRootNodesByFolderType( TreeNodesCollection nodeCollection,
                                                                    FolderType folderType, bool bVisibleOnly )
        {
            Trace.LogEnter( "WorklistTree", "GetRootNodesByFolderType", "{0}", bVisibleOnly );
            FolderNodeBase folderNode;
            List<FolderNodeBase> result = new List<FolderNodeBase>();

            if ( nodeCollection != null )
            {
                for ( int index = 0; index < nodeCollection.Count; index++ )
                {
                    folderNode = nodeCollection[ index ] as FolderNodeBase;
                    if ( folderNode != null )
                        if ( folderNode.FolderType == folderType )
                            if ( !bVisibleOnly || ( bVisibleOnly && folderNode.Visible ) )
                                result.Add( folderNode );
                }
            }
            return result.ToArray();
        }
        #endregion private and internal methods

        #region event methods
        protected override void OnEnter( EventArgs e )
        {
            Trace.LogEnter( "WorklistTree", "OnEnter" );
            base.OnEnter( e );
            // While the tree has focus, the selected node uses the system highlight colors.
            Override.SelectedNodeAppearance.BackColor = System.Drawing.SystemColors.Highlight;
            Override.SelectedNodeAppearance.ForeColor = System.Drawing.SystemColors.HighlightText;
        }

        protected override void OnLeave( EventArgs e )
        {
            Trace.LogEnter( "WorklistTree", "OnLeave" );
            base.OnLeave( e );
            // Without focus, the selected node stays marked in the lighter control colors.
            Override.SelectedNodeAppearance.BackColor = System.Drawing.SystemColors.ControlLight;
            Override.SelectedNodeAppearance.ForeColor = System.Drawing.SystemColors.ControlText;
        }

        protected override void OnAfterSelect( SelectEventArgs e )
        {
            Trace.LogEnter( "WorklistTree", "OnAfterSelect" );
            // Only the first of the new selections becomes the active node and the remembered key;
            // an empty selection leaves both unchanged.
            if ( e.NewSelections.Count > 0 )
            {
                ActiveNode = e.NewSelections[ 0 ];
                m_sLastSelectedNodeKey = e.NewSelections[ 0 ].Key;
            }
            base.OnAfterSelect( e );
        }

        /// <summary>
        /// Paint exceptions are logged with their full text and not rethrown.
        /// </summary>
        protected override void OnPaint( PaintEventArgs e )
        {
            try
            {
                base.OnPaint( e );
            }
            catch (Exception ex) //V2351
            {
                // Ignore exception due to column filter being null
                // We should really be more specific about which exception we catch, but the filter is a private object
                // so we're unable to determine the type of exception that is thrown..
                Trace.LogError("WorklistTree.OnPaint: " + ex.ToString()); //V3005
            }
        }

        #endregion event methods

        #region fields
        /// <summary>
        /// Empty until the first selection.
        /// </summary>
        private string m_sLastSelectedNodeKey = "";
        #endregion fields
    }
}
