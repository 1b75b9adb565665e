/*
 * Represents the DPM folder node in the worklist tree. Its text and folder path follow the DPM
 * controller state rather than the text passed in. Every text update, including those from
 * refreshInfo, goes through the setNodeText override, which uses either a manually assigned path
 * from the user settings or the device's drive letter. refreshInfoWithReselect then re-applies the
 * selection to the refreshed node.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Common;
using SystemSettings = Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;


namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes
{
    internal sealed class DPMNode :
        PhysFolderNode
    {
        #region fields
        private static DPMNode m_I = new DPMNode( SystemSettings.SettingItems.FolderItem.createFolderKey() );
        #endregion

        #region constructors
        public DPMNode( string sKey ) : base( sKey, "", FolderType.DPM_FOLDER )
        {
            Trace.LogEnter( "DPMNode", "DPMNode", "{0}", sKey );
            // The node cannot be deleted or renamed, and its path cannot be edited by the user;
            // subfolders are not listed in the tree, and their contents are shown in the file list
            // instead.
            this.Deletable = false; 
            this.m_bRemovable = true;
            this.m_bShowSubfolderContentsInFileList = true;
            m_bCanShowSubfolderContentsInFileList = true;
            m_bShowSubfoldersInTree = false;
            m_bRenamable = false;
            FolderPathModifiableByUser = false;
            // Starts with the disconnected text; the override below replaces it whenever the DPM
            // controller already exists.
            setNodeText( DPM_DISCONNECTED_NODE_TEXT );
        }
        #endregion

        #region properties
        internal static DPMNode I { get { return m_I; } }
        #endregion
        #region methods
        /// <summary>
        /// Refreshes text and path through refreshInfo. If this node is selected, it clears
        /// Selected and sets it again, so the selection is applied to the updated node. Returns the
        /// refreshInfo result unchanged.
        /// </summary>
        internal bool refreshInfoWithReselect()
        {
            Trace.LogEnter("DPMNode", "refreshInfoWithReselect");
            bool tmp = refreshInfo();
            if (Selected)
            {
                Selected = false;
                Selected = true;
            }
            return tmp;
        }
        protected override void setNodeText( string sText )
        {
            setNodeText( sText, null );
        }
        protected override void setNodeText( string sText, bool? doesFolderExist )
        {
            Trace.LogEnter("DPMNode", "setNodeText", "{0}", sText);
            // Without a controller the given text is kept. With one, the given text is ignored: a
            // manual path takes priority; otherwise an empty drive letter gives the disconnected
            // text, and a non-empty one gives the device type string and becomes the folder path.
            if (DPMController.I != null)
            {
                if ( UserSettController.QuickAccess.DPM_AssignPathManuallyEnabled )
                {
                    sText = WLStrings.DPM_MANUAL_PATH_TEXT;
                    m_sFolderPath = UserSettController.QuickAccess.DPM_ManuallyAssignedPath;
                }
                else
                {
                    var driveLetter = DPMController.I.DriveLetter;
                    if (string.IsNullOrEmpty(driveLetter))
                        sText = DPM_DISCONNECTED_NODE_TEXT;
                    else
                    {
                        sText = DPMController.I.UIDeviceTypeString;
                        m_sFolderPath = driveLetter;
                    }
                }
            }

            base.setNodeText( sText, doesFolderExist );
        }
        #endregion

        #region fields
        readonly String DPM_NODE_TEXT = WLStrings.DPM_NODE_TEXT;
        readonly String DPM_DISCONNECTED_NODE_TEXT = WLStrings.DPM_DISCONNECTED_NODE_TEXT;
        #endregion
    }
}
