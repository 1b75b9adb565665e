/*
 * A virtual folder node for the web drive to-do tray. It has a fixed key and a display name taken
 * from a resource string. It can be renamed and removed but hides subfolders, and it returns no
 * dictation list of its own. Its online/offline behavior is supplied from outside through
 * AttachOnlineOfflineBehavior.
 */
using System.Data;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.FolderTree.Treenodes
{
    internal class WebDriveToDoFolderNode : VirtualFolderNode, IOnlineOfflineTreenode, ISELiveTreeNode
    {
        private OnlineOfflineTreenodeBehavior _OnlineOfflineBehavior;

        /// <summary>
        /// Every instance passes the same fixed key string to the base class.
        /// </summary>
        public WebDriveToDoFolderNode() : base("TODO_B17EF584-2CFA-4206-9B90-CD2180F20722")
        {
            Trace.LogEnter("WebDriveToDoFolderNode", "WebDriveToDoFolderNode");
            m_bShowSubfoldersInTree = false;
            m_bRenamable = true;
            m_bRemovable = true;
            // The default display name is the TYPIST_TRAY_DEFAULT_TEXT resource string.
            CustomizableName = WLStrings.TYPIST_TRAY_DEFAULT_TEXT;
        }
        /// <summary>
        /// Empty bodies, so this class sets no images.
        /// </summary>
        protected virtual void determineImages()
        {
            // do nothing, these items cannot be accessed anyway
        }

        protected virtual void determineImages(bool? doesFolderExist)
        {
            // do nothing, these items cannot be accessed anyway
        }

        /// <summary>
        /// Returns null for any argument, so callers must handle a null DataSet.
        /// </summary>
        internal override DataSet GetDictationList(bool? doesFolderExist)
        {
            return null;
        }

        public OnlineOfflineTreenodeBehavior OnlineOfflineBehavior
        {
            get { return _OnlineOfflineBehavior; }
            private set { }
        }

        /// <summary>
        /// Stores the behavior and replaces any earlier one.
        /// </summary>
        public void AttachOnlineOfflineBehavior(OnlineOfflineTreenodeBehavior behavior)
        {
            _OnlineOfflineBehavior = behavior;
        }
    }
}
