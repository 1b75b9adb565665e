/*
 * Base class for worklist tree folder nodes, holding their capability flags, lock flags, images
 * and folder type, and building their displayed text. Text flows in one chain: refreshInfo or
 * rename calls setNodeText, which stores the base text and calls refreshText. refreshText appends
 * an item count taken from GetDictationList and the active grid, and setTextInvoked then moves the
 * assignment onto the control's thread when needed. Subclasses override determineImages,
 * GetDictationList and setNodeText. Because the constructors call determineImages, such overrides
 * run before a derived constructor body has assigned its fields.
 */
using System;
using System.Drawing;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes
{
    /// <summary>
    /// abstract folder representing class
    /// </summary>
    internal abstract class FolderNodeBase :
        TreeNodeBase
    {
        #region constructors
        /// <summary>
        /// determineImages is called through virtual dispatch here, so a subclass override runs
        /// before that subclass's constructor body. The node then starts with its available image
        /// and counts as initialized.
        /// </summary>
        protected FolderNodeBase( string sKey )
            : base( sKey )
        {
            Trace.LogEnter( "FolderNodeBase", "FolderNodeBase", "{0}", sKey );
            determineImages();
            Image = m_imgAvailable;
            IsInitialized = true;
        }

        /// <summary>
        /// determineImages runs a second time after the folder type is set, so overrides see the
        /// type, which is still unset during the first call.
        /// </summary>
        public FolderNodeBase( string sKey, FolderType folderType ) : this( sKey )
        {
            Trace.LogEnter( "FolderNodeBase", "FolderNodeBase", "{0}", sKey );
            setFolderType( folderType );
            determineImages();
        }
        #endregion constructors

        /// <summary>Makes this node the active node of its tree.</summary>
        internal void activate()
        {
            Trace.LogEnter( "FolderNodeBase", "activate" );
            // Does nothing while the node is not in a tree control.
            if ( Control != null )
            {
                Control.ActiveNode = this;
            }
        }

        #region properties
        /// <summary>
        /// refreshText appends a loading suffix while this is false, and sets it to true once a
        /// dictation list with at least one row is found.
        /// </summary>
        public bool IsInitialized { get; set; }

        /// <summary>
        /// Returns null here, which makes refreshText skip the item count; subclasses supply the
        /// folder contents.
        /// </summary>
        internal virtual DataSet GetDictationList( bool? doesFolderExist ) { return null; }

        internal virtual DataSet DictationList { get { return GetDictationList( null ); } }
        /// <summary>
        /// Indicates whether folder contants is available by current user.
        /// </summary>
        internal virtual bool FolderContentsAvailable { get { return true; } }

        /// <summary>
        /// Returns true unless the node is locked for the current user, and writes that result into
        /// m_bRemovable each time it is read.
        /// </summary>
        internal virtual bool Removable { get { return m_bRemovable = !m_bLockedForCurrentUser; } }

        internal virtual bool Renamable { get { return m_bRenamable; } }

        internal virtual bool Deletable { get { return m_bDeletable; } set { m_bDeletable = value; } }

        internal virtual bool ShowSubfoldersInTree { get { return m_bShowSubfoldersInTree; } set { m_bShowSubfoldersInTree = value; } }

        /// <summary>
        /// Both get and set are gated by CanShowSubfolderContentsInFileList. While that is false,
        /// reading gives false and any assigned value is stored as false.
        /// </summary>
        internal virtual bool ShowSubfolderContentsInFileList
        {
            get { return CanShowSubfolderContentsInFileList && m_bShowSubfolderContentsInFileList; }
            set { m_bShowSubfolderContentsInFileList = CanShowSubfolderContentsInFileList && value; }
        }

        internal virtual bool CanShowSubfolderContentsInFileList { get { return m_bCanShowSubfolderContentsInFileList; } }

        internal bool ShowItemsCountInText { get { return m_bShowItemsCountInText; } }

        protected void setCanShowSubfolderContentsInFileList( bool bShow )
        {
            Trace.LogEnter( "FolderNodeBase", "setCanShowSubfolderContentsInFileList", "{0}", bShow );
            m_bCanShowSubfolderContentsInFileList = bShow;
        }

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
                // Hiding a node also deselects it.
                if ( value == false )
                {
                    Selected = false;
                }
            }
        }

        public virtual bool LockedByAdminForNewUser
        {
            get
            {
                return m_bLockedByAdminForNewUser;
            }
            set
            {
                m_bLockedByAdminForNewUser = value;
            }
        }

        public virtual bool LockedByAdminForExistingUser
        {
            get
            {
                return m_bLockedByAdminForExistingUser;
            }
            set
            {
                m_bLockedByAdminForExistingUser = value;
            }
        }

        public virtual bool LockedForCurrentUser
        {
            get
            {
                return m_bLockedForCurrentUser;
            }
            set
            {
                m_bLockedForCurrentUser = value;
            }
        }

        /// <summary>
        /// Null when the node is not in a WorklistTree.
        /// </summary>
        internal virtual WorklistTree TreeControl { get { return Control as WorklistTree; } }
        internal virtual FolderType FolderType { get { return m_folderType; } }
        internal Image ImageFolderAvailable { get { return m_imgAvailable; } }
        #endregion properties

        #region internal and private methods
        internal virtual void addSubFolder( FolderNodeBase newFolderNode )
        {
            Trace.LogEnter( "FolderNodeBase", "addSubFolder" );
            Nodes.Add( newFolderNode );
        }

        /// <summary>
        /// Each refreshInfo overload ends in refreshInfo(bool, bool?); this form refreshes the text
        /// with folder existence unknown (null).
        /// </summary>
        internal virtual bool refreshInfo()
        {
            Trace.LogEnter( "FolderNodeBase", "refreshInfo" );
            return refreshInfo( true );
        }

        internal virtual bool refreshInfo( bool bRefreshText )
        {
            Trace.LogEnter( "FolderNodeBase", "refreshInfo", "{0}", bRefreshText );
            return refreshInfo( bRefreshText, null );
        }

        internal virtual bool refreshInfo( bool? doesFolderExist )
        {
            Trace.LogEnter("FolderNodeBase", "doesFolderExist", "{0}", doesFolderExist);
            return refreshInfo( true, doesFolderExist );
        }
        /// <summary>
        /// Re-applies the stored base text through the virtual setNodeText, so overrides that
        /// derive their text from other state run on each refresh. Returns true in this class.
        /// </summary>
        internal virtual bool refreshInfo( bool bRefreshText, bool? doesFolderExist )
        {
            Trace.LogEnter( "FolderNodeBase", "refreshInfo", "{0}", bRefreshText );
            if ( bRefreshText )
            {
                setNodeText( m_sBaseText, doesFolderExist );
            }
            return true;
        }

        internal virtual void rename( string sNewName )
        {
            Trace.LogEnter( "FolderNodeBase", "rename", "{0}", sNewName );
            rename( sNewName, null );
        }

        /// <summary>
        /// Silently ignored when Renamable is false; otherwise the new name becomes the base text
        /// and the displayed text is rebuilt.
        /// </summary>
        internal virtual void rename( string sNewName, bool? doesFolderExist )
        {
            Trace.LogEnter("FolderNodeBase", "rename", "{0}", sNewName);
            if ( !Renamable ) return;
            setNodeText( sNewName, doesFolderExist );
        }
        #endregion internal and private methods
        /// <summary>
        /// Only traces in this class.
        /// </summary>
        internal virtual void reload(bool useCache)
        {
            Trace.LogEnter("FolderNodeBase", "reload", "{0}", useCache);
        }

        internal virtual void refreshText() { refreshText( null ); }
        /// <summary>
        /// Builds the displayed text from BaseText. Example: with 12 rows in the first table, the
        /// node selected, an active grid and filters on, 5 filtered-in rows give " (5/12)", and 12
        /// filtered-in rows give " (12)". When there are no rows, no count is added.
        /// </summary>
        internal virtual void refreshText( bool? doesFolderExist )
        {
            Trace.LogEnter("FolderNodeBase", "refreshText");
            string sText = BaseText;            
            if ( m_bShowItemsCountInText )
            {
                // Any exception while counting is swallowed, leaving the text without a count.
                try
                {
                    DataSet ds = GetDictationList( doesFolderExist );
                    if ( ds != null )
                    {
                        int iDicsCount = ds.Tables[ 0 ] == null ? 0 : ds.Tables[ 0 ].Rows.Count;
                        if ( iDicsCount > 0 )
                        {
                            if (!IsInitialized)
                                IsInitialized = true;
                            GridControllerBase activeController = MainGridController.ActiveController;
                            if ( Selected
                                && activeController != null
                                && activeController.Grid != null
                                && FolderDSManager.I.UseFilters )
                            {
                                int iDicsCountFiltered = activeController.Grid.Rows.FilteredInRowCount;
                                if ( iDicsCountFiltered < iDicsCount )
                                {
                                    sText += string.Format( " ({0}/{1})", iDicsCountFiltered, iDicsCount );
                                }
                                else
                                {
                                    sText += string.Format( " ({0})", iDicsCount );
                                }
                            }
                            else
                            {
                                sText += string.Format( " ({0})", iDicsCount );
                            }
                        }
                    }
                }
                catch
                {
                    // Ignore any exceptions
                }
            }
            
            if( !IsInitialized )
            {
                // Appended after any count, so a node that is not yet initialized shows its text
                // followed by the lowercased loading string and "..." in parentheses.
                sText = sText + " (" + WLStrings.TEXT_LOADING.ToLower() + "...)";
            }
            
            // Goes through setTextInvoked so that calls from other threads update the control on
            // its own thread.
            setTextInvoked( sText );
        }

        protected void setFolderType( FolderType folderType )
        {
            Trace.LogEnter( "FolderNodeBase", "setFolderType" );
            m_folderType = folderType;
        }

        /// <summary>
        /// The parameterless form forwards null. The base version sets no images, so the general
        /// folder icon from the field initializers remains.
        /// </summary>
        protected virtual void determineImages()
        {
            Trace.LogEnter( "FolderNodeBase", "determineImages" );
            determineImages( null );
        }
        protected virtual void determineImages( bool? doesFolderExist )
        {
            Trace.LogEnter( "FolderNodeBase", "determineImages" );
        }

        protected virtual void setNodeText( string sText )
        {
            Trace.LogEnter( "FolderNodeBase", "setNodeText", "{0}", sText );
            setNodeText( sText, null );
        }

        /// <summary>
        /// Stores sText as the base text that later refreshInfo calls re-apply, then rebuilds the
        /// displayed text.
        /// </summary>
        protected virtual void setNodeText( string sText, bool? doesFolderExist )
        {
            Trace.LogEnter("FolderNodeBase", "setNodeText", "{0}", sText);
            m_sBaseText = sText;
            refreshText( doesFolderExist );
        }

        protected override void copyOwnMembers( ref object clone )
        {
            copyOwnMembers( ref clone, null );
        }

        /// <summary>
        /// Copies the folder type, the current image, both images and the capability flags into a
        /// clone that base.copyOwnMembers has already filled. The clone must be a FolderNodeBase,
        /// or the cast throws.
        /// </summary>
        protected override void copyOwnMembers( ref object clone, bool? doesFolderExist )
        {
            Trace.LogEnter("FolderNodeBase", "copyOwnMembers");
            base.copyOwnMembers( ref clone, doesFolderExist );
            FolderNodeBase clonedNodeTyped = ( FolderNodeBase ) clone;

            clonedNodeTyped.Image = Image;
            clonedNodeTyped.m_folderType = m_folderType;
            clonedNodeTyped.m_imgAvailable = m_imgAvailable;
            clonedNodeTyped.m_imgUnAvailable = m_imgUnAvailable;
            clonedNodeTyped.m_bRemovable = m_bRemovable;
            clonedNodeTyped.m_bRenamable = m_bRenamable;
            clonedNodeTyped.m_bDeletable = m_bDeletable;
            
            clonedNodeTyped.m_bCanShowSubfolderContentsInFileList = m_bCanShowSubfolderContentsInFileList;
            clonedNodeTyped.m_bShowSubfolderContentsInFileList = m_bShowSubfolderContentsInFileList;
            clonedNodeTyped.m_bShowSubfoldersInTree = m_bShowSubfoldersInTree;
        }

        /// <summary>
        /// Returns null when the resource is missing or is not an image.
        /// </summary>
        protected System.Drawing.Image getNodeIconImage( string iconID )
        {
            Trace.LogEnter( "FolderNodeBase", "getNodeIconImage", "{0}", iconID );
            return WLResources.ResourceManager.GetObject( iconID ) as System.Drawing.Image;
        }

        /// <summary>
        /// When called off the control's thread, queues the two-argument overload with
        /// calledInvoked true and returns without waiting; otherwise it sets the text directly.
        /// </summary>
        private void setTextInvoked( string sText )
        {
            Trace.LogEnter( "FolderNodeBase", "setTextInvoked", "{0}", sText );
            if ( Control != null && Control.InvokeRequired )
            {
                Control.BeginInvoke( new Action< string, bool >( setTextInvoked ), new object[] { sText, true } );
                return;
            }
            setTextInvoked( sText, false );
        }

        /// <summary>
        /// For queued calls only, text that already contains "/", such as a filtered count "
        /// (5/12)", is not replaced by text without "/". A failing Text assignment is ignored, and
        /// other exceptions are logged.
        /// </summary>
        private void setTextInvoked( string sText, bool calledInvoked )
        {
            try
            {
                if ( calledInvoked )
                    if ( Text != null
                        && Text.Contains( "/" )
                        && !sText.Contains( "/" ) )
                    { return; }
                try
                {
                    Text = sText;
                }
                catch
                {
                }
            }
            catch ( Exception ex )
            {
                Trace.LogError( ex );
            }
        }

        #region fields
        //variables with protected accessors and GET only properties
        private FolderType m_folderType;
        protected bool m_bRemovable;
        protected bool m_bRenamable;
        protected bool m_bDeletable;
        protected bool m_bCanShowSubfolderContentsInFileList;
        protected bool m_bShowSubfolderContentsInFileList;
        /// <summary>
        /// Not set in this class; refreshText adds an item count only while this is true.
        /// </summary>
        protected bool m_bShowItemsCountInText;        
        /// <summary>
        /// Both images start as the general folder icon until determineImages replaces them.
        /// </summary>
        protected System.Drawing.Image m_imgAvailable =  FolderTreeController.Icon_FolderGeneral;
        protected System.Drawing.Image m_imgUnAvailable = FolderTreeController.Icon_FolderGeneral;
        protected bool m_bShowSubfoldersInTree = true;
        protected bool m_bLockedByAdminForNewUser = false;
        protected bool m_bLockedByAdminForExistingUser = false;
        protected bool m_bLockedForCurrentUser = false;
        #endregion fields
    }
}
